/*
 * Carries an integer result code together with a new name string, and encodes them as protobuf
 * fields 1 and 2 through protobuf-net. Assigning a property records its field number in the
 * inherited memberSets dictionary. WriteTo consults that dictionary to decide what to emit.
 * ReadFrom decodes through the setters, so a message that is read and then written keeps the same
 * set of fields.
 */
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //修改名字
    public class ChangeNameData : ProtoObject {
        private int _result;
        private string _newname;
        public int Result {
            get { return this._result; }
            set {
                this._result = value;
                // Presence of key 1 is what WriteTo tests. The incremented count only records how
                // many times Result was assigned.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public string NewName {
            get { return this._newname; }
            set {
                this._newname = value;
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
        /// The loop stops when ReadFieldHeader returns 0. Values from an earlier decode or
        /// assignment survive if the new input omits them, because neither the fields nor
        /// memberSets are reset.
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
                        this.NewName = reader.ReadString();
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
            
            // Two checks must both pass before field 2 is written: the field was assigned, and its
            // current value is not null.
            if (this.memberSets.ContainsKey(2)) {
                if (this.NewName != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.NewName, writer);
                }
            }
        }
        
        /// <summary>
        /// A null NewName is left out entirely. For example, Result 1 with NewName "abc" prints
        /// "{Result:1,NewName:abc}", with the final comma removed.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Result:" + this.Result);
            sb.Append(",");
            if (this.NewName != null) {
                sb.Append("NewName:" + this.NewName);
                sb.Append(",");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// Nothing to clear, because every field is a scalar or a string.
        /// </summary>
        private void ClearArray() {
        }
    }
}
