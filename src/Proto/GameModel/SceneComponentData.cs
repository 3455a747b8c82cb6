/*
 * Holds an Id, a Type and an Index as protobuf varint fields 1 to 3 (two 64-bit values and one
 * 32-bit value), serialised with protobuf-net. Setters mark each field number in memberSets,
 * WriteTo emits only marked fields in number order, and ReadFrom assigns through the setters.
 * Index can be negative; the class documentation gives -1 the meaning of all.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// A wall, floor or sky box component of a scene; Index -1 stands for all.
	/// </summary>
	public class SceneComponentData : ProtoObject {
		private long _id;
		private long _type;
		private int _index;
		
		public long Id {
			get {
				return _id;
			}
			set {
				_id = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public long Type {
			get {
				return _type;
			}
			set {
				_type = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		/// <summary>
		/// A negative Index such as -1 is sign-extended on the wire and takes ten varint bytes,
		/// then reads back as -1 through ReadInt32.
		/// </summary>
		public int Index {
			get {
				return _index;
			}
			set {
				_index = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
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
		/// ClearArray is empty, so a reused instance keeps earlier values for any field the input
		/// omits.
		/// </summary>
		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Id = reader.ReadInt64();
					break;
				case 2:
					this.Type = reader.ReadInt64();
					break;
				case 3:
					this.Index = reader.ReadInt32();
					break;
				// Unknown field numbers are skipped, so extra fields in newer data do not stop the
				// decode.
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
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(Type, writer);
			}
			// An Index that was never set is not written, and a reader then gets the default 0
			// rather than -1.
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(Index, writer);
			}
		}

		/// <summary>
		/// For example, Id 7, Type 3 and Index -1 print as {Id:7,Type:3,Index:-1}.
		/// </summary>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("Id:"+Id.ToString());
			sb.Append(",");
			sb.Append("Type:"+Type.ToString());
			sb.Append(",");
			sb.Append("Index:"+Index.ToString());
			sb.Append(",");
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
