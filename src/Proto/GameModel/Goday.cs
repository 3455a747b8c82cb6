/*
 * Wraps a single 32-bit integer as protobuf field 1 and reads or writes it through protobuf-net.
 * The setter records the assignment in the inherited memberSets dictionary, and WriteTo writes the
 * field only when that record exists, so a message that was never assigned encodes to no bytes.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    public class Goday : ProtoObject {
        private int _serverbirthdays;
        public int ServerBirthDays {
            get { return this._serverbirthdays; }
            set {
                this._serverbirthdays = value;
                // Every assignment, including one made by ReadFrom, adds to the count under key 1.
                // WriteTo only checks that the key exists.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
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
        
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            // Only field 1 is understood, and every other field number is skipped.
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.ServerBirthDays = reader.ReadInt32();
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
                ProtoWriter.WriteInt32(this.ServerBirthDays, writer);
            }
        }
        
        /// <summary>
        /// Always prints the value, defaulting to 0, so an unset message and one set to 0 both
        /// print "{ServerBirthDays:0}".
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("ServerBirthDays:" + this.ServerBirthDays);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// Empty because there is no list to reset.
        /// </summary>
        private void ClearArray() {
        }
    }
}
