/*
 * Holds six byte-sized values, X, Y, Z and L, W, H, read and written as protobuf varint fields 1
 * to 6. SceneTypeData embeds instances as its repeated field 13. It calls the ProtoReader overload
 * of ReadFrom and the ProtoWriter overload of WriteTo inside sub-item tokens. The setters track
 * presence per field in memberSets, so WriteTo skips any value never assigned. The stream
 * overloads build and close their own reader or writer around those same loops.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SceneStructureCellData : ProtoObject
	{
		#region Defensive

		/// <summary>
		/// Each value is a byte, so its range is 0 to 255.
		/// </summary>
		private byte _x;
		public byte X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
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
		private byte _y;
		public byte Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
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
		private byte _z;
		public byte Z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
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
		private byte _l;
		public byte L
		{
			get
			{
				return _l;
			}
			set
			{
				_l = value;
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
		private byte _w;
		public byte W
		{
			get
			{
				return _w;
			}
			set
			{
				_w = value;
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
		private byte _h;
		public byte H
		{
			get
			{
				return _h;
			}
			set
			{
				_h = value;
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
		/// When SceneTypeData calls this inside a sub-item, ReadFieldHeader returns 0 at the end of
		/// the embedded message rather than at the end of the whole stream.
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
						this.X = reader.ReadByte();
						break;
					
					case 2:
						this.Y = reader.ReadByte();
						break;
					
					case 3:
						this.Z = reader.ReadByte();
						break;
					
					case 4:
						this.L = reader.ReadByte();
						break;
					
					case 5:
						this.W = reader.ReadByte();
						break;
					
					case 6:
						this.H = reader.ReadByte();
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
				// A set value of 0 is still written, costing a one-byte header plus a one-byte
				// varint. A value of 200 needs a two-byte varint, three bytes in all.
				ProtoWriter.WriteByte(this.X, writer);
			}
			if(memberSets.ContainsKey(2)) 
			{
				ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteByte(this.Y, writer);
			}
			if(memberSets.ContainsKey(3)) 
			{
				ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteByte(this.Z, writer);
			}
			if(memberSets.ContainsKey(4)) 
			{
				ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteByte(this.L, writer);
			}
			if(memberSets.ContainsKey(5)) 
			{
				ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteByte(this.W, writer);
			}
			if(memberSets.ContainsKey(6)) 
			{
				ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteByte(this.H, writer);
			}
		}

		public override string ToString()
		{
			StringBuilder main = new StringBuilder();
			main.Append("{");
			
			main.Append("X:" + this.X);
			main.Append(",");
			main.Append("Y:" + this.Y);
			main.Append(",");
			main.Append("Z:" + this.Z);
			main.Append(",");
			main.Append("L:" + this.L);
			main.Append(",");
			main.Append("W:" + this.W);
			main.Append(",");
			main.Append("H:" + this.H);
			main.Append(",");
			// This is always true here because the last append is a comma; the result looks like
			// {X:1,Y:2,Z:0,L:4,W:1,H:1}.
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
