/*
 * Carries three integer payment figures as protobuf fields 1 to 3, converted to and from the wire
 * format through the ProtoBuf reader and writer. Each setter counts assignments in the memberSets
 * map inherited from ProtoObject. WriteTo writes only fields whose number is recorded there, so an
 * unassigned figure is left out while an assigned 0 is still written. Decoding goes through the
 * setters, so every received field becomes marked as set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
namespace Proto.GameModel {
  #region Messages
  public class PayData : ProtoObject {
      public int PayTimes {
          get {
              return _paytimes;
          }
          set {
              _paytimes = value;
              if (!memberSets.ContainsKey(1)) {
                  memberSets[1] = 1;
              }
              else {
                  memberSets[1]++;
              }
          }
      }private int _paytimes;
      public int PayDollar {
          get {
              return _paydollar;
          }
          set {
              _paydollar = value;
              if (!memberSets.ContainsKey(2)) {
                  memberSets[2] = 1;
              }
              else {
                  memberSets[2]++;
              }
          }
      }private int _paydollar;
      public int PayMoney {
          get {
              return _paymoney;
          }
          set {
              _paymoney = value;
              if (!memberSets.ContainsKey(3)) {
                  memberSets[3] = 1;
              }
              else {
                  memberSets[3]++;
              }
          }
      }private int _paymoney;
      /// <summary>
      /// Decodes only the count bytes starting at index, through a MemoryStream that is disposed
      /// afterwards.
      /// </summary>
      public override void ReadFrom(byte[] bytes, int index, int count) { using(System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes,index,count)) { this.ReadFrom(stream); } }
      public override void ReadFrom(System.IO.Stream stream) {
          pb::ProtoReader reader = new pb::ProtoReader(stream, null, null);
          this.ReadFrom(reader);
          reader.Dispose();
      }
      public void ReadFrom(pb::ProtoReader reader) {
          ClearArray();
      int field;
      // The loop stops when ReadFieldHeader returns 0. A repeated field number keeps the last
      // value, and unknown numbers are skipped.
      while ((field = reader.ReadFieldHeader()) != 0) {
        switch (field) {
          default: {
            reader.SkipField();
            break;
          }
          case 1: {
            this.PayTimes = reader.ReadInt32();
            break;
          }
          case 2: {
            this.PayDollar = reader.ReadInt32();
            break;
          }
          case 3: {
            this.PayMoney = reader.ReadInt32();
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
          // All three fields are int32 varints. A negative value takes ten bytes on the wire
          // because protobuf sign-extends it to 64 bits.
          if(memberSets.ContainsKey(1)) {pb::ProtoWriter.WriteFieldHeader(1, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.PayTimes, writer);}
          if(memberSets.ContainsKey(2)) {pb::ProtoWriter.WriteFieldHeader(2, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.PayDollar, writer);}
          if(memberSets.ContainsKey(3)) {pb::ProtoWriter.WriteFieldHeader(3, pb::WireType.Variant, writer);
          pb::ProtoWriter.WriteInt32(this.PayMoney, writer);}
      }
      public override string ToString() {
          System.Text.StringBuilder builder = new System.Text.StringBuilder();
          builder.Append("{");
          // All three figures are printed regardless of memberSets. With only PayTimes set to 2,
          // the result is {PayTimes:2,PayDollar:0,PayMoney:0}.
          builder.Append("PayTimes:" + PayTimes.ToString());
          builder.Append(",");
          builder.Append("PayDollar:" + PayDollar.ToString());
          builder.Append(",");
          builder.Append("PayMoney:" + PayMoney.ToString());
          builder.Append(",");
          if(builder[builder.Length-1] == ',') {
          builder.Remove(builder.Length-1, 1);
          }
          builder.Append("}");
          return builder.ToString();
      }
      /// <summary>
      /// The message has no repeated fields, so there is nothing to clear, though ReadFrom still
      /// calls this first.
      /// </summary>
      private void ClearArray(){
      }
  }
  #endregion
  
}

#endregion Designer generated code
