/*
 * Serializes four fields: EntityName as field 1, a long Type as field 2, an int Count as field 3
 * and a string Source as field 4. Every setter records its tag in memberSets, and WriteTo emits
 * only recorded tags, so any subset of the four can be sent. ReadFrom decodes through the setters,
 * so the tags it reads are marked and will be written again. ToString lists the three numeric
 * fields always and Source only when it is not null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class GetNewObjectData : ProtoObject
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
				// The same pattern runs in all four setters, using keys 1 to 4. The key's
				// presence, not the count stored under it, is what WriteTo tests.
				if(!memberSets.ContainsKey(1)){
					memberSets[1]=1;
				}else{
					memberSets[1]++;
				}
			}
		}
		private EntityName _entityname;
		public long Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type=value;
				if(!memberSets.ContainsKey(2)){
					memberSets[2]=1;
				}else{
					memberSets[2]++;
				}
			}
		}
		private long _type;
		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count=value;
				if(!memberSets.ContainsKey(3)){
					memberSets[3]=1;
				}else{
					memberSets[3]++;
				}
			}
		}
		private int _count;
		public string Source
		{
			get
			{
				return _source;
			}
			set
			{
				_source=value;
				if(!memberSets.ContainsKey(4)){
					memberSets[4]=1;
				}else{
					memberSets[4]++;
				}
			}
		}
		private string _source;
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
				// Tags outside 1 to 4 are skipped.
				switch(flag)
				{
					case 1:
					{
						// The int is cast to the enum without a range check. A number that matches
						// no named member is still stored and written back unchanged.
						EntityName=(EntityName)reader.ReadInt32();
						break;
					}
					case 2:
					{
						Type=reader.ReadInt64();
						break;
					}
					case 3:
					{
						// Count uses ReadInt32, while Type uses ReadInt64. A field-3 value that
						// does not fit in an int cannot be read into Count.
						Count=reader.ReadInt32();
						break;
					}
					case 4:
					{
						Source=reader.ReadString();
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
			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Type, writer);
			}
			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Count, writer);
			}
			// Source needs two conditions: it must have been assigned and must be non-null.
			// Assigning null marks key 4 but writes nothing, so the receiver reads Source as null.
			if(memberSets.ContainsKey(4))
			{
				if(Source!=null)
				{
					ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
					ProtoWriter.WriteString(Source, writer);
				}
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			stringbuilder.Append("EntityName:"+EntityName.ToString());
			stringbuilder.Append(",");
			stringbuilder.Append("Type:"+Type.ToString());
			stringbuilder.Append(",");
			stringbuilder.Append("Count:"+Count.ToString());
			stringbuilder.Append(",");
			if(Source!=null)
			{
				stringbuilder.Append("Source:"+(Source).ToString());
				stringbuilder.Append(",");
			}
			// With Source null the result looks like {EntityName:X,Type:2,Count:1}. The comma left
			// by Count is removed here.
			if(stringbuilder[stringbuilder.Length-1]==',')
			{
				stringbuilder.Remove(stringbuilder.Length-1,1);
			}
			stringbuilder.Append("}");
			return stringbuilder.ToString();
		}
		private void ClearArray()
		{
		}
	}
}
