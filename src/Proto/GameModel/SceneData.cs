/*
 * Holds the state of one scene as a set of numbered protobuf fields and converts it to and from
 * the wire format with ProtoBuf's ProtoReader and ProtoWriter. Scalar and single nested properties
 * record their field number in the inherited memberSets map when assigned, and WriteTo emits only
 * those recorded numbers, in ascending order. The five lists are created on first access, emptied
 * at the start of each ReadFrom, and written as one field entry per element when non-empty. Field
 * numbers are not contiguous, so each setter key, ReadFrom case and WriteTo header must use the
 * same number for a property to survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
    [System.SerializableAttribute()]
    public partial class SceneData : ProtoObject
    {
        /// <summary>
        /// Numeric fields start at 0; WriteTo sends them only after their setter has run, so an
        /// explicitly assigned 0 is sent while the default 0 is not.
        /// </summary>
        private long _id = 0;
        private long _type = 0;
        private long _ownerid = 0;
        private string _name;
        private string _ownername;
        /// <summary>
        /// The list fields stay null until their getter or a matching ReadFrom case creates them;
        /// WriteTo, ToString and ClearArray test these backing fields so an untouched list is never
        /// allocated.
        /// </summary>
        private List<SceneObjectData> _objects = null;
        /// <summary>
        /// Players and Monsters share the SceneActorData element type; only the field number, 7 or
        /// 8, decides which list an entry lands in.
        /// </summary>
        private List<SceneActorData> _players = null;
        private List<SceneActorData> _monsters = null;
        private List<SceneComponentData> _components = null;
        private long _dataserviceid = 0;
        private List<IntVector3Data> _blocks = null;
        private int _availableblockcount = 0;
        private IntTransformData _entrancesettings = default(IntTransformData);
        private int _favorite = 0;
        private ScenePublicRuleData _publicrule = default(ScenePublicRuleData);
        
        //Scene ID
        public long Id 
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Each setter keys memberSets by its protobuf field number, which does not follow
                // declaration order: DataServiceID uses 21, AvailableBlockCount 31,
                // EntranceSettings 33, Favorite 40 and PublicRule 51. The count grows per
                // assignment, but WriteTo only checks that the key exists.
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

        //Scene Owner ID
        public long OwnerID 
        {
            get
            {
                return _ownerid;
            }
            set
            {
                _ownerid = value;
                if(!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;  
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
                if(!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;  
                }
            }
        }

        //Scene Owner Name
        public string OwnerName 
        {
            get
            {
                return _ownername;
            }
            set
            {
                _ownername = value;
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

        //Scene objects
        public List<SceneObjectData> Objects
        {
            // Lazy creation lets callers Add without a null check; the same pattern backs Players,
            // Monsters, Components and Blocks, and the private setters keep outside code from
            // swapping the instances.
            get{
                if (_objects == null){
                    _objects = new List<SceneObjectData>();
                }
                return _objects;
            }
            private set
            {
                _objects = value;
            }
        }

        //Scene players
        public List<SceneActorData> Players
        {
            get{
                if (_players == null){
                    _players = new List<SceneActorData>();
                }
                return _players;
            }
            private set
            {
                _players = value;
            }
        }

        //Scene Monster
        public List<SceneActorData> Monsters
        {
            get{
                if (_monsters == null){
                    _monsters = new List<SceneActorData>();
                }
                return _monsters;
            }
            private set
            {
                _monsters = value;
            }
        }

        //Scene components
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

        //Scene Data Service ID
        public long DataServiceID 
        {
            get
            {
                return _dataserviceid;
            }
            set
            {
                _dataserviceid = value;
                // Key 21 must stay equal to case 21 in ReadFrom and the header number in WriteTo;
                // changing only one of them sends the value under a number that ReadFrom skips
                // instead of mapping to DataServiceID.
                if(!memberSets.ContainsKey(21))
                {
                    memberSets[21] = 1;
                }
                else
                {
                    memberSets[21]++;  
                }
            }
        }

        //Scene blocks
        public List<IntVector3Data> Blocks
        {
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

        //Number of Available Blocks
        public int AvailableBlockCount 
        {
            get
            {
                return _availableblockcount;
            }
            set
            {
                _availableblockcount = value;
                // AvailableBlockCount travels as a 32-bit value (ReadInt32/WriteInt32), unlike the
                // 64-bit ids; the class itself does not compare it with Blocks.Count.
                if(!memberSets.ContainsKey(31))
                {
                    memberSets[31] = 1;
                }
                else
                {
                    memberSets[31]++;  
                }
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
                // EntranceSettings is marked as set even when null is assigned, but WriteTo still
                // skips a null value.
                if(!memberSets.ContainsKey(33))
                {
                    memberSets[33] = 1;
                }
                else
                {
                    memberSets[33]++;  
                }
            }
        }

        //The number of time to favorite
        public int Favorite 
        {
            get
            {
                return _favorite;
            }
            set
            {
                _favorite = value;
                // Favorite is a 32-bit count like AvailableBlockCount; its default 0 is sent only
                // once the setter has run.
                if(!memberSets.ContainsKey(40))
                {
                    memberSets[40] = 1;
                }
                else
                {
                    memberSets[40]++;  
                }
            }
        }

        //Scene authority
        public ScenePublicRuleData PublicRule 
        {
            get
            {
                return _publicrule;
            }
            set
            {
                _publicrule = value;
                // Assigning a new ScenePublicRuleData replaces the whole object; which of its
                // permissions reach the wire depends on that object's own memberSets.
                if(!memberSets.ContainsKey(51))
                {
                    memberSets[51] = 1;
                }
                else
                {
                    memberSets[51]++;  
                }
            }
        }

        /// <summary>
        /// Reads only the count bytes starting at index; disposing the wrapping MemoryStream leaves
        /// the array untouched.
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
            // The reader consumes fields until the stream ends and is disposed once
            // ReadFrom(ProtoReader) returns.
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // Clearing the lists first makes a repeated read into the same object replace list
            // contents instead of appending; scalars and memberSets are kept, so a field absent
            // from this message keeps its old value and is still written later.
            this.ClearArray();
            
            int field;
            // ReadFieldHeader returns 0 when no field is left in the current message or sub-item,
            // ending the loop.
            while ((field = reader.ReadFieldHeader()) != 0)
            {
                // Unknown field numbers are skipped, so newer fields from the peer are ignored
                // rather than failing.
                switch(field){
                
                case 1:
                    this.Id = reader.ReadInt64();
                    break;
                
                case 2:
                    this.Type = reader.ReadInt64();
                    break;
                
                case 3:
                    this.OwnerID = reader.ReadInt64();
                    break;
                
                case 4:
                    this.Name = reader.ReadString();
                    break;
                
                case 5:
                    this.OwnerName = reader.ReadString();
                    break;
                
                case 6:
                    var objects = new SceneObjectData();
                    // StartSubItem and EndSubItem limit objects.ReadFrom to this nested message so
                    // it cannot consume the outer fields; each field-6 entry appends one element,
                    // preserving wire order.
                    SubItemToken objectsToken = ProtoReader.StartSubItem(reader);
                    objects.ReadFrom(reader);
                    ProtoReader.EndSubItem(objectsToken, reader);
                    this.Objects.Add(objects);
                    break;
                
                case 7:
                    // Fields 7 and 8 decode the same SceneActorData shape but feed different
                    // lists.
                    var players = new SceneActorData();
                    SubItemToken playersToken = ProtoReader.StartSubItem(reader);
                    players.ReadFrom(reader);
                    ProtoReader.EndSubItem(playersToken, reader);
                    this.Players.Add(players);
                    break;
                
                case 8:
                    var monsters = new SceneActorData();
                    SubItemToken monstersToken = ProtoReader.StartSubItem(reader);
                    monsters.ReadFrom(reader);
                    ProtoReader.EndSubItem(monstersToken, reader);
                    this.Monsters.Add(monsters);
                    break;
                
                case 11:
                    var components = new SceneComponentData();
                    SubItemToken componentsToken = ProtoReader.StartSubItem(reader);
                    components.ReadFrom(reader);
                    ProtoReader.EndSubItem(componentsToken, reader);
                    this.Components.Add(components);
                    break;
                
                case 21:
                    // Read as a 64-bit value to match WriteInt64 in WriteTo.
                    this.DataServiceID = reader.ReadInt64();
                    break;
                
                case 30:
                    var blocks = new IntVector3Data();
                    SubItemToken blocksToken = ProtoReader.StartSubItem(reader);
                    blocks.ReadFrom(reader);
                    ProtoReader.EndSubItem(blocksToken, reader);
                    this.Blocks.Add(blocks);
                    break;
                
                case 31:
                    this.AvailableBlockCount = reader.ReadInt32();
                    break;
                
                case 33:
                    var entranceSettings = new IntTransformData();
                    SubItemToken entranceSettingsToken = ProtoReader.StartSubItem(reader);
                    entranceSettings.ReadFrom(reader);
                    ProtoReader.EndSubItem(entranceSettingsToken, reader);
                    // Going through the setter marks field 33 as set, so a value read here is
                    // written back by WriteTo; if the field occurs twice, the later object wins.
                    this.EntranceSettings = entranceSettings;
                    break;
                
                case 40:
                    this.Favorite = reader.ReadInt32();
                    break;
                
                case 51:
                    // A fresh ScenePublicRuleData is built for each occurrence, so a second
                    // field-51 entry replaces the first rather than merging into it.
                    var publicRule = new ScenePublicRuleData();
                    SubItemToken publicRuleToken = ProtoReader.StartSubItem(reader);
                    publicRule.ReadFrom(reader);
                    ProtoReader.EndSubItem(publicRuleToken, reader);
                    this.PublicRule = publicRule;
                    break;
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
        
        /// <summary>
        /// Output follows ascending field number: 1 to 8, then 11, 21, 30, 31, 33, 40 and 51, while
        /// ReadFrom accepts the fields in any order.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            // A scalar is written only when its setter has run at least once, either directly or
            // through ReadFrom.
            if(memberSets.ContainsKey(1)){
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Id, writer);
            }
            if(memberSets.ContainsKey(2)){
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Type, writer);
            }
            if(memberSets.ContainsKey(3)){
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt64(OwnerID, writer);
            }
            if(memberSets.ContainsKey(4)){
            // If Name was assigned null, key 4 is present but nothing is written for it.
            if(Name != null){
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoWriter.WriteString(Name, writer);
            }}
            if(memberSets.ContainsKey(5)){
            if(OwnerName != null){
                ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                ProtoWriter.WriteString(OwnerName, writer);
            }}
            // Testing the backing field avoids allocating an empty list; an empty list writes
            // nothing.
            if(_objects != null && _objects.Count > 0)
            {
                for(int i = 0; i < Objects.Count; i++){
                    SceneObjectData objects = Objects[i];
                    // Each element gets its own field-6 header with WireType.StartGroup, and
                    // StartSubItem/EndSubItem frame that element's nested fields; ReadFrom
                    // rebuilds the list from these repeated entries.
                    ProtoWriter.WriteFieldHeader(6, WireType.StartGroup, writer);
                    SubItemToken objectsToken = ProtoWriter.StartSubItem(Objects, writer);
                    objects.WriteTo(writer);
                    ProtoWriter.EndSubItem(objectsToken, writer);
                }
            }
            if(_players != null && _players.Count > 0)
            {
                for(int i = 0; i < Players.Count; i++){
                    SceneActorData players = Players[i];
                    // Players and Monsters are written under separate field numbers so ReadFrom
                    // can route each SceneActorData back to the right list.
                    ProtoWriter.WriteFieldHeader(7, WireType.StartGroup, writer);
                    SubItemToken playersToken = ProtoWriter.StartSubItem(Players, writer);
                    players.WriteTo(writer);
                    ProtoWriter.EndSubItem(playersToken, writer);
                }
            }
            if(_monsters != null && _monsters.Count > 0)
            {
                for(int i = 0; i < Monsters.Count; i++){
                    SceneActorData monsters = Monsters[i];
                    ProtoWriter.WriteFieldHeader(8, WireType.StartGroup, writer);
                    SubItemToken monstersToken = ProtoWriter.StartSubItem(Monsters, writer);
                    monsters.WriteTo(writer);
                    ProtoWriter.EndSubItem(monstersToken, writer);
                }
            }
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
            if(memberSets.ContainsKey(21)){
                ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
                ProtoWriter.WriteInt64(DataServiceID, writer);
            }
            if(_blocks != null && _blocks.Count > 0)
            {
                for(int i = 0; i < Blocks.Count; i++){
                    IntVector3Data blocks = Blocks[i];
                    ProtoWriter.WriteFieldHeader(30, WireType.StartGroup, writer);
                    SubItemToken blocksToken = ProtoWriter.StartSubItem(Blocks, writer);
                    blocks.WriteTo(writer);
                    ProtoWriter.EndSubItem(blocksToken, writer);
                }
            }
            if(memberSets.ContainsKey(31)){
                ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
                // Written as Int32 to match ReadInt32 in ReadFrom.
                ProtoWriter.WriteInt32(AvailableBlockCount, writer);
            }
            if(memberSets.ContainsKey(33)){
            // An EntranceSettings that was set but is null writes nothing.
            if(EntranceSettings != null){
                ProtoWriter.WriteFieldHeader(33, WireType.StartGroup, writer);
                SubItemToken entranceSettingsToken = ProtoWriter.StartSubItem(EntranceSettings, writer);
                EntranceSettings.WriteTo(writer);
                ProtoWriter.EndSubItem(entranceSettingsToken, writer);
            }}
            if(memberSets.ContainsKey(40)){
                ProtoWriter.WriteFieldHeader(40, WireType.Variant, writer);
                ProtoWriter.WriteInt32(Favorite, writer);
            }
            if(memberSets.ContainsKey(51)){
            // PublicRule.WriteTo emits only the permissions marked in its own memberSets, so if
            // none were assigned this sends an empty group.
            if(PublicRule != null){
                ProtoWriter.WriteFieldHeader(51, WireType.StartGroup, writer);
                SubItemToken publicRuleToken = ProtoWriter.StartSubItem(PublicRule, writer);
                PublicRule.WriteTo(writer);
                ProtoWriter.EndSubItem(publicRuleToken, writer);
            }}
        }
        
        /// <summary>
        /// Each part ends with a comma that is trimmed before the closing brace. With Id 7, Type 2,
        /// OwnerID 9, Name "s", empty lists and null EntranceSettings and PublicRule, the result is
        /// {Id:7,Type:2,OwnerID:9,Name:s,DataServiceID:0,AvailableBlockCount:0,Favorite:0}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + Id.ToString());
            builder.Append(",");
            builder.Append("Type:" + Type.ToString());
            builder.Append(",");
            builder.Append("OwnerID:" + OwnerID.ToString());
            builder.Append(",");
            if(Name != null){
                builder.Append("Name:" + Name.ToString());
                builder.Append(",");
            }
            if(OwnerName != null){
                builder.Append("OwnerName:" + OwnerName.ToString());
                builder.Append(",");
            }
            if(_objects != null && _objects.Count > 0)
            {
                builder.Append("Objects:[");
                // List elements are concatenated with no separator between them.
                for(int i = 0; i < Objects.Count; i++){
                    builder.Append(Objects[i].ToString());
                }
                builder.Append("],");
            }
            if(_players != null && _players.Count > 0)
            {
                builder.Append("Players:[");
                for(int i = 0; i < Players.Count; i++){
                    builder.Append(Players[i].ToString());
                }
                builder.Append("],");
            }
            if(_monsters != null && _monsters.Count > 0)
            {
                builder.Append("Monsters:[");
                for(int i = 0; i < Monsters.Count; i++){
                    builder.Append(Monsters[i].ToString());
                }
                builder.Append("],");
            }
            if(_components != null && _components.Count > 0)
            {
                builder.Append("Components:[");
                for(int i = 0; i < Components.Count; i++){
                    builder.Append(Components[i].ToString());
                }
                builder.Append("],");
            }
            // Numeric fields are printed whether or not their setter ran, so a 0 shown here may be
            // a value WriteTo would not send.
            builder.Append("DataServiceID:" + DataServiceID.ToString());
            builder.Append(",");
            if(_blocks != null && _blocks.Count > 0)
            {
                builder.Append("Blocks:[");
                for(int i = 0; i < Blocks.Count; i++){
                    builder.Append(Blocks[i].ToString());
                }
                builder.Append("],");
            }
            builder.Append("AvailableBlockCount:" + AvailableBlockCount.ToString());
            builder.Append(",");
            if(EntranceSettings != null){
                builder.Append("EntranceSettings:" + EntranceSettings.ToString());
                builder.Append(",");
            }
            builder.Append("Favorite:" + Favorite.ToString());
            builder.Append(",");
            if(PublicRule != null){
                builder.Append("PublicRule:" + PublicRule.ToString());
                builder.Append(",");
            }
            // The builder always contains at least "{", so Length - 1 is a valid index.
            if(builder[builder.Length - 1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
           return builder.ToString();
        }
        
        
        /// <summary>
        /// Only lists that already exist are cleared; ReadFrom(ProtoReader) calls this before
        /// reading any field.
        /// </summary>
        void ClearArray()
        {
            if(_objects != null)
            {
                _objects.Clear();
            }
            if(_players != null)
            {
                _players.Clear();
            }
            if(_monsters != null)
            {
                _monsters.Clear();
            }
            if(_components != null)
            {
                _components.Clear();
            }
            if(_blocks != null)
            {
                _blocks.Clear();
            }
        }
    }
}
