/*
 * Carries a protobuf message with a 64-bit SkillType (field 1) and a repeated list of nested
 * BulletData messages (field 2), and converts it to and from the wire format. SkillType follows
 * the memberSets rule: it is written only once its setter has run. The bullet list is created
 * lazily and emptied by ClearArray before decoding. It is filled with one element per field-2
 * occurrence and written as one group per element after SkillType.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class FireAttackRequest : ProtoObject
	{
		private Int64 _skilltype;
		/// <summary>
		/// Each assignment counts field 1 in memberSets, starting at 1 and growing by one with
		/// every later set.
		/// </summary>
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

		private List<BulletData> _bullets;
		/// <summary>
		/// Never returns null, because a missing list is created on read access. Outside code can
		/// change the contents but cannot replace the list.
		/// </summary>
		public List<BulletData> Bullets
		{
			get 
			{ 
				if(this._bullets == null){
					this._bullets = new List<BulletData>();
				}
				return this._bullets;
			}
			private set
			{
				this._bullets = value;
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
					// A field-2 entry becomes a new BulletData, decoded between StartSubItem and
					// EndSubItem so it reads only its own bytes, and is then appended to Bullets.
					case 2:
						var Bulletsvalue = new BulletData();
						token = ProtoBuf.ProtoReader.StartSubItem(reader);
						Bulletsvalue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token, reader);	
						this.Bullets.Add(Bulletsvalue);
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
			// SkillType is written first, so the output keeps field order 1 then 2.
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(SkillType, writer);
			}

			// An empty list, or one never touched, produces no field-2 output at all.
			if(this._bullets != null && this._bullets.Count > 0)
			{
				for(int i=0; i<this.Bullets.Count; i++)
				{
					BulletData Bulletsvalue =this.Bullets[i]; 
					ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var Bulletstoken = ProtoWriter.StartSubItem(this._bullets, writer);
					Bulletsvalue.WriteTo(writer);
					ProtoWriter.EndSubItem(Bulletstoken, writer);
				}
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			// SkillType is always printed even if never set, for example
			// {SkillType:3,Bullets:[{...}]}.
			stringBuilder.Append("SkillType:" + SkillType);
			stringBuilder.Append(",");
			if(this._bullets != null && this._bullets.Count > 0)
			{
				
				stringBuilder.Append("Bullets:[");
				for(int i=0; i<this.Bullets.Count; i++)
				{
					stringBuilder.Append(this.Bullets[i].ToString());
				}
				stringBuilder.Append("]");
				stringBuilder.Append(",");
			}
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// Empties the existing list, so a second ReadFrom on the same object does not keep bullets
		/// from the first.
		/// </summary>
		void ClearArray()
		{
			if(this._bullets != null)
			{
				this._bullets.Clear();
			}
		}

	}
}
