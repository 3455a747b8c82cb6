/*
 * Represents one mail as scalar fields 1 to 7 (id, type, status, sender, title, content, send
 * time) plus a repeated list of AwardSpecData under field 8, all mapped to the protobuf wire
 * format. The scalar setters mark their field number in memberSets, and WriteTo writes a scalar
 * only when it is marked, while the award list is written whenever it holds items. ReadFrom clears
 * the award list first, then appends one AwardSpecData for each field-8 entry, reading each one
 * through that type's own ReadFrom inside a sub-item. ToString gives a one-line view that leaves
 * out null strings and an empty award list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// One mail with its awards.
	/// </summary>
	public class MailData : ProtoObject {
		private long _id;
		private MailType _type;
		private MailStatus _status;
		private string _sendername;
		private string _title;
		private string _content;
		private long _sendtime;
		/// <summary>
		/// The Award getter creates this lazily; WriteTo, ToString and ClearArray test the field
		/// directly, so they never allocate an empty list.
		/// </summary>
		private System.Collections.Generic.List<AwardSpecData> _award;
		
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
		public MailType Type {
			get {
				return _type;
			}
			set {
				_type = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public MailStatus Status {
			get {
				return _status;
			}
			set {
				_status = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		public string SenderName {
			get {
				return _sendername;
			}
			set {
				_sendername = value;
				if (!memberSets.ContainsKey(4)) {
					memberSets[4] = 1;
				} else {
					memberSets[4]++;
				}
			}
		}
		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
				if (!memberSets.ContainsKey(5)) {
					memberSets[5] = 1;
				} else {
					memberSets[5]++;
				}
			}
		}
		public string Content {
			get {
				return _content;
			}
			set {
				_content = value;
				if (!memberSets.ContainsKey(6)) {
					memberSets[6] = 1;
				} else {
					memberSets[6]++;
				}
			}
		}
		public long SendTime {
			get {
				return _sendtime;
			}
			set {
				_sendtime = value;
				if (!memberSets.ContainsKey(7)) {
					memberSets[7] = 1;
				} else {
					memberSets[7]++;
				}
			}
		}
		/// <summary>
		/// The getter never returns null, and the setter is private, so callers add awards to the
		/// returned list rather than replace the list instance.
		/// </summary>
		public System.Collections.Generic.List<AwardSpecData> Award {
			get {
				if (_award == null) {
					_award = new System.Collections.Generic.List<AwardSpecData>();
				}
				return _award;
			}
			private set {
				_award = value;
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
			// Empties the award list so awards from an earlier read are not kept; the scalar
			// fields are not reset.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Id = reader.ReadInt64();
					break;
				case 2:
					// The Type and Status casts take any int, so an unknown number is kept as it
					// is.
					this.Type = (MailType)reader.ReadInt32();
					break;
				case 3:
					this.Status = (MailStatus)reader.ReadInt32();
					break;
				case 4:
					this.SenderName = reader.ReadString();
					break;
				case 5:
					this.Title = reader.ReadString();
					break;
				case 6:
					this.Content = reader.ReadString();
					break;
				case 7:
					this.SendTime = reader.ReadInt64();
					break;
				case 8:
					// Each occurrence of field 8 adds one award, so three field-8 entries give
					// three list items in wire order.
					AwardSpecData tmpAward = new AwardSpecData();
					// StartSubItem limits the nested read to this award, so the inner
					// ReadFieldHeader loop returns 0 at its end and EndSubItem moves the reader
					// past it.
					ProtoBuf.SubItemToken tmpAwardStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpAward.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpAwardStart, reader);
					this.Award.Add(tmpAward);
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
				ProtoBuf.ProtoWriter.WriteInt32((int)Type, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Status, writer);
			}
			if (this.memberSets.ContainsKey(4)) {
				// A SenderName set to null stays marked in memberSets but is not written; Title
				// and Content below follow the same rule.
				if (SenderName != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(SenderName, writer);
				}
			}
			if (this.memberSets.ContainsKey(5)) {
				if (Title != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Title, writer);
				}
			}
			if (this.memberSets.ContainsKey(6)) {
				if (Content != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Content, writer);
				}
			}
			if (this.memberSets.ContainsKey(7)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(SendTime, writer);
			}
			// The award list has no memberSets entry; it is written only when it exists and holds
			// at least one item, as one field-8 entry per award.
			if (_award != null && _award.Count > 0) {
				for (int i=0; i<Award.Count; i++) {
					AwardSpecData tmpAward = Award[i];
					// Each award is framed as a group by StartSubItem and EndSubItem, and the
					// award's own WriteTo writes its fields inside that frame.
					ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpAwardToken = ProtoBuf.ProtoWriter.StartSubItem(Award, writer);
					tmpAward.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpAwardToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:"+Id.ToString());
			sb.Append(",");
			sb.Append("Type:"+Type.ToString());
			sb.Append(",");
			sb.Append("Status:"+Status.ToString());
			sb.Append(",");
			if (SenderName!=null) {
				sb.Append("SenderName:"+SenderName.ToString());
				sb.Append(",");
			}
			if (Title!=null) {
				sb.Append("Title:"+Title.ToString());
				sb.Append(",");
			}
			if (Content!=null) {
				sb.Append("Content:"+Content.ToString());
				sb.Append(",");
			}
			sb.Append("SendTime:"+SendTime.ToString());
			sb.Append(",");
			if (_award != null && _award.Count > 0) {
				// Items are joined with no separator, so two awards print as "Award:[{...}{...}]".
				sb.Append("Award:[");
				for (int i=0; i<Award.Count; i++) {
					sb.Append(Award[i].ToString());
				}
				sb.Append("],");
			}
			// Removes the comma left by the last entry appended above, so the text ends with "}"
			// and not ",}".
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		private void ClearArray() {
			if (_award != null) {
				_award.Clear();
			}
		}
	}
}
