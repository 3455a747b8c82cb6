/*
 * Holds one player-stored setting, the fly-mode flag, and converts it to and from protobuf field
 * 1. The IsFly setter marks field 1 in the inherited memberSets table, and WriteTo emits the field
 * only when that mark exists, so a flag never set or read is left out of the output. ReadFrom goes
 * through the same setter, so a decoded value is marked and written back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;


namespace Proto.GameModel {
	/// <summary>
	/// 个人存储的设置
	/// </summary>
	public class CharacterSettingData : ProtoObject {
		private bool _isfly;
		
		/// <summary>
		/// 玩家是否进入了飞行模式
		/// </summary>
		public bool IsFly {
			get {
				return _isfly;
			}
			set {
				_isfly = value;
				// The first assignment stores 1 and later ones add one, so even IsFly = false
				// marks field 1 and false is then written explicitly.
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
					this.IsFly = reader.ReadBoolean();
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
				ProtoBuf.ProtoWriter.WriteBoolean(IsFly, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("IsFly:"+IsFly.ToString());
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
