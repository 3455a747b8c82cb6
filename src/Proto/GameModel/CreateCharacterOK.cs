/*
 * Reads and writes a message with no fields through protobuf-net. Decoding consumes and discards
 * every field until ReadFieldHeader returns 0, WriteTo(ProtoWriter) writes nothing, and ToString
 * always yields {}. The stream and byte overloads wrap the input the same way the other message
 * types do.
 */
using System;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Carries no field that the client reads.
	/// </summary>
	public class CreateCharacterOK : ProtoObject {
		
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
				// No field is kept, so each one is skipped.
				reader.SkipField();
			}
		}

		public override void WriteTo(System.IO.Stream stream) {
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer) {
		}

		public override String ToString() {
			return "{}";
		}
		
		private void ClearArray() {
		}
	}
}
