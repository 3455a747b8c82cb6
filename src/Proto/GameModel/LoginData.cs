/*
 * Holds a login reply carrying one character ID and converts it to and from protobuf bytes. It
 * uses the same set-tracking scheme as the account message: the setter marks field 1 in
 * memberSets, and WriteTo sends the ID only once it is marked.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{


  public class LoginData : ProtoObject
  {

    private long _characterid;
    public long CharacterID
    {
      get
      {
        return _characterid;
      }
      set
      {
        _characterid = value;
        if( !memberSets.ContainsKey(1) )
        {
          memberSets[1] = 1;
        }
        else
        {
          memberSets[1] += 1;
        }
      }
    }


        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Only the given slice of the array is decoded; the stream is disposed afterwards.
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom(ms);
            }
        }
        public override void ReadFrom(Stream stream)
    {
        var reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
      
    public void ReadFrom(ProtoReader reader)
    {
        // The ID is not reset before reading, so input without field 1 keeps any earlier value and
        // its set mark.
        ClearArray();
        
      int f;
      // Field 1 is read as a 64-bit integer through the setter, which marks it as set; any other
      // field number is skipped.
      while ((f = reader.ReadFieldHeader()) != 0)
      {
            switch (f)
            {
                case 1:
                    CharacterID = reader.ReadInt64();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
      }
    }

        public override void WriteTo(Stream stream )
    {
            var writer = new ProtoWriter(stream, null, null);
            WriteTo( writer);
        writer.Close();
    }
      
    public void WriteTo(ProtoWriter writer)
    {
        // An ID explicitly set to 0 is still written, while one never set or decoded is left out.
        if ( memberSets.ContainsKey(1))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt64(CharacterID, writer);
        }
    }
      /// <summary>
      /// CharacterID is always printed, so an ID of 42 gives {CharacterID:42}.
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder builder = new System.Text.StringBuilder();
         builder.Append("{");
         
        builder.Append("CharacterID:" + CharacterID.ToString());
        builder.Append(",");

         if (builder[builder.Length - 1] == ',')
            builder.Remove(builder.Length - 1, 1);
         builder.Append("}");
         return builder.ToString();
      }

      private void ClearArray()
      {


      }

  }
}
