/*
 * Carries a scene search request, a SearchSceneType, a KeyWords string and a Count, as protobuf
 * fields 1 to 3, and converts it to and from the wire format. Setters record their field numbers
 * in the inherited memberSets map, and WriteTo writes only the recorded fields, also leaving out
 * KeyWords when it is null. ReadFrom reads headers until the reader returns 0 and skips unknown
 * field numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SearchSceneRequestData:ProtoObject
    {
        private SearchSceneType _type;
		public SearchSceneType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
				// The setter counts calls per field number, and WriteTo only checks that key 1
				// exists.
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
		private string _keywords;
		public string KeyWords
		{
			get
			{
				return _keywords;
			}
			set
			{
				_keywords = value;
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
		/// <summary>
		/// Decodes count bytes from index onward by wrapping them in a MemoryStream.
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
					// The varint is cast straight to the enum, so values with no named member are
					// kept as numbers.
					this.Type = (SearchSceneType)reader.ReadInt32();
					break;
				case 2:
					this.KeyWords = reader.ReadString();
					break;
				case 3:
					this.Count = reader.ReadInt32();
					break;
				default:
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
				ProtoWriter.WriteInt32((int)this.Type, writer);
			}
			// Setting KeyWords to null records it as set, but it is still not written.
			if (this.memberSets.ContainsKey(2) && this.KeyWords != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(this.KeyWords, writer);
			}
			if (this.memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.Count, writer);
			}
		}
		/// <summary>
		/// Type and Count always appear and KeyWords only when it is non-null. For example,
		/// KeyWords null and Count 10 gives a string ending in ,Count:10}.
		/// </summary>
		public override string ToString()
        {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Type:" + this.Type.ToString());
			sb.Append(",");
			if (this.KeyWords != null)
			{
				sb.Append("KeyWords:" + this.KeyWords.ToString());
				sb.Append(",");
			}
			sb.Append("Count:" + this.Count.ToString());
			sb.Append(",");
			if (sb[sb.Length - 1] == ',')
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Empty, because there are no lists to reset before decoding, so earlier values stay until
		/// overwritten.
		/// </summary>
		private void ClearArray()
		{
		}
    }
}
