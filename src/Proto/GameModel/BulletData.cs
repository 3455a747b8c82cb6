/*
 * Holds a protobuf message with a 64-bit Type, two nested Vector3Data messages (start position and
 * direction), a 64-bit TargetID and a float Range, and converts it to and from the wire format.
 * Each property setter counts its field number in the inherited memberSets, and WriteTo emits only
 * the fields that have an entry there. So a field left unassigned is omitted, while one set to 0
 * is still written. ReadFrom assigns through the same setters, so a decoded message writes back
 * the fields it carried. The byte-array and stream overloads only wrap their input and delegate to
 * the reader- and writer-based methods.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class BulletData : ProtoObject
	{
		private Int64 _type;
		private Vector3Data _startposition;
		private Vector3Data _direction;
		private Int64 _targetid;
		private Single _range;

		/// <summary>
		/// The setter stores the value and counts field 1 in memberSets. The first assignment adds
		/// the key with 1 and each later one adds 1, so setting it twice leaves 2. WriteTo only
		/// checks whether the key exists.
		/// </summary>
		public Int64 Type
		{
			get{ return this._type; }
			set 
			{ 
				this._type = value; 
				if(!memberSets.ContainsKey(1)) {
					memberSets[1]=1;
				}
				else {
					memberSets[1] += 1;
				}
			}
		}

		/// <summary>
		/// Counts field 2 in memberSets the same way Type counts field 1.
		/// </summary>
		public Vector3Data StartPosition
		{
			get{ return this._startposition; }
			set 
			{ 
				this._startposition = value; 
				if(!memberSets.ContainsKey(2)) {
					memberSets[2]=1;
				}
				else {
					memberSets[2] += 1;
				}
			}
		}

		public Vector3Data Direction
		{
			get{ return this._direction; }
			set 
			{ 
				this._direction = value; 
				if(!memberSets.ContainsKey(3)) {
					memberSets[3]=1;
				}
				else {
					memberSets[3] += 1;
				}
			}
		}

		public Int64 TargetID
		{
			get{ return this._targetid; }
			set 
			{ 
				this._targetid = value; 
				if(!memberSets.ContainsKey(4)) {
					memberSets[4]=1;
				}
				else {
					memberSets[4] += 1;
				}
			}
		}

		public Single Range
		{
			get{ return this._range; }
			set 
			{ 
				this._range = value; 
				if(!memberSets.ContainsKey(5)) {
					memberSets[5]=1;
				}
				else {
					memberSets[5] += 1;
				}
			}
		}


		/// <summary>
		/// Reads only the count bytes that start at index in the array, and disposes the
		/// MemoryStream once parsing returns.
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
			// Passes null for the type model and context, because every type here parses its own
			// fields by hand.
			var reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			// Empties list fields before decoding; this type has none, so the call does nothing.
			ClearArray();
			int num;
			ProtoBuf.SubItemToken token;
			// Reads field headers until the reader returns 0 at the end of input. An unknown field
			// number is skipped, and a scalar number that repeats overwrites the earlier value.
			while((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
						this.Type = reader.ReadInt64();
					break;
					case 2:
						var StartPositionvalue = new Vector3Data();
						// StartSubItem and EndSubItem bound the nested Vector3Data, so its own
						// ReadFrom stops at the end of that sub-message instead of consuming the
						// rest of this one.
						token = ProtoBuf.ProtoReader.StartSubItem(reader);
						StartPositionvalue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token, reader);
						// Assigning through the property after the nested read is what marks field
						// 2 as set.
						StartPosition = StartPositionvalue;
					break;
					case 3:
						var Directionvalue = new Vector3Data();
						token = ProtoBuf.ProtoReader.StartSubItem(reader);
						Directionvalue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(token, reader);
						Direction = Directionvalue;
					break;
					case 4:
						this.TargetID = reader.ReadInt64();
					break;
					case 5:
						// Field 5 is read as a 32-bit float, which matches the Fixed32 wire type
						// that WriteTo uses.
						this.Range = reader.ReadSingle();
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
			// Fields are written in number order, 1 through 5, and each one only if its setter has
			// run.
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(Type, writer);
			}

			if(memberSets.ContainsKey(2))
			{
				// A position that was explicitly set to null is skipped even though field 2 is
				// marked.
				if(StartPosition != null)
				{
					// Nested vectors are written as groups: the header uses StartGroup, and
					// EndSubItem closes the group.
					ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var StartPositiontoken = ProtoWriter.StartSubItem(StartPosition, writer);
					StartPosition.WriteTo(writer);
					ProtoWriter.EndSubItem(StartPositiontoken, writer);
				}
			}

			if(memberSets.ContainsKey(3))
			{
				if(Direction != null)
				{
					ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.StartGroup, writer);
					var Directiontoken = ProtoWriter.StartSubItem(Direction, writer);
					Direction.WriteTo(writer);
					ProtoWriter.EndSubItem(Directiontoken, writer);
				}
			}

			if(memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(TargetID, writer);
			}

			if(memberSets.ContainsKey(5))
			{
				ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, writer);
				ProtoWriter.WriteSingle(Range, writer);
			}

		}

		/// <summary>
		/// Builds text such as {Type:1,StartPosition:...,TargetID:7,Range:2.5}. Null vectors are
		/// left out, and the last comma is removed before the closing brace.
		/// </summary>
		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("{");

			stringBuilder.Append("Type:" + Type);
			stringBuilder.Append(",");
			if(StartPosition != null)
			{
				stringBuilder.Append("StartPosition:" + StartPosition.ToString());
				stringBuilder.Append(",");
			}
			if(Direction != null)
			{
				stringBuilder.Append("Direction:" + Direction.ToString());
				stringBuilder.Append(",");
			}
			stringBuilder.Append("TargetID:" + TargetID);
			stringBuilder.Append(",");
			stringBuilder.Append("Range:" + Range);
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
