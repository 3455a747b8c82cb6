/*
 * Carries the parameters of a scene list request, StartIndex, Count, Group and HideLock, as
 * protobuf fields 1 to 4, and converts it to and from the wire format. Each setter records its
 * field number in the inherited memberSets map. WriteTo writes only the fields whose number is
 * recorded, so an unset field is omitted while a field set to 0 or false is still written.
 * ReadFrom walks field headers until the reader returns 0 and skips unknown numbers. There are no
 * list fields, so ClearArray does nothing, and decoding into a used instance keeps any value
 * absent from the new input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SceneListRequestData:ProtoObject
    {
        private int _startindex;
		public int StartIndex
		{
			get
			{
				return _startindex;
			}
			set
			{
				_startindex = value;
				// The stored number is how many times the setter ran. WriteTo only cares whether
				// key 1 exists.
				if (!this.memberSets.ContainsKey(1))
				{
					this.memberSets[1] = 1;
				}
				else
				{
					this.memberSets[1]++;
				}
			}
		}
		private int _count;
		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;
				if (!this.memberSets.ContainsKey(2))
				{
					this.memberSets[2] = 1;
				}
				else
				{
					this.memberSets[2]++;
				}
			}
		}
		private int _group;
		public int Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
				if (!this.memberSets.ContainsKey(3))
				{
					this.memberSets[3] = 1;
				}
				else
				{
					this.memberSets[3]++;
				}
			}
		}
		private bool _hidelock;
		public bool HideLock
		{
			get
			{
				return _hidelock;
			}
			set
			{
				_hidelock = value;
				if (!this.memberSets.ContainsKey(4))
				{
					this.memberSets[4] = 1;
				}
				else
				{
					this.memberSets[4]++;
				}
			}
		}
		/// <summary>
		/// Decodes the slice of count bytes that begins at index in the array.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom(stream);
			}
		}
		public override void ReadFrom(Stream stream)
		{
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		public void ReadFrom(ProtoReader reader)
		{
			this.ClearArray();
			for (int fidx = reader.ReadFieldHeader(); fidx != 0; fidx = reader.ReadFieldHeader())
			{
				switch (fidx)
				{
				case 1:
					this.StartIndex = reader.ReadInt32();
					break;
				case 2:
					this.Count = reader.ReadInt32();
					break;
				case 3:
					this.Group = reader.ReadInt32();
					break;
				case 4:
					// Booleans travel as varints, and WriteTo writes HideLock the same way under
					// field 4.
					this.HideLock = reader.ReadBoolean();
					break;
				default:
					// Skipping an unknown field consumes its payload, so the next header is read
					// from the right place.
					reader.SkipField();
					break;
				}
			}
		}
		public override void WriteTo(Stream stream)
		{
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{
			if (this.memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.StartIndex, writer);
			}
			if (this.memberSets.ContainsKey(2))
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Count, writer);
			}
			if (this.memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Group, writer);
			}
			if (this.memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteBoolean(this.HideLock, writer);
			}
		}
		/// <summary>
		/// Prints all four values whether or not they were set, for example
		/// {StartIndex:0,Count:20,Group:1,HideLock:False}. A trailing comma is always present at
		/// this point and is trimmed.
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("StartIndex:" + this.StartIndex.ToString());
			sb.Append(",");
			sb.Append("Count:" + this.Count.ToString());
			sb.Append(",");
			sb.Append("Group:" + this.Group.ToString());
			sb.Append(",");
			sb.Append("HideLock:" + this.HideLock.ToString());
			sb.Append(",");
			if (sb[sb.Length - 1] == ',')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		private void ClearArray()
		{
		}
    }
}
