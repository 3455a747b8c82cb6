/*
 * Carries eleven editable scene settings as protobuf fields 1 to 11: strings, two enums sent as
 * int32, byte limits and booleans, all read and written with protobuf-net. Each setter marks its
 * field number in memberSets, and WriteTo writes only marked fields in number order, skipping
 * marked strings that are null. ReadFrom assigns through the same setters, so every decoded field
 * is marked and goes out again on the next write. Field numbers 1 to 11 all fit in one-byte
 * headers; for example, field 10 as a varint has header (10<<3)|0 = 0x50.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// The settings of a scene as its owner edits them.
	/// </summary>
	public class SceneSettingData : ProtoObject {
		private string _name;
		/// <summary>
		/// Sent on the wire as its int32 value, not its name.
		/// </summary>
		private SceneEnterRule _enterrule;
		private string _password;
		/// <summary>
		/// Level and VIP bounds are stored independently; nothing in this class compares a minimum
		/// with its maximum.
		/// </summary>
		private byte _minlv;
		private byte _maxlv;
		private byte _minvip;
		private byte _maxvip;
		private RelationGroup _relationgroup;
		private byte _maxplayer;
		private bool _canshowsign;
		private bool _canfly;
		
		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		/// <summary>
		/// Setting EnterRule to its default value still marks field 2, so it is written rather than
		/// left for the reader to default.
		/// </summary>
		public SceneEnterRule EnterRule {
			get {
				return _enterrule;
			}
			set {
				_enterrule = value;
				if (!memberSets.ContainsKey(2)) {
					memberSets[2] = 1;
				} else {
					memberSets[2]++;
				}
			}
		}
		public string Password {
			get {
				return _password;
			}
			set {
				_password = value;
				if (!memberSets.ContainsKey(3)) {
					memberSets[3] = 1;
				} else {
					memberSets[3]++;
				}
			}
		}
		public byte MinLv {
			get {
				return _minlv;
			}
			set {
				_minlv = value;
				if (!memberSets.ContainsKey(4)) {
					memberSets[4] = 1;
				} else {
					memberSets[4]++;
				}
			}
		}
		public byte MaxLv {
			get {
				return _maxlv;
			}
			set {
				_maxlv = value;
				if (!memberSets.ContainsKey(5)) {
					memberSets[5] = 1;
				} else {
					memberSets[5]++;
				}
			}
		}
		public byte MinVIP {
			get {
				return _minvip;
			}
			set {
				_minvip = value;
				if (!memberSets.ContainsKey(6)) {
					memberSets[6] = 1;
				} else {
					memberSets[6]++;
				}
			}
		}
		public byte MaxVIP {
			get {
				return _maxvip;
			}
			set {
				_maxvip = value;
				if (!memberSets.ContainsKey(7)) {
					memberSets[7] = 1;
				} else {
					memberSets[7]++;
				}
			}
		}
		public RelationGroup RelationGroup {
			get {
				return _relationgroup;
			}
			set {
				_relationgroup = value;
				if (!memberSets.ContainsKey(8)) {
					memberSets[8] = 1;
				} else {
					memberSets[8]++;
				}
			}
		}
		public byte MaxPlayer {
			get {
				return _maxplayer;
			}
			set {
				_maxplayer = value;
				if (!memberSets.ContainsKey(9)) {
					memberSets[9] = 1;
				} else {
					memberSets[9]++;
				}
			}
		}
		public bool CanShowSign {
			get {
				return _canshowsign;
			}
			set {
				_canshowsign = value;
				if (!memberSets.ContainsKey(10)) {
					memberSets[10] = 1;
				} else {
					memberSets[10]++;
				}
			}
		}
		public bool CanFly {
			get {
				return _canfly;
			}
			set {
				_canfly = value;
				if (!memberSets.ContainsKey(11)) {
					memberSets[11] = 1;
				} else {
					memberSets[11]++;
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
		/// ClearArray is empty, so decoding into a reused instance keeps earlier values and marks
		/// for any field the input lacks.
		/// </summary>
		public void ReadFrom(ProtoReader reader) {
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.Name = reader.ReadString();
					break;
				case 2:
					// The cast accepts any int32, including numbers with no SceneEnterRule member;
					// such a value is stored as is and printed as digits by ToString.
					this.EnterRule = (SceneEnterRule)reader.ReadInt32();
					break;
				case 3:
					this.Password = reader.ReadString();
					break;
				case 4:
					// Each byte field is read as a varint, so its range is 0 to 255.
					this.MinLv = reader.ReadByte();
					break;
				case 5:
					this.MaxLv = reader.ReadByte();
					break;
				case 6:
					this.MinVIP = reader.ReadByte();
					break;
				case 7:
					this.MaxVIP = reader.ReadByte();
					break;
				case 8:
					// Same unchecked cast as EnterRule, for the RelationGroup enum.
					this.RelationGroup = (RelationGroup)reader.ReadInt32();
					break;
				case 9:
					this.MaxPlayer = reader.ReadByte();
					break;
				case 10:
					// ReadBoolean reads a varint, where 0 is false and any other value is true.
					this.CanShowSign = reader.ReadBoolean();
					break;
				case 11:
					this.CanFly = reader.ReadBoolean();
					break;
				// Field numbers above 11 or unknown ones are skipped, which lets newer senders add
				// settings without breaking this reader.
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

		/// <summary>
		/// A Name or Password that is marked but null is left out, so the receiver sees those
		/// fields as absent.
		/// </summary>
		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			if (this.memberSets.ContainsKey(1)) {
				if (Name != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Name, writer);
				}
			}
			if (this.memberSets.ContainsKey(2)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)EnterRule, writer);
			}
			if (this.memberSets.ContainsKey(3)) {
				if (Password != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Password, writer);
				}
			}
			if (this.memberSets.ContainsKey(4)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(MinLv, writer);
			}
			if (this.memberSets.ContainsKey(5)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(MaxLv, writer);
			}
			if (this.memberSets.ContainsKey(6)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(MinVIP, writer);
			}
			if (this.memberSets.ContainsKey(7)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteByte(MaxVIP, writer);
			}
			if (this.memberSets.ContainsKey(8)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)RelationGroup, writer);
			}
			if (this.memberSets.ContainsKey(9)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
				// MaxPlayer 255 takes two varint bytes, 0xFF 0x01, while values up to 127 take
				// one.
				ProtoBuf.ProtoWriter.WriteByte(MaxPlayer, writer);
			}
			if (this.memberSets.ContainsKey(10)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
				// WriteBoolean writes a one-byte varint, 1 for true and 0 for false.
				ProtoBuf.ProtoWriter.WriteBoolean(CanShowSign, writer);
			}
			if (this.memberSets.ContainsKey(11)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteBoolean(CanFly, writer);
			}
		}

		/// <summary>
		/// Strings are printed only when not null, and every other field is always printed, with
		/// unset ones showing defaults such as 0 and False; the trailing comma is removed before
		/// the closing brace.
		/// </summary>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (Name!=null) {
				sb.Append("Name:"+Name.ToString());
				sb.Append(",");
			}
			sb.Append("EnterRule:"+EnterRule.ToString());
			sb.Append(",");
			if (Password!=null) {
				sb.Append("Password:"+Password.ToString());
				sb.Append(",");
			}
			sb.Append("MinLv:"+MinLv.ToString());
			sb.Append(",");
			sb.Append("MaxLv:"+MaxLv.ToString());
			sb.Append(",");
			sb.Append("MinVIP:"+MinVIP.ToString());
			sb.Append(",");
			sb.Append("MaxVIP:"+MaxVIP.ToString());
			sb.Append(",");
			sb.Append("RelationGroup:"+RelationGroup.ToString());
			sb.Append(",");
			sb.Append("MaxPlayer:"+MaxPlayer.ToString());
			sb.Append(",");
			sb.Append("CanShowSign:"+CanShowSign.ToString());
			sb.Append(",");
			sb.Append("CanFly:"+CanFly.ToString());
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
