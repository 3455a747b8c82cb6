/*
 * Carries a new character's nickname, gender, type, skin color, temporary equipment ids and
 * constellation as protobuf fields 1 to 6. Scalar setters mark their field number in memberSets,
 * and WriteTo writes a scalar only when its number is marked. The TempEquips list has no mark and
 * is written whenever it holds entries. ReadFrom clears the list, then applies each incoming field
 * through the same setters, so decoded fields are marked for a later write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;


namespace Proto.GameModel {
	/// <summary>
	/// 创建人物
	/// </summary>
	public class CreateCharacter : ProtoObject {
		private string _nickname;
		private Gender _gender;
		private int _type;
		private int _skincolor;
		private System.Collections.Generic.List<long> _tempequips;
		private Constellation _constellation;
		
		/// <summary>
		/// 昵称
		/// </summary>
		public string NickName {
			get {
				return _nickname;
			}
			set {
				_nickname = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		/// <summary>
		/// 性别
		/// </summary>
		public Gender Gender {
			get {
				return _gender;
			}
			set {
				_gender = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		/// <summary>
		/// 角色类型
		/// </summary>
		public int Type {
			get {
				return _type;
			}
			set {
				_type = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		/// <summary>
		/// 肤色
		/// </summary>
		public int SkinColor {
			get {
				return _skincolor;
			}
			set {
				_skincolor = value;
				if (!memberSets.ContainsKey(4)) {
					memberSets[4] = 1;
				} else {
					memberSets[4]++;
				}
			}
		}
		/// <summary>
		/// 临时装备
		/// </summary>
		public System.Collections.Generic.List<long> TempEquips {
			// Created on first access, so callers can add to it without a null check; only the
			// private setter replaces it, and no memberSets entry tracks it.
			get {
				if (_tempequips == null) {
					_tempequips = new System.Collections.Generic.List<long>();
				}
				return _tempequips;
			}
			private set {
				_tempequips = value;
			}
		}
		public Constellation Constellation {
			get {
				return _constellation;
			}
			set {
				_constellation = value;
				if (!memberSets.ContainsKey(6)) {
					memberSets[6] = 1;
				} else {
					memberSets[6]++;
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
					this.NickName = reader.ReadString();
					break;
				case 2:
					// The Int32 on the wire becomes Gender by a plain cast, so a number with no
					// named member is kept as that number.
					this.Gender = (Gender)reader.ReadInt32();
					break;
				case 3:
					this.Type = reader.ReadInt32();
					break;
				case 4:
					this.SkinColor = reader.ReadInt32();
					break;
				case 5:
					// Field 5 is repeated and unpacked: each occurrence carries one Int64 and
					// appends one entry, so two field-5 entries holding 3 and 8 leave TempEquips
					// as [3, 8] in that order.
					long tmpTempEquips = reader.ReadInt64();
					this.TempEquips.Add(tmpTempEquips);
					break;
				case 6:
					this.Constellation = (Constellation)reader.ReadInt32();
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
				// A NickName set to null stays marked but writes nothing; reading that output into
				// a fresh object leaves NickName null.
				if (NickName != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(NickName, writer);
				}
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Gender, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(Type, writer);
			}
			if (this.memberSets.ContainsKey(4)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(SkinColor, writer);
			}
			// Tests the backing field so an untouched list is not created just to be checked; each
			// id gets its own field-5 header.
			if (_tempequips != null && _tempequips.Count > 0) {
				for (int i=0; i<TempEquips.Count; i++) {
					long tmpTempEquips = TempEquips[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
					ProtoBuf.ProtoWriter.WriteInt64(tmpTempEquips, writer);
				}
			}
			if (this.memberSets.ContainsKey(6)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Constellation, writer);
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// ToString reads properties and ignores memberSets, so unset scalars print their
			// defaults, for example Type:0, while NickName and TempEquips are omitted when null or
			// empty.
			if (NickName!=null) {
				sb.Append("NickName:"+NickName.ToString());
				sb.Append(",");
			}
			sb.Append("Gender:"+Gender.ToString());
			sb.Append(",");
			sb.Append("Type:"+Type.ToString());
			sb.Append(",");
			sb.Append("SkinColor:"+SkinColor.ToString());
			sb.Append(",");
			if (_tempequips != null && _tempequips.Count > 0) {
				sb.Append("TempEquips:[");
				for (int i=0; i<TempEquips.Count; i++) {
					sb.Append(TempEquips[i].ToString());
				}
				sb.Append("],");
			}
			sb.Append("Constellation:"+Constellation.ToString());
			sb.Append(",");
			// The last append is always a comma, which this strips so the text closes as
			// ...,Constellation:X}.
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		/// <summary>
		/// Empties TempEquips before a read so a new message's repeated fields replace the previous
		/// list instead of extending it; scalar fields and their memberSets marks keep their
		/// earlier values.
		/// </summary>
		private void ClearArray() {
			if (_tempequips != null) {
				_tempequips.Clear();
			}
		}
	}
}
