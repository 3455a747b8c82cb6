/*
 * Encodes and decodes a protobuf message with a repeated list of 64-bit target ids (field 1) and a
 * 64-bit SkillType (field 2). The id list is created lazily, cleared before each decode and
 * rebuilt with one value per field-1 occurrence. SkillType is tracked through the inherited
 * memberSets and written only after it has been assigned.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SkillHitData : ProtoObject
	{
		private List<Int64> _targetids;
		/// <summary>
		/// Allocated on first get; the private setter keeps the list instance owned by this object.
		/// </summary>
		public List<Int64> TargetIDs
		{
			get 
			{ 
				if(this._targetids == null){
					this._targetids = new List<Int64>();
				}
				return this._targetids;
			}
			private set
			{
				this._targetids = value;
			}
		}

		private Int64 _skilltype;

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
						// Each field-1 header carries one id, so ids 4 and 9 arrive as two
						// separate entries and are appended in that order.
						Int64 TargetIDsvalue =  reader.ReadInt64();
						this.TargetIDs.Add(TargetIDsvalue);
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

		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			// Ids are written unpacked: each element gets its own field-1 header and varint, which
			// matches ReadFrom adding one id per header. Nothing is written for a null or empty
			// list.
			if(this._targetids != null && this._targetids.Count > 0)
			{
				for(int i=0; i<this.TargetIDs.Count; i++)
				{
					Int64 TargetIDsvalue = this.TargetIDs[i]; 
					ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
					ProtoWriter.WriteInt64(TargetIDsvalue, writer);
				}
			}

			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(SkillType, writer);
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			if(this._targetids != null && this._targetids.Count > 0)
			{
				
				// Ids are joined with no separator, so ids 4 and 9 print as TargetIDs:[49].
				stringBuilder.Append("TargetIDs:[");
				for(int i=0; i<this.TargetIDs.Count; i++)
				{
					stringBuilder.Append(this.TargetIDs[i].ToString());
				}
				stringBuilder.Append("]");
				stringBuilder.Append(",");
			}
			stringBuilder.Append("SkillType:" + SkillType);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// Called first in ReadFrom, so ids from an earlier read do not remain.
		/// </summary>
		void ClearArray()
		{
			if(this._targetids != null)
			{
				this._targetids.Clear();
			}
		}

	}
}
