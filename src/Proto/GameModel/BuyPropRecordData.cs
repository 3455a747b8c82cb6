/*
 * Holds one record of four numeric values and converts it to and from the protobuf wire format
 * through protobuf-net's ProtoReader and ProtoWriter. Each property setter stores its value and
 * marks its field number in the inherited memberSets dictionary. WriteTo later emits only the
 * marked fields, so a value left at its default is omitted, while a zero that was explicitly set
 * is written. The byte-array and stream ReadFrom overloads both lead into the reader-based
 * ReadFrom, which assigns through the same setters, so every decoded field is marked and encodes
 * again unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //购买道具记录
    public class BuyPropRecordData : ProtoObject {
        /// <summary>
        /// Assign these only through the properties. Writing a backing field directly skips the
        /// memberSets mark, so the value would not be serialized.
        /// </summary>
        private long _id;
        private long _type;
        private int _totalcount;
        private long _enddate;
        public long Id {
            get { return this._id; }
            set {
                this._id = value;
                // Key 1 matches the wire field number used in ReadFrom and WriteTo. The count
                // grows with each assignment, so setting Id twice leaves 2 under key 1, but
                // writing checks only whether the key is present.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public long Type {
            get { return this._type; }
            set {
                this._type = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        
        public int TotalCount {
            get { return this._totalcount; }
            set {
                this._totalcount = value;
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        
        public long EndDate {
            get { return this._enddate; }
            set {
                this._enddate = value;
                if (!this.memberSets.ContainsKey(4))
                    this.memberSets[4] = 1;
                else
                    this.memberSets[4]++;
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
            // ReadFieldHeader returns 0 at the end of the input, which ends the loop. Nothing here
            // resets scalar fields or their marks, so a field missing from the input keeps
            // whatever this instance held before.
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Type = reader.ReadInt64();
                        break;
                    case 3:
                        this.TotalCount = reader.ReadInt32();
                        break;
                    case 4:
                        this.EndDate = reader.ReadInt64();
                        break;
                    // Unknown field numbers are skipped rather than rejected, so input that
                    // carries extra fields still decodes the four known ones.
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
            
            if (this.memberSets.ContainsKey(2)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Type, writer);
            }
            
            if (this.memberSets.ContainsKey(3)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.TotalCount, writer);
            }
            
            if (this.memberSets.ContainsKey(4)) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.EndDate, writer);
            }
        }
        
        /// <summary>
        /// Prints every field whether or not it was set. For example, Id 5, Type 2, TotalCount 3
        /// and EndDate 0 give "{Id:5,Type:2,TotalCount:3,EndDate:0}", because the comma after the
        /// last field is trimmed before the closing brace.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + this.Id);
            sb.Append(",");
            sb.Append("Type:" + this.Type);
            sb.Append(",");
            sb.Append("TotalCount:" + this.TotalCount);
            sb.Append(",");
            sb.Append("EndDate:" + this.EndDate);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// Empty because this message has no list fields. ReadFrom still calls it, following the
        /// same pattern as the list-bearing messages.
        /// </summary>
        private void ClearArray() {
        }
    }
}
