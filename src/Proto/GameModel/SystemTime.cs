/*
 * Carries a server time as one Int64 in protobuf field 1. The setter marks the field in
 * memberSets, and WriteTo writes it only when marked, so an unset time is omitted rather than sent
 * as 0. ReadFrom parses through the setter, so a decoded time is marked and written again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	/// <summary>
	/// 服务器时间
	/// </summary>
	public class SystemTime : ProtoObject
	{
		private long _time;

		/// <summary>
		/// 服务器时间
		/// </summary>
		public long Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
				if (!memberSets.ContainsKey(1))
				{
					memberSets[1] = 1;
				}
				else
				{
					memberSets[1]++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
			{
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream)
		{
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader)
		{
			// There are no list fields to clear; Time keeps its old value unless field 1 appears
			// in the input.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0)
			{
				switch (fieldHeader)
				{
					case 1:
						// Stored exactly as read from the varint, with no unit conversion.
						this.Time = reader.ReadInt64();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}

		public override void WriteTo(System.IO.Stream stream)
		{
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if (this.memberSets.ContainsKey(1))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
#pragma warning disable 612
				ProtoBuf.ProtoWriter.WriteInt64(Time, writer);
#pragma warning restore 612
			}
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Printed from the property regardless of memberSets, so an unset time shows as
			// Time:0.
			sb.Append("Time:" + Time.ToString());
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
