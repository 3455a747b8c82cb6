/*
 * Converts a three-field protobuf message to and from the wire format: a 64-bit SkillType (field
 * 1), a repeated list of nested SkillResultItem messages (field 2) and a 64-bit UserID (field 3).
 * The scalar fields go through setters that record their number in the inherited memberSets, and
 * they are written only when recorded. The list is built lazily, cleared before decoding and
 * written as one group per element. WriteTo keeps field order 1, 2, 3, and each nested item uses
 * its own ReadFrom and WriteTo between the sub-item calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SkillResultData : ProtoObject
	{
		private Int64 _skilltype;
		public Int64 SkillType
		{
			get{ return this._skilltype;}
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

		private List<SkillResultItem> _results;
		/// <summary>
		/// The getter returns a list created on demand; the private setter means callers can edit
		/// the contents but not replace the list.
		/// </summary>
		public List<SkillResultItem> Results
		{
			get 
			{ 
				if(this._results == null){
					this._results = new List<SkillResultItem>();
				}
				return this._results;
			}
			private set
			{
				this._results = value;
			}
		}

		private Int64 _userid;
		/// <summary>
		/// UserID is field 3, and its setter counts assignments in memberSets the way SkillType
		/// does for field 1.
		/// </summary>
		public Int64 UserID
		{
			get{ return this._userid;}
			set 
			{ 
				this._userid = value; 
				if(!memberSets.ContainsKey(3)) {
					memberSets[3]=1;
				}
				else {
					memberSets[3] += 1;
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
			ProtoBuf.SubItemToken token;
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						this.SkillType = reader.ReadInt64();
					break;
					case 2:
						// Each field-2 occurrence decodes one SkillResultItem, bounded by
						// StartSubItem and EndSubItem, and appends it to Results in wire order.
						var Resultsvalue = new SkillResultItem();
						token = ProtoBuf.ProtoReader.StartSubItem(reader);
						Resultsvalue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token, reader);	
						this.Results.Add(Resultsvalue);
					break;
					case 3:
						this.UserID = reader.ReadInt64();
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

			// Reads the backing field so that no list is created while writing; a null or empty
			// list writes no field 2.
			if(this._results != null && this._results.Count > 0)
			{
				for(int i=0; i<this.Results.Count; i++)
				{
					SkillResultItem Resultsvalue =this.Results[i]; 
					// Items are encoded as groups, each with its own header, so two results
					// produce two field-2 groups.
					ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var Resultstoken = ProtoWriter.StartSubItem(this._results, writer);
					Resultsvalue.WriteTo(writer);
					ProtoWriter.EndSubItem(Resultstoken, writer);
				}
			}

			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(UserID, writer);
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			stringBuilder.Append("SkillType:" + SkillType);
			stringBuilder.Append(",");
			// Produces output such as {SkillType:2,Results:[{Id:1,...}{Id:2,...}],UserID:8}. Items
			// are joined without separators, and the whole section is dropped when the list is
			// empty.
			if(this._results != null && this._results.Count > 0)
			{
				
				stringBuilder.Append("Results:[");
				for(int i=0; i<this.Results.Count; i++)
				{
					stringBuilder.Append(this.Results[i].ToString());
				}
				stringBuilder.Append("]");
				stringBuilder.Append(",");
			}
			stringBuilder.Append("UserID:" + UserID);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// Clears Results at the start of each read, so a reused object holds only the items just
		/// decoded.
		/// </summary>
		void ClearArray()
		{
			if(this._results != null)
			{
				this._results.Clear();
			}
		}

	}
}
