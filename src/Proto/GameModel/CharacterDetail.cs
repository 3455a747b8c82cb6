/*
 * Holds two 64-bit second counts and moves them to and from protobuf fields 1 and 2 as varints via
 * protobuf-net. Setting either property records it in the inherited memberSets dictionary. Only
 * recorded fields are written, so a count never assigned is absent from the encoding, while an
 * explicit 0 is present. Decoding assigns through the setters, so decoded counts are recorded too.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    public class CharacterDetail : ProtoObject {
        private long _leftaddepseconds;
        private long _leftfullepseconds;
        public long LeftAddEPSeconds {
            get { return this._leftaddepseconds; }
            set {
                this._leftaddepseconds = value;
                // The key equals the protobuf field number, so keep it in step with case 1 in
                // ReadFrom and with WriteTo.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public long LeftFullEPSeconds {
            get { return this._leftfullepseconds; }
            set {
                this._leftfullepseconds = value;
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
        /// Both fields are read with ReadInt64 to match the WriteInt64 calls. Unrecognised field
        /// numbers are passed over with SkipField.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.LeftAddEPSeconds = reader.ReadInt64();
                        break;
                    case 2:
                        this.LeftFullEPSeconds = reader.ReadInt64();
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
        
        /// <summary>
        /// Fields are emitted in field-number order, each as a varint header followed by its value.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if (this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.LeftAddEPSeconds, writer);
            }
            
            if (this.memberSets.ContainsKey(2)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.LeftFullEPSeconds, writer);
            }
        }
        
        /// <summary>
        /// Both counts are always shown, even when unset. For example, 30 and 600 give
        /// "{LeftAddEPSeconds:30,LeftFullEPSeconds:600}".
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("LeftAddEPSeconds:" + this.LeftAddEPSeconds);
            sb.Append(",");
            sb.Append("LeftFullEPSeconds:" + this.LeftFullEPSeconds);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// No list fields, so this has nothing to clear.
        /// </summary>
        private void ClearArray() {
        }
    }
}
