/*
 * Two integer fields (Id as field 1, Result as field 2) and an optional string Tag (field 3) form
 * a protobuf message that is read and written by hand with protobuf-net's ProtoReader and
 * ProtoWriter. Every property setter records its field number in the inherited memberSets map, and
 * WriteTo emits only the recorded fields. The byte-array and Stream overloads of ReadFrom both end
 * up in ReadFrom(ProtoReader), which assigns fields through those same setters.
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
    public class CommandResult : ProtoObject
    {
        /// <summary>
        /// Parses only the slice bytes[index .. index+count) through a MemoryStream. The stream is
        /// disposed when parsing returns or throws.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private int _id;
        public int Id
        {
            get { return _id; }
            // Each assignment bumps the count under key 1, and only the key's presence matters
            // when writing. Assigning 0 still marks the field, so Id = 0 is written rather than
            // left out.
            set { _id = value;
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
        private int _result;
        public int Result
        {
            get { return _result; }
            set { _result = value;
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
        private string _tag;
        public string Tag
        {
            get { return _tag; }
            set { _tag = value;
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

            // ReadFieldHeader returns 0 once the input or the enclosing sub-item is used up, which
            // ends the loop. A field that appears twice is assigned twice, so the last value wins.
            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						this.Id = reader.ReadInt32();
                        break;
                    case 2:
						this.Result = reader.ReadInt32();
                        break;
                    case 3:
						this.Tag = reader.ReadString();
                        break;
                    default:
						// Unknown field numbers are skipped, so input carrying extra fields still
						// parses.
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
            // With Id = 150, this writes the key byte 8 ((1 << 3) | 0 for the varint wire type),
            // followed by the varint bytes 0x96 0x01.
            if (this.memberSets.ContainsKey(1))
            {
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Id, writer);
            }
            if (this.memberSets.ContainsKey(2))
            {
			    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Result, writer);
            }
            if (this.memberSets.ContainsKey(3))
            {
                // Tag is emitted only if it was assigned and is non-null. Assigning null marks
                // field 3 but writes nothing.
                if (this.Tag != null)
                {
			        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			        ProtoWriter.WriteString(this.Tag, writer);
                }
            }
        }
        /// <summary>
        /// Id and Result always appear, and Tag appears only when non-null. For example, Id 5,
        /// Result 0 and no Tag give {Id:5,Result:0}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("Id:" + this.Id.ToString());result.Append(",");
            result.Append("Result:" + this.Result.ToString());result.Append(",");
            if (this.Tag != null) {
                result.Append("Tag:" + this.Tag.ToString());
                result.Append(",");
            }
            // Removes the comma left after the last field so that it does not sit before the
            // closing brace.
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
