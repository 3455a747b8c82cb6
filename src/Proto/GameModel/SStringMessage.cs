/*
 * Carries two optional strings as protobuf fields 1 and 2, encoded and decoded with protobuf-net.
 * Each setter records its field number in the inherited memberSets dictionary. WriteTo requires
 * both a record and a non-null value before writing a field, so either string, or both, may be
 * absent from the encoding. ReadFrom assigns decoded strings through the setters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //字符串消息
    public class SStringMessage : ProtoObject {
        private string _name1;
        private string _name2;
        public string Name1 {
            get { return this._name1; }
            set {
                this._name1 = value;
                // Records field 1 even when the assigned value is null. The null check in WriteTo
                // is what then keeps it off the wire.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public string Name2 {
            get { return this._name2; }
            set {
                this._name2 = value;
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
        /// Each recognised field is read with ReadString, and any other field number is skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.Name1 = reader.ReadString();
                        break;
                    case 2:
                        this.Name2 = reader.ReadString();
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
        /// Both fields use the length-delimited String wire type. Field 1 is written before field
        /// 2.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if (this.memberSets.ContainsKey(1)) {
                if (this.Name1 != null) {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name1, writer);
                }
            }
            
            if (this.memberSets.ContainsKey(2)) {
                if (this.Name2 != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name2, writer);
                }
            }
        }
        
        /// <summary>
        /// Null strings are omitted. If both are null, the builder holds only "{", so the comma
        /// check does nothing and the result is "{}". With only Name2 set to "b", the result is
        /// "{Name2:b}".
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            if (this.Name1 != null) {
                sb.Append("Name1:" + this.Name1);
                sb.Append(",");
            }
            if (this.Name2 != null) {
                sb.Append("Name2:" + this.Name2);
                sb.Append(",");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// No list fields, so this is empty.
        /// </summary>
        private void ClearArray() {
        }
    }
}
