/*
 * Holds a character's identity, level, experience, currency, constellation and energy values as a
 * protobuf message and converts it to and from the wire format. Each scalar setter counts
 * assignments in the memberSets map inherited from ProtoObject, keyed by field number. WriteTo
 * emits a field only if its number is present there, so an instance can carry just the fields that
 * were assigned. ReadFrom decodes through the same setters, which marks every received field as
 * set. Field numbers 9, 14 and 16 to 19 have no property, and incoming fields with those numbers
 * are skipped.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
namespace Proto.GameModel {
  #region Messages
  public class CharacterData : ProtoObject {
      /// <summary>
      /// Each value equals the field number of the property with the same name (Lv is 6, MaxEp is
      /// 21), so these values match the keys used in memberSets. Id, Name, Gender, AdminType, VipLv
      /// and Constellation have no entry.
      /// </summary>
      public enum CharacterDataMember {
          Lv = 6,
          Exp = 7,
          MaxExp = 8,
          Diamond = 10,
          Dollar = 11,
          Coin = 12,
          Crystal = 13,
          Ep = 20,
          MaxEp = 21,
      }
    /// <summary>
    /// Field 1 is read and written as a 64-bit varint. The setter pattern repeats for every scalar
    /// below, each using its own field number as the memberSets key.
    /// </summary>
    public long Id {
          get {
              return _id;
          }
          set {
              _id = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private long _id;
      /// <summary>
      /// Field 2. A null Name can be marked as set, but WriteTo still skips it and ToString leaves
      /// it out.
      /// </summary>
      public string Name {
          get {
              return _name;
          }
          set {
              _name = value;
              if (!memberSets.ContainsKey(2)) {
                  memberSets[2] = 1;
              }
              else {
                  memberSets[2]++;
              }
          }
      }private string _name;
      public int Gender {
          get {
              return _gender;
          }
          set {
              _gender = value;
              if (!memberSets.ContainsKey(3)) {
                  memberSets[3] = 1;
              }
              else {
                  memberSets[3]++;
              }
          }
      }private int _gender;
      public int AdminType {
          get {
              return _admintype;
          }
          set {
              _admintype = value;
              if (!memberSets.ContainsKey(4)) {
                  memberSets[4] = 1;
              }
              else {
                  memberSets[4]++;
              }
          }
      }private int _admintype;
      public int VipLv {
          get {
              return _viplv;
          }
          set {
              _viplv = value;
              if (!memberSets.ContainsKey(5)) {
                  memberSets[5] = 1;
              }
              else {
                  memberSets[5]++;
              }
          }
      }private int _viplv;
      public int Lv {
          get {
              return _lv;
          }
          set {
              _lv = value;
              if (!memberSets.ContainsKey(6)) {
                  memberSets[6] = 1;
              }
              else {
                  memberSets[6]++;
              }
          }
      }private int _lv;
      public long Exp {
          get {
              return _exp;
          }
          set {
              _exp = value;
              if (!memberSets.ContainsKey(7)) {
                  memberSets[7] = 1;
              }
              else {
                  memberSets[7]++;
              }
          }
      }private long _exp;
      public long MaxExp {
          get {
              return _maxexp;
          }
          set {
              _maxexp = value;
              if (!memberSets.ContainsKey(8)) {
                  memberSets[8] = 1;
              }
              else {
                  memberSets[8]++;
              }
          }
      }private long _maxexp;
      /// <summary>
      /// Field numbers jump from 8 to 10 here and from 13 to 15 for Constellation. The numbers, not
      /// the property order, decide the wire layout.
      /// </summary>
      public int Diamond {
          get {
              return _diamond;
          }
          set {
              _diamond = value;
              if (!memberSets.ContainsKey(10)) {
                  memberSets[10] = 1;
              }
              else {
                  memberSets[10]++;
              }
          }
      }private int _diamond;
      public int Dollar {
          get {
              return _dollar;
          }
          set {
              _dollar = value;
              if (!memberSets.ContainsKey(11)) {
                  memberSets[11] = 1;
              }
              else {
                  memberSets[11]++;
              }
          }
      }private int _dollar;
      public long Coin {
          get {
              return _coin;
          }
          set {
              _coin = value;
              if (!memberSets.ContainsKey(12)) {
                  memberSets[12] = 1;
              }
              else {
                  memberSets[12]++;
              }
          }
      }private long _coin;
      public long Crystal {
          get {
              return _crystal;
          }
          set {
              _crystal = value;
              if (!memberSets.ContainsKey(13)) {
                  memberSets[13] = 1;
              }
              else {
                  memberSets[13]++;
              }
          }
      }private long _crystal;
      /// <summary>
      /// Field 15 is carried on the wire as the enum's int32 value.
      /// </summary>
      public Constellation Constellation {
          get {
              return _constellation;
          }
          set {
              _constellation = value;
              if (!memberSets.ContainsKey(15)) {
                  memberSets[15] = 1;
              }
              else {
                  memberSets[15]++;
              }
          }
      }private Constellation _constellation;
      /// <summary>
      /// Ep and MaxEp use fields 20 and 21. Because their numbers are above 15, each field header
      /// takes two bytes instead of one: for example, 20 shifted left by 3 is 160, which no longer
      /// fits in a single varint byte.
      /// </summary>
      public int Ep {
          get {
              return _ep;
          }
          set {
              _ep = value;
              if (!memberSets.ContainsKey(20)) {
                  memberSets[20] = 1;
              }
              else {
                  memberSets[20]++;
              }
          }
      }private int _ep;
      public int MaxEp {
          get {
              return _maxep;
          }
          set {
              _maxep = value;
              if (!memberSets.ContainsKey(21)) {
                  memberSets[21] = 1;
              }
              else {
                  memberSets[21]++;
              }
          }
      }private int _maxep;
      /// <summary>
      /// Wraps the count bytes starting at index in a MemoryStream, so only that slice is decoded.
      /// The stream is disposed when decoding ends.
      /// </summary>
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          // The reader gets no type model or context; every field is decoded by the explicit calls
          // in ReadFrom(ProtoReader).
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          // ClearArray has nothing to clear for this type, and memberSets is not reset. Fields
          // assigned before a read therefore stay marked and keep their old values unless the
          // input carries them.
          ClearArray();
      int field;
      // The loop ends when ReadFieldHeader returns 0. A repeated field number keeps the last value
      // read, and unknown numbers are skipped.
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            this.Id = reader.ReadInt64();
            break;
          }
          case 2: {
            this.Name = reader.ReadString();
            break;
          }
          case 3: {
            this.Gender = reader.ReadInt32();
            break;
          }
          case 4: {
            this.AdminType = reader.ReadInt32();
            break;
          }
          case 5: {
            this.VipLv = reader.ReadInt32();
            break;
          }
          case 6: {
            this.Lv = reader.ReadInt32();
            break;
          }
          case 7: {
            this.Exp = reader.ReadInt64();
            break;
          }
          case 8: {
            this.MaxExp = reader.ReadInt64();
            break;
          }
          case 10: {
            this.Diamond = reader.ReadInt32();
            break;
          }
          case 11: {
            this.Dollar = reader.ReadInt32();
            break;
          }
          case 12: {
            this.Coin = reader.ReadInt64();
            break;
          }
          case 13: {
            this.Crystal = reader.ReadInt64();
            break;
          }
          case 15: {
            // Any int32 is accepted and cast. A number with no named Constellation value is kept
            // as it is, and ToString then prints it as a number.
            this.Constellation = (Constellation)reader.ReadInt32();
            break;
          }
          case 20: {
            this.Ep = reader.ReadInt32();
            break;
          }
          case 21: {
            this.MaxEp = reader.ReadInt32();
            break;
          }
        }
      }
      }
      public override void WriteTo(System.IO.Stream stream) {
          pb::ProtoWriter writer = new pb::ProtoWriter(stream, null, null);
          WriteTo(writer);
          // Close finishes the writer so that buffered output reaches the stream before this
          // method returns.
          writer.Close();
      }
      public void WriteTo(pb::ProtoWriter writer) {
          // Fields are emitted in ascending field-number order, and only when marked in
          // memberSets. An assigned 0 is still written, while an unassigned field is absent from
          // the output.
          if(memberSets.ContainsKey(1)) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.Id, writer);}
          if(memberSets.ContainsKey(2)) {if(Name != null) {pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.String, writer);
          pb::ProtoWriter.WriteString(this.Name, writer);}}
          if(memberSets.ContainsKey(3)) {pb::ProtoWriter.WriteFieldHeader(3, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Gender, writer);}
          if(memberSets.ContainsKey(4)) {pb::ProtoWriter.WriteFieldHeader(4, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.AdminType, writer);}
          if(memberSets.ContainsKey(5)) {pb::ProtoWriter.WriteFieldHeader(5, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.VipLv, writer);}
          if(memberSets.ContainsKey(6)) {pb::ProtoWriter.WriteFieldHeader(6, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Lv, writer);}
          if(memberSets.ContainsKey(7)) {pb::ProtoWriter.WriteFieldHeader(7, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.Exp, writer);}
          if(memberSets.ContainsKey(8)) {pb::ProtoWriter.WriteFieldHeader(8, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.MaxExp, writer);}
          if(memberSets.ContainsKey(10)) {pb::ProtoWriter.WriteFieldHeader(10, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Diamond, writer);}
          if(memberSets.ContainsKey(11)) {pb::ProtoWriter.WriteFieldHeader(11, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Dollar, writer);}
          if(memberSets.ContainsKey(12)) {pb::ProtoWriter.WriteFieldHeader(12, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.Coin, writer);}
          if(memberSets.ContainsKey(13)) {pb::ProtoWriter.WriteFieldHeader(13, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt64(this.Crystal, writer);}
          if(memberSets.ContainsKey(15)) {pb::ProtoWriter.WriteFieldHeader(15, pb::WireType.Variant, writer);
          // The enum is written as its int value, matching the cast back to Constellation in
          // ReadFrom.
          pb::ProtoWriter.WriteInt32((int)this.Constellation, writer);}
          if(memberSets.ContainsKey(20)) {pb::ProtoWriter.WriteFieldHeader(20, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.Ep, writer);}
          if(memberSets.ContainsKey(21)) {pb::ProtoWriter.WriteFieldHeader(21, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.MaxEp, writer);}
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          // Unlike WriteTo, ToString prints every scalar whether it was assigned or not, so an
          // unset field shows its default, e.g. Lv:0.
          builder.Append("Id:" + Id.ToString());
          builder.Append(",");
          if(Name!=null){
          builder.Append("Name:" + Name.ToString());
          builder.Append(",");
          }
          builder.Append("Gender:" + Gender.ToString());
          builder.Append(",");
          builder.Append("AdminType:" + AdminType.ToString());
          builder.Append(",");
          builder.Append("VipLv:" + VipLv.ToString());
          builder.Append(",");
          builder.Append("Lv:" + Lv.ToString());
          builder.Append(",");
          builder.Append("Exp:" + Exp.ToString());
          builder.Append(",");
          builder.Append("MaxExp:" + MaxExp.ToString());
          builder.Append(",");
          builder.Append("Diamond:" + Diamond.ToString());
          builder.Append(",");
          builder.Append("Dollar:" + Dollar.ToString());
          builder.Append(",");
          builder.Append("Coin:" + Coin.ToString());
          builder.Append(",");
          builder.Append("Crystal:" + Crystal.ToString());
          builder.Append(",");
          builder.Append("Constellation:" + Constellation.ToString());
          builder.Append(",");
          builder.Append("Ep:" + Ep.ToString());
          builder.Append(",");
          builder.Append("MaxEp:" + MaxEp.ToString());
          builder.Append(",");
          // MaxEp is always the last entry appended, so the comma trimmed here is always the one
          // after it.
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
