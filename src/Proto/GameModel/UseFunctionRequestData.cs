/*
 * Serializes a request made of a long Id (field 1), a string Name (field 2), an int Count (field
 * 3) and a string Param (field 4). Setters record their tag in memberSets, and WriteTo writes only
 * the recorded tags. The two string fields additionally need a non-null value before anything is
 * written for them. ReadFrom fills the fields through the same setters, and ToString leaves out
 * whichever string is null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class UseFunctionRequestData : ProtoObject
	{
		public long Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id=value;
				// This pattern repeats in every setter, using keys 1 to 4. WriteTo only checks
				// that a key exists, never the count stored under it.
				if(!memberSets.ContainsKey(1)){
					memberSets[1]=1;
				}else{
					memberSets[1]++;
				}
			}
		}
		private long _id;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name=value;
				if(!memberSets.ContainsKey(2)){
					memberSets[2]=1;
				}else{
					memberSets[2]++;
				}
			}
		}
		private string _name;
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
		public string Param
		{
			get
			{
				return _param;
			}
			set
			{
				_param=value;
				if(!memberSets.ContainsKey(4)){
					memberSets[4]=1;
				}else{
					memberSets[4]++;
				}
			}
		}
		private string _param;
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
				// Tags other than 1 to 4 are skipped.
				switch(flag)
				{
					case 1:
					{
						Id=reader.ReadInt64();
						break;
					}
					case 2:
					{
						// ReadString yields the decoded string for field 2. That value then passes
						// through the Name setter, which marks key 2.
						Name=reader.ReadString();
						break;
					}
					case 3:
					{
						Count=reader.ReadInt32();
						break;
					}
					case 4:
					{
						Param=reader.ReadString();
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
				ProtoWriter.WriteInt64(Id, writer);
			}
			// Name is written only when it was assigned and is non-null. Assigning null marks key
			// 2 but emits no field, so the reader leaves Name null.
			if(memberSets.ContainsKey(2))
			{
				if(Name!=null)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Name, writer);
				}
			}
			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Count, writer);
			}
			// Param follows the same two conditions as Name, under field 4 with the String wire
			// type.
			if(memberSets.ContainsKey(4))
			{
				if(Param!=null)
				{
					ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
					ProtoWriter.WriteString(Param, writer);
				}
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			stringbuilder.Append("Id:"+Id.ToString());
			stringbuilder.Append(",");
			// For Id 7, Count 1 and Name and Param both null, the result is {Id:7,Count:1},
			// because the null strings add neither a label nor a comma.
			if(Name!=null)
			{
				stringbuilder.Append("Name:"+(Name).ToString());
				stringbuilder.Append(",");
			}
			stringbuilder.Append("Count:"+Count.ToString());
			stringbuilder.Append(",");
			if(Param!=null)
			{
				stringbuilder.Append("Param:"+(Param).ToString());
				stringbuilder.Append(",");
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
		}
	}
}
