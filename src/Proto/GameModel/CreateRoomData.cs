/*
 * Holds the four fields of a room-creation message and converts them to and from protobuf bytes
 * with protobuf-net's low-level ProtoReader and ProtoWriter. Each property setter records its
 * field number in the inherited memberSets map. WriteTo writes only the fields whose number is
 * recorded there, so a field never assigned is left out, while one explicitly set to its default
 * is still written. ReadFrom assigns through the same setters, so fields decoded from input are
 * written again by the next WriteTo.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class CreateRoomData : ProtoObject
    {


        private long _type;
        public long Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Besides storing the value, the setter counts assignments under field number 1.
                // In this class only the key's presence is checked, so a count above one does not
                // change the encoding.
                _type = value;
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
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Setting null still records field 2, but WriteTo skips a null Name, so the field
                // is left out of the output.
                _name = value;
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
        private RoomJoinMode _joinmode;
        public RoomJoinMode JoinMode
        {
            get
            {
                return _joinmode;
            }
            set
            {
                _joinmode = value;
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
        /// <summary>
        /// Wraps the slice of bytes from index for count bytes in a MemoryStream, which the using
        /// block disposes once decoding ends; index 4 and count 10 decode bytes 4 through 13.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoReader reader)
        {
            // ClearArray is empty because this message has no repeated fields. Decoding does not
            // reset memberSets or earlier values, so fields absent from the input keep what the
            // object already held.
            ClearArray();
            int fieldId;
            // ReadFieldHeader returns 0 at the end of the input, which ends the loop; each
            // positive result is a field number to dispatch on.
            while ((fieldId = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldId)
                {
                    case 1:
                        Type = reader.ReadInt64();
                        break;

                    case 2:
                        Name = reader.ReadString();
                        break;

                    case 3:
                        // The int is cast without a check, so a number that RoomMode does not
                        // define is kept as that raw value.
                        Mode = (RoomMode)reader.ReadInt32();
                        break;

                    case 4:
                        JoinMode = (RoomJoinMode)reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }

        }
        public override void WriteTo(System.IO.Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the writer's buffered bytes to the stream; without it the stream may
            // hold incomplete output.
            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {

            if (memberSets.ContainsKey(1))
            {
                // Fields go out in ascending number order. Field 1 as a varint has the header byte
                // (1<<3)|0 = 0x08, followed by the varint of Type; for example, 300 is written as
                // 0xAC 0x02.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type, writer);
            }


            if (memberSets.ContainsKey(2))
            {
                if (Name != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(Name, writer);
                }
            }


            if (memberSets.ContainsKey(3))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)Mode, writer);
            }


            if (memberSets.ContainsKey(4))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)JoinMode, writer);
            }

        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            // Value fields print whether or not they were ever assigned, so an unset Type shows as
            // 0; only a null Name is left out.
            builder.Append("Type:" + Type.ToString());
            builder.Append(",");
            if (null != Name)
            {
                builder.Append("Name:" + Name.ToString());
                builder.Append(",");
            }
            builder.Append("Mode:" + Mode.ToString());
            builder.Append(",");
            builder.Append("JoinMode:" + JoinMode.ToString());
            builder.Append(",");
            // Every entry ends in a comma, so the last one is trimmed here. Type 7 with Name "a"
            // yields {Type:7,Name:a,Mode:…,JoinMode:…} with no comma before the closing brace.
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
