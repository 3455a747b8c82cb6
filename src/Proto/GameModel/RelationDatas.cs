/*
 * Puts a RelationGroup tag (field 1), a repeated list of RelationData (field 2) and one
 * RelationSummaryData (field 3) into a single protobuf message. ReadFrom first empties the list,
 * then appends one RelationData for each field-2 entry and replaces Summary on each field-3 entry,
 * reading every nested object through its own ReadFrom inside a sub-item. WriteTo writes Group and
 * Summary only when they are marked in memberSets, and writes the list whenever it has items, one
 * field-2 entry per element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// The relations of one group, with the counts of all groups.
	/// </summary>
	public class RelationDatas : ProtoObject {
		private RelationGroup _group;
		/// <summary>
		/// The Datas getter allocates this lazily; the other methods test the field itself, so an
		/// empty list is never created just to be written or printed.
		/// </summary>
		private System.Collections.Generic.List<RelationData> _datas;
		private RelationSummaryData _summary;
		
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
		/// <summary>
		/// The getter never returns null, and the setter is private, so callers fill the returned
		/// list rather than swap it.
		/// </summary>
		public System.Collections.Generic.List<RelationData> Datas {
			get {
				if (_datas == null) {
					_datas = new System.Collections.Generic.List<RelationData>();
				}
				return _datas;
			}
			private set {
				_datas = value;
			}
		}
		public RelationSummaryData Summary {
			get {
				return _summary;
			}
			set {
				_summary = value;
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
			// Clears only the list; Group and Summary from an earlier read remain if the new input
			// lacks field 1 or 3.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Group = (RelationGroup)reader.ReadInt32();
					break;
				case 2:
					RelationData tmpDatas = new RelationData();
					// The sub-item bounds the nested read, so the RelationData loop sees header 0
					// at the end of this item, and EndSubItem resumes the outer loop after it.
					ProtoBuf.SubItemToken tmpDatasStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpDatas.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpDatasStart, reader);
					this.Datas.Add(tmpDatas);
					break;
				case 3:
					RelationSummaryData tmpSummary = new RelationSummaryData();
					ProtoBuf.SubItemToken tmpSummaryStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpSummary.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpSummaryStart, reader);
					this.Summary = tmpSummary;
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
				ProtoBuf.ProtoWriter.WriteInt32((int)Group, writer);
			}
			// The list has no memberSets entry; a list that is empty or was never used writes
			// nothing.
			if (_datas != null && _datas.Count > 0) {
				for (int i=0; i<Datas.Count; i++) {
					RelationData tmpDatas = Datas[i];
					// Each element gets its own field-2 header and group frame, so N items give N
					// entries in list order.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpDatasToken = ProtoBuf.ProtoWriter.StartSubItem(Datas, writer);
					tmpDatas.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpDatasToken, writer);
				}
			}
			if (this.memberSets.ContainsKey(3)) {
				// A Summary set to null keeps its mark but is not written.
				if (Summary != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpSummaryToken = ProtoBuf.ProtoWriter.StartSubItem(Summary, writer);
					Summary.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpSummaryToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Group:"+Group.ToString());
			sb.Append(",");
			if (_datas != null && _datas.Count > 0) {
				sb.Append("Datas:[");
				// Items print back to back, with no separator between them.
				for (int i=0; i<Datas.Count; i++) {
					sb.Append(Datas[i].ToString());
				}
				sb.Append("],");
			}
			if (Summary!=null) {
				sb.Append("Summary:"+Summary.ToString());
				sb.Append(",");
			}
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		private void ClearArray() {
			if (_datas != null) {
				_datas.Clear();
			}
		}
	}
}
