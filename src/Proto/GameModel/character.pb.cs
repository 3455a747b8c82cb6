/*
 * Wraps a single CharacterData as field 1 and converts it to and from the protobuf wire format,
 * handing the nested fields to CharacterData's own ReadFrom and WriteTo. The setter marks field 1
 * in the inherited memberSets map, and WriteTo writes the character only when it was assigned and
 * is not null.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
namespace Proto.GameModel {
  #region Messages
  public class UpdateCharacter : ProtoObject {
      public CharacterData Character {
          get {
              return _character;
          }
          set {
              _character = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private CharacterData _character;
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          ClearArray();
      int field;
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            // Each occurrence of field 1 decodes into a fresh CharacterData, replacing any earlier
            // one. The nested ReadFrom stops where ReadFieldHeader returns 0 at the sub-item
            // boundary, and EndSubItem then returns the reader to the outer message.
            CharacterData item0 = new CharacterData();  pb::SubItemToken token0 = pb::ProtoReader.StartSubItem(reader);  item0.ReadFrom(reader);  pb::ProtoReader.EndSubItem(token0, reader);
            this.Character = item0;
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
          // The nested message is framed as a group, with start and end markers, rather than with
          // a length prefix. StartSubItem and EndSubItem must stay paired around the nested
          // WriteTo.
          if(memberSets.ContainsKey(1)) {if(Character != null) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.StartGroup, writer);
          pb::SubItemToken token = pb::ProtoWriter.StartSubItem(this.Character, writer);
          this.Character.WriteTo(writer);
          pb::ProtoWriter.EndSubItem(token, writer);}}
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          if(Character!=null){
          builder.Append("Character:" + Character.ToString());
          builder.Append(",");
          }
          // With Character null, only the opening brace has been appended, so nothing is trimmed
          // and the result is {}.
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
