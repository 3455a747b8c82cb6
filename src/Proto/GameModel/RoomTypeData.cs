/*
 * Represents one room record as six protobuf fields numbered 1 to 6: two 64-bit integers, two
 * strings and two 32-bit integers. Each setter counts its assignments in the inherited memberSets
 * dictionary under its field number, and WriteTo emits a field only when that key exists. ReadFrom
 * takes a byte range or a stream, wraps it in a ProtoReader and loops over field headers. Each
 * value goes through the setters, so every field read is marked for writing again. ToString prints
 * every numeric field and only the non-null strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class RoomTypeData : ProtoObject
	{
		#region Defensive

		private long _id;
		public long Id
		{
			get
			{
				return _id;
			}
			// Assigning through this setter, not through _id, is what marks field 1 for output;
			// changing the backing field directly leaves it unmarked.
			set
			{
				_id = value;
				if(!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1]++;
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
				if(!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2]++;
				}
			}
		}
		private string _code;
		public string Code
		{
			get
			{
				return _code;
			}
			set
			{
				_code = value;
				if(!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3]++;
				}
			}
		}
		private long _scenetype;
		public long SceneType
		{
			get
			{
				return _scenetype;
			}
			set
			{
				_scenetype = value;
				if(!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4]++;
				}
			}
		}
		private int _wincoin;
		public int WinCoin
		{
			get
			{
				return _wincoin;
			}
			set
			{
				_wincoin = value;
				if(!memberSets.ContainsKey(5))
				{
					memberSets[5] = 1;
				}
				else
				{
					memberSets[5]++;
				}
			}
		}
		private int _failcoin;
		public int FailCoin
		{
			get
			{
				return _failcoin;
			}
			set
			{
				_failcoin = value;
				if(!memberSets.ContainsKey(6))
				{
					memberSets[6] = 1;
				}
				else
				{
					memberSets[6]++;
				}
			}
		}
		#endregion


		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (var stream = new MemoryStream(bytes, index, count))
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
		/// A header of 0 ends the loop and unknown numbers are skipped, so data carrying extra
		/// fields still loads its known ones.
		/// </summary>
		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			int i;
			while ((i = reader.ReadFieldHeader()) != 0)
			{
				switch (i)
				{					
					case 1:
						this.Id = reader.ReadInt64();
						break;
					
					case 2:
						this.Name = reader.ReadString();
						break;
					
					case 3:
						this.Code = reader.ReadString();
						break;
					
					case 4:
						this.SceneType = reader.ReadInt64();
						break;
					
					case 5:
						this.WinCoin = reader.ReadInt32();
						break;
					
					case 6:
						this.FailCoin = reader.ReadInt32();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{

			if(memberSets.ContainsKey(1)) 
			{
				ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.Id, writer);
			}
			// A string field needs both the set mark and a non-null value; setting Name to null
			// marks it but writes nothing.
			if(memberSets.ContainsKey(2)) 
			{
				if (this.Name != null)
				{
					ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.Name, writer);
				}
			}
			if(memberSets.ContainsKey(3)) 
			{
				if (this.Code != null)
				{
					ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.Code, writer);
				}
			}
			if(memberSets.ContainsKey(4)) 
			{
				ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.SceneType, writer);
			}
			// Int32 values go out as varints, so a negative WinCoin takes ten bytes on the wire,
			// as in standard protobuf int32 encoding.
			if(memberSets.ContainsKey(5)) 
			{
				ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.WinCoin, writer);
			}
			if(memberSets.ContainsKey(6)) 
			{
				ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.FailCoin, writer);
			}
		}

		public override string ToString()
		{
			StringBuilder main = new StringBuilder();
			main.Append("{");
			
			main.Append("Id:" + this.Id);
			main.Append(",");
			// Null strings are left out of the text, while numeric fields always appear even when
			// never set, e.g. {Id:0,SceneType:0,WinCoin:0,FailCoin:0} for a fresh object.
			if (this.Name != null)
			{
				main.Append("Name:" + this.Name);
				main.Append(",");
			}
			if (this.Code != null)
			{
				main.Append("Code:" + this.Code);
				main.Append(",");
			}
			main.Append("SceneType:" + this.SceneType);
			main.Append(",");
			main.Append("WinCoin:" + this.WinCoin);
			main.Append(",");
			main.Append("FailCoin:" + this.FailCoin);
			main.Append(",");
			// Drops the last comma before the closing brace.
			if(main[main.Length-1] == ',') 
			{
				main.Remove(main.Length-1, 1);
			}
			main.Append("}");
			return main.ToString();
		}

		private void ClearArray()
		{
		}
	}
}
