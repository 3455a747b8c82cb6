/*
 * Holds four integer counts and moves them to and from protocol buffer bytes with protobuf-net,
 * using field numbers 1 to 4. Each property setter records its field number in the inherited
 * memberSets dictionary, and WriteTo writes only the fields recorded there. A count that was never
 * set is therefore not sent, while one set to 0 is. ReadFrom fills the object through the same
 * setters, so every field it decodes is marked and will be written again on serialisation. The
 * byte-array and stream overloads only wrap their input and pass it on to the reader- and
 * writer-based methods, which do the work.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Counts of attentions, friends and followers.
	/// </summary>
	public class RelationSummaryData : ProtoObject {
		private int _attentioncount;
		private int _friendcount;
		private int _followercount;
		private int _maxattentioncount;
		
		/// <summary>
		/// The value stored under key 1 counts how many times this setter has run, but WriteTo only
		/// checks that the key exists; for example, setting AttentionCount to 0 still marks field
		/// 1, so a header byte and a one-byte varint 0 are written.
		/// </summary>
		public int AttentionCount {
			get {
				return _attentioncount;
			}
			set {
				_attentioncount = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public int FriendCount {
			get {
				return _friendcount;
			}
			set {
				_friendcount = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public int FollowerCount {
			get {
				return _followercount;
			}
			set {
				_followercount = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		public int MaxAttentionCount {
			get {
				return _maxattentioncount;
			}
			set {
				_maxattentioncount = value;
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

		/// <summary>
		/// ClearArray is empty, so decoding into an object that already holds values keeps any
		/// field the input lacks, together with its memberSets mark; the loop stops when
		/// ReadFieldHeader returns 0 at the end of the data.
		/// </summary>
		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				// The switch tests only the field number; the wire type stays inside the reader
				// for the Read call that follows.
				switch (fieldHeader) {
				case 1:
					this.AttentionCount = reader.ReadInt32();
					break;
				case 2:
					this.FriendCount = reader.ReadInt32();
					break;
				case 3:
					this.FollowerCount = reader.ReadInt32();
					break;
				case 4:
					this.MaxAttentionCount = reader.ReadInt32();
					break;
				// Unknown field numbers are skipped whole, so input that carries extra fields
				// still decodes.
				default:
					reader.SkipField();
					break;
				}
			}
		}

		/// <summary>
		/// Close flushes the writer's buffered bytes into stream; returning before it would leave
		/// output unwritten.
		/// </summary>
		public override void WriteTo(System.IO.Stream stream) {
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		/// <summary>
		/// Fields are written in ascending number order, each as a one-byte header followed by a
		/// varint.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(AttentionCount, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(FriendCount, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(FollowerCount, writer);
			}
			if (this.memberSets.ContainsKey(4)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(MaxAttentionCount, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("AttentionCount:"+AttentionCount.ToString());
			sb.Append(",");
			sb.Append("FriendCount:"+FriendCount.ToString());
			sb.Append(",");
			sb.Append("FollowerCount:"+FollowerCount.ToString());
			sb.Append(",");
			sb.Append("MaxAttentionCount:"+MaxAttentionCount.ToString());
			sb.Append(",");
			// Every part appends a trailing comma, and the last one is removed here; for example,
			// counts 3, 2, 5 and 10 print as
			// {AttentionCount:3,FriendCount:2,FollowerCount:5,MaxAttentionCount:10}, and unset
			// counts print as 0.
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
