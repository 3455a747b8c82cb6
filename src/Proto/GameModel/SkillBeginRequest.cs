/*
 * Wraps a one-field protobuf message: a 64-bit SkillType sent as a field-1 varint. It is read and
 * written through ProtoReader and ProtoWriter, and emitted only once its setter has recorded field
 * 1 in the inherited memberSets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SkillBeginRequest : ProtoObject
	{
		private Int64 _skilltype;

		/// <summary>
		/// The first set puts 1 under key 1 and later sets add 1; WriteTo only checks that the key
		/// exists.
		/// </summary>
		public Int64 SkillType
		{
			get{ return this._skilltype; }
			set 
			{ 
				this._skilltype = value; 
				if(!memberSets.ContainsKey(1)) {
					memberSets[1]=1;
				}
				else {
					memberSets[1] += 1;
				}
			}
		}


		public override void ReadFrom(byte[] bytes,int index,int count)
		{
			using(MemoryStream stream = new MemoryStream(bytes,index,count))
			{
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(Stream stream)
		{
			var reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						// Setting through the property marks the field, so a parsed message writes
						// the value back out.
						this.SkillType = reader.ReadInt64();
					break;
					default:
						reader.SkipField();
					break;
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(SkillType, writer);
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");

			// Produces {SkillType:N} once the trailing comma added after the value is removed.
			stringBuilder.Append("SkillType:" + SkillType);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		void ClearArray()
		{
		}

	}
}
