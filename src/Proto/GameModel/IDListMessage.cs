/*
 * Holds a repeated list of long ids under field 1 for protobuf-net encoding. Each id is a plain
 * varint with its own field header rather than a nested item. Reading therefore appends one id per
 * field-1 occurrence, and writing emits one header and value per id in list order. The list is
 * emptied before decoding and created lazily by the Items getter; WriteTo and ToString read _items
 * directly so that a null list stays unallocated and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A list of ids.
	/// </summary>
	public class IDListMessage : ProtoObject {
		private System.Collections.Generic.List<long> _items;
		
		public System.Collections.Generic.List<long> Items {
			get {
				if (_items == null) {
					_items = new System.Collections.Generic.List<long>();
				}
				return _items;
			}
			private set {
				_items = value;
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
					long tmpItems = reader.ReadInt64();
					this.Items.Add(tmpItems);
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
			if (_items != null && _items.Count > 0) {
				for (int i=0; i<Items.Count; i++) {
					long tmpItems = Items[i];
					// Three ids give three field-1 headers, each followed by its varint.
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
					ProtoBuf.ProtoWriter.WriteInt64(tmpItems, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (_items != null && _items.Count > 0) {
				sb.Append("Items:[");
				for (int i=0; i<Items.Count; i++) {
					// Ids are joined with no separator, so ids 12 and 3 print as {Items:[123]}.
					sb.Append(Items[i].ToString());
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
			if (_items != null) {
				_items.Clear();
			}
		}
	}
}
