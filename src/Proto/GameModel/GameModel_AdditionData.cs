/*
 * Two protobuf messages describe a value modifier. AdditionData holds an AdditionType, an integer
 * Value and a ValueMode as fields 1 to 3, and QualityAdditionData adds an integer Quality as field
 * 4. Both share one pattern: setters mark their field number in the inherited memberSets map,
 * ReadFrom(ProtoReader) loops over field headers and assigns through those setters, and WriteTo
 * emits only the marked fields, all as varints. The enums travel on the wire as plain 32-bit
 * integers.
 */
using Proto;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    public class AdditionData : ProtoObject
    {
        /// <summary>
        /// Parses only bytes[index .. index+count) through a MemoryStream, which is disposed when
        /// parsing ends or throws.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private AdditionType _type;
        public AdditionType Type
        {
            get { return _type; }
            // Marks field 1 on every assignment, including the enum's default value, so that value
            // is still written.
            set { _type = value;
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
            }
        }
        private int _value;
        public int Value
        {
            get { return _value; }
            set { _value = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
            }
        }
        private ValueMode _mode;
        public ValueMode Mode
        {
            get { return _mode; }
            set { _mode = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
            }
        }
        /// <summary>
        /// Builds a reader over the stream with no type model or context, and disposes it after the
        /// field loop returns.
        /// </summary>
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            int fieldID;

            // The loop stops when ReadFieldHeader returns 0 at the end of input. A repeated field
            // number overwrites the earlier value.
            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						// The int is cast straight to AdditionType, so a number with no matching
						// enum member is kept as is and prints as that bare number in ToString.
						this.Type = (AdditionType)reader.ReadInt32();
                        break;
                    case 2:
						this.Value = reader.ReadInt32();
                        break;
                    case 3:
						this.Mode = (ValueMode)reader.ReadInt32();
                        break;
                    default:
						reader.SkipField();
                        break;
        		}
            }
		}
        /// <summary>
        /// Close flushes the writer's buffered bytes into the stream. A caller that uses
        /// WriteTo(ProtoWriter) with its own writer must close that writer itself.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            // Lets do auto serialize.
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
		
        public void WriteTo(ProtoWriter writer)
        {
            // Fields go out in ascending number order and only when marked, so a freshly
            // constructed AdditionData writes zero bytes.
            if (this.memberSets.ContainsKey(1))
            {
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			    // The enum is written as its underlying int. A negative value becomes a ten-byte
			    // varint, as protobuf encodes any negative int32.
			    ProtoWriter.WriteInt32((int)this.Type, writer);
            }
            if (this.memberSets.ContainsKey(2))
            {
			    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Value, writer);
            }
            if (this.memberSets.ContainsKey(3))
            {
			    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			    ProtoWriter.WriteInt32((int)this.Mode, writer);
            }
		}
        /// <summary>
        /// All three fields are always printed, whether or not they were set. With Value 10, for
        /// example, the middle part reads Value:10.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("Type:" + this.Type.ToString());result.Append(",");
            result.Append("Value:" + this.Value.ToString());result.Append(",");
            result.Append("Mode:" + this.Mode.ToString());result.Append(",");
            // The last append is always a comma here, so this removal always runs.
            if (result[result.Length - 1] == ',')
            {
                result.Remove(result.Length - 1, 1);
            }
            result.Append("}");
            return result.ToString();
        }
        private void ClearArray()
        {
        }
    }
    /// <summary>
    /// Fields 1 to 3 use the same numbers and wire types as AdditionData, so bytes from one type
    /// parse as the other. AdditionData skips field 4 through its default case, and
    /// QualityAdditionData reading AdditionData bytes leaves Quality at 0 and unmarked.
    /// </summary>
    public class QualityAdditionData : ProtoObject
    {
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private AdditionType _type;
        public AdditionType Type
        {
            get { return _type; }
            set { _type = value;
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
            }
        }
        private int _value;
        public int Value
        {
            get { return _value; }
            set { _value = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
            }
        }
        private ValueMode _mode;
        public ValueMode Mode
        {
            get { return _mode; }
            set { _mode = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
            }
        }
        private int _quality;
        public int Quality
        {
            get { return _quality; }
            // Quality marks field 4, which is separate from the three shared fields.
            set { _quality = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
            }
        }
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            int fieldID;

            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						this.Type = (AdditionType)reader.ReadInt32();
                        break;
                    case 2:
						this.Value = reader.ReadInt32();
                        break;
                    case 3:
						this.Mode = (ValueMode)reader.ReadInt32();
                        break;
                    case 4:
						// Field 4 is read as a plain int32 varint with no range check.
						this.Quality = reader.ReadInt32();
                        break;
                    default:
						reader.SkipField();
                        break;
        		}
            }
		}
        public override void WriteTo(Stream stream)
        {
            // Lets do auto serialize.
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
		
        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1))
            {
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			    ProtoWriter.WriteInt32((int)this.Type, writer);
            }
            if (this.memberSets.ContainsKey(2))
            {
			    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Value, writer);
            }
            if (this.memberSets.ContainsKey(3))
            {
			    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			    ProtoWriter.WriteInt32((int)this.Mode, writer);
            }
            // Quality is written last, after the three shared fields, keeping ascending field
            // order.
            if (this.memberSets.ContainsKey(4))
            {
			    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Quality, writer);
            }
		}
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("Type:" + this.Type.ToString());result.Append(",");
            result.Append("Value:" + this.Value.ToString());result.Append(",");
            result.Append("Mode:" + this.Mode.ToString());result.Append(",");
            // Quality is printed even when it was never set, showing 0 in that case.
            result.Append("Quality:" + this.Quality.ToString());result.Append(",");
            if (result[result.Length - 1] == ',')
            {
                result.Remove(result.Length - 1, 1);
            }
            result.Append("}");
            return result.ToString();
        }
        private void ClearArray()
        {
        }
    }
}
