/*
 * Defines protobuf message classes for game data: quaternions, integer vectors, 3- and 4-channel
 * byte colours, transforms, a request holding two integer vectors, and a list of integer vectors.
 * Each class stores its values in private fields behind properties whose setters record the field
 * number in the inherited memberSets dictionary. WriteTo emits only the fields recorded there, and
 * ReadFrom assigns through the same setters, so fields read from input are marked and written
 * again. The byte-array and Stream overloads wrap their input in a ProtoReader or ProtoWriter and
 * pass it to the overload that takes the reader or writer. Nested messages are read and written as
 * sub-items, with a start token paired to an end call.
 */
namespace Proto.GameModel
{
	/// <summary>
	/// Four float components on protobuf fields 1 to 4, each read and written as a 4-byte Fixed32
	/// value.
	/// </summary>
	public class QuaternionData : ProtoObject
	{
		private float _x;
		private float _y;
		private float _z;
		private float _w;
		/// <summary>
		/// Each setter stores the value and then counts the assignment under the field's number in
		/// memberSets. The key is created on the first set and incremented afterwards, so assigning
		/// X twice leaves memberSets[1] at 2.
		/// </summary>
		public float X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
				// WriteTo only checks that the key exists, so a field never assigned is left out
				// of the output even though its getter returns the default 0.
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public float Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public float Z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3] ++;
				}
			}
		}
		public float W
		{
			get
			{
				return _w;
			}
			set
			{
				_w = value;
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4] ++;
				}
			}
		}
		/// <summary>
		/// Reads a message from the slice of the array that starts at index and runs for count
		/// bytes. With count 0 the stream is empty, the header loop ends at once and no property is
		/// assigned.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		/// <summary>
		/// Builds a reader over the stream, decodes into this object and then disposes the reader.
		/// </summary>
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			// ClearArray is empty for this class, so reading into an existing instance keeps the
			// values and memberSets counts of any field the input lacks.
			ClearArray();
			int num;
			// ReadFieldHeader returns 0 at the end of the input, or at the end of the enclosing
			// sub-item, and that ends the loop.
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						// Assigning through the property instead of the field marks field 1 as
						// present. If the field appears twice, the later value wins and the count
						// reaches 2.
						X = reader.ReadSingle();
						break;
					case 2:
						Y = reader.ReadSingle();
						break;
					case 3:
						Z = reader.ReadSingle();
						break;
					case 4:
						W = reader.ReadSingle();
						break;
					// Unknown field numbers are skipped rather than rejected, so input that
					// carries extra fields still decodes.
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			// Closing the writer finishes it, so its buffered bytes reach the stream.
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			// For example, after only X = 1 and W = 0 are set, just fields 1 and 4 are written,
			// and a fresh object that had none of them set writes zero bytes.
			if (memberSets.ContainsKey(1))
			{
				// The header's wire type must match the value that follows: Fixed32 here, because
				// WriteSingle writes four bytes.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, writer);
				ProtoBuf.ProtoWriter.WriteSingle(this.X, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
				ProtoBuf.ProtoWriter.WriteSingle(this.Y, writer);
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed32, writer);
				ProtoBuf.ProtoWriter.WriteSingle(this.Z, writer);
			}
			if (memberSets.ContainsKey(4))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, writer);
				ProtoBuf.ProtoWriter.WriteSingle(this.W, writer);
			}
		}
		/// <summary>
		/// Prints every component, whether or not it was set, as in {X:0,Y:0,Z:0,W:1}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			strBuilder.Append("X:" + this.X.ToString());
			strBuilder.Append(",");
			strBuilder.Append("Y:" + this.Y.ToString());
			strBuilder.Append(",");
			strBuilder.Append("Z:" + this.Z.ToString());
			strBuilder.Append(",");
			strBuilder.Append("W:" + this.W.ToString());
			strBuilder.Append(",");
			// Every entry is followed by a comma, and the last one is removed here before the
			// closing brace is added.
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Three int components on fields 1 to 3, each encoded as a varint.
	/// </summary>
	public class IntVector3Data : ProtoObject
	{
		private int _x;
		private int _y;
		private int _z;
		public int X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public int Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public int Z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						// Reads the varint written by WriteInt32 back into the property, which
						// marks the field as present.
						X = reader.ReadInt32();
						break;
					case 2:
						Y = reader.ReadInt32();
						break;
					case 3:
						Z = reader.ReadInt32();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				// Varint size grows with the magnitude of the value. Under protobuf's int32 rules
				// a negative value takes ten bytes, while a small positive one such as 5 takes
				// one.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(this.X, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(this.Y, writer);
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(this.Z, writer);
			}
		}
		/// <summary>
		/// Prints all three components, as in {X:1,Y:-2,Z:3}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			strBuilder.Append("X:" + this.X.ToString());
			strBuilder.Append(",");
			strBuilder.Append("Y:" + this.Y.ToString());
			strBuilder.Append(",");
			strBuilder.Append("Z:" + this.Z.ToString());
			strBuilder.Append(",");
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Three byte channels on fields 1 to 3, each encoded as a varint.
	/// </summary>
	public class Color3Data : ProtoObject
	{
		private byte _r;
		private byte _g;
		private byte _b;
		public byte R
		{
			get
			{
				return _r;
			}
			set
			{
				_r = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public byte G
		{
			get
			{
				return _g;
			}
			set
			{
				_g = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public byte B
		{
			get
			{
				return _b;
			}
			set
			{
				_b = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						// ReadByte decodes the varint into a byte, which is the form WriteByte
						// produces in WriteTo.
						R = reader.ReadByte();
						break;
					case 2:
						G = reader.ReadByte();
						break;
					case 3:
						B = reader.ReadByte();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				// A byte value of 127 or below fits in one varint byte, and 128 to 255 takes two.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.R, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.G, writer);
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.B, writer);
			}
		}
		/// <summary>
		/// For pure red this yields {R:255,G:0,B:0}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			strBuilder.Append("R:" + this.R.ToString());
			strBuilder.Append(",");
			strBuilder.Append("G:" + this.G.ToString());
			strBuilder.Append(",");
			strBuilder.Append("B:" + this.B.ToString());
			strBuilder.Append(",");
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Same layout as Color3Data with an extra A channel on field 4.
	/// </summary>
	public class Color4Data : ProtoObject
	{
		private byte _r;
		private byte _g;
		private byte _b;
		private byte _a;
		public byte R
		{
			get
			{
				return _r;
			}
			set
			{
				_r = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public byte G
		{
			get
			{
				return _g;
			}
			set
			{
				_g = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public byte B
		{
			get
			{
				return _b;
			}
			set
			{
				_b = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3] ++;
				}
			}
		}
		public byte A
		{
			get
			{
				return _a;
			}
			set
			{
				_a = value;
				if (!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						R = reader.ReadByte();
						break;
					case 2:
						G = reader.ReadByte();
						break;
					case 3:
						B = reader.ReadByte();
						break;
					case 4:
						// The fourth channel is decoded and marked the same way as the other
						// three.
						A = reader.ReadByte();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.R, writer);
			}
			if (memberSets.ContainsKey(2))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.G, writer);
			}
			if (memberSets.ContainsKey(3))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.B, writer);
			}
			if (memberSets.ContainsKey(4))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.A, writer);
			}
		}
		/// <summary>
		/// Prints all four channels, as in {R:255,G:255,B:255,A:128}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			strBuilder.Append("R:" + this.R.ToString());
			strBuilder.Append(",");
			strBuilder.Append("G:" + this.G.ToString());
			strBuilder.Append(",");
			strBuilder.Append("B:" + this.B.ToString());
			strBuilder.Append(",");
			strBuilder.Append("A:" + this.A.ToString());
			strBuilder.Append(",");
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Holds three nested messages: position and scale as Vector3Data on fields 1 and 3, and
	/// rotation as QuaternionData on field 2.
	/// </summary>
	public class TransformData : ProtoObject
	{
		private Vector3Data _position;
		private QuaternionData _rotation;
		private Vector3Data _scale;
		public Vector3Data Position
		{
			get
			{
				return _position;
			}
			set
			{
				// The setter stores the reference it is given. Assigning null still marks field 1,
				// but WriteTo then skips it because of its null check.
				_position = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public QuaternionData Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public Vector3Data Scale
		{
			get
			{
				return _scale;
			}
			set
			{
				_scale = value;
				if (!memberSets.ContainsKey(3))
				{
					memberSets[3] = 1;
				}
				else
				{
					memberSets[3] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						// Each sub-message is decoded into a fresh instance and only then
						// assigned, so a Position the caller already holds is replaced rather than
						// changed.
						var PositionFieldSubValue = new Vector3Data();
						// The token from StartSubItem bounds the nested ReadFrom to this
						// sub-message's bytes. It must go to the matching EndSubItem before the
						// outer loop reads its next header.
						var PositionFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						PositionFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(PositionFieldSubToken, reader);
						Position = PositionFieldSubValue;
						break;
					case 2:
						var RotationFieldSubValue = new QuaternionData();
						var RotationFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						RotationFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(RotationFieldSubToken, reader);
						Rotation = RotationFieldSubValue;
						break;
					case 3:
						var ScaleFieldSubValue = new Vector3Data();
						var ScaleFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						ScaleFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(ScaleFieldSubToken, reader);
						Scale = ScaleFieldSubValue;
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				// A field that is marked but null is left out entirely, so no header is written
				// without a body.
				if (this.Position != null)
				{
					// Sub-messages are written with the StartGroup wire type, and
					// StartSubItem/EndSubItem frame the nested WriteTo call.
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					var PositionFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.Position, writer);
					this.Position.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(PositionFieldSubToken, writer);
				}
			}
			if (memberSets.ContainsKey(2))
			{
				if (this.Rotation != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var RotationFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.Rotation, writer);
					this.Rotation.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(RotationFieldSubToken, writer);
				}
			}
			if (memberSets.ContainsKey(3))
			{
				if (this.Scale != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.StartGroup, writer);
					var ScaleFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.Scale, writer);
					this.Scale.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(ScaleFieldSubToken, writer);
				}
			}
		}
		/// <summary>
		/// Null members are left out, so an empty transform prints {} and one holding only a
		/// rotation prints {Rotation:{X:0,Y:0,Z:0,W:1}}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			if (this.Position != null)
			{
				strBuilder.Append("Position:" + this.Position.ToString());
				strBuilder.Append(",");
			}
			if (this.Rotation != null)
			{
				strBuilder.Append("Rotation:" + this.Rotation.ToString());
				strBuilder.Append(",");
			}
			if (this.Scale != null)
			{
				strBuilder.Append("Scale:" + this.Scale.ToString());
				strBuilder.Append(",");
			}
			// When nothing was appended, the last character is the opening brace, so nothing is
			// removed.
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// An integer position sub-message on field 1 and a byte Direction on field 2.
	/// </summary>
	public class IntTransformData : ProtoObject
	{
		private IntVector3Data _position;
		private byte _direction;
		public IntVector3Data Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public byte Direction
		{
			get
			{
				return _direction;
			}
			set
			{
				_direction = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						var PositionFieldSubValue = new IntVector3Data();
						var PositionFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						PositionFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(PositionFieldSubToken, reader);
						Position = PositionFieldSubValue;
						break;
					case 2:
						// Direction is a plain byte varint, unlike Position, which is framed as a
						// sub-item.
						Direction = reader.ReadByte();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				if (this.Position != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					var PositionFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.Position, writer);
					this.Position.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(PositionFieldSubToken, writer);
				}
			}
			// Direction has no null case, so once it has been set it is always written, including
			// when its value is 0.
			if (memberSets.ContainsKey(2))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(this.Direction, writer);
			}
		}
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			if (this.Position != null)
			{
				strBuilder.Append("Position:" + this.Position.ToString());
				strBuilder.Append(",");
			}
			// Direction is always printed, as in {Direction:0} when Position is null.
			strBuilder.Append("Direction:" + this.Direction.ToString());
			strBuilder.Append(",");
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Two integer vectors: BeginVector on field 1 and EndVector on field 2.
	/// </summary>
	public class FindWayRequest : ProtoObject
	{
		private IntVector3Data _beginvector;
		private IntVector3Data _endvector;
		public IntVector3Data BeginVector
		{
			get
			{
				return _beginvector;
			}
			set
			{
				_beginvector = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1] ++;
				}
			}
		}
		public IntVector3Data EndVector
		{
			get
			{
				return _endvector;
			}
			set
			{
				_endvector = value;
				if (!memberSets.ContainsKey(2))
				{
					memberSets[2] = 1;
				}
				else
				{
					memberSets[2] ++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						// Each endpoint is read into its own fresh IntVector3Data inside a
						// sub-item, following the same token pairing as TransformData.
						var BeginVectorFieldSubValue = new IntVector3Data();
						var BeginVectorFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						BeginVectorFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(BeginVectorFieldSubToken, reader);
						BeginVector = BeginVectorFieldSubValue;
						break;
					case 2:
						var EndVectorFieldSubValue = new IntVector3Data();
						var EndVectorFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						EndVectorFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(EndVectorFieldSubToken, reader);
						EndVector = EndVectorFieldSubValue;
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (memberSets.ContainsKey(1))
			{
				// An endpoint that is marked but null is left out of the output.
				if (this.BeginVector != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					var BeginVectorFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.BeginVector, writer);
					this.BeginVector.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(BeginVectorFieldSubToken, writer);
				}
			}
			if (memberSets.ContainsKey(2))
			{
				if (this.EndVector != null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					var EndVectorFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.EndVector, writer);
					this.EndVector.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(EndVectorFieldSubToken, writer);
				}
			}
		}
		/// <summary>
		/// Prints the endpoints that are not null, as in
		/// {BeginVector:{X:0,Y:0,Z:0},EndVector:{X:4,Y:0,Z:2}}.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			if (this.BeginVector != null)
			{
				strBuilder.Append("BeginVector:" + this.BeginVector.ToString());
				strBuilder.Append(",");
			}
			if (this.EndVector != null)
			{
				strBuilder.Append("EndVector:" + this.EndVector.ToString());
				strBuilder.Append(",");
			}
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		private void ClearArray()
		{
			
		}
	}
	
	/// <summary>
	/// Holds an ordered list of integer vectors stored as repeated field 1, one sub-item per
	/// element.
	/// </summary>
	public class PathData : ProtoObject
	{
		private System.Collections.Generic.List<IntVector3Data> _path;
		public System.Collections.Generic.List<IntVector3Data> Path
		{
			get
			{
				// The list is created on first access, so callers can Add to Path without a null
				// check and the getter never returns null.
				if (_path == null)
					_path = new System.Collections.Generic.List<IntVector3Data>();
				return _path;
			}
			// The setter is private, and the list has no memberSets tracking. Whether the list is
			// written depends on its element count.
			private set
			{
				_path = value;
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream iostream = new System.IO.MemoryStream(bytes, index, count))
			{
				this.ReadFrom(iostream);
			}
		}
		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			// ClearArray empties an existing list first, so reading replaces the path rather than
			// appending to the previous one.
			ClearArray();
			int num;
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch (num)
				{
					case 1:
						var PathFieldSubValue = new IntVector3Data();
						var PathFieldSubToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						PathFieldSubValue.ReadFrom(reader);
						ProtoBuf.ProtoReader.EndSubItem(PathFieldSubToken, reader);
						// Each occurrence of field 1 adds one element, so the list keeps the order
						// of the input.
						this.Path.Add(PathFieldSubValue);
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}
		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter iostream = new ProtoBuf.ProtoWriter(stream, null, null);
			this.WriteTo(iostream);
			iostream.Close();
		}
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			// Testing the backing field avoids creating an empty list through the getter. An empty
			// or never-touched path writes nothing.
			if (_path != null && _path.Count > 0)
			{
				// Each element becomes its own field-1 header followed by a framed sub-item.
				for (int i = 0; i < this.Path.Count; i++)
				{
					var value = this.Path[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					var PathFieldSubToken = ProtoBuf.ProtoWriter.StartSubItem(this.Path, writer);
					value.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(PathFieldSubToken, writer);
				}
			}
		}
		public override string ToString()
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
			strBuilder.Append("{");
			// Elements are joined with no separator, so a two-point path prints
			// {Path:[{X:0,Y:0,Z:0}{X:1,Y:0,Z:0}]}, and an empty one prints {}.
			if (_path != null && _path.Count > 0)
			{
				strBuilder.Append("Path:[");
				for (int i = 0; i < this.Path.Count; i++)
				{
					strBuilder.Append(this.Path[i].ToString());
				}
				// The comma after the closing bracket is the one removed just below.
				strBuilder.Append("],");
			}
			if (strBuilder[strBuilder.Length - 1] == ',')
				strBuilder.Remove(strBuilder.Length - 1, 1);
			strBuilder.Append("}");
			return strBuilder.ToString();
		}
		
		/// <summary>
		/// Unlike the other classes, this ClearArray does real work. It skips the getter when the
		/// list was never created, so no list is made just to be cleared.
		/// </summary>
		private void ClearArray()
		{
			if (_path != null)
			{
				this.Path.Clear();
			}
		}
	}
}
