/*
 * Carries a character ID, a token string, a time value and a service ID, and serializes them in
 * protobuf format with protobuf-net's ProtoReader and ProtoWriter. Setters record their field
 * number in memberSets, and WriteTo emits only recorded fields, with Token also needing to be
 * non-null. Parsing assigns through the same setters, so each field read is marked and will be
 * written back. The byte-array and stream overloads open a reader or writer and hand off to the
 * reader-based and writer-based methods.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SSAccountData : ProtoObject
    {
    	private Int64 _characterid;
    	public Int64 CharacterID
    	{
    		get
    		{
    		    return this._characterid;
    		}
    		set
    		{
    		    this._characterid = value;
    			// A first assignment adds key 1 with count 1 and each later one adds 1; only
    			// whether the key exists matters to WriteTo.
    			if (!memberSets.ContainsKey(1))
    			{
    			    memberSets[1] = 1;
    			}
    			else
    			{
    			    ++memberSets[1];
    			}
    		}
    	}

    	private string _token;
    	public string Token
    	{
    		get
    		{
    		    return this._token;
    		}
    		set
    		{
    		    this._token = value;
    			if (!memberSets.ContainsKey(2))
    			{
    			    memberSets[2] = 1;
    			}
    			else
    			{
    			    ++memberSets[2];
    			}
    		}
    	}

    	private Int64 _time;
    	public Int64 Time
    	{
    		get
    		{
    		    return this._time;
    		}
    		set
    		{
    		    this._time = value;
    			if (!memberSets.ContainsKey(3))
    			{
    			    memberSets[3] = 1;
    			}
    			else
    			{
    			    ++memberSets[3];
    			}
    		}
    	}

    	private Int64 _serviceid;
    	public Int64 ServiceID
    	{
    		get
    		{
    		    return this._serviceid;
    		}
    		set
    		{
    		    this._serviceid = value;
    			if (!memberSets.ContainsKey(4))
    			{
    			    memberSets[4] = 1;
    			}
    			else
    			{
    			    ++memberSets[4];
    			}
    		}
    	}



    	/// <summary>
    	/// Reads the count bytes from index onward through a MemoryStream over that slice, disposed
    	/// when the parse returns.
    	/// </summary>
    	public override void ReadFrom(byte[] bytes, int index, int count)
    	{
    		using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
    		{
    		    this.ReadFrom(stream);
    		}
    	}
    	
    	public override void ReadFrom(System.IO.Stream stream)
    	{
    		ProtoReader _reader = new ProtoReader(stream, null, null);
    		this.ReadFrom(_reader);
    		_reader.Dispose();
    	}
    	
    	public void ReadFrom(ProtoReader reader)
    	{
    		// Nothing is reset before the loop, so fields absent from the input keep their earlier
    		// values and marks.
    		this.ClearArray();
    		int fieldId;
    		// Header 0 ends the message; field numbers other than 1 to 4 go to the default case
    		// and are skipped.
    		while ((fieldId = reader.ReadFieldHeader()) != 0)
    		{
    			switch (fieldId)
    			{
    			    case 1:
    				this.CharacterID = reader.ReadInt64();
    				break;
    				
    			    case 2:
    				this.Token = reader.ReadString();
    				break;
    				
    			    case 3:
    				this.Time = reader.ReadInt64();
    				break;
    				
    			    case 4:
    				this.ServiceID = reader.ReadInt64();
    				break;
    			    default:
    				reader.SkipField();
    				break;
    			}
    		}
    	}

    	public override void WriteTo(System.IO.Stream stream)
    	{
    		ProtoWriter _writer = new ProtoWriter(stream, null, null);
    		this.WriteTo(_writer);
    		// Closing the writer flushes its buffered output into the stream.
    		_writer.Close();
    	}
    	
    	public void WriteTo(ProtoWriter writer)
    	{
    		if (memberSets.ContainsKey(1))
    		{
    			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(CharacterID, writer);
    		}

    		if (memberSets.ContainsKey(2))
    		{
    			if (Token != null)
    			{
    				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
    				ProtoWriter.WriteString(Token, writer);
    			}
    		}

    		if (memberSets.ContainsKey(3))
    		{
    			// Time and the two IDs are written as varints whenever marked, even when zero; a
    			// negative Int64 takes ten bytes on the wire.
    			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(Time, writer);
    		}

    		if (memberSets.ContainsKey(4))
    		{
    			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(ServiceID, writer);
    		}
    	}

    	/// <summary>
    	/// CharacterID, Time and ServiceID are always printed, Token only when non-null. With
    	/// CharacterID 7, Token "x", Time 0 and ServiceID 2, the trailing comma is removed and the
    	/// result is "{CharacterID:7,Token:x,Time:0,ServiceID:2}".
    	/// </summary>
    	public override string ToString()
        {
    		StringBuilder builder = new StringBuilder();
    		builder.Append("{");
            builder.Append("CharacterID:" + CharacterID.ToString());
            builder.Append(",");
    		if(Token != null)
    		{
    			builder.Append("Token:" + Token.ToString());
    			builder.Append(",");
    		}
            builder.Append("Time:" + Time.ToString());
            builder.Append(",");
            builder.Append("ServiceID:" + ServiceID.ToString());
            builder.Append(",");
    		if(builder[builder.Length - 1] == ',')
    		{
    		    builder.Remove(builder.Length - 1, 1);
    		}
    		builder.Append("}");
    		return builder.ToString();
    	}

    	private void ClearArray()
    	{
    	}
    }
    
}
