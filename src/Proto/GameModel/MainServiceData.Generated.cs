/*
 * Holds an Id, name, URL, nested TypeGroupData, IP and data port, and converts them to and from
 * the protobuf wire format with protobuf-net's ProtoReader and ProtoWriter. Each property setter
 * records its field number in memberSets, and WriteTo emits only recorded fields, so a field never
 * assigned stays off the wire even when its value is zero. Parsing assigns through the same
 * setters, so every field read in is marked and will be written back out. The byte-array and
 * stream overloads only open a reader or writer and hand off to the reader-based and writer-based
 * methods.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;

namespace Proto.GameModel
{
    public class MainServiceData : ProtoObject
    {
    	private Int64 _id;
    	public Int64 Id
    	{
    		get
    		{
    		    return this._id;
    		}
    		set
    		{
    		    this._id = value;
    			// The first assignment stores count 1 under field number 1, and each later one
    			// adds 1. WriteTo only tests that the key exists, so an explicitly set Id of 0 is
    			// still written.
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

    	private string _name;
    	public string Name
    	{
    		get
    		{
    		    return this._name;
    		}
    		set
    		{
    		    this._name = value;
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

    	private string _wcfurl;
    	public string WcfURL
    	{
    		get
    		{
    		    return this._wcfurl;
    		}
    		set
    		{
    		    this._wcfurl = value;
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

    	private TypeGroupData _typedata;
    	public TypeGroupData TypeData
    	{
    		get
    		{
    		    return this._typedata;
    		}
    		set
    		{
    		    // The field is marked even when TypeData is set to null, but WriteTo then leaves
    		    // it off because of its null check.
    		    this._typedata = value;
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

    	private string _ip;
    	public string Ip
    	{
    		get
    		{
    		    return this._ip;
    		}
    		set
    		{
    		    this._ip = value;
    			if (!memberSets.ContainsKey(5))
    			{
    			    memberSets[5] = 1;
    			}
    			else
    			{
    			    ++memberSets[5];
    			}
    		}
    	}

    	private Int32 _dataport;
    	public Int32 DataPort
    	{
    		get
    		{
    		    return this._dataport;
    		}
    		set
    		{
    		    this._dataport = value;
    			if (!memberSets.ContainsKey(6))
    			{
    			    memberSets[6] = 1;
    			}
    			else
    			{
    			    ++memberSets[6];
    			}
    		}
    	}



    	/// <summary>
    	/// Parses count bytes starting at index through a MemoryStream over that slice of the
    	/// array, which is disposed once parsing returns.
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
    		// ClearArray has no body, and neither the properties nor memberSets are reset here, so
    		// reading into an object that already holds values keeps any field the input omits.
    		this.ClearArray();
    		int fieldId;
    		// A field header of 0 marks the end of this message or sub-item. Unknown field numbers
    		// match no case and are skipped.
    		while ((fieldId = reader.ReadFieldHeader()) != 0)
    		{
    			switch (fieldId)
    			{
    			    case 1:
    				this.Id = reader.ReadInt64();
    				break;
    				
    			    case 2:
    				this.Name = reader.ReadString();
    				break;
    				
    			    case 3:
    				this.WcfURL = reader.ReadString();
    				break;
    				
    			    case 4:
    				{
    					// StartSubItem bounds the reader to the nested item so sub.ReadFrom stops
    					// at its end, and EndSubItem moves past it before the outer loop reads the
    					// next header.
    					var sub = new TypeGroupData();
    					var token_sub = ProtoReader.StartSubItem(reader);
    					sub.ReadFrom(reader);
    					ProtoReader.EndSubItem(token_sub, reader);
    					this.TypeData = sub;
    				}
    				break;
    				
    			    case 5:
    				this.Ip = reader.ReadString();
    				break;
    				
    			    case 6:
    				this.DataPort = reader.ReadInt32();
    				break;

    			    default:
    				reader.SkipField();
    				break;
    			}
    		}
    	}

    	public override void WriteTo(System.IO.Stream stream)
    	{
    		// Close flushes the writer's buffered bytes into the stream; without it the output
    		// could be incomplete.
    		ProtoWriter _writer = new ProtoWriter(stream, null, null);
    		this.WriteTo(_writer);
    		_writer.Close();
    	}
    	
    	public void WriteTo(ProtoWriter writer)
    	{
    		if (memberSets.ContainsKey(1))
    		{
    			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(Id, writer);
    		}

    		if (memberSets.ContainsKey(2))
    		{
    			// Name must both be marked and be non-null; a marked but null Name is skipped.
    			if (Name != null)
    			{
    				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
    				ProtoWriter.WriteString(Name, writer);
    			}
    		}

    		if (memberSets.ContainsKey(3))
    		{
    			if (WcfURL != null)
    			{
    				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
    				ProtoWriter.WriteString(WcfURL, writer);
    			}
    		}

    		if (memberSets.ContainsKey(4))
    		{
    		    if (TypeData != null)
    		    {
    				// TypeData is framed as a group: the StartGroup header opens it, and
    				// EndSubItem closes it after TypeData writes its own fields.
    				ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
    				var token_TypeData = ProtoWriter.StartSubItem(TypeData, writer);
    				TypeData.WriteTo(writer);
    				ProtoWriter.EndSubItem(token_TypeData, writer);
    			}
    		}

    		if (memberSets.ContainsKey(5))
    		{
    			if (Ip != null)
    			{
    				ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
    				ProtoWriter.WriteString(Ip, writer);
    			}
    		}

    		if (memberSets.ContainsKey(6))
    		{
    			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
    			ProtoWriter.WriteInt32(DataPort, writer);
    		}
    	}

    	/// <summary>
    	/// Id and DataPort are always printed, even if never set, while reference fields appear
    	/// only when non-null. With Id 5, DataPort 80 and the rest null, the builder holds
    	/// "{Id:5,DataPort:80," and dropping the last comma gives "{Id:5,DataPort:80}".
    	/// </summary>
    	public override string ToString()
        {
    		StringBuilder builder = new StringBuilder();
    		builder.Append("{");
            builder.Append("Id:" + Id.ToString());
            builder.Append(",");
    		if(Name != null)
    		{
    			builder.Append("Name:" + Name.ToString());
    			builder.Append(",");
    		}
    		if(WcfURL != null)
    		{
    			builder.Append("WcfURL:" + WcfURL.ToString());
    			builder.Append(",");
    		}
    		if(TypeData != null)
    		{
    			builder.Append("TypeData:" + TypeData.ToString());
    			builder.Append(",");
    		}
    		if(Ip != null)
    		{
    			builder.Append("Ip:" + Ip.ToString());
    			builder.Append(",");
    		}
            builder.Append("DataPort:" + DataPort.ToString());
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
