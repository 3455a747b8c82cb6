/*
 * Encodes and decodes a two-field protobuf message: a 64-bit Id as field 1 and a 32-bit Level as
 * field 2, both as varints. Each setter records its field number in the inherited memberSets, and
 * WriteTo writes a field only if that entry exists. An assigned 0 is therefore sent, but an
 * untouched field is not.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class EnterDimensionRequest : ProtoObject
	{
		private Int64 _id;
		private Int32 _level;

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

		public Int32 Level
		{
			get{ return this._level; }
			set 
			{ 
				this._level = value; 
				if(!memberSets.ContainsKey(2)) {
					memberSets[2]=1;
				}
				else {
					memberSets[2] += 1;
				}
			}
		}


		/// <summary>
		/// Parses just the slice of the array from index for count bytes, through the stream
		/// overload.
		/// </summary>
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
			// A header of 0 marks the end of the stream. Unknown field numbers reach the default
			// case, which skips their payload.
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						// Reading through the property marks field 1, so a decoded message
						// re-encodes the same fields it carried.
						this.Id = reader.ReadInt64();
					break;
					case 2:
						this.Level = reader.ReadInt32();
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
			// Presence decides the output, not the value: Id = 0 after an assignment still writes
			// the header and a zero varint.
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(Id, writer);
			}

			if(memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(Level, writer);
			}

		}

		/// <summary>
		/// With Id 5 and Level 2 this returns {Id:5,Level:2}; the trailing comma appended after
		/// Level is the one removed.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");

			stringBuilder.Append("Id:" + Id);
			stringBuilder.Append(",");
			stringBuilder.Append("Level:" + Level);
			stringBuilder.Append(",");
			if(stringBuilder[stringBuilder.Length - 1] == ',') {
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}


		/// <summary>
		/// There are no list fields, so nothing is cleared before a read.
		/// </summary>
		void ClearArray()
		{
		}

	}
}
