/*
 * Represents one protobuf message with a 64-bit Id (field 1), a SkillEffectType enum (field 2) and
 * two 32-bit ints, Value (field 3) and FinalValue (field 4), all encoded as varints. Setters count
 * their field numbers in the inherited memberSets, and WriteTo writes only those fields, in number
 * order. The enum travels as its underlying integer: it is cast to int on write and back to the
 * enum on read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SkillResultItem : ProtoObject
	{
		private Int64 _id;
		private SkillEffectType _effecttype;
		private Int32 _value;
		private Int32 _finalvalue;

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

		/// <summary>
		/// The setter records field 2 and stores the enum value as given.
		/// </summary>
		public SkillEffectType EffectType
		{
			get{ return this._effecttype; }
			set 
			{ 
				this._effecttype = value; 
				if(!memberSets.ContainsKey(2)) {
					memberSets[2]=1;
				}
				else {
					memberSets[2] += 1;
				}
			}
		}

		public Int32 Value
		{
			get{ return this._value; }
			set 
			{ 
				this._value = value; 
				if(!memberSets.ContainsKey(3)) {
					memberSets[3]=1;
				}
				else {
					memberSets[3] += 1;
				}
			}
		}

		public Int32 FinalValue
		{
			get{ return this._finalvalue; }
			set 
			{ 
				this._finalvalue = value; 
				if(!memberSets.ContainsKey(4)) {
					memberSets[4]=1;
				}
				else {
					memberSets[4] += 1;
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
						this.Id = reader.ReadInt64();
					break;
					case 2:
						// The wire integer is cast straight to SkillEffectType, so a number with
						// no named member still becomes an enum value holding that number.
						this.EffectType = (SkillEffectType)reader.ReadInt32();
					break;
					case 3:
						this.Value = reader.ReadInt32();
					break;
					case 4:
						// FinalValue comes from field 4 independently of Value; nothing here
						// computes one from the other.
						this.FinalValue = reader.ReadInt32();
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
			// Each of the four fields is written only if its setter has run, so an item that was
			// never assigned encodes to nothing.
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}

			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				// Writes the enum's integer value, so a value read as 3 is written back as 3.
				ProtoWriter.WriteInt32((int)EffectType, writer);
			}

			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(Value, writer);
			}

			if(memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(FinalValue, writer);
			}

		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");

			stringBuilder.Append("Id:" + Id);
			stringBuilder.Append(",");
			// EffectType prints by enum name where one exists and otherwise as its number, for
			// example {Id:1,EffectType:2,Value:10,FinalValue:8} when 2 has no name.
			stringBuilder.Append("EffectType:" + EffectType);
			stringBuilder.Append(",");
			stringBuilder.Append("Value:" + Value);
			stringBuilder.Append(",");
			stringBuilder.Append("FinalValue:" + FinalValue);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// There are no list fields, so there is nothing to clear before a read.
		/// </summary>
		void ClearArray()
		{
		}

	}
}
