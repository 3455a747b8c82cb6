/*
 * One object placed in a scene is described by this protobuf message. It holds 64-bit id, type,
 * scene, owner and parent ids, a count, integer X and Z positions, byte-sized group and direction
 * values, a nested TransformData, a repeated list of strings, a nested SceneObjectStatusData and a
 * 64-bit change stamp. Scalar and nested properties mark their field number in the inherited
 * memberSets map when assigned, and WriteTo emits only marked fields. The FunctionRecords list is
 * not marked; it is written whenever it has items. ReadFrom(ProtoReader) first empties that list,
 * then reads headers until the input ends, parsing nested messages between StartSubItem and
 * EndSubItem and skipping all unhandled field numbers.
 */
using Proto;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    public class SceneObjectData : ProtoObject
    {
        /// <summary>
        /// Parses only bytes[index .. index+count) through a MemoryStream that is disposed
        /// afterwards.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private long _id;
        public long Id
        {
            get { return _id; }
            // Marks field 1. Id is a long, so it is read and written as a 64-bit varint.
            set { _id = value;
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
            }
        }
        private long _type;
        public long Type
        {
            get { return _type; }
            set { _type = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
            }
        }
        private int _count;
        public int Count
        {
            get { return _count; }
            set { _count = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
            }
        }
        private long _sceneid;
        public long SceneID
        {
            get { return _sceneid; }
            set { _sceneid = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
            }
        }
        private long _ownerid;
        public long OwnerID
        {
            get { return _ownerid; }
            set { _ownerid = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
            }
        }
        /// <summary>
        /// ParentGroup is field 10. The numbering jumps from 5 to 10 here, and 6 to 9 are skipped
        /// on read.
        /// </summary>
        private byte _parentgroup;
        public byte ParentGroup
        {
            get { return _parentgroup; }
            set { _parentgroup = value;
                if (!memberSets.ContainsKey(10))
                {
                    memberSets[10] = 1;
                }
                else
                {
                    memberSets[10]++;
                }
            }
        }
        private long _parentid;
        public long ParentID
        {
            get { return _parentid; }
            set { _parentid = value;
                if (!memberSets.ContainsKey(11))
                {
                    memberSets[11] = 1;
                }
                else
                {
                    memberSets[11]++;
                }
            }
        }
        /// <summary>
        /// PosX and PosZ are whole-number ints, not floating-point values.
        /// </summary>
        private int _posx;
        public int PosX
        {
            get { return _posx; }
            set { _posx = value;
                if (!memberSets.ContainsKey(12))
                {
                    memberSets[12] = 1;
                }
                else
                {
                    memberSets[12]++;
                }
            }
        }
        private int _posz;
        public int PosZ
        {
            get { return _posz; }
            set { _posz = value;
                if (!memberSets.ContainsKey(13))
                {
                    memberSets[13] = 1;
                }
                else
                {
                    memberSets[13]++;
                }
            }
        }
        private byte _direction;
        public byte Direction
        {
            get { return _direction; }
            set { _direction = value;
                if (!memberSets.ContainsKey(14))
                {
                    memberSets[14] = 1;
                }
                else
                {
                    memberSets[14]++;
                }
            }
        }
        private TransformData _transform;
        public TransformData Transform
        {
            get { return _transform; }
            // Marks field 20 even when null is assigned. WriteTo then skips the field because of
            // its null check.
            set { _transform = value;
                if (!memberSets.ContainsKey(20))
                {
                    memberSets[20] = 1;
                }
                else
                {
                    memberSets[20]++;
                }
            }
        }
        /// <summary>
        /// Unlike the other properties, this list has no memberSets entry. Whether it is written
        /// depends only on whether it holds items.
        /// </summary>
        private List<string> _functionrecords;
        public List<string> FunctionRecords
        {
            get
            {
                // Creating the list on first access means outside callers never see null. Internal
                // checks read _functionrecords directly so that they do not create a list just to
                // test it.
                if (this._functionrecords == null)
                {
                    _functionrecords = new List<string>();
                }
                return _functionrecords;
            }
            private set { _functionrecords = value;}
        }
        private SceneObjectStatusData _statusdata;
        public SceneObjectStatusData StatusData
        {
            get { return _statusdata; }
            set { _statusdata = value;
                if (!memberSets.ContainsKey(25))
                {
                    memberSets[25] = 1;
                }
                else
                {
                    memberSets[25]++;
                }
            }
        }
        private long _lastchangedate;
        public long LastChangeDate
        {
            get { return _lastchangedate; }
            set { _lastchangedate = value;
                if (!memberSets.ContainsKey(30))
                {
                    memberSets[30] = 1;
                }
                else
                {
                    memberSets[30]++;
                }
            }
        }
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // Emptying FunctionRecords stops a second ReadFrom on the same object from appending
            // to earlier records. Scalar fields and memberSets are not reset, so a field missing
            // from the new input keeps its old value and stays marked.
            this.ClearArray();
            int fieldID;

            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						this.Id = reader.ReadInt64();
                        break;
                    case 2:
						this.Type = reader.ReadInt64();
                        break;
                    case 3:
						this.Count = reader.ReadInt32();
                        break;
                    case 4:
						this.SceneID = reader.ReadInt64();
                        break;
                    case 5:
						this.OwnerID = reader.ReadInt64();
                        break;
                    case 10:
						this.ParentGroup = reader.ReadByte();
                        break;
                    case 11:
						this.ParentID = reader.ReadInt64();
                        break;
                    case 12:
						this.PosX = reader.ReadInt32();
                        break;
                    case 13:
						this.PosZ = reader.ReadInt32();
                        break;
                    case 14:
						this.Direction = reader.ReadByte();
                        break;
                    case 20:
                        // Each field-20 occurrence builds a fresh TransformData. StartSubItem
                        // limits the nested ReadFrom to that sub-item's bytes, and EndSubItem
                        // returns the reader to this message. The finished object is then
                        // assigned, so a second field 20 replaces the first rather than merging
                        // with it.
                        var Transform_Task = new TransformData();
                        var Transform_Token = ProtoReader.StartSubItem(reader);
                        Transform_Task.ReadFrom(reader);
                        ProtoReader.EndSubItem(Transform_Token, reader);
                        this.Transform = Transform_Task;
                        break;
                    case 21:
					    // Field 21 repeats: each occurrence appends one string, so the records
					    // keep their wire order and duplicates are kept.
					    var FunctionRecords_Task = reader.ReadString();
                        this.FunctionRecords.Add(FunctionRecords_Task);
                        break;
                    case 25:
                        var StatusData_Task = new SceneObjectStatusData();
                        var StatusData_Token = ProtoReader.StartSubItem(reader);
                        StatusData_Task.ReadFrom(reader);
                        ProtoReader.EndSubItem(StatusData_Token, reader);
                        this.StatusData = StatusData_Task;
                        break;
                    case 30:
						this.LastChangeDate = reader.ReadInt64();
                        break;
                    // These numbers fall through to the default path and are skipped like any
                    // unknown field.
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 22:
                    case 23:
                    case 24:
                    default:
						reader.SkipField();
						break;
        		}
            }
		}
        public override void WriteTo(Stream stream)
        {
            // Lets do auto serialize.
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
		
        public void WriteTo(ProtoWriter writer)
        {
            // Fields are emitted in ascending number order, with FunctionRecords (21) placed
            // between Transform (20) and StatusData (25).
            if (this.memberSets.ContainsKey(1))
            {
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (this.memberSets.ContainsKey(2))
            {
			    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.Type, writer);
            }
            if (this.memberSets.ContainsKey(3))
            {
			    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.Count, writer);
            }
            if (this.memberSets.ContainsKey(4))
            {
			    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.SceneID, writer);
            }
            if (this.memberSets.ContainsKey(5))
            {
			    ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.OwnerID, writer);
            }
            if (this.memberSets.ContainsKey(10))
            {
			    // With ParentGroup 200, this writes the key byte 80 ((10 << 3) | 0), then the
			    // varint 0xC8 0x01.
			    ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
			    ProtoWriter.WriteByte(this.ParentGroup, writer);
            }
            if (this.memberSets.ContainsKey(11))
            {
			    ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.ParentID, writer);
            }
            if (this.memberSets.ContainsKey(12))
            {
			    ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.PosX, writer);
            }
            if (this.memberSets.ContainsKey(13))
            {
			    ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
			    ProtoWriter.WriteInt32(this.PosZ, writer);
            }
            if (this.memberSets.ContainsKey(14))
            {
			    ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
			    ProtoWriter.WriteByte(this.Direction, writer);
            }
            if (this.memberSets.ContainsKey(20))
            {
                if (this.Transform != null)
                {
                    // The nested Transform is written with the group wire type. The field-20 key
                    // is (20 << 3) | 3 = 163, which encodes as 0xA3 0x01, and EndSubItem closes
                    // the group.
                    ProtoWriter.WriteFieldHeader(20, WireType.StartGroup, writer);
                    var Transform_Token = ProtoWriter.StartSubItem(this.Transform, writer);
                    this.Transform.WriteTo(writer);
                    ProtoWriter.EndSubItem(Transform_Token, writer);
                }
            }
            // Each item gets its own field-21 header, key (21 << 3) | 2 = 170, so a list of three
            // strings produces three separate fields. An empty list writes nothing.
            if (this._functionrecords != null && this._functionrecords.Count > 0)
            {
                for (int i = 0; i < this.FunctionRecords.Count; i++)
                {
                    string FunctionRecords_i = this.FunctionRecords[i];
			        ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
			        ProtoWriter.WriteString(FunctionRecords_i, writer);
                }
            }
            if (this.memberSets.ContainsKey(25))
            {
                if (this.StatusData != null)
                {
                    // The field-25 group key is (25 << 3) | 3 = 203, which encodes as 0xCB 0x01.
                    ProtoWriter.WriteFieldHeader(25, WireType.StartGroup, writer);
                    var StatusData_Token = ProtoWriter.StartSubItem(this.StatusData, writer);
                    this.StatusData.WriteTo(writer);
                    ProtoWriter.EndSubItem(StatusData_Token, writer);
                }
            }
            if (this.memberSets.ContainsKey(30))
            {
			    // The field-30 key is 240, which encodes as 0xF0 0x01, followed by the 64-bit
			    // varint value.
			    ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
			    ProtoWriter.WriteInt64(this.LastChangeDate, writer);
            }
        }
        /// <summary>
        /// Every scalar field is printed whether or not it was set. Nested objects appear only when
        /// non-null, and the list only when non-empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("Id:" + this.Id.ToString());result.Append(",");
            result.Append("Type:" + this.Type.ToString());result.Append(",");
            result.Append("Count:" + this.Count.ToString());result.Append(",");
            result.Append("SceneID:" + this.SceneID.ToString());result.Append(",");
            result.Append("OwnerID:" + this.OwnerID.ToString());result.Append(",");
            result.Append("ParentGroup:" + this.ParentGroup.ToString());result.Append(",");
            result.Append("ParentID:" + this.ParentID.ToString());result.Append(",");
            result.Append("PosX:" + this.PosX.ToString());result.Append(",");
            result.Append("PosZ:" + this.PosZ.ToString());result.Append(",");
            result.Append("Direction:" + this.Direction.ToString());result.Append(",");
            if (this.Transform != null) {
                result.Append("Transform:" + this.Transform.ToString());
                result.Append(",");
            }
            if (_functionrecords != null && _functionrecords.Count > 0) {
                result.Append("FunctionRecords:[");
                // The entries are joined with no separator: records "a" and "b" print as
                // FunctionRecords:[ab],.
                for (int i = 0; i < this.FunctionRecords.Count; i++) {
                    result.Append(this.FunctionRecords[i].ToString());
                }
                result.Append("],");
            }
            if (this.StatusData != null) {
                result.Append("StatusData:" + this.StatusData.ToString());
                result.Append(",");
            }
            result.Append("LastChangeDate:" + this.LastChangeDate.ToString());result.Append(",");
            // LastChangeDate is always appended last, so this trailing comma is always removed.
            if (result[result.Length - 1] == ',')
            {
                result.Remove(result.Length - 1, 1);
            }
            result.Append("}");
            return result.ToString();
        }
        private void ClearArray()
        {
            // Only the list needs clearing, because it is the only field that accumulates values
            // across reads.
            if (_functionrecords != null)
            {
                _functionrecords.Clear();
            }
        }
    }
}
