/*
 * Serializes a relation group selector, a start index and a count as fields 1 to 3 with
 * protobuf-net. The RelationGroup enum travels as its int value: ReadFrom casts the decoded int
 * back to the enum and WriteTo casts it to int. Setters record each field number in memberSets,
 * and WriteTo writes only recorded fields, so any of the three may be left out. Decoding sets the
 * fields it finds and leaves the others as they were.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Asks for a page of one relation group.
	/// </summary>
	public class GetRelationDatasRequest : ProtoObject {
		private RelationGroup _group;
		private int _startindex;
		private int _count;
		
		public RelationGroup Group {
			get {
				return _group;
			}
			set {
				_group = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public int StartIndex {
			get {
				return _startindex;
			}
			set {
				_startindex = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public int Count {
			get {
				return _count;
			}
			set {
				_count = value;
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

		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					// The cast does not check the value, so an int with no matching RelationGroup
					// member still lands in Group unchanged.
					this.Group = (RelationGroup)reader.ReadInt32();
					break;
				case 2:
					this.StartIndex = reader.ReadInt32();
					break;
				case 3:
					this.Count = reader.ReadInt32();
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
		/// Field order 1, 2, 3 matches the read switch; a StartIndex of 0 is sent only when it was
		/// assigned.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Group, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(StartIndex, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(Count, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Enum ToString gives the member name, or the number when the value has no named
			// member, e.g. {Group:5,StartIndex:0,Count:20}.
			sb.Append("Group:"+Group.ToString());
			sb.Append(",");
			sb.Append("StartIndex:"+StartIndex.ToString());
			sb.Append(",");
			sb.Append("Count:"+Count.ToString());
			sb.Append(",");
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
