/*
 * Carries a seconds countdown (a 32-bit int in field 1) and a LastNames string (field 2) in
 * protobuf form. The setters record each field in memberSets, ReadFrom assigns through them and
 * skips other field numbers, and WriteTo emits only the recorded fields, with the string also
 * required to be non-null. The Stream and byte-array overloads only set up and release the reader
 * or writer.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Countdown and last winners of the online award.
	/// </summary>
	public class OnlineRandomAwardsActivityData : ProtoObject {
		/// <summary>
		/// Nothing checks the range; WriteInt32 encodes a negative value as a ten-byte varint, as
		/// protobuf does for negative int32.
		/// </summary>
		private int _nextleftseconds;
		/// <summary>
		/// LastNames is one string, and this code neither splits nor parses it.
		/// </summary>
		private string _lastnames;
		
		public int NextLeftSeconds {
			get {
				return _nextleftseconds;
			}
			set {
				_nextleftseconds = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public string LastNames {
			get {
				return _lastnames;
			}
			set {
				_lastnames = value;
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
					this.NextLeftSeconds = reader.ReadInt32();
					break;
				case 2:
					this.LastNames = reader.ReadString();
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
				ProtoBuf.ProtoWriter.WriteInt32(NextLeftSeconds, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				// A LastNames set to null stays marked but is not written, and ToString then
				// leaves it out.
				if (LastNames != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(LastNames, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("NextLeftSeconds:"+NextLeftSeconds.ToString());
			sb.Append(",");
			if (LastNames!=null) {
				sb.Append("LastNames:"+LastNames.ToString());
				sb.Append(",");
			}
			// Example: NextLeftSeconds 30 with LastNames null gives "{NextLeftSeconds:30}".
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
