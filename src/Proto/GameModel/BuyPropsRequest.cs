/*
 * Carries one long at field 1 and a repeated list of IDCountMessage entries at field 2, serialized
 * with protobuf-net. The DonateID setter marks field 1 in memberSets, and WriteTo writes it only
 * when marked. Props is written entry by entry whenever the list is non-empty, each entry as a
 * nested group. ReadFrom(ProtoReader) clears Props before decoding, while DonateID keeps its
 * earlier value if field 1 is absent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// Props to buy; a non-zero DonateID gives them to that character.
	/// </summary>
	public class BuyPropsRequest : ProtoObject {
		private long _donateid;
		private System.Collections.Generic.List<IDCountMessage> _props;
		
		public long DonateID {
			get {
				return _donateid;
			}
			set {
				_donateid = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		public System.Collections.Generic.List<IDCountMessage> Props {
			get {
				if (_props == null) {
					_props = new System.Collections.Generic.List<IDCountMessage>();
				}
				return _props;
			}
			private set {
				_props = value;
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
			// Only the list is cleared; DonateID and its set mark survive a read that lacks field
			// 1.
			this.ClearArray();
			int fieldHeader;
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					this.DonateID = reader.ReadInt64();
					break;
				case 2:
					IDCountMessage tmpProps = new IDCountMessage();
					ProtoBuf.SubItemToken tmpPropsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpProps.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpPropsStart, reader);
					this.Props.Add(tmpProps);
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
			// DonateID is written only after it has been assigned, so an unset request sends no
			// field 1 even though the property reads 0.
			if (this.memberSets.ContainsKey(1)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(DonateID, writer);
			}
			// Tests the backing field so that writing never allocates a list; the loop then reads
			// through the Props getter, which is non-null here.
			if (_props != null && _props.Count > 0) {
				for (int i=0; i<Props.Count; i++) {
					IDCountMessage tmpProps = Props[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpPropsToken = ProtoBuf.ProtoWriter.StartSubItem(Props, writer);
					tmpProps.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpPropsToken, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("DonateID:"+DonateID.ToString());
			sb.Append(",");
			if (_props != null && _props.Count > 0) {
				sb.Append("Props:[");
				for (int i=0; i<Props.Count; i++) {
					sb.Append(Props[i].ToString());
				}
				sb.Append("],");
			}
			// With an empty list the string ends in DonateID's comma, which this trims: DonateID 7
			// with no props gives {DonateID:7}.
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		private void ClearArray() {
			if (_props != null) {
				_props.Clear();
			}
		}
	}
}
