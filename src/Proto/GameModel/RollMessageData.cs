/*
 * Carries a text message and an integer count as protobuf fields 1 (length-prefixed string) and 2
 * (varint), read and written with protobuf-net. Setters mark field numbers in memberSets, WriteTo
 * emits only marked fields, and ReadFrom decodes through the setters so that decoded fields are
 * marked.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A rolling notice shown Times times.
	/// </summary>
	public class RollMessageData : ProtoObject {
		private string _message;
		private int _times;
		
		public string Message {
			get {
				return _message;
			}
			set {
				_message = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public int Times {
			get {
				return _times;
			}
			set {
				_times = value;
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
					// ReadString reads a length prefix followed by that many UTF-8 bytes.
					this.Message = reader.ReadString();
					break;
				case 2:
					this.Times = reader.ReadInt32();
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

		/// <summary>
		/// A Message that is marked but null is skipped because there is no string to write, so a
		/// reader then sees no field 1 at all.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				if (Message != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Message, writer);
				}
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(Times, writer);
			}
		}

		/// <summary>
		/// Null Message is left out of the text; for example, Message "hi" with Times 3 prints
		/// {Message:hi,Times:3}, and a null Message with Times 3 prints {Times:3}.
		/// </summary>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (Message!=null) {
				sb.Append("Message:"+Message.ToString());
				sb.Append(",");
			}
			sb.Append("Times:"+Times.ToString());
			sb.Append(",");
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		/// <summary>
		/// Empty, so ReadFrom never resets fields that the input does not contain.
		/// </summary>
		private void ClearArray() {
		}
	}
}
