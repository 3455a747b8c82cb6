/*
 * Holds a two-integer protobuf message and converts it to and from bytes or streams through
 * protobuf-net's ProtoReader and ProtoWriter. Each property setter records its field number in the
 * inherited memberSets map. WriteTo emits only the fields recorded there, so a field left at 0 but
 * never assigned is omitted, while one explicitly set to 0 is written. The byte-array and stream
 * ReadFrom overloads both lead to the reader-based ReadFrom, which assigns through the setters and
 * so marks every field it decodes.
 */
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    public class SinglePayRecordData : ProtoObject
    {
        private int _status;
        private int _awardindex;
        public int Status
        {
            get{ return _status;}
            // Key 1 matches the field number used by ReadFrom and WriteTo. The stored value counts
            // assignments, but WriteTo only checks whether the key is present.
            set{ _status = value;
                 if (!memberSets.ContainsKey(1)) {
                    memberSets[1] = 1;
                } else {
                    memberSets[1]++;
                }
            }
        }
        public int AwardIndex
        {
            get{ return _awardindex;}
            set{ _awardindex = value;
                 if (!memberSets.ContainsKey(2)) {
                    memberSets[2] = 1;
                } else {
                    memberSets[2]++;
                }
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom((Stream)ms);
            }
        }
        public override void ReadFrom(Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            ClearArray();
            int num;
            // A field header of zero means the end of this message or sub-item; unknown field
            // numbers are skipped by the switch default.
            while((num=reader.ReadFieldHeader()) != 0) {
                switch(num) {
                case 1:
                    Status = reader.ReadInt32();
                    break;
                case 2:
                    AwardIndex = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }
        public override void WriteTo(Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Status, writer);
            }
            if (memberSets.ContainsKey(2)){
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(AwardIndex, writer);
            }
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{"); 
            sb.Append("Status:"+Status.ToString());
            sb.Append(",");
            sb.Append("AwardIndex:"+AwardIndex.ToString());
            sb.Append(",");
            // The last field always appends a comma, so this strip always fires here. For Status 3
            // and AwardIndex 1 the result is {Status:3,AwardIndex:1}.
            if (sb[sb.Length-1] == ','){
                sb.Remove(sb.Length-1, 1);
            }
            sb.Append("}");
            return sb.ToString(); 
        }
        private void ClearArray(){
        }
    }
}
