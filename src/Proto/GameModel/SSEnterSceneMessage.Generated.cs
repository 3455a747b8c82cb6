/*
 * Carries an actor ID, a scene ID and a total player count, and converts them to and from protobuf
 * bytes with protobuf-net's ProtoReader and ProtoWriter. Each setter marks its field number in
 * memberSets, and WriteTo emits a field only if it is marked, so unassigned fields stay off the
 * wire while an assigned zero is still sent. ReadFrom(ProtoReader) assigns through the setters, so
 * parsed fields are marked for writing again.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;

namespace Proto.GameModel
{
    public class SSEnterSceneMessage : ProtoObject
    {
    	private Int64 _actorid;
    	public Int64 ActorID
    	{
    		get
    		{
    		    return this._actorid;
    		}
    		set
    		{
    		    this._actorid = value;
    			// memberSets holds a count per field number: the first set stores 1 and later sets
    			// increment it, while WriteTo only tests for the key.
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

    	private Int64 _sceneid;
    	public Int64 SceneID
    	{
    		get
    		{
    		    return this._sceneid;
    		}
    		set
    		{
    		    this._sceneid = value;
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

        private Int32 _totalplayercount;
        public Int32 TotalPlayerCount
        {
            get
            {
                return this._totalplayercount;
            }
            set
            {
                this._totalplayercount = value;
                if(!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    ++memberSets[3];
                }
            }
        }



        /// <summary>
        /// Wraps the count bytes from index in a MemoryStream over that slice and parses them; the
        /// stream is disposed when done.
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
    		// The reader takes no type model or context, so only the explicit field reads in
    		// ReadFrom(ProtoReader) decode the data.
    		ProtoReader _reader = new ProtoReader(stream, null, null);
    		this.ReadFrom(_reader);
    		_reader.Dispose();
    	}
    	
    	public void ReadFrom(ProtoReader reader)
    	{
    		// No property or mark is reset first, so a second read into the same object keeps
    		// values the new input omits.
    		this.ClearArray();
    		int fieldId;
    		// Reading stops at header 0. Any field other than 1 to 3 is skipped.
    		while ((fieldId = reader.ReadFieldHeader()) != 0)
    		{
    			switch (fieldId)
    			{
    			    case 1:
    				this.ActorID = reader.ReadInt64();
    				break;
    				
    			    case 2:
    				this.SceneID = reader.ReadInt64();
    				break;
    				
    			    case 3:
    				this.TotalPlayerCount = reader.ReadInt32();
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
    		// Close pushes the writer's buffered bytes into the stream.
    		_writer.Close();
    	}
    	
    	public void WriteTo(ProtoWriter writer)
    	{
    		if (memberSets.ContainsKey(1))
    		{
    			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(ActorID, writer);
    		}

    		if (memberSets.ContainsKey(2))
    		{
    			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    			ProtoWriter.WriteInt64(SceneID, writer);
    		}

    		if (memberSets.ContainsKey(3))
    		{
    			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    			ProtoWriter.WriteInt32(TotalPlayerCount, writer);
    		}
    	}

    	/// <summary>
    	/// All three values are always printed, even when never set. With ActorID 3, SceneID 10 and
    	/// TotalPlayerCount 2, removing the trailing comma gives
    	/// "{ActorID:3,SceneID:10,TotalPlayerCount:2}".
    	/// </summary>
    	public override string ToString()
        {
    		StringBuilder builder = new StringBuilder();
    		builder.Append("{");
            builder.Append("ActorID:" + ActorID.ToString());
            builder.Append(",");
            builder.Append("SceneID:" + SceneID.ToString());
            builder.Append(",");
            builder.Append("TotalPlayerCount:" + TotalPlayerCount.ToString());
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
