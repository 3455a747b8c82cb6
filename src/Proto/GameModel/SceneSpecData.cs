/*
 * Holds one scene entry, an Id, Name, OwnerName, PlayerCount, Group, Favorite, EnterRule and
 * OwnerID, as protobuf fields 1 to 8, and converts it to and from the wire format. SceneListData
 * carries lists of these as nested messages. Each setter records its field number in the inherited
 * memberSets map, and WriteTo writes only the recorded fields, also dropping the two strings when
 * they are null. EnterRule travels as an Int32 varint and is cast to and from the SceneEnterRule
 * enum. ReadFrom loops over field headers until the reader returns 0 and skips unknown numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SceneSpecData:ProtoObject
    {
        private long _id;
		public long Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				// The setter counts calls, but it is the presence of key 1, not the count, that
				// makes WriteTo emit field 1.
				if (!this.memberSets.ContainsKey(1))
				{
					this.memberSets[1] = 1;
				}
				else
				{
					this.memberSets[1]++;
				}
			}
		}
		private string _name;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				// Recording happens even when the value is null, and WriteTo then adds its own
				// null check.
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
		private string _ownername;
		public string OwnerName
		{
			get
			{
				return _ownername;
			}
			set
			{
				_ownername = value;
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
		private int _playercount;
		public int PlayerCount
		{
			get
			{
				return _playercount;
			}
			set
			{
				_playercount = value;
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
				if (!this.memberSets.ContainsKey(5))
				{
					this.memberSets[5] = 1;
				}
				else
				{
					this.memberSets[5]++;
				}
			}
		}
		private int _favorite;
		public int Favorite
		{
			get
			{
				return _favorite;
			}
			set
			{
				_favorite = value;
				if (!this.memberSets.ContainsKey(6))
				{
					this.memberSets[6] = 1;
				}
				else
				{
					this.memberSets[6]++;
				}
			}
		}
		/// <summary>
		/// Held as the enum but sent as its int value under field 7.
		/// </summary>
		private SceneEnterRule _enterrule;
		public SceneEnterRule EnterRule
		{
			get
			{
				return _enterrule;
			}
			set
			{
				_enterrule = value;
				if (!this.memberSets.ContainsKey(7))
				{
					this.memberSets[7] = 1;
				}
				else
				{
					this.memberSets[7]++;
				}
			}
		}
		private long _ownerid;
		public long OwnerID
		{
			get
			{
				return _ownerid;
			}
			set
			{
				_ownerid = value;
				if (!this.memberSets.ContainsKey(8))
				{
					this.memberSets[8] = 1;
				}
				else
				{
					this.memberSets[8]++;
				}
			}
		}
		/// <summary>
		/// Decodes the slice of count bytes that begins at index in the array.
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
		/// <summary>
		/// When SceneListData calls this, the reader is bounded to this nested message, so the
		/// header loop ends at the message's end rather than at the end of the whole input.
		/// </summary>
		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			for (int fidx = reader.ReadFieldHeader(); fidx != 0; fidx = reader.ReadFieldHeader())
			{
				switch (fidx)
				{
				case 1:
					this.Id = reader.ReadInt64();
					break;
				case 2:
					this.Name = reader.ReadString();
					break;
				case 3:
					this.OwnerName = reader.ReadString();
					break;
				case 4:
					this.PlayerCount = reader.ReadInt32();
					break;
				case 5:
					this.Group = reader.ReadInt32();
					break;
				case 6:
					this.Favorite = reader.ReadInt32();
					break;
				case 7:
					// The cast accepts any int, so a number with no named SceneEnterRule member is
					// stored as is and written back unchanged.
					this.EnterRule = (SceneEnterRule)reader.ReadInt32();
					break;
				case 8:
					this.OwnerID = reader.ReadInt64();
					break;
				default:
					// Skipping consumes the unknown field's payload so the next header lines up.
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
			if (this.memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.Id, writer);
			}
			// A Name set to null counts as set but is not written, and the same holds for
			// OwnerName below.
			if (this.memberSets.ContainsKey(2) && this.Name != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(this.Name, writer);
			}
			if (this.memberSets.ContainsKey(3) && this.OwnerName != null)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				ProtoWriter.WriteString(this.OwnerName, writer);
			}
			if (this.memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.PlayerCount, writer);
			}
			if (this.memberSets.ContainsKey(5))
			{
				ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Group, writer);
			}
			if (this.memberSets.ContainsKey(6))
			{
				ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Favorite, writer);
			}
			if (this.memberSets.ContainsKey(7))
			{
				ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
				// The enum is written as its underlying int, so a round trip keeps the numeric
				// value.
				ProtoWriter.WriteInt32((int)this.EnterRule, writer);
			}
			if (this.memberSets.ContainsKey(8))
			{
				ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.OwnerID, writer);
			}
		}
		/// <summary>
		/// Gives, for Id 7 with both strings null,
		/// {Id:7,PlayerCount:0,Group:0,Favorite:0,EnterRule:…,OwnerID:0}. EnterRule prints its
		/// member name, or the number when no member matches.
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:" + this.Id.ToString());
			sb.Append(",");
			if (this.Name != null)
			{
				sb.Append("Name:" + this.Name.ToString());
				sb.Append(",");
			}
			if (this.OwnerName != null)
			{
				sb.Append("OwnerName:" + this.OwnerName.ToString());
				sb.Append(",");
			}
			sb.Append("PlayerCount:" + this.PlayerCount.ToString());
			sb.Append(",");
			sb.Append("Group:" + this.Group.ToString());
			sb.Append(",");
			sb.Append("Favorite:" + this.Favorite.ToString());
			sb.Append(",");
			sb.Append("EnterRule:" + this.EnterRule.ToString());
			sb.Append(",");
			sb.Append("OwnerID:" + this.OwnerID.ToString());
			sb.Append(",");
			// Every part ends with a comma, so the final one is trimmed before the closing brace.
			if (sb[sb.Length - 1] == ',')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		private void ClearArray()
		{
		}
    }
}
