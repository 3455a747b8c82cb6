/*
 * Describes one relation record: its own id, a RelationGroup, and the target's id, name, level and
 * Gender, mapped to protobuf fields 1 to 6. Every setter records its field number in memberSets,
 * and ReadFrom assigns through those setters, so decoded fields become marked. WriteTo writes only
 * the marked fields, in number order. The enums travel as their int values, the name as a
 * length-prefixed string and the rest as varints, and RelationDatas reads and writes objects of
 * this type as list items.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// One relation of the character to another character.
	/// </summary>
	public class RelationData : ProtoObject {
		/// <summary>
		/// Id (field 1) and TargetID (field 3) are separate values, and no link between them is
		/// checked.
		/// </summary>
		private long _id;
		private RelationGroup _group;
		private long _targetid;
		private string _targetname;
		private int _targetlv;
		private Gender _gender;
		
		public long Id {
			get {
				return _id;
			}
			set {
				_id = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public RelationGroup Group {
			get {
				return _group;
			}
			set {
				_group = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public long TargetID {
			get {
				return _targetid;
			}
			set {
				_targetid = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		public string TargetName {
			get {
				return _targetname;
			}
			set {
				_targetname = value;
				if (!memberSets.ContainsKey(4)) {
					memberSets[4] = 1;
				} else {
					memberSets[4]++;
				}
			}
		}
		public int TargetLv {
			get {
				return _targetlv;
			}
			set {
				_targetlv = value;
				if (!memberSets.ContainsKey(5)) {
					memberSets[5] = 1;
				} else {
					memberSets[5]++;
				}
			}
		}
		public Gender Gender {
			get {
				return _gender;
			}
			set {
				_gender = value;
				if (!memberSets.ContainsKey(6)) {
					memberSets[6] = 1;
				} else {
					memberSets[6]++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count) {
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count)) {
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream) {
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Id = reader.ReadInt64();
					break;
				case 2:
					// The Group and Gender casts accept any int, so a value outside the named
					// members is kept and printed as a number.
					this.Group = (RelationGroup)reader.ReadInt32();
					break;
				case 3:
					this.TargetID = reader.ReadInt64();
					break;
				case 4:
					this.TargetName = reader.ReadString();
					break;
				case 5:
					this.TargetLv = reader.ReadInt32();
					break;
				case 6:
					this.Gender = (Gender)reader.ReadInt32();
					break;
				default:
					reader.SkipField();
					break;
				}
			}
		}

		public override void WriteTo(System.IO.Stream stream) {
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Group, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(TargetID, writer);
			}
			if (this.memberSets.ContainsKey(4)) {
				// TargetName is the only reference-type field; set to null, it stays marked but no
				// field 4 is written.
				if (TargetName != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(TargetName, writer);
				}
			}
			if (this.memberSets.ContainsKey(5)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(TargetLv, writer);
			}
			if (this.memberSets.ContainsKey(6)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
				// Gender goes out as its underlying int, which mirrors the (Gender) cast in
				// ReadFrom.
				ProtoBuf.ProtoWriter.WriteInt32((int)Gender, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:"+Id.ToString());
			sb.Append(",");
			sb.Append("Group:"+Group.ToString());
			sb.Append(",");
			sb.Append("TargetID:"+TargetID.ToString());
			sb.Append(",");
			// Only TargetName can be left out of the text; the other five fields always print,
			// defaults included.
			if (TargetName!=null) {
				sb.Append("TargetName:"+TargetName.ToString());
				sb.Append(",");
			}
			sb.Append("TargetLv:"+TargetLv.ToString());
			sb.Append(",");
			sb.Append("Gender:"+Gender.ToString());
			sb.Append(",");
			// Gender is always appended last, so the comma removed here is always the one after
			// it.
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		private void ClearArray() {
		}
	}
}
