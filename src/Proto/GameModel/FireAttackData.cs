/*
 * Encodes and decodes a protobuf message holding a repeated list of nested BulletData messages
 * (field 1) and a 64-bit UserID (field 2). The list is created on first access through Bullets and
 * cleared before each read, so decoding replaces earlier entries instead of adding to them. UserID
 * uses the setter-tracked memberSets and is written only after it has been assigned. Each bullet
 * is encoded by its own WriteTo inside a sub-item.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class FireAttackData : ProtoObject
	{
		private List<BulletData> _bullets;

		/// <summary>
		/// The getter creates an empty list on demand, so callers can Add without a null check. The
		/// setter is private, so outside code cannot replace the list reference.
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


		private Int64 _userid;

		public Int64 UserID
		{
			get{ return this._userid; }
			set 
			{ 
				this._userid = value; 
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
			ProtoBuf.SubItemToken token;
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						// Each field-1 occurrence on the wire is one element. The element is
						// parsed within its own sub-item bounds and appended in wire order.
						var Bulletsvalue = new BulletData();
						token = ProtoBuf.ProtoReader.StartSubItem(reader);
						Bulletsvalue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token, reader);	
						this.Bullets.Add(Bulletsvalue);
					break;
					case 2:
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
			// Checks the backing field rather than Bullets so that writing does not allocate a
			// list; an empty list writes nothing for field 1.
			if(this._bullets != null && this._bullets.Count > 0)
			{
				for(int i=0; i<this.Bullets.Count; i++)
				{
					BulletData Bulletsvalue =this.Bullets[i]; 
					// Writes one header per element: three bullets give three field-1 groups, each
					// closed by EndSubItem.
					ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					var Bulletstoken = ProtoWriter.StartSubItem(this._bullets, writer);
					Bulletsvalue.WriteTo(writer);
					ProtoWriter.EndSubItem(Bulletstoken, writer);
				}
			}

			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(UserID, writer);
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			if(this._bullets != null && this._bullets.Count > 0)
			{
				
				// Elements are concatenated with no separator, as in Bullets:[{...}{...}].
				stringBuilder.Append("Bullets:[");
				for(int i=0; i<this.Bullets.Count; i++)
				{
					stringBuilder.Append(this.Bullets[i].ToString());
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
		/// Runs at the start of ReadFrom, and leaves a list that was never created as null.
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
