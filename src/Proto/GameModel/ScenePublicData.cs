/*
 * Holds a scene name (string field 1) and a nested ScenePublicRuleData (field 2), serialised with
 * protobuf-net. Setters mark field numbers in memberSets, and WriteTo emits only marked, non-null
 * fields. The nested rule is decoded inside a sub-item bracket: the child's own ReadFrom sees a
 * field header of 0 at the bracket's end, which lets control return to this loop. Writing calls
 * the child's WriteTo between StartSubItem and EndSubItem in the same way.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel {
	/// <summary>
	/// The public name and rule of a scene.
	/// </summary>
	public class ScenePublicData : ProtoObject {
		private string _name;
		private ScenePublicRuleData _publicrule;
		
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
		public ScenePublicRuleData PublicRule {
			get {
				return _publicrule;
			}
			set {
				_publicrule = value;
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
					this.Name = reader.ReadString();
					break;
				// A fresh rule object is decoded completely before it is assigned, so PublicRule
				// is replaced only after its sub-item has been read to the end.
				case 2:
					ScenePublicRuleData tmpPublicRule = new ScenePublicRuleData();
					// StartSubItem limits the reader to the nested message; EndSubItem checks that
					// the child stopped exactly at its end and restores the outer position, so the
					// two calls must stay paired around the child's ReadFrom.
					ProtoBuf.SubItemToken tmpPublicRuleStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpPublicRule.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpPublicRuleStart, reader);
					this.PublicRule = tmpPublicRule;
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
				if (Name != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Name, writer);
				}
			}
			if (this.memberSets.ContainsKey(2)) {
				if (PublicRule != null) {
					// The header uses the StartGroup wire type, so the nested rule is framed by
					// start and end group markers rather than a length prefix; StartSubItem and
					// EndSubItem write those markers.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpPublicRuleToken = ProtoBuf.ProtoWriter.StartSubItem(PublicRule, writer);
					PublicRule.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpPublicRuleToken, writer);
				}
			}
		}

		/// <summary>
		/// PublicRule prints through its own ToString; for example, a name "Hall" with no rule
		/// prints {Name:Hall}, and with both fields null the output is {}.
		/// </summary>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			if (Name!=null) {
				sb.Append("Name:"+Name.ToString());
				sb.Append(",");
			}
			if (PublicRule!=null) {
				sb.Append("PublicRule:"+PublicRule.ToString());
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
