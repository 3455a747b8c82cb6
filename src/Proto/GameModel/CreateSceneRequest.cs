/*
 * Carries the parameters for creating a scene and converts them to and from the protobuf wire
 * format with ProtoBuf's ProtoReader and ProtoWriter. Each scalar or single nested property setter
 * records its protobuf field number in the inherited memberSets map, and WriteTo emits such a
 * field only when its number is recorded there, so fields nobody assigned stay off the wire. The
 * Blocks and Components lists are created on first access and written as one field entry per
 * element when non-empty. ReadFrom empties the lists, then routes each incoming field header to
 * the matching property, and ToString builds a compact one-line text form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
    [System.SerializableAttribute()]
    public partial class CreateSceneRequest : ProtoObject
    {
        /// <summary>
        /// A Type left at its default 0 is never sent, but assigning 0 through the setter does send
        /// it, because WriteTo tests for key 1 in memberSets rather than the value.
        /// </summary>
        private long _type = 0;
        private string _name;
        /// <summary>
        /// Stays null until the Blocks getter or a field-3 read creates it; WriteTo, ToString and
        /// ClearArray test this backing field directly so they do not allocate an empty list.
        /// </summary>
        private List<IntVector3Data> _blocks = null;
        private IntTransformData _entrancesettings = default(IntTransformData);
        private List<SceneComponentData> _components = null;
        
        //Scene Type
        public long Type 
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                // The key is the protobuf field number that WriteTo looks up; the stored count
                // grows with each assignment, but WriteTo only tests whether the key is present.
                if(!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;  
                }
            }
        }

        //Scene name
        public string Name 
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                if(!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;  
                }
            }
        }

        //Scene size, the original point is [0, 0, 0]
        public List<IntVector3Data> Blocks
        {
            // Creating the list on first read lets callers Add to it without a null check, and the
            // private setter keeps outside code from swapping the instance.
            get{
                if (_blocks == null){
                    _blocks = new List<IntVector3Data>();
                }
                return _blocks;
            }
            private set
            {
                _blocks = value;
            }
        }

        //Scene entrance settings
        public IntTransformData EntranceSettings 
        {
            get
            {
                return _entrancesettings;
            }
            set
            {
                _entrancesettings = value;
                if(!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;  
                }
            }
        }

        //Initialization
        public List<SceneComponentData> Components
        {
            get{
                if (_components == null){
                    _components = new List<SceneComponentData>();
                }
                return _components;
            }
            private set
            {
                _components = value;
            }
        }

        /// <summary>
        /// Only the slice starting at index and running for count bytes is read; disposing the
        /// MemoryStream at the end of the using block leaves the array itself untouched.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }
        public override void ReadFrom (Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// ClearArray runs first so reading into a reused object replaces the list contents instead
        /// of appending to them; scalar fields and memberSets are not reset, so a field missing
        /// from the new message keeps its earlier value and WriteTo still sends it.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            
            int field;
            // ReadFieldHeader returns 0 once the current message or sub-item has no further field,
            // which ends the loop.
            while ((field = reader.ReadFieldHeader()) != 0)
            {
                switch(field){
                
                case 1:
                    this.Type = reader.ReadInt64();
                    break;
                
                case 2:
                    this.Name = reader.ReadString();
                    break;
                
                case 3:
                    var blocks = new IntVector3Data();
                    // StartSubItem and EndSubItem bound the nested message so blocks.ReadFrom
                    // stops at its end instead of consuming the outer fields; every field-3 entry
                    // adds one element, so the list keeps the wire order.
                    SubItemToken blocksToken = ProtoReader.StartSubItem(reader);
                    blocks.ReadFrom(reader);
                    ProtoReader.EndSubItem(blocksToken, reader);
                    this.Blocks.Add(blocks);
                    break;
                
                case 5:
                    var entranceSettings = new IntTransformData();
                    SubItemToken entranceSettingsToken = ProtoReader.StartSubItem(reader);
                    entranceSettings.ReadFrom(reader);
                    ProtoReader.EndSubItem(entranceSettingsToken, reader);
                    // Going through the setter marks field 5 as set, so a value that was read is
                    // written again by WriteTo; if field 5 occurs twice, the later object replaces
                    // the earlier one.
                    this.EntranceSettings = entranceSettings;
                    break;
                
                case 11:
                    var components = new SceneComponentData();
                    SubItemToken componentsToken = ProtoReader.StartSubItem(reader);
                    components.ReadFrom(reader);
                    ProtoReader.EndSubItem(componentsToken, reader);
                    this.Components.Add(components);
                    break;
                
                // Field 4 and unknown fields are skipped, so no property receives them.
                case 4:
                default:
                    reader.SkipField();
                    break;
                }        
            }
        }
        
        
        public override void WriteTo(Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        
        public void WriteTo(ProtoWriter writer)
        {
            // Fields are written in ascending field-number order: 1, 2, 3, 5, 11.
            if(memberSets.ContainsKey(1)){
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Type, writer);
            }
            if(memberSets.ContainsKey(2)){
            // After Name is set to null, key 2 is present but nothing is written for it.
            if(Name != null){
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(Name, writer);
            }}
            // An empty list writes nothing. Each element gets its own field-3 header with
            // WireType.StartGroup, and StartSubItem/EndSubItem frame that element's nested fields.
            if(_blocks != null && _blocks.Count > 0)
            {
                for(int i = 0; i < Blocks.Count; i++){
                    IntVector3Data blocks = Blocks[i];
                    ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
                    SubItemToken blocksToken = ProtoWriter.StartSubItem(Blocks, writer);
                    blocks.WriteTo(writer);
                    ProtoWriter.EndSubItem(blocksToken, writer);
                }
            }
            if(memberSets.ContainsKey(5)){
            if(EntranceSettings != null){
                ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
                SubItemToken entranceSettingsToken = ProtoWriter.StartSubItem(EntranceSettings, writer);
                EntranceSettings.WriteTo(writer);
                ProtoWriter.EndSubItem(entranceSettingsToken, writer);
            }}
            if(_components != null && _components.Count > 0)
            {
                for(int i = 0; i < Components.Count; i++){
                    SceneComponentData components = Components[i];
                    ProtoWriter.WriteFieldHeader(11, WireType.StartGroup, writer);
                    SubItemToken componentsToken = ProtoWriter.StartSubItem(Components, writer);
                    components.WriteTo(writer);
                    ProtoWriter.EndSubItem(componentsToken, writer);
                }
            }
        }
        
        /// <summary>
        /// Every part is followed by a comma that is trimmed at the end; for example Type 3, Name
        /// "a", empty lists and a null EntranceSettings give {Type:3,Name:a}. Type is printed even
        /// when it was never set, and list elements are joined with no separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Type:" + Type.ToString());
            builder.Append(",");
            if(Name != null){
                builder.Append("Name:" + Name.ToString());
                builder.Append(",");
            }
            if(_blocks != null && _blocks.Count > 0)
            {
                builder.Append("Blocks:[");
                for(int i = 0; i < Blocks.Count; i++){
                    builder.Append(Blocks[i].ToString());
                }
                builder.Append("],");
            }
            if(EntranceSettings != null){
                builder.Append("EntranceSettings:" + EntranceSettings.ToString());
                builder.Append(",");
            }
            if(_components != null && _components.Count > 0)
            {
                builder.Append("Components:[");
                for(int i = 0; i < Components.Count; i++){
                    builder.Append(Components[i].ToString());
                }
                builder.Append("],");
            }
            // The builder always holds at least "{", so Length - 1 is a valid index.
            if(builder[builder.Length - 1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
           return builder.ToString();
        }
        
        
        /// <summary>
        /// Only lists that already exist are emptied; ReadFrom(ProtoReader) calls this before
        /// reading any field.
        /// </summary>
        void ClearArray()
        {
            if(_blocks != null)
            {
                _blocks.Clear();
            }
            if(_components != null)
            {
                _components.Clear();
            }
        }
    }
}
