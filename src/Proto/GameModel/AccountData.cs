/*
 * Holds a login account message and converts it to and from protobuf bytes. Each property setter
 * records its protobuf field number in the inherited memberSets dictionary. WriteTo emits only
 * fields whose number is recorded, so a property that was never assigned is left out of the output
 * instead of being sent as a default. ReadFrom decodes through the same setters, so decoded fields
 * count as set, and a decoded object writes back the fields it received. ToString builds a
 * readable one-line form of the values.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{


  public class AccountData : ProtoObject
  {

    private string _name;
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        // The key is the protobuf field number that ReadFrom and WriteTo match on, and the value
        // counts setter calls, so assigning Name twice leaves memberSets[1] at 2. Assigning null
        // still records the key.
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

    private string _password;
    public string Password
    {
      get
      {
        return _password;
      }
      set
      {
        _password = value;
        if( !memberSets.ContainsKey(2) )
        {
          memberSets[2] = 1;
        }
        else
        {
          memberSets[2] += 1;
        }
      }
    }

    private int _logintype;
    public int LoginType
    {
      get
      {
        return _logintype;
      }
      set
      {
        _logintype = value;
        // LoginType is a value type, so recording key 3 is enough for WriteTo to send it, even
        // when the value is 0.
        if( !memberSets.ContainsKey(3) )
        {
          memberSets[3] = 1;
        }
        else
        {
          memberSets[3] += 1;
        }
      }
    }

    private string _typeversion;
    public string TypeVersion
    {
      get
      {
        return _typeversion;
      }
      set
      {
        _typeversion = value;
        if( !memberSets.ContainsKey(4) )
        {
          memberSets[4] = 1;
        }
        else
        {
          memberSets[4] += 1;
        }
      }
    }

    private string _device;
    public string Device
    {
      get
      {
        return _device;
      }
      set
      {
        _device = value;
        if( !memberSets.ContainsKey(5) )
        {
          memberSets[5] = 1;
        }
        else
        {
          memberSets[5] += 1;
        }
      }
    }

    private long _timestamp;
    public long Timestamp
    {
      get
      {
        return _timestamp;
      }
      set
      {
        _timestamp = value;
        // Field numbers jump from 5 to 10 here; ReadFrom and WriteTo match on these numbers, not
        // on the order of the properties.
        if( !memberSets.ContainsKey(10) )
        {
          memberSets[10] = 1;
        }
        else
        {
          memberSets[10] += 1;
        }
      }
    }

    private string _platform;
    public string Platform
    {
      get
      {
        return _platform;
      }
      set
      {
        _platform = value;
        if( !memberSets.ContainsKey(11) )
        {
          memberSets[11] = 1;
        }
        else
        {
          memberSets[11] += 1;
        }
      }
    }

    private string _platformnickname;
    public string PlatformNickName
    {
      get
      {
        return _platformnickname;
      }
      set
      {
        _platformnickname = value;
        if( !memberSets.ContainsKey(12) )
        {
          memberSets[12] = 1;
        }
        else
        {
          memberSets[12] += 1;
        }
      }
    }

        /// <summary>
        /// Decodes only the count bytes starting at index; the MemoryStream wraps that slice of the
        /// array and is disposed once decoding ends.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var ms = new MemoryStream(bytes, index, count))
            {
                ReadFrom(ms);
            }
        }
        public override void ReadFrom(Stream stream)
    {
        // Builds a protobuf-net reader over the stream, decodes into this object, then disposes
        // the reader.
        var reader = new ProtoReader(stream, null, null);
        ReadFrom(reader);
        reader.Dispose();
    }
      
    public void ReadFrom(ProtoReader reader)
    {
        ClearArray();
        
      // Fields absent from the input are not reset, so reading into an object that already holds
      // values keeps those values and their set marks.
      int f;
      // ReadFieldHeader returns 0 at the end of the input, which ends the loop. Each field number
      // selects the matching setter, so the field is also marked in memberSets.
      while ((f = reader.ReadFieldHeader()) != 0)
      {
            switch (f)
            {
                case 1:
                    Name = reader.ReadString();
                    break;
                case 2:
                    Password = reader.ReadString();
                    break;
                case 3:
                    LoginType = reader.ReadInt32();
                    break;
                case 4:
                    TypeVersion = reader.ReadString();
                    break;
                case 5:
                    Device = reader.ReadString();
                    break;
                case 10:
                    Timestamp = reader.ReadInt64();
                    break;
                case 11:
                    Platform = reader.ReadString();
                    break;
                case 12:
                    PlatformNickName = reader.ReadString();
                    break;
                // Unknown field numbers, such as 6 to 9, are skipped, so input with extra fields
                // still decodes.
                default:
                    reader.SkipField();
                    break;
            }
      }
    }

        /// <summary>
        /// Writes every recorded field to the stream, then closes the writer.
        /// </summary>
        public override void WriteTo(Stream stream )
    {
            var writer = new ProtoWriter(stream, null, null);
            WriteTo( writer);
        writer.Close();
    }
      
    /// <summary>
    /// Fields are written in ascending field-number order. A string field needs both a set mark and
    /// a non-null value; for example, Name set to null writes nothing for field 1.
    /// </summary>
    public void WriteTo(ProtoWriter writer)
    {
        if ( memberSets.ContainsKey(1))
        {
          if (null != Name)
          {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(Name, writer);
          }
        }
        if ( memberSets.ContainsKey(2))
        {
          if (null != Password)
          {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(Password, writer);
          }
        }
        // Numeric fields have no null check, so once set they are written as varints even when
        // they are 0.
        if ( memberSets.ContainsKey(3))
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt32(LoginType, writer);
        }
        if ( memberSets.ContainsKey(4))
        {
          if (null != TypeVersion)
          {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(TypeVersion, writer);
          }
        }
        if ( memberSets.ContainsKey(5))
        {
          if (null != Device)
          {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(Device, writer);
          }
        }
        if ( memberSets.ContainsKey(10))
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
            ProtoWriter.WriteInt64(Timestamp, writer);
        }
        if ( memberSets.ContainsKey(11))
        {
          if (null != Platform)
          {
            ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
            ProtoWriter.WriteString(Platform, writer);
          }
        }
        if ( memberSets.ContainsKey(12))
        {
          if (null != PlatformNickName)
          {
            ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
            ProtoWriter.WriteString(PlatformNickName, writer);
          }
        }
    }
      /// <summary>
      /// Null strings are left out, while LoginType and Timestamp always appear. For Name "bob"
      /// with nothing else set, the result is {Name:bob,LoginType:0,Timestamp:0}.
      /// </summary>
      public override string ToString()
      {
         System.Text.StringBuilder builder = new System.Text.StringBuilder();
         builder.Append("{");
        if (null != Name)
        {
            builder.Append("Name:" + Name.ToString());
            builder.Append(",");
        }
        if (null != Password)
        {
            builder.Append("Password:" + Password.ToString());
            builder.Append(",");
        }
        builder.Append("LoginType:" + LoginType.ToString());
        builder.Append(",");
        if (null != TypeVersion)
        {
            builder.Append("TypeVersion:" + TypeVersion.ToString());
            builder.Append(",");
        }
        if (null != Device)
        {
            builder.Append("Device:" + Device.ToString());
            builder.Append(",");
        }
        builder.Append("Timestamp:" + Timestamp.ToString());
        builder.Append(",");
        if (null != Platform)
        {
            builder.Append("Platform:" + Platform.ToString());
            builder.Append(",");
        }
        if (null != PlatformNickName)
        {
            builder.Append("PlatformNickName:" + PlatformNickName.ToString());
            builder.Append(",");
        }
         // Every entry ends with a comma, so this removes the comma after the last entry before
         // the closing brace.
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
