/*
 * Serializes an EntityName (varint field 1) and a list of long ids (repeated field 2). EntityName
 * follows the memberSets rule: its setter records key 1, and WriteTo emits the field only when
 * that key exists. IdList is not gated by memberSets; it is written whenever its backing list
 * exists. Each ReadFrom first empties the list through ClearArray, so ids from an earlier decode
 * do not pile up with the new ones.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class DeleteObjectsMessage : ProtoObject
	{
		public EntityName EntityName
		{
			get
			{
				return _entityname;
			}
			set
			{
				_entityname=value;
				if(!memberSets.ContainsKey(1)){
					memberSets[1]=1;
				}else{
					memberSets[1]++;
				}
			}
		}
		private EntityName _entityname;
		/// <summary>
		/// This getter never returns null, because the first access creates an empty list. The
		/// setter is private, so callers change the list's contents but not the instance.
		/// </summary>
		public List<long> IdList
		{
			get
			{
				if(_idlist==null)
				{
					_idlist=new List<long>();
				}
				return _idlist;
			}
			private set
			{
				 _idlist=value;
			}
		}
		private List<long> _idlist;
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
						EntityName=(EntityName)reader.ReadInt32();
						break;
					}
					case 2:
					{
						// Each field-2 entry carries one id and is appended in wire order. For
						// example, input holding ids 3 then 7 passes through this case twice and
						// yields [3, 7].
						var temp=reader.ReadInt64();
						IdList.Add(temp);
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
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt32((int)EntityName, writer);
			}
			// The check uses the backing field rather than IdList, so writing does not create a
			// list. Each id gets its own field-2 header instead of one packed block, so two ids
			// produce two header/value pairs.
			if(_idlist!=null)
			{
				for(int i=0;i<IdList.Count;++i)
				{
				long val=IdList[i];
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt64(val, writer);
				}
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			stringbuilder.Append("EntityName:"+EntityName.ToString());
			stringbuilder.Append(",");
			// The IdList entry is omitted entirely when the list is null or empty. In that case
			// the output is just {EntityName:X}.
			if(_idlist!=null && _idlist.Count>0)
			{
				stringbuilder.Append("IdList:[");
				for(int i=0;i<IdList.Count;++i)
				{
					stringbuilder.Append(IdList[i].ToString());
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
			if(_idlist!=null)
			{
				_idlist.Clear();
			}
		}
	}
}
