/*
 * Serializes an item record with a long Id (field 1), a long Type (field 2) and an int Count
 * (field 3), all as varints. Each setter marks its field number in memberSets, and WriteTo writes
 * only marked fields in tag order 1, 2, 3. ItemDataList decodes each of its elements by calling
 * ReadFrom(ProtoReader) inside a sub-item bound. The header loop then ends at that element's
 * end-group marker rather than at the end of the stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class ItemData : ProtoObject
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
				// The key marks the field as set, and it stays marked from then on. Assigning 0
				// therefore still causes the field to be written.
				if(!memberSets.ContainsKey(1)){
					memberSets[1]=1;
				}else{
					memberSets[1]++;
				}
			}
		}
		private long _id;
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
				// Tags other than 1 to 3 are skipped.
				switch(flag)
				{
					case 1:
					{
						Id=reader.ReadInt64();
						break;
					}
					case 2:
					{
						Type=reader.ReadInt64();
						break;
					}
					case 3:
					{
						// A negative Count decodes correctly because the writer uses the same
						// int32 varint encoding.
						Count=reader.ReadInt32();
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
			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt64(Type, writer);
			}
			// WriteInt32 under WireType.Variant follows the protobuf int32 rule. A negative Count,
			// such as -1, is sign-extended and takes ten bytes on the wire.
			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(Count, writer);
			}
		}
		public override string ToString()
		{
			StringBuilder stringbuilder = new StringBuilder();
			stringbuilder.Append("{");
			stringbuilder.Append("Id:"+Id.ToString());
			stringbuilder.Append(",");
			stringbuilder.Append("Type:"+Type.ToString());
			stringbuilder.Append(",");
			stringbuilder.Append("Count:"+Count.ToString());
			stringbuilder.Append(",");
			// Every field ends with a comma, so this check always removes one. The result for Id
			// 1, Type 2 and Count 3 is {Id:1,Type:2,Count:3}.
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
