/*
 * Holds a repeated list of AwardSpecData under field 1. Reading wraps the bytes or stream in a
 * ProtoReader, clears the list, then reads each field-1 entry as a sub-item and appends it.
 * Writing emits each entry as a field-1 group around that entry's own WriteTo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A list of awards.
	/// </summary>
	public class AwardResultData : ProtoObject {
		private System.Collections.Generic.List<AwardSpecData> _datas;
		
		/// <summary>
		/// The getter creates the list on first use, so callers never get null. WriteTo and
		/// ToString test _datas directly, so an untouched message never allocates a list.
		/// </summary>
		public System.Collections.Generic.List<AwardSpecData> Datas {
			get {
				if (_datas == null) {
					_datas = new System.Collections.Generic.List<AwardSpecData>();
				}
				return _datas;
			}
			private set {
				_datas = value;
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
			// Empties any list left from an earlier read, so a second ReadFrom replaces the
			// entries instead of adding to them.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					AwardSpecData tmpDatas = new AwardSpecData();
					// The token bounds the nested entry so that its ReadFrom stops at the entry's
					// end. EndSubItem must get the same token.
					ProtoBuf.SubItemToken tmpDatasStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpDatas.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpDatasStart, reader);
					this.Datas.Add(tmpDatas);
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
			if (_datas != null && _datas.Count > 0) {
				for (int i=0; i<Datas.Count; i++) {
					AwardSpecData tmpDatas = Datas[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpDatasToken = ProtoBuf.ProtoWriter.StartSubItem(Datas, writer);
					tmpDatas.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpDatasToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Entries are appended with no separator, so two entries print as
			// {Datas:[{...}{...}]}. An empty list prints as {}.
			if (_datas != null && _datas.Count > 0) {
				sb.Append("Datas:[");
				for (int i=0; i<Datas.Count; i++) {
					sb.Append(Datas[i].ToString());
				}
				sb.Append("],");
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
