/*
 * Encodes and decodes a two-field join request, a room id as field 1 and a join mode as field 2,
 * with protobuf-net's ProtoReader and ProtoWriter. Setters record the field number in memberSets,
 * and WriteTo writes only the recorded fields. ReadFrom assigns through those setters, so a
 * decoded object encodes again exactly the fields it received.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class JoinRoomData : ProtoObject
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
        private RoomJoinMode _mode;
        public RoomJoinMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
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
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Only the count bytes starting at index are decoded; the using block disposes the
            // MemoryStream afterwards.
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
            // Decoding adds to the existing state rather than replacing it. ClearArray does
            // nothing here and memberSets is not cleared, so an object reused across reads keeps
            // any field the newer input lacks.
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
                        // The varint is cast straight to RoomJoinMode, so values outside the
                        // enum's defined members pass through unchanged.
                        Mode = (RoomJoinMode)reader.ReadInt32();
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
            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {

            // An Id of 0 is still written if the property was assigned, because the test is on
            // memberSets and not on the value. An object built with no assignments encodes to zero
            // bytes.
            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
            }


            if (memberSets.ContainsKey(2))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)Mode, writer);
            }

        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + Id.ToString());
            builder.Append(",");
            builder.Append("Mode:" + Mode.ToString());
            builder.Append(",");
            // Both fields are always appended, so the trim always removes the comma after Mode, as
            // in {Id:12,Mode:…}.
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
