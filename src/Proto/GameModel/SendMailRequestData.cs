/*
 * Carries a mail's target id (int64 varint field 1), title (string field 2) and content (string
 * field 3), serialised with protobuf-net. Setters mark each field number in memberSets, and
 * WriteTo writes only marked fields, skipping marked strings that are null. ReadFrom decodes
 * through the setters, so a decoded request writes back the fields it contained. Each header fits
 * in one byte; for example, title is (2<<3)|2 = 0x12 and content is 0x1A.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A mail to one character.
	/// </summary>
	public class SendMailRequestData : ProtoObject {
		private long _targetid;
		private string _title;
		private string _content;
		
		public long TargetID {
			get {
				return _targetid;
			}
			set {
				_targetid = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public string Content {
			get {
				return _content;
			}
			set {
				_content = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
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

		/// <summary>
		/// ClearArray is empty, so a reused instance keeps an earlier Title or Content when the new
		/// input omits it.
		/// </summary>
		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					// A negative id would arrive as a ten-byte varint and still read back
					// correctly as int64.
					this.TargetID = reader.ReadInt64();
					break;
				case 2:
					this.Title = reader.ReadString();
					break;
				case 3:
					this.Content = reader.ReadString();
					break;
				// Unknown field numbers are skipped whole.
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

		/// <summary>
		/// The order of writes is 1, 2, 3; a reader here does not depend on that order, because the
		/// switch accepts fields in any order.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(TargetID, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				if (Title != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Title, writer);
				}
			}
			// An empty string is not null, so it is still written as header 0x1A followed by
			// length 0.
			if (this.memberSets.ContainsKey(3)) {
				if (Content != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Content, writer);
				}
			}
		}

		/// <summary>
		/// For example, TargetID 42 with title "Hi" and a null content prints
		/// {TargetID:42,Title:Hi}.
		/// </summary>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("TargetID:"+TargetID.ToString());
			sb.Append(",");
			if (Title!=null) {
				sb.Append("Title:"+Title.ToString());
				sb.Append(",");
			}
			if (Content!=null) {
				sb.Append("Content:"+Content.ToString());
				sb.Append(",");
			}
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
