/*
 * Wraps a single integer condition, MinLv, as protobuf field 1 and serializes it with
 * protobuf-net's ProtoReader and ProtoWriter. The setter marks field 1 in memberSets, WriteTo
 * writes the field only when it is marked, and ReadFrom sets it through the same setter.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class RoomConditionData : ProtoObject
    {


        private int _minlv;
        public int MinLv
        {
            get
            {
                return _minlv;
            }
            set
            {
                _minlv = value;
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
            // ClearArray is empty, and memberSets is not reset, so reading input without field 1
            // leaves MinLv and its mark as they were.
            ClearArray();
            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldId)
                {
                    case 1:
                        // If field 1 appears more than once in the input, each occurrence
                        // overwrites the previous one and the last wins; each assignment also
                        // increments the field's count in memberSets.
                        MinLv = reader.ReadInt32();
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

            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                // MinLv is written as a varint, so 5 becomes 0x08 0x05. A negative value such as
                // -1 takes ten bytes, because int32 is sign-extended to 64 bits on the wire.
                ProtoBuf.ProtoWriter.WriteInt32(MinLv, writer);
            }

        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("MinLv:" + MinLv.ToString());
            builder.Append(",");
            // With one field the output is always {MinLv:n}, for example {MinLv:10}; the trim
            // removes the comma appended after the value.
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
