/*
 * Describes one room as a six-field protobuf message: id, type, name, owner id, owner name and
 * mode. RoomGroupData nests it as its list element. Each setter records its field number in the
 * inherited memberSets map, and WriteTo consults that map so only assigned fields reach the wire;
 * string fields must also be non-null. ReadFrom decodes field by field through the same setters,
 * so a decoded room encodes again what it received, and ToString gives a one-line debug view.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class RoomData : ProtoObject
    {


        private long _id;
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                // The setter records field 1 even when the new value equals the current one, so an
                // explicit Id = 0 still makes WriteTo write the field.
                _id = value;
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
        private long _type;
        public long Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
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
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Assigning null marks field 3, but WriteTo then skips the null, so the room goes
                // out with no name field at all.
                _name = value;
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
        private long _owner;
        public long Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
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
        private string _ownername;
        public string OwnerName
        {
            get
            {
                return _ownername;
            }
            set
            {
                _ownername = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
            }
        }
        private RoomMode _mode;
        public RoomMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                if (!memberSets.ContainsKey(6))
                {
                    memberSets[6] = 1;
                }
                else
                {
                    memberSets[6]++;
                }
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // The MemoryStream covers only count bytes from index, and the using block disposes it
            // when decoding returns.
            using (var stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            // The reader is created with no type model or context, because every field is decoded
            // by hand below; it is disposed once the fields are read.
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// RoomGroupData also calls this overload while the reader is inside a sub-item. In that
        /// case ReadFieldHeader returns 0 at the end of that sub-item, not at the end of the whole
        /// stream, so one room's fields stay separate from the next.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // ClearArray has nothing to clear because there are no repeated fields.
            ClearArray();
            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldId)
                {
                    case 1:
                        Id = reader.ReadInt64();
                        break;

                    case 2:
                        Type = reader.ReadInt64();
                        break;

                    case 3:
                        Name = reader.ReadString();
                        break;

                    case 4:
                        // Owner is decoded as a 64-bit varint, matching the WriteInt64 used for
                        // field 4 in WriteTo.
                        Owner = reader.ReadInt64();
                        break;

                    case 5:
                        OwnerName = reader.ReadString();
                        break;

                    case 6:
                        // The int is cast to RoomMode without a range check.
                        Mode = (RoomMode)reader.ReadInt32();
                        break;
                    default:
                        // Fields with other numbers are skipped, so this reader accepts messages
                        // that carry fields it does not know.
                        reader.SkipField();
                        break;
                }
            }

        }
        public override void WriteTo(System.IO.Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        /// <summary>
        /// Writing stays in field-number order from 1 to 6. Each header is
        /// (number&lt;&lt;3)|wireType, so field 5 as a string has the header (5&lt;&lt;3)|2 = 42,
        /// the byte 0x2A, followed by the UTF-8 length and bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {

            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
            }


            if (memberSets.ContainsKey(2))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type, writer);
            }


            if (memberSets.ContainsKey(3))
            {
                // A Name that is marked in memberSets but set to null is skipped entirely, so a
                // reader sees no field 3.
                if (Name != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(Name, writer);
                }
            }


            if (memberSets.ContainsKey(4))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Owner, writer);
            }


            if (memberSets.ContainsKey(5))
            {
                // As with Name, OwnerName must be both marked and non-null to be written.
                if (OwnerName != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(OwnerName, writer);
                }
            }


            if (memberSets.ContainsKey(6))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)Mode, writer);
            }

        }
        /// <summary>
        /// Long and enum fields print even when never assigned, while null strings are omitted. Id
        /// 3, Type 1, Name "r", Owner 9 and no OwnerName give {Id:3,Type:1,Name:r,Owner:9,Mode:…}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + Id.ToString());
            builder.Append(",");
            builder.Append("Type:" + Type.ToString());
            builder.Append(",");
            if (null != Name)
            {
                builder.Append("Name:" + Name.ToString());
                builder.Append(",");
            }
            builder.Append("Owner:" + Owner.ToString());
            builder.Append(",");
            if (null != OwnerName)
            {
                builder.Append("OwnerName:" + OwnerName.ToString());
                builder.Append(",");
            }
            builder.Append("Mode:" + Mode.ToString());
            builder.Append(",");
            // The comma after the last appended entry is removed before the closing brace.
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
        }
    }

}
