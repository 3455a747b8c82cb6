/*
 * Wraps one nested AwardResultData under field 1 and reads and writes it as a protobuf sub-item.
 * For each field-1 entry, ReadFrom builds a fresh AwardResultData and assigns it through the
 * Result setter, which marks field 1 in memberSets. WriteTo writes the nested object only when
 * that mark exists and Result is not null, framing it as a group around the object's own WriteTo.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// The awards of a finished mission.
	/// </summary>
	public class MissionSuccessData : ProtoObject {
		private AwardResultData _result;
		
		public AwardResultData Result {
			get {
				return _result;
			}
			set {
				_result = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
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
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					// A new object is made for each entry, so if field 1 appears twice, the later
					// one replaces the earlier one instead of merging into it.
					AwardResultData tmpResult = new AwardResultData();
					ProtoBuf.SubItemToken tmpResultStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpResult.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpResultStart, reader);
					this.Result = tmpResult;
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
			if (this.memberSets.ContainsKey(1)) {
				// Setting Result to null keeps the memberSets mark but writes nothing.
				if (Result != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpResultToken = ProtoBuf.ProtoWriter.StartSubItem(Result, writer);
					Result.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpResultToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (Result!=null) {
				sb.Append("Result:"+Result.ToString());
				sb.Append(",");
			}
			// With Result null the builder holds only "{", so no comma is trimmed and the output
			// is "{}".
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
