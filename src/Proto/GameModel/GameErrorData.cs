/*
 * Carries an error reported during play as a GameErrorCode plus an optional text message, encoded
 * as protobuf fields 1 and 2. Both setters mark their field in memberSets. WriteTo emits a field
 * only when it is marked, and the message only when it is also non-null. ReadFrom decodes through
 * the same setters, so a decoded error can be written back out unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;


namespace Proto.GameModel {
	/// <summary>
	/// 游戏内的错误消息
	/// </summary>
	public class GameErrorData : ProtoObject {
		private GameErrorCode _errorcode;
		private string _msg;
		
		/// <summary>
		/// 错误代码（通常与所发送的消息有关，账号、人物相关参见AccountErrorData）
		/// </summary>
		public GameErrorCode ErrorCode {
			get {
				return _errorcode;
			}
			set {
				_errorcode = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		/// <summary>
		/// 错误描述
		/// </summary>
		public string Msg {
			get {
				return _msg;
			}
			set {
				_msg = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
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
					// The Int32 on the wire becomes GameErrorCode by a plain cast, so a code with
					// no named member is kept as its number.
					this.ErrorCode = (GameErrorCode)reader.ReadInt32();
					break;
				case 2:
					this.Msg = reader.ReadString();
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
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)ErrorCode, writer);
			}
			if (this.memberSets.ContainsKey(2)) {
				// A Msg set to null is marked but not written; reading that output into a fresh
				// object leaves Msg null.
				if (Msg != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Msg, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Printed even when never set, showing default(GameErrorCode), while Msg is left out
			// when null.
			sb.Append("ErrorCode:"+ErrorCode.ToString());
			sb.Append(",");
			if (Msg!=null) {
				sb.Append("Msg:"+Msg.ToString());
				sb.Append(",");
			}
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
