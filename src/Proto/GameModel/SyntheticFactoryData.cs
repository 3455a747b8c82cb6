/*
 * Holds two numeric protobuf fields, a 64-bit value at number 1 and a 32-bit value at number 2,
 * and moves them through the shared ProtoReader/ProtoWriter pattern. The setters mark field
 * numbers in memberSets, WriteTo emits only marked fields, and ReadFrom skips every other field
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SyntheticFactoryData : ProtoObject
	{
		#region Defensive

		private long _lv;
		public long Lv
		{
			get
			{
				return _lv;
			}
			// Assigning 0 still marks field 1, so it is written out explicitly.
			set
			{
				_lv = value;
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
		private int _characterlv;
		public int CharacterLv
		{
			get
			{
				return _characterlv;
			}
			set
			{
				_characterlv = value;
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

		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			int i;
			while ((i = reader.ReadFieldHeader()) != 0)
			{
				switch (i)
				{					
					case 1:
						this.Lv = reader.ReadInt64();
						break;
					
					case 2:
						this.CharacterLv = reader.ReadInt32();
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
				ProtoWriter.WriteInt64(this.Lv, writer);
			}
			if(memberSets.ContainsKey(2)) 
			{
				ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.CharacterLv, writer);
			}
		}

		public override string ToString()
		{
			StringBuilder main = new StringBuilder();
			main.Append("{");
			
			main.Append("Lv:" + this.Lv);
			main.Append(",");
			main.Append("CharacterLv:" + this.CharacterLv);
			main.Append(",");
			// This always trims, because both fields are printed, giving e.g.
			// {Lv:3,CharacterLv:20}.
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
