/*
 * Defines two request messages whose repeated fields are held in lists, and converts them to and
 * from the protobuf wire format with the ProtoBuf reader and writer. The scalar Type fields are
 * tracked through the memberSets map inherited from ProtoObject and written only when assigned.
 * The list fields are not tracked; they are written element by element whenever the list exists.
 * Lists are created lazily on first access through their property. ReadFrom empties existing lists
 * through ClearArray before appending decoded elements, so decoding into a reused object does not
 * mix old and new entries.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using scg = global::System.Collections.Generic;
namespace Proto.GameModel {
  #region Messages
  public class ChangeAvatarRequestData : ProtoObject {
      public long Type {
          get {
              return _type;
          }
          set {
              _type = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private long _type;
      /// <summary>
      /// Created empty on first read of the property, so callers can Add to it without a null
      /// check. The list cannot be replaced from outside because the setter is private.
      /// </summary>
      public scg::List<long> TempEquips {
          get {
              if(_tempequips == null) {
                  _tempequips = new scg::List<long>();
              }
              return _tempequips;
          }
          private set {
              _tempequips = value;
          }
      }private scg::List<long> _tempequips;
      public scg::List<long> Equips {
          get {
              if(_equips == null) {
                  _equips = new scg::List<long>();
              }
              return _equips;
          }
          private set {
              _equips = value;
          }
      }private scg::List<long> _equips;
      public scg::List<long> InteractionEquips {
          get {
              if(_interactionequips == null) {
                  _interactionequips = new scg::List<long>();
              }
              return _interactionequips;
          }
          private set {
              _interactionequips = value;
          }
      }private scg::List<long> _interactionequips;
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          // Clears the three lists rather than discarding them, so a list reference obtained
          // before the read is emptied and then refilled.
          ClearArray();
      int field;
      // The loop ends when ReadFieldHeader returns 0, and unknown numbers are skipped. Field 4 has
      // no case, so it lands in the default branch.
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            this.Type = reader.ReadInt64();
            break;
          }
          // Each occurrence of field 2 adds one element, so a list of n values arrives as n
          // separate fields, in their original order.
          case 2: {
            long item0 = reader.ReadInt64();
            this.TempEquips.Add(item0);
            break;
          }
          case 3: {
            long item1 = reader.ReadInt64();
            this.Equips.Add(item1);
            break;
          }
          case 5: {
            long item2 = reader.ReadInt64();
            this.InteractionEquips.Add(item2);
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
          // Type is written only when assigned; the lists that follow are written without any
          // memberSets check.
          if(memberSets.ContainsKey(1)) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.Type, writer);}
          // Each element gets its own field header rather than a packed block: TempEquips [7, 9]
          // becomes header 2, 7, header 2, 9. An empty or never-created list writes nothing and
          // reads back as an empty list.
          if (_tempequips != null) {
            foreach(long element in _tempequips) {
              pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.Variant, writer);
              pb::ProtoWriter.WriteInt64(element, writer);
            }
          }
          if (_equips != null) {
            foreach(long element in _equips) {
              pb::ProtoWriter.WriteFieldHeader(3, pb::WireType.Variant, writer);
              pb::ProtoWriter.WriteInt64(element, writer);
            }
          }
          if (_interactionequips != null) {
            foreach(long element in _interactionequips) {
              pb::ProtoWriter.WriteFieldHeader(5, pb::WireType.Variant, writer);
              pb::ProtoWriter.WriteInt64(element, writer);
            }
          }
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          builder.Append("Type:" + Type.ToString());
          builder.Append(",");
          // Checks the backing fields first, so ToString never creates a list. An empty list is
          // omitted entirely, and with Type 1 and no equips the result is {Type:1}.
          if(_tempequips != null && _tempequips.Count > 0) {
              builder.Append("TempEquips:[");
              for(int i = 0; i < TempEquips.Count; i++) {
                  builder.Append(TempEquips[i].ToString());
              }
              builder.Append("],");
          }
          if(_equips != null && _equips.Count > 0) {
              builder.Append("Equips:[");
              for(int i = 0; i < Equips.Count; i++) {
                  builder.Append(Equips[i].ToString());
              }
              builder.Append("],");
          }
          if(_interactionequips != null && _interactionequips.Count > 0) {
              builder.Append("InteractionEquips:[");
              for(int i = 0; i < InteractionEquips.Count; i++) {
                  builder.Append(InteractionEquips[i].ToString());
              }
              builder.Append("],");
          }
          if(builder[builder.Length-1] == ',') {
          builder.Remove(builder.Length-1, 1);
          }
          builder.Append("}");
          return builder.ToString();
      }
      /// <summary>
      /// Lists that were never created stay null instead of being allocated only to be cleared.
      /// </summary>
      private void ClearArray(){
          if(_tempequips != null) {
              _tempequips.Clear();
          }
          if(_equips != null) {
              _equips.Clear();
          }
          if(_interactionequips != null) {
              _interactionequips.Clear();
          }
      }
  }
  #endregion
  #region Messages
  /// <summary>
  /// Follows the same layout as ChangeAvatarRequestData but with a single repeated enum field: Type
  /// is field 1 and the EquipPart values are field 2.
  /// </summary>
  public class ChangeInteractionRoleRequestData : ProtoObject {
      public long Type {
          get {
              return _type;
          }
          set {
              _type = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private long _type;
      public scg::List<EquipPart> KeepEquipParts {
          get {
              if(_keepequipparts == null) {
                  _keepequipparts = new scg::List<EquipPart>();
              }
              return _keepequipparts;
          }
          private set {
              _keepequipparts = value;
          }
      }private scg::List<EquipPart> _keepequipparts;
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
            this.Type = reader.ReadInt64();
            break;
          }
          case 2: {
            // Each element is read as an int32 and cast with no range check, so a number with no
            // named EquipPart is stored as it is.
            EquipPart item0 = (EquipPart)reader.ReadInt32();
            this.KeepEquipParts.Add(item0);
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
          pb::ProtoWriter.WriteInt64(this.Type, writer);}
          if (_keepequipparts != null) {
            // Each EquipPart is written as its int value under its own field 2 header, matching
            // the cast in ReadFrom.
            foreach(EquipPart element in _keepequipparts) {
              pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.Variant, writer);
              pb::ProtoWriter.WriteInt32((int)element, writer);
            }
          }
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          builder.Append("Type:" + Type.ToString());
          builder.Append(",");
          if(_keepequipparts != null && _keepequipparts.Count > 0) {
              builder.Append("KeepEquipParts:[");
              for(int i = 0; i < KeepEquipParts.Count; i++) {
                  builder.Append(KeepEquipParts[i].ToString());
              }
              builder.Append("],");
          }
          if(builder[builder.Length-1] == ',') {
          builder.Remove(builder.Length-1, 1);
          }
          builder.Append("}");
          return builder.ToString();
      }
      /// <summary>
      /// Leaves the list null if it was never created.
      /// </summary>
      private void ClearArray(){
          if(_keepequipparts != null) {
              _keepequipparts.Clear();
          }
      }
  }
  #endregion
  
}

#endregion Designer generated code
