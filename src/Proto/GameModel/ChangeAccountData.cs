/*
 * Carries an integer result code and a new account string, serialized with protobuf-net as fields
 * 1 and 2. Setters mark each field number in the inherited memberSets dictionary. WriteTo emits
 * only the marked fields, and ReadFrom assigns through the setters, so decoded fields stay marked
 * for re-encoding.
 */
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //修改账号
    public class ChangeAccountData : ProtoObject {
        private int _result;
        private string _newaccount;
        public int Result {
            get { return this._result; }
            set {
                this._result = value;
                // Marks field 1 as set. An explicit Result of 0 is therefore written, while a
                // Result that was never assigned is left out.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public string NewAccount {
            get { return this._newaccount; }
            set {
                this._newaccount = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        
        
        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom(stream);
            }
        }
        
        public override void ReadFrom(Stream stream) {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }
        
        /// <summary>
        /// Reads headers until ReadFieldHeader returns 0. Field 1 is read as a 32-bit varint and
        /// field 2 as a string, and any other number is skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.Result = reader.ReadInt32();
                        break;
                    case 2:
                        this.NewAccount = reader.ReadString();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }
        
        public override void WriteTo(Stream stream) {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
        
        public void WriteTo(ProtoWriter writer) {
            if (this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Result, writer);
            }
            
            // A null NewAccount is not written even when marked. Assigning null after a value
            // therefore drops field 2 from the output.
            if (this.memberSets.ContainsKey(2)) {
                if (this.NewAccount != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.NewAccount, writer);
                }
            }
        }
        
        /// <summary>
        /// Result always appears, and NewAccount appears only when it is non-null. For example,
        /// Result 0 with a null NewAccount yields "{Result:0}" once the trailing comma is trimmed.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Result:" + this.Result);
            sb.Append(",");
            if (this.NewAccount != null) {
                sb.Append("NewAccount:" + this.NewAccount);
                sb.Append(",");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// No list fields exist here, so there is nothing to empty before decoding.
        /// </summary>
        private void ClearArray() {
        }
    }
}
