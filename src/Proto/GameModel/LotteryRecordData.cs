/*
 * Carries a lottery id and a NextFreeTime value, both 64-bit, as protobuf varint fields 1 and 2.
 * The setters record each field in memberSets, ReadFrom fills the fields through those setters,
 * and WriteTo emits only the recorded ones, in field-number order. The outer ReadFrom and WriteTo
 * overloads only build and release the ProtoReader or ProtoWriter around the inner ones.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// One lottery with its next free time.
	/// </summary>
	public class LotteryRecordData : ProtoObject {
		private long _id;
		private long _nextfreetime;
		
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
		public long NextFreeTime {
			get {
				return _nextfreetime;
			}
			set {
				_nextfreetime = value;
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
			// ClearArray does nothing here, so when this object is read into again, a field
			// missing from the new input keeps its earlier value and its memberSets mark.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Id = reader.ReadInt64();
					break;
				case 2:
					this.NextFreeTime = reader.ReadInt64();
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
			// A NextFreeTime of 0 is still written once it has been set; only a field that was
			// never assigned is omitted.
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(NextFreeTime, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:"+Id.ToString());
			sb.Append(",");
			sb.Append("NextFreeTime:"+NextFreeTime.ToString());
			sb.Append(",");
			// Example: Id 3 and NextFreeTime 0 give "{Id:3,NextFreeTime:0}"; both values print
			// even when they were never set.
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
