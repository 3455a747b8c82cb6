/*
 * Holds a scene ID and a target ID as 64-bit protobuf fields 1 and 2, converting them to and from
 * the wire format through the ProtoBuf reader and writer. Each setter counts assignments in the
 * memberSets map inherited from ProtoObject. WriteTo emits only the fields recorded there, so an
 * ID that was never assigned is absent from the output, while decoding marks every received field
 * as set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
namespace Proto.GameModel {
  #region Messages
  public class SceneTargetMessage : ProtoObject {
      public long SceneID {
          get {
              return _sceneid;
          }
          set {
              _sceneid = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private long _sceneid;
      public long TargetID {
          get {
              return _targetid;
          }
          set {
              _targetid = value;
              if (!memberSets.ContainsKey(2)) {
                  memberSets[2] = 1;
              }
              else {
                  memberSets[2]++;
              }
          }
      }private long _targetid;
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          ClearArray();
      int field;
      // The loop ends when ReadFieldHeader returns 0. A repeated ID keeps the last value read, and
      // unknown field numbers are skipped.
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            this.SceneID = reader.ReadInt64();
            break;
          }
          case 2: {
            this.TargetID = reader.ReadInt64();
            break;
          }
        }
      }
      }
      public override void WriteTo(System.IO.Stream stream) {
          pb::ProtoWriter writer = new pb::ProtoWriter(stream, null, null);
          WriteTo(writer);
          writer.Close();
      }
      public void WriteTo(pb::ProtoWriter writer) {
          // Both IDs are written as varints, so small IDs take few bytes: an ID of 300 needs two.
          if(memberSets.ContainsKey(1)) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.SceneID, writer);}
          if(memberSets.ContainsKey(2)) {pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.TargetID, writer);}
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          // Both IDs are printed even when unassigned, giving {SceneID:0,TargetID:0} for a new
          // instance.
          builder.Append("SceneID:" + SceneID.ToString());
          builder.Append(",");
          builder.Append("TargetID:" + TargetID.ToString());
          builder.Append(",");
          if(builder[builder.Length-1] == ',') {
          builder.Remove(builder.Length-1, 1);
          }
          builder.Append("}");
          return builder.ToString();
      }
      private void ClearArray(){
      }
  }
  #endregion
  
}

#endregion Designer generated code
