/*
 * Holds one page of scene entries and reads and writes it in the protobuf wire format through
 * ProtoReader and ProtoWriter. Field 1 carries the Items list and field 5 carries the TopItems
 * list, and each element of both lists is a nested SceneSpecData. Fields 2 to 4 carry Total,
 * StartIndex and Group. Each scalar setter records its field number in the inherited memberSets
 * map, and WriteTo emits a scalar only when its number is there, so an explicitly set zero is sent
 * while a never-set field is left out. ReadFrom clears both lists before decoding, so reusing an
 * instance replaces list contents instead of appending to them.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SceneListData:ProtoObject
    {
        /// <summary>
        /// Stays null until Items is first read. WriteTo, ToString and ClearArray test this field
        /// rather than the property, so they do not create an empty list.
        /// </summary>
        private List<SceneSpecData> _items = null;
		/// <summary>
		/// The getter creates the list on demand, so callers never see null. The setter is private,
		/// so outside code fills the returned list in place.
		/// </summary>
		public List<SceneSpecData> Items
		{
			get
			{
                if (this._items == null)
                {
                    this._items = new List<SceneSpecData>();
                }
				return _items;
			}
			private set
			{
				this._items = value;
			}
		}
		private int _total;
		public int Total
		{
			get
			{
				return _total;
			}
			set
			{
				_total = value;
				// The setter counts calls per field number, but WriteTo only checks that key 2
				// exists. Setting Total to 5 and then to 7 leaves a count of 2, and field 2 is
				// still written once, with the value 7.
				if (!this.memberSets.ContainsKey(2))
				{
					this.memberSets[2] = 1;
				}
				else
				{
					this.memberSets[2]++;
				}
			}
		}
		private int _startindex;
		public int StartIndex
		{
			get
			{
				return _startindex;
			}
			set
			{
				_startindex = value;
				if (!this.memberSets.ContainsKey(3))
				{
					this.memberSets[3] = 1;
				}
				else
				{
					this.memberSets[3]++;
				}
			}
		}
		private int _group;
		public int Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
				if (!this.memberSets.ContainsKey(4))
				{
					this.memberSets[4] = 1;
				}
				else
				{
					this.memberSets[4]++;
				}
			}
		}
		private List<SceneSpecData> _topitems = null;
		public List<SceneSpecData> TopItems
		{
			get
			{
                if (this._topitems == null)
                {
                    this._topitems = new List<SceneSpecData>();
                }
				return _topitems;
			}
			private set
			{
				this._topitems = value;
			}
		}
		/// <summary>
		/// Decodes the count bytes that start at index by wrapping that slice in a MemoryStream,
		/// which is disposed once decoding returns.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom(stream);
			}
		}
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoReader reader)
		{
			// Only the two lists are reset here. If the new input lacks Total, StartIndex or
			// Group, those keep their earlier values and their memberSets entries.
			this.ClearArray();
			// ReadFieldHeader returns 0 when the input or the enclosing sub-item ends, and that
			// stops the loop. Fields may arrive in any order, and a list field may repeat once per
			// element.
			for (int fidx = reader.ReadFieldHeader(); fidx != 0; fidx = reader.ReadFieldHeader())
			{
				switch (fidx)
				{
				case 1:
				{
					SceneSpecData val = new SceneSpecData();
					// StartSubItem and EndSubItem bracket the nested message, so
					// SceneSpecData.ReadFrom stops at its end instead of reading on into this
					// message's later fields.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					val.ReadFrom(reader);
					ProtoReader.EndSubItem(token, reader);
					this.Items.Add(val);
					break;
				}
				case 2:
					this.Total = reader.ReadInt32();
					break;
				case 3:
					this.StartIndex = reader.ReadInt32();
					break;
				case 4:
					this.Group = reader.ReadInt32();
					break;
				case 5:
				{
					SceneSpecData val2 = new SceneSpecData();
					SubItemToken token2 = ProtoReader.StartSubItem(reader);
					val2.ReadFrom(reader);
					ProtoReader.EndSubItem(token2, reader);
					this.TopItems.Add(val2);
					break;
				}
				default:
					// Unrecognised field numbers are skipped so the reader stays aligned on the
					// next header.
					reader.SkipField();
					break;
				}
			}
		}
		public override void WriteTo(Stream stream)
		{
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{
			// Each element is written as its own field-1 group. An empty list and a never-created
			// list both write nothing, so a reader cannot tell them apart.
			if (this._items != null && this._items.Count > 0)
			{
				for (int i = 0; i < this.Items.Count; i++)
				{
					SceneSpecData val = this.Items[i];
					ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
					SubItemToken token = ProtoWriter.StartSubItem(this.Items, writer);
					val.WriteTo(writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
			if (this.memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Total, writer);
			}
			if (this.memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.StartIndex, writer);
			}
			if (this.memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Group, writer);
			}
			if (this._topitems != null && this._topitems.Count > 0)
			{
				for (int j = 0; j < this.TopItems.Count; j++)
				{
					SceneSpecData val2 = this.TopItems[j];
					ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
					SubItemToken token2 = ProtoWriter.StartSubItem(this.TopItems, writer);
					val2.WriteTo(writer);
					ProtoWriter.EndSubItem(token2, writer);
				}
			}
		}
		/// <summary>
		/// Gives a debug string such as {Total:3,StartIndex:0,Group:1} when both lists are empty.
		/// The scalars appear even if never set, and list elements are joined with no separator
		/// between them.
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (this._items != null && this._items.Count > 0)
			{
				sb.Append("Items:[");
				for (int i = 0; i < this.Items.Count; i++)
				{
					sb.Append(this.Items[i].ToString());
				}
				sb.Append("],");
			}
			sb.Append("Total:" + this.Total.ToString());
			sb.Append(",");
			sb.Append("StartIndex:" + this.StartIndex.ToString());
			sb.Append(",");
			sb.Append("Group:" + this.Group.ToString());
			sb.Append(",");
			if (this._topitems != null && this._topitems.Count > 0)
			{
				sb.Append("TopItems:[");
				for (int j = 0; j < this.TopItems.Count; j++)
				{
					sb.Append(this.TopItems[j].ToString());
				}
				sb.Append("],");
			}
			// Every part ends with a comma, so the last one is trimmed before the closing brace.
			if (sb[sb.Length - 1] == ',')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Empties the lists in place rather than replacing them, so a list reference a caller got
		/// from Items earlier is the same list the decode fills.
		/// </summary>
		private void ClearArray()
		{
			if (this._items != null)
			{
				this._items.Clear();
			}
			if (this._topitems != null)
			{
				this._topitems.Clear();
			}
		}
    }
}
