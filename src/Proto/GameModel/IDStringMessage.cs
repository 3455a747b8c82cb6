/*
 * Pairs a 64-bit id with a string and encodes them as protobuf fields 1 and 2 with protobuf-net.
 * IDStringMessageList reads and writes instances of it as nested items through the reader and
 * writer overloads. Setters record each field number in the inherited memberSets dictionary.
 * WriteTo writes only recorded fields, skipping Value when it is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //ID-字符串消息
    public class IDStringMessage : ProtoObject {
        private long _id;
        private string _value;
        public long Id {
            get { return this._id; }
            set {
                this._id = value;
                // Records field 1 as set. Reading an id from the wire passes through here as well,
                // so decoded ids are written back out.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public string Value {
            get { return this._value; }
            set {
                this._value = value;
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
        /// When called from IDStringMessageList, the reader is positioned inside a sub-item, and
        /// ReadFieldHeader returns 0 at that item's end rather than at the end of the whole stream.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Value = reader.ReadString();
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
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            
            // A recorded but null Value is silently dropped, so the reader on the other side sees
            // no field 2.
            if (this.memberSets.ContainsKey(2)) {
                if (this.Value != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.Value, writer);
                }
            }
        }
        
        /// <summary>
        /// Id is always printed, and Value only when non-null. For example, Id 7 with a null Value
        /// prints "{Id:7}".
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + this.Id);
            sb.Append(",");
            if (this.Value != null) {
                sb.Append("Value:" + this.Value);
                sb.Append(",");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// No lists exist here, so nothing is cleared.
        /// </summary>
        private void ClearArray() {
        }
    }
}
