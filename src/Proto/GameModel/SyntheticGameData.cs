/*
 * Holds four integers, Energy, NextLeftSeconds, LeftTodayGameTimes and MaxGameTimes, as protobuf
 * varint fields 1 to 4. Each setter marks its field number in memberSets. WriteTo writes a field
 * only when it is marked, in order 1 to 4, and ReadFrom marks fields by assigning through the
 * setters. ClearArray does nothing, so a field absent from the input keeps its earlier value and
 * mark.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Energy and play counts of the synthetic game.
	/// </summary>
	public class SyntheticGameData : ProtoObject {
		private int _energy;
		private int _nextleftseconds;
		private int _lefttodaygametimes;
		private int _maxgametimes;
		
		public int Energy {
			get {
				return _energy;
			}
			set {
				_energy = value;
				// memberSets keys are the field numbers that WriteTo checks. In this file the
				// counts beyond the first are never read.
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public int NextLeftSeconds {
			get {
				return _nextleftseconds;
			}
			set {
				_nextleftseconds = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public int LeftTodayGameTimes {
			get {
				return _lefttodaygametimes;
			}
			set {
				_lefttodaygametimes = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		public int MaxGameTimes {
			get {
				return _maxgametimes;
			}
			set {
				_maxgametimes = value;
				if (!memberSets.ContainsKey(4)) {
					memberSets[4] = 1;
				} else {
					memberSets[4]++;
				}
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count) {
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count)) {
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream) {
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			// Fields may arrive in any order. Field numbers other than 1 to 4 are skipped, so
			// unknown fields are passed over instead of failing the read.
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Energy = reader.ReadInt32();
					break;
				case 2:
					this.NextLeftSeconds = reader.ReadInt32();
					break;
				case 3:
					this.LeftTodayGameTimes = reader.ReadInt32();
					break;
				case 4:
					this.MaxGameTimes = reader.ReadInt32();
					break;
				default:
					reader.SkipField();
					break;
				}
			}
		}

		public override void WriteTo(System.IO.Stream stream) {
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			// Only marked fields go out. After setting just Energy to 7, the output holds field 1
			// alone, and a fresh SyntheticGameData reading it keeps the other three at 0.
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(Energy, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(NextLeftSeconds, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(LeftTodayGameTimes, writer);
			}
			if (this.memberSets.ContainsKey(4)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(MaxGameTimes, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Unlike WriteTo, ToString prints all four values whether they are marked or not, so
			// an unset field shows as 0.
			sb.Append("Energy:"+Energy.ToString());
			sb.Append(",");
			sb.Append("NextLeftSeconds:"+NextLeftSeconds.ToString());
			sb.Append(",");
			sb.Append("LeftTodayGameTimes:"+LeftTodayGameTimes.ToString());
			sb.Append(",");
			sb.Append("MaxGameTimes:"+MaxGameTimes.ToString());
			sb.Append(",");
			// A trailing comma is always present here, giving for example
			// {Energy:7,NextLeftSeconds:0,LeftTodayGameTimes:0,MaxGameTimes:0}.
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		private void ClearArray() {
		}
	}
}
