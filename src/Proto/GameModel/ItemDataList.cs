/*
 * Holds a list of ItemData messages stored as repeated field 1. ReadFrom empties the list through
 * ClearArray, then decodes each field-1 entry into a new ItemData inside its own sub-item and
 * appends it in wire order. WriteTo emits each element as a group under field 1, and emits nothing
 * when the list is null or empty. The Datas getter creates the list lazily, while WriteTo,
 * ToString and ClearArray read the backing field so they do not create it.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class ItemDataList : ProtoObject
	{
		public List<Proto.GameModel.ItemData> Datas
		{
			get
			{
				if(_datas==null)
				{
					_datas=new List<Proto.GameModel.ItemData>();
				}
				return _datas;
			}
			private set
			{
				 _datas=value;
			}
		}
		private List<Proto.GameModel.ItemData> _datas;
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
						// A new instance is created per entry, so elements in the list never share
						// state with one another.
						var submessage= new Proto.GameModel.ItemData();
						// The bound set by StartSubItem is what lets the element's ReadFrom loop
						// stop at its own end. Without it, that loop would read the following
						// elements as its own fields.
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
			if(_datas!=null&&_datas.Count>0)
			{
				for(int i=0;i<Datas.Count;++i)
				{
					Proto.GameModel.ItemData submessage=Datas[i];
					// The element is written as a group, and EndSubItem writes the end-group
					// marker. Decoding reverses this through StartSubItem and EndSubItem in
					// ReadFrom.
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
