/*
 * Holds a list of EquipData messages stored as repeated field 1. ReadFrom clears the list, then
 * for each field-1 entry builds a fresh EquipData, lets it decode its own fields inside a sub-item
 * bound, and appends it. WriteTo reverses this, writing each element as a group under field 1. The
 * list stays null until first accessed, and WriteTo and ToString test the backing field, so an
 * untouched instance writes nothing and creates no list.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class EquipDatas : ProtoObject
	{
		public List<Proto.GameModel.EquipData> Datas
		{
			get
			{
				if(_datas==null)
				{
					_datas=new List<Proto.GameModel.EquipData>();
				}
				return _datas;
			}
			private set
			{
				 _datas=value;
			}
		}
		private List<Proto.GameModel.EquipData> _datas;
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using(MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				ReadFrom(stream);
			}
		}
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoReader reader)
		{
			ClearArray();
			int flag;
			while((flag=reader.ReadFieldHeader())!=0)
			{	
				switch(flag)
				{				
					case 1:
					{
						// StartSubItem limits the reader to this one element. The nested ReadFrom
						// loop therefore stops at the element's end instead of consuming the rest
						// of the outer message, and EndSubItem then returns to the outer field
						// sequence.
						var submessage= new Proto.GameModel.EquipData();
						SubItemToken token=ProtoReader.StartSubItem(reader);
						submessage.ReadFrom(reader);
						ProtoReader.EndSubItem(token, reader);
						Datas.Add(submessage);
						break;	
					}
					default:
					{
						reader.SkipField();
						break;
					}
				}
			}
		}
		public override void WriteTo(Stream stream)
		{
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{
			// A null or empty list writes no bytes, so decoding that output gives back an empty
			// list.
			if(_datas!=null&&_datas.Count>0)
			{
				for(int i=0;i<Datas.Count;++i)
				{
					Proto.GameModel.EquipData submessage=Datas[i];
					// The element is written with the StartGroup wire type, and EndSubItem writes
					// the matching end-group marker. StartSubItem on the reading side accepts this
					// group form.
					ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
					SubItemToken token=ProtoWriter.StartSubItem(Datas, writer);
					submessage.WriteTo(writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			if(_datas!=null && _datas.Count>0)
			{
				stringbuilder.Append("Datas:[");
				for(int i=0;i<Datas.Count;++i)
				{
					stringbuilder.Append(Datas[i].ToString());
				}
				stringbuilder.Append("],");
			}
			if(stringbuilder[stringbuilder.Length-1]==',')
			{
				stringbuilder.Remove(stringbuilder.Length-1,1);
			}
			stringbuilder.Append("}");
			return stringbuilder.ToString();
		}
		private void ClearArray()
		{
			if(_datas!=null)
			{
				_datas.Clear();
			}
		}
	}
}
