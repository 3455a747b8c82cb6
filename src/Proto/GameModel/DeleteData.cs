/*
 * Serializes an EntityName enum and a long Id as varint protobuf fields 1 and 2. Each setter
 * records its field number in memberSets, and WriteTo writes a field only when that key is
 * present. As a result, a field never assigned is left out, while a field assigned even to zero is
 * written. ReadFrom assigns through the same setters, so every field it decodes is written back by
 * a later WriteTo.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class DeleteData : ProtoObject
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
				// The value is a count of assignments. WriteTo only checks whether the key exists,
				// so assigning twice writes the same output as assigning once.
				if(!memberSets.ContainsKey(1)){
					memberSets[1]=1;
				}else{
					memberSets[1]++;
				}
			}
		}
		private EntityName _entityname;
		public long Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id=value;
				if(!memberSets.ContainsKey(2)){
					memberSets[2]=1;
				}else{
					memberSets[2]++;
				}
			}
		}
		private long _id;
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
			// ReadFieldHeader returns 0 at the end of the input, which ends the loop. Tags this
			// class does not handle go to SkipField, so their payload is consumed instead of being
			// misread as the next header.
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
						Id=reader.ReadInt64();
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
				ProtoWriter.WriteInt64(Id, writer);
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			stringbuilder.Append("EntityName:"+EntityName.ToString());
			stringbuilder.Append(",");
			stringbuilder.Append("Id:"+Id.ToString());
			stringbuilder.Append(",");
			// For EntityName X and Id 5 the builder holds {EntityName:X,Id:5, at this point, and
			// the trailing comma is removed before the closing brace.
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
