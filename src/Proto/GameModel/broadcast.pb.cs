/*
 * Converts a message holding an integer code and a text to and from the protobuf wire format. Each
 * setter counts its assignments in the memberSets map inherited from ProtoObject, keyed by field
 * number. WriteTo emits only fields recorded there, so an unassigned field is left out, while a
 * field explicitly set to 0 is still written. Decoding goes through the same setters, so it marks
 * each received field as set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
namespace Proto.GameModel {
  #region Messages
  public class ShowMessage : ProtoObject {
      public int Code {
          get {
              return _code;
          }
          set {
              // Recording field 1 here is what makes WriteTo include Code; the count starts at 1
              // and grows on every later assignment.
              _code = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private int _code;
      public string Msg {
          get {
              return _msg;
          }
          set {
              _msg = value;
              if (!memberSets.ContainsKey(2)) {
                  memberSets[2] = 1;
              }
              else {
                  memberSets[2]++;
              }
          }
      }private string _msg;
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          ClearArray();
      int field;
      // ReadFieldHeader returns 0 at the end of the input, which ends the loop. A field number
      // seen twice keeps its last value, and unknown numbers are skipped instead of failing.
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            this.Code = reader.ReadInt32();
            break;
          }
          case 2: {
            this.Msg = reader.ReadString();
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
          if(memberSets.ContainsKey(1)) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Code, writer);}
          // Msg is written only when it was assigned and is also not null. Assigning null marks
          // field 2 but emits nothing.
          if(memberSets.ContainsKey(2)) {if(Msg != null) {pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.String, writer);
          pb::ProtoWriter.WriteString(this.Msg, writer);}}
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          builder.Append("Code:" + Code.ToString());
          builder.Append(",");
          if(Msg!=null){
          builder.Append("Msg:" + Msg.ToString());
          builder.Append(",");
          }
          // Every entry ends with a comma, so the last comma is trimmed here. With Code 5 and Msg
          // "hi" the result is {Code:5,Msg:hi}, and with Msg null it is {Code:5}.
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
