/*
 * Serializes a two-field protobuf message: a 64-bit Id (field 1) and a 64-bit SkillType (field 2),
 * both as varints. Setters record their field number in the inherited memberSets, and WriteTo
 * outputs only the fields recorded there.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SkillBeginData : ProtoObject
	{
		private Int64 _id;
		private Int64 _skilltype;

		public Int64 Id
		{
			get{ return this._id; }
			set 
			{ 
				this._id = value; 
				if(!memberSets.ContainsKey(1)) {
					memberSets[1]=1;
				}
				else {
					memberSets[1] += 1;
				}
			}
		}

		public Int64 SkillType
		{
			get{ return this._skilltype; }
			set 
			{ 
				this._skilltype = value; 
				if(!memberSets.ContainsKey(2)) {
					memberSets[2]=1;
				}
				else {
					memberSets[2] += 1;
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

		/// <summary>
		/// Creates a reader with no type model and disposes it after the read completes.
		/// </summary>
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
			// Stops at a zero header. Unrecognised numbers are skipped, and a number that repeats
			// keeps the last value read.
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						this.Id = reader.ReadInt64();
					break;
					case 2:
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

		/// <summary>
		/// A freshly constructed object with no setter calls writes nothing, which gives an empty
		/// message.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}

			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(SkillType, writer);
			}

		}

		/// <summary>
		/// Prints both values whether or not they were set, for example {Id:0,SkillType:0} on a new
		/// object.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");

			stringBuilder.Append("Id:" + Id);
			stringBuilder.Append(",");
			stringBuilder.Append("SkillType:" + SkillType);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// There are no list fields, so there is nothing to clear.
		/// </summary>
		void ClearArray()
		{
		}

	}
}
