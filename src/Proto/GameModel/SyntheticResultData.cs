/*
 * Describes the outcome of a synthesis request: an id, a result code, a group, and a list of
 * AwardSpecData entries, serialized with protobuf-net as fields 1 to 4. The id and both enums are
 * recorded in the inherited memberSets dictionary by their setters and are written only when
 * recorded. The awards list is instead written whenever it is non-empty. ReadFrom empties the list
 * through ClearArray, then fills the scalars through their setters and appends one AwardSpecData
 * per field-4 occurrence. Each award's contents are delegated to AwardSpecData.ReadFrom and
 * WriteTo.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //合成结果
    public class SyntheticResultData : ProtoObject {
        private long _id;
        private SyntheticResultData.SyntheticResult _result;
        private SyntheticGroup _group;
        private List<AwardSpecData> _awards;
        public long Id {
            get { return this._id; }
            set {
                this._id = value;
                // Field number 1. The same key is tested in WriteTo and matched by case 1 in
                // ReadFrom.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public SyntheticResultData.SyntheticResult Result {
            get { return this._result; }
            set {
                this._result = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        
        /// <summary>
        /// The enum is recorded under key 3 and travels on the wire as its integer value.
        /// </summary>
        public SyntheticGroup Group {
            get { return this._group; }
            set {
                this._group = value;
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        
        /// <summary>
        /// Created on first access, so Awards is never null for callers. Its private setter means
        /// awards are added to this list, not swapped in.
        /// </summary>
        public List<AwardSpecData> Awards {
            get {
                if (this._awards == null)
                    this._awards = new List<AwardSpecData>();
                return this._awards;
            }
            private set {
                this._awards = value;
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
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        // The integer is cast without validation, so an unlisted value such as 5
                        // is stored as is and later prints as "5" instead of a name.
                        this.Result = (SyntheticResultData.SyntheticResult) reader.ReadInt32();
                        break;
                    case 3:
                        this.Group = (SyntheticGroup) reader.ReadInt32();
                        break;
                    case 4:
                        var inst4 = new AwardSpecData();
                        // StartSubItem limits the nested award so that its ReadFrom ends at the
                        // award's boundary. EndSubItem then resumes this message's fields.
                        SubItemToken subToken4 = ProtoReader.StartSubItem(reader);
                        inst4.ReadFrom(reader);
                        ProtoReader.EndSubItem(subToken4, reader);
                        this.Awards.Add(inst4);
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
            
            if (this.memberSets.ContainsKey(2)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                // Enums are written as their underlying int value with the varint wire type,
                // mirroring the ReadInt32 cast on decode.
                ProtoWriter.WriteInt32((int) this.Result, writer);
            }
            
            if (this.memberSets.ContainsKey(3)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int) this.Group, writer);
            }
            
            // Awards are emitted after the three scalars, one group-encoded field-4 entry per
            // item, and only when the list holds at least one award.
            if (this._awards != null && this._awards.Count > 0) {
                for (int i = 0; i < this.Awards.Count; i++) {
                    var obj = this.Awards[i];
                    ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
                    var stastify = ProtoWriter.StartSubItem(this.Awards, writer);
                    obj.WriteTo(writer);
                    ProtoWriter.EndSubItem(stastify, writer);
                }
            }
        }
        
        /// <summary>
        /// Enum fields print by name. For example, Id 9 with Result LackCondition shows
        /// "Id:9,Result:LackCondition". Awards are listed back to back inside brackets only when
        /// present.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + this.Id);
            sb.Append(",");
            sb.Append("Result:" + this.Result);
            sb.Append(",");
            sb.Append("Group:" + this.Group);
            sb.Append(",");
            if (this._awards != null && this._awards.Count > 0) {
                sb.Append("Awards:[");
                for (int j = 0; j < this.Awards.Count; j++) {
                    sb.Append(this.Awards[j].ToString());
                }
                sb.Append("],");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// Emptying the list before decoding stops a reused instance from keeping awards from the
        /// previous message.
        /// </summary>
        private void ClearArray() {
            if (this._awards != null)
                this._awards.Clear();
        }
        
        
        /// <summary>
        /// Because 0 is Success, an unassigned Result reads and prints as Success but is not
        /// written, as its key is absent from memberSets.
        /// </summary>
        public enum SyntheticResult {
            Success = 0,
            LackCondition = 1,
        }
    }
}
