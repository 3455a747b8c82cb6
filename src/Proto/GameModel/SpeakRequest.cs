/*
 * Holds a chat message's type and text and converts them to and from protobuf fields 1 and 2. Each
 * setter counts its field in memberSets, and WriteTo emits only fields that were counted, so a
 * field never assigned is left off the wire even when it holds its default. ReadFrom assigns
 * through the same setters, so whatever was read is written back out.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A chat message to send.
	/// </summary>
	public class SpeakRequest : ProtoObject {
		private SpeakType _type;
		private string _message;
		
		public SpeakType Type {
			get {
				return _type;
			}
			set {
				_type = value;
				// memberSets counts setter calls per field number, but WriteTo only checks whether
				// the key is present, so setting Type twice gives a count of 2 and still writes
				// one field.
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public string Message {
			get {
				return _message;
			}
			set {
				_message = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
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
					// A number with no named SpeakType member is still cast and kept as it is.
					this.Type = (SpeakType)reader.ReadInt32();
					break;
				case 2:
					this.Message = reader.ReadString();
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
				ProtoBuf.ProtoWriter.WriteInt32((int)Type, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				// A Message set to null is counted yet writes nothing, so it reads back as absent.
				if (Message != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Message, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Type:"+Type.ToString());
			sb.Append(",");
			if (Message!=null) {
				sb.Append("Message:"+Message.ToString());
				sb.Append(",");
			}
			// Drops the comma after the last entry, so a null Message yields just {Type:<value>}.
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
