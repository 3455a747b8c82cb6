/*
 * Holds a list of IDStringMessage items, encoded as repeated protobuf field 1 with protobuf-net.
 * Unlike scalar fields, the list is not tracked in memberSets. It is written whenever it is
 * non-empty. ReadFrom first empties the list through ClearArray, then appends one item for each
 * field-1 occurrence, delegating each item's contents to IDStringMessage.ReadFrom.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    //ID-字符串消息列表
    public class IDStringMessageList : ProtoObject {
        private List<IDStringMessage> _idstrlist;
        /// <summary>
        /// The getter creates the list on first access, so callers never see null. The private
        /// setter means callers add to this instance rather than replacing it.
        /// </summary>
        public List<IDStringMessage> IdstrList {
            get {
                if (this._idstrlist == null)
                    this._idstrlist = new List<IDStringMessage>();
                return this._idstrlist;
            }
            private set {
                this._idstrlist = value;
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
                        var inst1 = new IDStringMessage();
                        // StartSubItem bounds the nested item so that its inner ReadFrom stops at
                        // the item's end. EndSubItem must follow to move the reader past it before
                        // the next header.
                        SubItemToken subToken1 = ProtoReader.StartSubItem(reader);
                        inst1.ReadFrom(reader);
                        ProtoReader.EndSubItem(subToken1, reader);
                        this.IdstrList.Add(inst1);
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
        /// The null and empty test reads the backing field, so no empty list is created just by
        /// writing. A list with no items produces no output.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if (this._idstrlist != null && this._idstrlist.Count > 0) {
                for (int i = 0; i < this.IdstrList.Count; i++) {
                    var obj = this.IdstrList[i];
                    // Each item gets its own field-1 header and is written as a group, with
                    // StartSubItem and EndSubItem bracketing the item's own fields.
                    ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                    var stastify = ProtoWriter.StartSubItem(this.IdstrList, writer);
                    obj.WriteTo(writer);
                    ProtoWriter.EndSubItem(stastify, writer);
                }
            }
        }
        
        /// <summary>
        /// Items are joined with no separator. For example, two items give
        /// "{IdstrList:[{Id:1,Value:a}{Id:2}]}", while an empty list gives "{}" because the last
        /// character is then '{' and nothing is trimmed.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            if (this._idstrlist != null && this._idstrlist.Count > 0) {
                sb.Append("IdstrList:[");
                for (int j = 0; j < this.IdstrList.Count; j++) {
                    sb.Append(this.IdstrList[j].ToString());
                }
                sb.Append("],");
            }
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// Without this step, decoding into a reused instance would append the new items after the
        /// old ones.
        /// </summary>
        private void ClearArray() {
            if (this._idstrlist != null)
                this._idstrlist.Clear();
        }
    }
}
