/*
 * Defines protobuf message classes for rooms, actors, game results and scene object placement and
 * movement, each encoding and decoding itself by hand through protobuf-net's ProtoReader and
 * ProtoWriter. Every scalar or nested property setter records its field number in the base class's
 * memberSets, and WriteTo emits only recorded fields, so an explicitly assigned zero is sent while
 * a never-assigned field is omitted. ReadFrom loops over field headers and routes each number
 * through those same setters, so decoded fields are marked and come out again on a later WriteTo.
 * Container messages nest RoomData, SceneData, RoomActorData and SceneActorData as sub-items
 * bracketed by StartSubItem/EndSubItem tokens, and a repeated actor list appears once per element
 * under a single field number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ProtoBuf;

namespace Proto.GameModel
{
    /// <summary>
    /// Client/WorldServer Room Data
    /// </summary>
    public class RoomActorData : ProtoObject
    {
        /// <summary>
        /// Backing field for field number 1; only the public setter marks the value for
        /// serialization, so assigning _id directly would leave it out of WriteTo.
        /// </summary>
        private long _id;
        /// <summary>
        ///  unique id
        /// </summary>
        public long Id
        {
            get { return _id; }
            // Marks field 1 in memberSets and counts assignments: the first set stores 1, each
            // later set adds one; WriteTo only tests for presence, so the count does not change
            // the output.
            set { _id = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        private long _type;
        /// <summary>
        ///  character id
        /// </summary>
        public long Type
        {
            get { return _type; }
            set { _type = value; if(!memberSets.ContainsKey(2)) memberSets[2]=1;else memberSets[2]++; }
        }
        
        private string _name;
        /// <summary>
        ///  player name
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Setting Name to null still marks field 3, but WriteTo then drops it through its null
            // check.
            set { _name = value; if(!memberSets.ContainsKey(3)) memberSets[3]=1;else memberSets[3]++; }
        }
        
        private long _owner;
        /// <summary>
        ///  brith location
        /// </summary>
        public long Owner
        {
            get { return _owner; }
            set { _owner = value; if(!memberSets.ContainsKey(4)) memberSets[4]=1;else memberSets[4]++; }
        }
        
        private int _group;
        /// <summary>
        ///  game group, 0/1, give to player
        /// </summary>
        public int Group
        {
            get { return _group; }
            // Written as a varint int32; 0 or 1 take one byte, while a negative value such as -1
            // is sign-extended to ten bytes under protobuf varint rules.
            set { _group = value; if(!memberSets.ContainsKey(5)) memberSets[5]=1;else memberSets[5]++; }
        }
        
        private int _position;
        /// <summary>
        ///  role data begin/end location
        /// </summary>
        public int Position
        {
            get { return _position; }
            set { _position = value; if(!memberSets.ContainsKey(6)) memberSets[6]=1;else memberSets[6]++; }
        }

        /// <summary>
        /// Wraps the slice from index to index+count in a MemoryStream so decoding stops after
        /// count bytes rather than at the array's end; the using block disposes the stream once
        /// reading returns.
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
            // Null model and context are enough because every field is decoded by hand below; the
            // reader is disposed once decoding completes.
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Empties list fields before decoding, which is a no-op here; scalar fields and
            // memberSets are not reset, so reading into a reused instance keeps earlier values and
            // marks for any field the new message lacks.
            this.ClearArray();
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the stream or of the enclosing sub-item,
            // ending the loop; when this object is nested, that is how decoding stops at its
            // boundary.
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    // Each case assigns through the property, not the backing field, so the
                    // decoded field gets marked in memberSets; a field number seen twice keeps the
                    // last value.
                    case 1:
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        Type = reader.ReadInt64();
                        break;
                    case 3:
                        Name = reader.ReadString();
                        break;
                    case 4:
                        Owner = reader.ReadInt64();
                        break;
                    case 5:
                        Group = reader.ReadInt32();
                        break;
                    case 6:
                        Position = reader.ReadInt32();
                        break;
                    // Unknown field numbers are skipped according to their wire type, so a message
                    // carrying extra fields still decodes.
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        /// <summary>
        /// Closing the writer flushes its buffered bytes into the stream; the ProtoWriter overload
        /// below writes into an existing writer without closing it, which is how nested messages
        /// are embedded.
        /// </summary>
        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Emits fields in ascending number, each as a header followed by its value, and only when
        /// marked; an instance with nothing assigned writes zero bytes.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id,writer);
            }
            
            if ( memberSets.ContainsKey(2) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type,writer);
            }
            
            if ( memberSets.ContainsKey(3) )
            {
                // A marked but null Name is omitted entirely rather than written as an empty
                // string.
                if(Name != null)
                {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3,ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(Name,writer);
                }
            }
            
            if ( memberSets.ContainsKey(4) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Owner,writer);
            }
            
            if ( memberSets.ContainsKey(5) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Group,writer);
            }
            
            if ( memberSets.ContainsKey(6) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Position,writer);
            }
        }

        /// <summary>
        /// Prints every numeric field even if never assigned, showing 0, and Name only when
        /// non-null; Id 5 and Name "a" with the rest unset gives
        /// {Id:5,Type:0,Name:a,Owner:0,Group:0,Position:0}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" +  Id.ToString());
            builder.Append(",");
            builder.Append("Type:" +  Type.ToString());
            builder.Append(",");
            if(Name!=null)
            {
            builder.Append("Name:" +  Name.ToString());
            builder.Append(",");
            }
            builder.Append("Owner:" +  Owner.ToString());
            builder.Append(",");
            builder.Append("Group:" +  Group.ToString());
            builder.Append(",");
            builder.Append("Position:" +  Position.ToString());
            builder.Append(",");
            // Each appended entry ends with a comma, so the final one is dropped here before the
            // closing brace.
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        /// <summary>
        /// Nothing to clear because this message has no list fields; ReadFrom calls it first in the
        /// same way as the list-bearing classes below.
        /// </summary>
        private void ClearArray()
        {
        }
    }

    /// <summary>
    /// Client/WorldServer Room Data
    /// </summary>
    public class RoomCharacterData : ProtoObject
    {
        /// <summary>
        /// Field 1, marked by its setter like every scalar in these classes.
        /// </summary>
        private long _id;
        /// <summary>
        ///  room id
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        private long _type;
        /// <summary>
        ///  room type
        /// </summary>
        public long Type
        {
            get { return _type; }
            set { _type = value; if(!memberSets.ContainsKey(2)) memberSets[2]=1;else memberSets[2]++; }
        }
        
        private string _name;
        /// <summary>
        ///  room name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; if(!memberSets.ContainsKey(3)) memberSets[3]=1;else memberSets[3]++; }
        }
        
        /// <summary>
        /// Repeated field 4; unlike the scalars it has no memberSets mark, and WriteTo sends it
        /// whenever the list holds elements.
        /// </summary>
        private List<RoomActorData> _actors;
        /// <summary>
        ///  actors
        /// </summary>
        public List<RoomActorData> Actors
        {
            // Created on first access so callers can Add without a null check; code that must not
            // allocate tests _actors directly, as WriteTo, ToString and ClearArray do.
            get { if(_actors == null) _actors = new List<RoomActorData>(); return _actors; }
            private set { _actors = value; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Clears actors left from an earlier decode, since every field 4 entry appends;
            // without this a reused instance would accumulate actors across messages.
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    case 1:
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        Type = reader.ReadInt64();
                        break;
                    case 3:
                        Name = reader.ReadString();
                        break;
                    case 4:
                        // This local shadows the _actors field for the rest of the switch block,
                        // so _actors here is the new element and the list is reached through the
                        // Actors property.
                        RoomActorData _actors = new RoomActorData();
                        {
                        // StartSubItem bounds the reader to the nested message and returns a
                        // token; the nested ReadFrom loop stops at the sub-item end, and
                        // EndSubItem must get that same token to restore the outer position before
                        // the next header.
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        _actors.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        // Each field 4 occurrence appends one actor, so three actor entries on the
                        // wire give a list of three in wire order.
                        this.Actors.Add(_actors);
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id,writer);
            }
            
            if ( memberSets.ContainsKey(2) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type,writer);
            }
            
            if ( memberSets.ContainsKey(3) )
            {
                if(Name != null)
                {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3,ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(Name,writer);
                }
            }
            
            // Testing the field avoids creating an empty list just to serialize; a null or empty
            // list writes nothing for field 4.
            if(_actors != null && _actors.Count > 0)
            {
                for(int i = 0; i < this.Actors.Count; ++i)
                {
                    RoomActorData item = this.Actors[i];

                // One header per element makes Actors a repeated field; with the group wire type,
                // EndSubItem closes each element with an end-group marker rather than a length
                // prefix.
                ProtoBuf.ProtoWriter.WriteFieldHeader(4,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(this.Actors,writer);
                        // The element writes through its own writer overload, so its own
                        // memberSets decide which of its fields appear.
                        item.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" +  Id.ToString());
            builder.Append(",");
            builder.Append("Type:" +  Type.ToString());
            builder.Append(",");
            if(Name!=null)
            {
            builder.Append("Name:" +  Name.ToString());
            builder.Append(",");
            }
            // Actor entries are concatenated inside the brackets without separators, so two actors
            // print as Actors:[{Id:1,...}{Id:2,...}].
            if(_actors != null && _actors.Count > 0)
            {
            builder.Append("Actors:[");
            for(int i = 0;i < this.Actors.Count; i++)
            {
                builder.Append(this.Actors[i].ToString());
            }
            builder.Append("],");
            }
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        private void ClearArray()
        {
            // Tests the field so that decoding into a fresh instance does not allocate a list just
            // to clear it.
            if(_actors != null)
                this.Actors.Clear();
        }
    }

    /// <summary>
    /// Client/Scene Room Data
    /// </summary>
    public class RoomWaitData : ProtoObject
    {
        /// <summary>
        /// Nested field 1; its setter marks it, but WriteTo also requires it to be non-null, so
        /// assigning null sends nothing.
        /// </summary>
        private RoomData _room;
        /// <summary>
        ///  room
        /// </summary>
        public RoomData Room
        {
            get { return _room; }
            set { _room = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        /// <summary>
        /// Repeated field 2, handled the same way as RoomCharacterData.Actors.
        /// </summary>
        private List<RoomActorData> _actors;
        /// <summary>
        ///  Character
        /// </summary>
        public List<RoomActorData> Actors
        {
            get { if(_actors == null) _actors = new List<RoomActorData>(); return _actors; }
            private set { _actors = value; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    case 1:
                        // Declared outside the inner block so the decoded RoomData can be assigned
                        // after EndSubItem has restored the outer reader position.
                        RoomData item;
                        {
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        item = new RoomData();
                        item.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        // Assigning through the property marks field 1; a second field 1 on the
                        // wire replaces the first RoomData instead of merging into it.
                        Room = item;
                        break;
                    case 2:
                        RoomActorData _actors = new RoomActorData();
                        {
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        _actors.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        // Each field 2 occurrence appends one actor in wire order.
                        this.Actors.Add(_actors);
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                if(Room != null)
                {
                // Nested messages are written as groups; the token from StartSubItem pairs this
                // header with the end marker EndSubItem writes.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(Room,writer);
                        Room.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
            
            // A null or empty actor list contributes no bytes.
            if(_actors != null && _actors.Count > 0)
            {
                for(int i = 0; i < this.Actors.Count; ++i)
                {
                    RoomActorData item = this.Actors[i];

                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(this.Actors,writer);
                        item.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            // With Room null and no actors nothing follows the opening brace, so the comma trim
            // sees '{', leaves it, and the result is {}.
            if(Room!=null)
            {
            builder.Append("Room:" + Room.ToString());
            builder.Append(",");
            }
            if(_actors != null && _actors.Count > 0)
            {
            builder.Append("Actors:[");
            for(int i = 0;i < this.Actors.Count; i++)
            {
                builder.Append(this.Actors[i].ToString());
            }
            builder.Append("],");
            }
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        /// <summary>
        /// Resets the actor list before a decode so repeated field 2 entries start from empty.
        /// </summary>
        private void ClearArray()
        {
            if(_actors != null)
                this.Actors.Clear();
        }
    }

    /// <summary>
    /// Client/Scene Room Data
    /// </summary>
    public class RoomStartData : ProtoObject
    {
        /// <summary>
        /// Nested field 1, written only when marked and non-null.
        /// </summary>
        private SceneData _scenedata;
        /// <summary>
        ///  scene data
        /// </summary>
        public SceneData SceneData
        {
            get { return _scenedata; }
            set { _scenedata = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        /// <summary>
        /// Repeated field 2 of SceneActorData, decoded and written like the RoomActorData lists
        /// above but with a different element type.
        /// </summary>
        private List<SceneActorData> _actors;
        /// <summary>
        ///  Character
        /// </summary>
        public List<SceneActorData> Actors
        {
            get { if(_actors == null) _actors = new List<SceneActorData>(); return _actors; }
            private set { _actors = value; }
        }
        
        /// <summary>
        /// Nested field 3; marked by its setter and written after the actor list.
        /// </summary>
        private RoomData _roomdata;
        /// <summary>
        ///  room
        /// </summary>
        public RoomData RoomData
        {
            get { return _roomdata; }
            set { _roomdata = value; if(!memberSets.ContainsKey(3)) memberSets[3]=1;else memberSets[3]++; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Only the actor list is reset; SceneData and RoomData keep any earlier value if the
            // new message lacks them.
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    case 1:
                        SceneData item;
                        {
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        item = new SceneData();
                        item.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        SceneData = item;
                        break;
                    case 2:
                        // Shadows the _actors field within this switch block, as in
                        // RoomCharacterData.
                        SceneActorData _actors = new SceneActorData();
                        {
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        _actors.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        this.Actors.Add(_actors);
                        break;
                    case 3:
                        // Named item_ because item is already declared for case 1 in the switch
                        // block's shared scope, and C# forbids two locals with one name there.
                        RoomData item_;
                        {
                        var RequireItemSubItemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        item_ = new RoomData();
                        item_.ReadFrom(reader);
                        ProtoBuf.ProtoReader.EndSubItem(RequireItemSubItemToken, reader);
                        }
                        // Assigning through the property marks field 3 so it is written again on
                        // re-encode.
                        RoomData = item_;
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Writes in field order: scene data, then each actor, then room data; each nested part
        /// appears only when marked and non-null, and actors only when the list is non-empty.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                if(SceneData != null)
                {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(SceneData,writer);
                        SceneData.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
            
            if(_actors != null && _actors.Count > 0)
            {
                for(int i = 0; i < this.Actors.Count; ++i)
                {
                    SceneActorData item = this.Actors[i];

                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(this.Actors,writer);
                        item.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
            
            if ( memberSets.ContainsKey(3) )
            {
                if(RoomData != null)
                {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3,ProtoBuf.WireType.StartGroup, writer);
                var RequireItemSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(RoomData,writer);
                        RoomData.WriteTo(writer);
                        ProtoBuf.ProtoWriter.EndSubItem(RequireItemSubItemToken, writer);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            if(SceneData!=null)
            {
            builder.Append("SceneData:" + SceneData.ToString());
            builder.Append(",");
            }
            if(_actors != null && _actors.Count > 0)
            {
            builder.Append("Actors:[");
            for(int i = 0;i < this.Actors.Count; i++)
            {
                builder.Append(this.Actors[i].ToString());
            }
            builder.Append("],");
            }
            // RoomData is printed last, after the actor list, matching the wire order.
            if(RoomData!=null)
            {
            builder.Append("RoomData:" + RoomData.ToString());
            builder.Append(",");
            }
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        private void ClearArray()
        {
            if(_actors != null)
                this.Actors.Clear();
        }
    }

    /// <summary>
    /// Client/WorldServer Room Data
    /// </summary>
    public class GameEndData : ProtoObject
    {
        /// <summary>
        /// Field 1, encoded as a varint int32.
        /// </summary>
        private int _wingroup;
        /// <summary>
        ///  win group
        /// </summary>
        public int WinGroup
        {
            get { return _wingroup; }
            set { _wingroup = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        /// <summary>
        /// Field 2; as a bool it encodes as a one-byte varint of 0 or 1.
        /// </summary>
        private bool _winall;
        /// <summary>
        ///  true/false
        /// </summary>
        public bool WinAll
        {
            get { return _winall; }
            set { _winall = value; if(!memberSets.ContainsKey(2)) memberSets[2]=1;else memberSets[2]++; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // No list fields, so only scalars are read; absent fields keep whatever this instance
            // held before.
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    case 1:
                        WinGroup = reader.ReadInt32();
                        break;
                    case 2:
                        WinAll = reader.ReadBoolean();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            // A marked WinGroup of 0 is still written, so a receiver decoding with this class
            // records field 1 as present even when its value is 0.
            if ( memberSets.ContainsKey(1) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(WinGroup,writer);
            }
            
            if ( memberSets.ContainsKey(2) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(WinAll,writer);
            }
        }

        /// <summary>
        /// Both fields are always printed; WinAll uses bool.ToString, so WinGroup 1 and WinAll true
        /// print as {WinGroup:1,WinAll:True}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("WinGroup:" +  WinGroup.ToString());
            builder.Append(",");
            builder.Append("WinAll:" +  WinAll.ToString());
            builder.Append(",");
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        private void ClearArray()
        {
        }
    }

    /// <summary>
    /// Carries an object id, X and Z positions, a direction byte and a parent group and id as six
    /// optional varint fields; MoveSceneObjectRequest below has the same field numbers, types and
    /// encoding, so bytes written by one decode into the other.
    /// </summary>
    public class PlaceSceneObjectRequest : ProtoObject
    {
        private long _id;
        /// <summary>
        ///  unique id
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        /// <summary>
        /// Field 2 as a varint int32; negative positions are sign-extended to ten bytes on the
        /// wire.
        /// </summary>
        private int _posx;
        /// <summary>
        ///  world postion x
        /// </summary>
        public int PosX
        {
            get { return _posx; }
            set { _posx = value; if(!memberSets.ContainsKey(2)) memberSets[2]=1;else memberSets[2]++; }
        }
        
        private int _posz;
        /// <summary>
        ///  world postion z
        /// </summary>
        public int PosZ
        {
            get { return _posz; }
            set { _posz = value; if(!memberSets.ContainsKey(3)) memberSets[3]=1;else memberSets[3]++; }
        }
        
        /// <summary>
        /// Held as a byte, so only values 0 to 255 can be stored.
        /// </summary>
        private byte _direction;
        /// <summary>
        ///  up/right/down/left
        /// </summary>
        public byte Direction
        {
            get { return _direction; }
            set { _direction = value; if(!memberSets.ContainsKey(4)) memberSets[4]=1;else memberSets[4]++; }
        }
        
        private byte _parentgroup;
        /// <summary>
        ///  parent unitypobject group
        /// </summary>
        public byte ParentGroup
        {
            get { return _parentgroup; }
            set { _parentgroup = value; if(!memberSets.ContainsKey(5)) memberSets[5]=1;else memberSets[5]++; }
        }
        
        private long _parentid;
        /// <summary>
        ///  parent unitypobject id
        /// </summary>
        public long ParentID
        {
            get { return _parentid; }
            set { _parentid = value; if(!memberSets.ContainsKey(6)) memberSets[6]=1;else memberSets[6]++; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch(fieldNumber)
                {
                    case 1:
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        PosX = reader.ReadInt32();
                        break;
                    case 3:
                        PosZ = reader.ReadInt32();
                        break;
                    case 4:
                        // The varint on the wire is read back as a byte to fit this field.
                        Direction = reader.ReadByte();
                        break;
                    case 5:
                        ParentGroup = reader.ReadByte();
                        break;
                    case 6:
                        ParentID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Same marked-only rule as the other messages; for example, setting only Id and Direction
        /// writes exactly two fields, 1 and 4.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id,writer);
            }
            
            if ( memberSets.ContainsKey(2) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(PosX,writer);
            }
            
            if ( memberSets.ContainsKey(3) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(PosZ,writer);
            }
            
            if ( memberSets.ContainsKey(4) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4,ProtoBuf.WireType.Variant, writer);
                // A byte such as 3 goes out as the single varint byte 0x03, while 200 needs two
                // bytes, 0xC8 0x01, because varints carry seven bits per byte.
                ProtoBuf.ProtoWriter.WriteByte(Direction,writer);
            }
            
            if ( memberSets.ContainsKey(5) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteByte(ParentGroup,writer);
            }
            
            if ( memberSets.ContainsKey(6) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6,ProtoBuf.WireType.Variant, writer);
                // ParentID is a varint int64, so small ids take few bytes and large ones up to
                // ten.
                ProtoBuf.ProtoWriter.WriteInt64(ParentID,writer);
            }
        }

        /// <summary>
        /// Prints all six fields whether or not they were assigned, so Id 7 and PosZ -1 alone give
        /// {Id:7,PosX:0,PosZ:-1,Direction:0,ParentGroup:0,ParentID:0}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" +  Id.ToString());
            builder.Append(",");
            builder.Append("PosX:" +  PosX.ToString());
            builder.Append(",");
            builder.Append("PosZ:" +  PosZ.ToString());
            builder.Append(",");
            builder.Append("Direction:" +  Direction.ToString());
            builder.Append(",");
            builder.Append("ParentGroup:" +  ParentGroup.ToString());
            builder.Append(",");
            builder.Append("ParentID:" +  ParentID.ToString());
            builder.Append(",");
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        /// <summary>
        /// No list fields to reset.
        /// </summary>
        private void ClearArray()
        {
        }
    }

    /// <summary>
    /// Same six fields, numbers and encoding as PlaceSceneObjectRequest; the two differ only in
    /// type, so the receiver must know which one it is decoding from context outside the bytes.
    /// </summary>
    public class MoveSceneObjectRequest : ProtoObject
    {
        private long _id;
        /// <summary>
        ///  unique id
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; if(!memberSets.ContainsKey(1)) memberSets[1]=1;else memberSets[1]++; }
        }
        
        private int _posx;
        /// <summary>
        ///  world postion x
        /// </summary>
        public int PosX
        {
            get { return _posx; }
            set { _posx = value; if(!memberSets.ContainsKey(2)) memberSets[2]=1;else memberSets[2]++; }
        }
        
        private int _posz;
        /// <summary>
        ///  world postion z
        /// </summary>
        public int PosZ
        {
            get { return _posz; }
            set { _posz = value; if(!memberSets.ContainsKey(3)) memberSets[3]=1;else memberSets[3]++; }
        }
        
        private byte _direction;
        /// <summary>
        ///  up/right/down/left
        /// </summary>
        public byte Direction
        {
            get { return _direction; }
            set { _direction = value; if(!memberSets.ContainsKey(4)) memberSets[4]=1;else memberSets[4]++; }
        }
        
        private byte _parentgroup;
        /// <summary>
        ///  parent unitypobject group
        /// </summary>
        public byte ParentGroup
        {
            get { return _parentgroup; }
            set { _parentgroup = value; if(!memberSets.ContainsKey(5)) memberSets[5]=1;else memberSets[5]++; }
        }
        
        private long _parentid;
        /// <summary>
        ///  parent unitypobject id
        /// </summary>
        public long ParentID
        {
            get { return _parentid; }
            set { _parentid = value; if(!memberSets.ContainsKey(6)) memberSets[6]=1;else memberSets[6]++; }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Scalars absent from the input keep earlier values and marks when an instance is
            // reused.
            this.ClearArray();
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                // Each decoded value goes through its setter and so is marked for a later WriteTo.
                switch(fieldNumber)
                {
                    case 1:
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        PosX = reader.ReadInt32();
                        break;
                    case 3:
                        PosZ = reader.ReadInt32();
                        break;
                    case 4:
                        Direction = reader.ReadByte();
                        break;
                    case 5:
                        ParentGroup = reader.ReadByte();
                        break;
                    case 6:
                        ParentID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {            
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Fields come out in ascending order 1 to 6, each only if its setter has run.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if ( memberSets.ContainsKey(1) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id,writer);
            }
            
            if ( memberSets.ContainsKey(2) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(PosX,writer);
            }
            
            if ( memberSets.ContainsKey(3) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(PosZ,writer);
            }
            
            if ( memberSets.ContainsKey(4) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteByte(Direction,writer);
            }
            
            if ( memberSets.ContainsKey(5) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteByte(ParentGroup,writer);
            }
            
            if ( memberSets.ContainsKey(6) )
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6,ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(ParentID,writer);
            }
        }

        /// <summary>
        /// Always lists every field, including unassigned ones as 0, then trims the trailing comma.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" +  Id.ToString());
            builder.Append(",");
            builder.Append("PosX:" +  PosX.ToString());
            builder.Append(",");
            builder.Append("PosZ:" +  PosZ.ToString());
            builder.Append(",");
            builder.Append("Direction:" +  Direction.ToString());
            builder.Append(",");
            builder.Append("ParentGroup:" +  ParentGroup.ToString());
            builder.Append(",");
            builder.Append("ParentID:" +  ParentID.ToString());
            builder.Append(",");
            if(builder[builder.Length-1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        
        /// <summary>
        /// No list fields to reset.
        /// </summary>
        private void ClearArray()
        {
        }
    }
}
