/*
 * Wraps a repeated list of IDCountMessage items under field 1 for protobuf-net encoding. Reading
 * empties the list, then decodes each field-1 occurrence as a nested item bounded by StartSubItem
 * and EndSubItem and appends it, so item order follows the input. Writing emits one group per item
 * in list order and nothing for a null or empty list. The Items getter creates the list on first
 * access, so the write and print paths check _items directly to avoid that.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A list of ids with counts.
	/// </summary>
	public class IDCountListMessage : ProtoObject {
		private System.Collections.Generic.List<IDCountMessage> _items;
		
		public System.Collections.Generic.List<IDCountMessage> Items {
			get {
				if (_items == null) {
					_items = new System.Collections.Generic.List<IDCountMessage>();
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
					IDCountMessage tmpItems = new IDCountMessage();
					ProtoBuf.SubItemToken tmpItemsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpItems.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpItemsStart, reader);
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
					IDCountMessage tmpItems = Items[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					// The token from StartSubItem must be handed to EndSubItem after the item's
					// fields are written, which closes that group before the next header.
					ProtoBuf.SubItemToken tmpItemsToken = ProtoBuf.ProtoWriter.StartSubItem(Items, writer);
					tmpItems.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpItemsToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (_items != null && _items.Count > 0) {
				sb.Append("Items:[");
				for (int i=0; i<Items.Count; i++) {
					// Items are appended with no separator, e.g.
					// {Items:[{Id:1,Count:2}{Id:3,Count:4}]}.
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
