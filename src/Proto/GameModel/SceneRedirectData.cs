/*
 * Holds scene and service IDs, an Ip string and Port, a character ID, a Token string, a Time
 * value, a data service ID and a nested ActionStatusData, as protobuf fields 1 to 9, and converts
 * them to and from the wire format. Setters record their field numbers in the inherited memberSets
 * map. WriteTo emits a field only if its number is recorded, and for the two strings and the
 * nested message only if the value is also not null. ReadFrom decodes fields in any order, builds
 * a fresh ActionStatusData whenever field 9 appears and skips unknown numbers. ToString lists
 * every numeric value but leaves out null references.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SceneRedirectData:ProtoObject
    {
        private long _sceneid;
		public long SceneID
		{
			get
			{
				return _sceneid;
			}
			set
			{
				_sceneid = value;
				// The setter counts calls per field number, but WriteTo only checks whether key 1
				// exists.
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
		private long _sceneserviceid;
		public long SceneServiceID
		{
			get
			{
				return _sceneserviceid;
			}
			set
			{
				_sceneserviceid = value;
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
		/// <summary>
		/// Assigning null to Ip still records field 3 as set, but WriteTo omits the field in that
		/// case.
		/// </summary>
		private string _ip;
		public string Ip
		{
			get
			{
				return _ip;
			}
			set
			{
				_ip = value;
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
		private int _port;
		public int Port
		{
			get
			{
				return _port;
			}
			set
			{
				_port = value;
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
		private long _characterid;
		public long CharacterID
		{
			get
			{
				return _characterid;
			}
			set
			{
				_characterid = value;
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
		private string _token;
		public string Token
		{
			get
			{
				return _token;
			}
			set
			{
				_token = value;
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
		private long _time;
		public long Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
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
		private long _dataserviceid;
		public long DataServiceID
		{
			get
			{
				return _dataserviceid;
			}
			set
			{
				_dataserviceid = value;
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
		/// A nested message under field 9. ReadFrom replaces it with a new instance each time field
		/// 9 appears, so if the field is repeated only the last one is kept.
		/// </summary>
		private ActionStatusData _enterstatusdata;
		public ActionStatusData EnterStatusData
		{
			get
			{
				return _enterstatusdata;
			}
			set
			{
				_enterstatusdata = value;
				if (!this.memberSets.ContainsKey(9))
				{
					this.memberSets[9] = 1;
				}
				else
				{
					this.memberSets[9]++;
				}
			}
		}
		/// <summary>
		/// Decodes the count bytes starting at index through a temporary MemoryStream.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom(stream);
			}
		}
		/// <summary>
		/// Builds a ProtoReader over the stream, decodes through it and then disposes the reader.
		/// </summary>
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			for (int fidx = reader.ReadFieldHeader(); fidx != 0; fidx = reader.ReadFieldHeader())
			{
				switch (fidx)
				{
				case 1:
					this.SceneID = reader.ReadInt64();
					break;
				case 2:
					this.SceneServiceID = reader.ReadInt64();
					break;
				case 3:
					// ReadString decodes a length-prefixed UTF-8 string, so Ip becomes non-null
					// once field 3 has been read.
					this.Ip = reader.ReadString();
					break;
				case 4:
					this.Port = reader.ReadInt32();
					break;
				case 5:
					this.CharacterID = reader.ReadInt64();
					break;
				case 6:
					this.Token = reader.ReadString();
					break;
				case 7:
					this.Time = reader.ReadInt64();
					break;
				case 8:
					this.DataServiceID = reader.ReadInt64();
					break;
				case 9:
				{
					ActionStatusData val = new ActionStatusData();
					// StartSubItem bounds the nested read, so ActionStatusData.ReadFrom stops at
					// the end of its own message and this loop resumes with the next field.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					val.ReadFrom(reader);
					ProtoReader.EndSubItem(token, reader);
					this.EnterStatusData = val;
					break;
				}
				// Unknown field numbers fall through here; their payload is skipped so the next
				// header is read from the right place.
				default:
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
		/// <summary>
		/// Fields go out in ascending number order. The order does not matter to ReadFrom, which
		/// accepts any order.
		/// </summary>
		public void WriteTo(ProtoWriter writer)
		{
			if (this.memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.SceneID, writer);
			}
			if (this.memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.SceneServiceID, writer);
			}
			// A string that was set to null is skipped, because WriteString needs an actual string
			// to write its length and bytes.
			if (this.memberSets.ContainsKey(3) && this.Ip != null)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				ProtoWriter.WriteString(this.Ip, writer);
			}
			if (this.memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Port, writer);
			}
			if (this.memberSets.ContainsKey(5))
			{
				ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.CharacterID, writer);
			}
			if (this.memberSets.ContainsKey(6) && this.Token != null)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				ProtoWriter.WriteString(this.Token, writer);
			}
			if (this.memberSets.ContainsKey(7))
			{
				ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.Time, writer);
			}
			if (this.memberSets.ContainsKey(8))
			{
				ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.DataServiceID, writer);
			}
			if (this.memberSets.ContainsKey(9) && this.EnterStatusData != null)
			{
				// The nested message is written as a group under field 9. StartSubItem and
				// EndSubItem mark where it begins and ends.
				ProtoWriter.WriteFieldHeader(9, WireType.StartGroup, writer);
				SubItemToken token = ProtoWriter.StartSubItem(this.EnterStatusData, writer);
				this.EnterStatusData.WriteTo(writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		/// <summary>
		/// With Ip and Token null and no status data, the result is
		/// {SceneID:0,SceneServiceID:0,Port:0,CharacterID:0,Time:0,DataServiceID:0}, shown even for
		/// fields never set.
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("SceneID:" + this.SceneID.ToString());
			sb.Append(",");
			sb.Append("SceneServiceID:" + this.SceneServiceID.ToString());
			sb.Append(",");
			if (this.Ip != null)
			{
				sb.Append("Ip:" + this.Ip.ToString());
				sb.Append(",");
			}
			sb.Append("Port:" + this.Port.ToString());
			sb.Append(",");
			sb.Append("CharacterID:" + this.CharacterID.ToString());
			sb.Append(",");
			if (this.Token != null)
			{
				sb.Append("Token:" + this.Token.ToString());
				sb.Append(",");
			}
			sb.Append("Time:" + this.Time.ToString());
			sb.Append(",");
			sb.Append("DataServiceID:" + this.DataServiceID.ToString());
			sb.Append(",");
			if (this.EnterStatusData != null)
			{
				// The nested text comes from ActionStatusData's own ToString.
				sb.Append("EnterStatusData:" + this.EnterStatusData.ToString());
				sb.Append(",");
			}
			if (sb[sb.Length - 1] == ',')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// There are no lists to reset, so scalar, string and nested values from an earlier decode
		/// persist unless the new input overwrites them.
		/// </summary>
		private void ClearArray()
		{
		}
    }
}
