/*
 * Five message classes map game data to and from the protocol buffer wire format through
 * protobuf-net's ProtoReader and ProtoWriter. Each property setter records its field number in the
 * memberSets map. WriteTo emits only the fields recorded there, in ascending field number order.
 * ReadFrom walks the incoming field headers and assigns through those same setters, so parsed
 * fields are recorded and will be written back. The byte-array and Stream overloads only wrap
 * their input in a reader or writer and hand it to the ProtoReader or ProtoWriter overloads.
 * MissionTypeData is the only class with a repeated nested message, its Awards list; the other
 * four hold scalar fields only.
 */
namespace Proto.GameModel {
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Field numbers come in blocks: 1–5, 10–11, 15–17, 20–22, and 30 for Awards. Properties 1 to
    /// 22 are tracked in memberSets; Awards is not, and its presence on the wire depends only on
    /// whether the list holds any elements.
    /// </summary>
    public class MissionTypeData : ProtoObject {
        private long _id;
        public long Id {
            get { return _id; }
            set {
                _id = value;
                // The first assignment stores 1 and each later one adds 1, so setting Id twice
                // leaves memberSets[1] at 2. WriteTo checks only whether the key exists, so an Id
                // explicitly set to 0 is still written, while an Id never set is left out.
                if (!memberSets.ContainsKey(1)) memberSets[1] = 1;
                else memberSets[1]++;
            }
        }
        private string _name;
        public string Name {
            get { return _name; }
            set {
                _name = value;
                if (!memberSets.ContainsKey(2)) memberSets[2] = 1;
                else memberSets[2]++;
            }
        }
        private string _description;
        public string Description {
            get { return _description; }
            set {
                _description = value;
                if (!memberSets.ContainsKey(3)) memberSets[3] = 1;
                else memberSets[3]++;
            }
        }
        private int _mainindex;
        public int MainIndex {
            get { return _mainindex; }
            set {
                _mainindex = value;
                if (!memberSets.ContainsKey(4)) memberSets[4] = 1;
                else memberSets[4]++;
            }
        }
        private string _code;
        public string Code {
            get { return _code; }
            set {
                _code = value;
                if (!memberSets.ContainsKey(5)) memberSets[5] = 1;
                else memberSets[5]++;
            }
        }

        /// <summary>
        /// The enum value is stored as is and goes on the wire as its int value under field 10.
        /// </summary>
        private MissionCycle _cycle;
        public MissionCycle Cycle {
            get { return _cycle; }
            set {
                _cycle = value;
                if (!memberSets.ContainsKey(10)) memberSets[10] = 1;
                else memberSets[10]++;
            }
        }
        private int _period;
        public int Period {
            get { return _period; }
            set {
                _period = value;
                if (!memberSets.ContainsKey(11)) memberSets[11] = 1;
                else memberSets[11]++;
            }
        }

        private MissionTrigger _trigger;
        public MissionTrigger Trigger {
            get { return _trigger; }
            set {
                _trigger = value;
                if (!memberSets.ContainsKey(15)) memberSets[15] = 1;
                else memberSets[15]++;
            }
        }
        private int _triggervalue;
        public int TriggerValue {
            get { return _triggervalue; }
            set {
                _triggervalue = value;
                if (!memberSets.ContainsKey(16)) memberSets[16] = 1;
                else memberSets[16]++;
            }
        }
        /// <summary>
        /// The code enforces no relation between MaxTriggerValue and TriggerValue; each is read and
        /// written on its own.
        /// </summary>
        private int _maxtriggervalue;
        public int MaxTriggerValue {
            get { return _maxtriggervalue; }
            set {
                _maxtriggervalue = value;
                if (!memberSets.ContainsKey(17)) memberSets[17] = 1;
                else memberSets[17]++;
            }
        }

        private UserActionType _target;
        public UserActionType Target {
            get { return _target; }
            set {
                _target = value;
                if (!memberSets.ContainsKey(20)) memberSets[20] = 1;
                else memberSets[20]++;
            }
        }

        private long _targetid;
        public long TargetID {
            get { return _targetid; }
            set {
                _targetid = value;
                if (!memberSets.ContainsKey(21)) memberSets[21] = 1;
                else memberSets[21]++;
            }
        }
        private int _targetvalue;
        public int TargetValue {
            get { return _targetvalue; }
            set {
                _targetvalue = value;
                if (!memberSets.ContainsKey(22)) memberSets[22] = 1;
                else memberSets[22]++;
            }
        }
        /// <summary>
        /// Starts out null and is created lazily by the getter. ClearArray empties it in place
        /// rather than replacing it.
        /// </summary>
        private List<AwardSpecData> _awards;
        public List<AwardSpecData> Awards {
            // Reading Awards never yields null, but the first read allocates an empty list.
            // WriteTo and ToString therefore test _awards directly, so serializing does not create
            // one.
            get {
                if (_awards == null) {
                    _awards = new List<AwardSpecData>();
                }
                return _awards;
            }
            // Only this class can replace the list. Outside code changes its contents through the
            // returned instance.
            private set { _awards = value; }
        }

        /// <summary>
        /// Parses only the count bytes starting at index. The using block disposes the MemoryStream
        /// once parsing returns.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom((Stream)stream);
            }
        }

        /// <summary>
        /// Parses until the reader reports no further field header, then disposes the reader.
        /// </summary>
        public override void ReadFrom(Stream stream) {
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// A field number that appears more than once is assigned each time. The last value wins,
        /// and its memberSets counter rises with each occurrence.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            // Emptying Awards first keeps a second ReadFrom from appending to the elements of the
            // first. Scalar fields are not reset, so a field missing from the new input keeps its
            // earlier value and its memberSets entry, and WriteTo still emits it.
            this.ClearArray();
            int key;
            // ReadFieldHeader returns 0 at the end of the input, or at the end of the current
            // nested message, which ends the loop.
            while ((key = reader.ReadFieldHeader()) != 0) {
                switch (key) {
                case 1:
                    Id = reader.ReadInt64();
                    break;
                case 2:
                    Name = reader.ReadString();
                    break;
                case 3:
                    Description = reader.ReadString();
                    break;
                case 4:
                    MainIndex = reader.ReadInt32();
                    break;
                case 5:
                    Code = reader.ReadString();
                    break;
                case 10:
                    // The int is cast to the enum without a range check. A number with no named
                    // member is kept as that number and written back unchanged.
                    Cycle = (MissionCycle)reader.ReadInt32();
                    break;
                case 11:
                    Period = reader.ReadInt32();
                    break;
                case 15:
                    Trigger = (MissionTrigger)reader.ReadInt32();
                    break;
                case 16:
                    TriggerValue = reader.ReadInt32();
                    break;
                case 17:
                    MaxTriggerValue = reader.ReadInt32();
                    break;
                case 20:
                    Target = (UserActionType)reader.ReadInt32();
                    break;
                case 21:
                    TargetID = reader.ReadInt64();
                    break;
                case 22:
                    TargetValue = reader.ReadInt32();
                    break;
                case 30:
                    // Each field-30 entry yields one new AwardSpecData appended to Awards, so
                    // three entries produce three elements in input order.
                    var Awardsobj = new AwardSpecData();
                    // StartSubItem confines the reader to this one nested message, so
                    // AwardSpecData.ReadFrom's own header loop stops at its end. EndSubItem then
                    // returns to the outer message; the two calls must stay paired.
                    SubItemToken Awardstoken = ProtoReader.StartSubItem(reader);
                    Awardsobj.ReadFrom(reader);
                    ProtoReader.EndSubItem(Awardstoken, reader);
                    Awards.Add(Awardsobj);
                    break;
                default:
                    // Unknown field numbers are skipped so that input carrying extra fields still
                    // parses. Skipped fields are not kept, so WriteTo does not reproduce them.
                    reader.SkipField();
                    break;
                }
            }
        }

        /// <summary>
        /// Close finishes the writer so its buffered bytes reach the stream before this method
        /// returns.
        /// </summary>
        public override void WriteTo(Stream stream) {
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Fields go out in ascending number order, each guarded by its memberSets entry. A field
        /// left out is read back by ReadFrom as its default, 0 or null.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if(this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Id, writer);
            }
            if(this.memberSets.ContainsKey(2)) {
                // A string that was set but is null is left out even though memberSets holds its
                // key. Setting Name to null after a value has been set removes the field from the
                // output.
                if (Name != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(Name, writer);
                }
            }
            if(this.memberSets.ContainsKey(3)) {
                if (Description != null) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    ProtoWriter.WriteString(Description, writer);
                }
            }
            if(this.memberSets.ContainsKey(4)) {
                // Int32 values are written as varints. Under the protocol buffer encoding, a
                // negative value such as -1 takes ten bytes.
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt32(MainIndex, writer);
            }
            if(this.memberSets.ContainsKey(5)) {
                if (Code != null) {
                    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    ProtoWriter.WriteString(Code, writer);
                }
            }
            if(this.memberSets.ContainsKey(10)) {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
                // The enum is cast to int, so the number written is exactly the value ReadFrom
                // cast back in.
                ProtoWriter.WriteInt32((int)Cycle, writer);
            }
            if(this.memberSets.ContainsKey(11)) {
                ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
                ProtoWriter.WriteInt32(Period, writer);
            }
            if(this.memberSets.ContainsKey(15)) {
                ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Trigger, writer);
            }
            if(this.memberSets.ContainsKey(16)) {
                ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
                ProtoWriter.WriteInt32(TriggerValue, writer);
            }
            if(this.memberSets.ContainsKey(17)) {
                ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
                ProtoWriter.WriteInt32(MaxTriggerValue, writer);
            }
            if(this.memberSets.ContainsKey(20)) {
                ProtoWriter.WriteFieldHeader(20, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Target, writer);
            }
            if(this.memberSets.ContainsKey(21)) {
                ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
                ProtoWriter.WriteInt64(TargetID, writer);
            }
            if(this.memberSets.ContainsKey(22)) {
                ProtoWriter.WriteFieldHeader(22, WireType.Variant, writer);
                ProtoWriter.WriteInt32(TargetValue, writer);
            }
            // Testing _awards rather than Awards avoids allocating a list here. An empty list
            // writes nothing, the same as a null one.
            if(this._awards != null && this._awards.Count > 0) {
                for(int i = 0; i < Awards.Count; i++) {
                    var element = Awards[i];
                    // Each element is written as its own field-30 entry of the group wire type.
                    // The entries follow the list order, which ReadFrom restores by appending.
                    ProtoWriter.WriteFieldHeader(30, WireType.StartGroup, writer);
                    var Awardstoken = ProtoWriter.StartSubItem(Awards, writer);
                    element.WriteTo(writer);
                    ProtoWriter.EndSubItem(Awardstoken, writer);
                }
            }
        }

        /// <summary>
        /// Value-type fields are always printed, even when never set, and null strings are omitted.
        /// For example, Id 7 with Name "A" and nothing else set gives
        /// {Id:7,Name:A,MainIndex:0,Cycle:…,TargetValue:0}, with the enums shown by their ToString
        /// text.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id);
            sb.Append(",");
            if (Name != null) {
                sb.Append("Name:" + Name);
                sb.Append(",");
            }
            if (Description != null) {
                sb.Append("Description:" + Description);
                sb.Append(",");
            }
            sb.Append("MainIndex:" + MainIndex);
            sb.Append(",");
            if (Code != null) {
                sb.Append("Code:" + Code);
                sb.Append(",");
            }
            sb.Append("Cycle:" + Cycle);
            sb.Append(",");
            sb.Append("Period:" + Period);
            sb.Append(",");
            sb.Append("Trigger:" + Trigger);
            sb.Append(",");
            sb.Append("TriggerValue:" + TriggerValue);
            sb.Append(",");
            sb.Append("MaxTriggerValue:" + MaxTriggerValue);
            sb.Append(",");
            sb.Append("Target:" + Target);
            sb.Append(",");
            sb.Append("TargetID:" + TargetID);
            sb.Append(",");
            sb.Append("TargetValue:" + TargetValue);
            sb.Append(",");
            // Elements are appended back to back using their own ToString, with no separator, as
            // in Awards:[{…}{…}].
            if(this._awards != null && this._awards.Count > 0) {
                sb.Append("Awards:[");
                for(int i = 0; i < Awards.Count; i++) {
                    sb.Append(Awards[i]);
                }
                sb.Append("],");
            }
            // Drops the trailing comma left by the last entry. Id is always appended, so the
            // builder never holds just "{" here.
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Clears in place, so any caller still holding the Awards reference sees the list become
        /// empty.
        /// </summary>
        private void ClearArray() {
            if(_awards != null) _awards.Clear();
        }
    }
    /// <summary>
    /// Four scalar fields: an Id, two Element enum values under fields 2 and 3, and DamageRatio
    /// under field 4. There is no list, so ClearArray has nothing to do.
    /// </summary>
    public class ElementRelationData : ProtoObject {
        private long _id;
        public long Id {
            get { return _id; }
            set {
                _id = value;
                if (!memberSets.ContainsKey(1)) memberSets[1] = 1;
                else memberSets[1]++;
            }
        }

        /// <summary>
        /// The property shares its name with its enum type. In the casts in ReadFrom and WriteTo,
        /// C# resolves the name Element to the type.
        /// </summary>
        private Element _element;
        public Element Element {
            get { return _element; }
            set {
                _element = value;
                if (!memberSets.ContainsKey(2)) memberSets[2] = 1;
                else memberSets[2]++;
            }
        }

        private Element _targetelement;
        public Element TargetElement {
            get { return _targetelement; }
            set {
                _targetelement = value;
                if (!memberSets.ContainsKey(3)) memberSets[3] = 1;
                else memberSets[3]++;
            }
        }
        /// <summary>
        /// Stored and serialized as a plain int; nothing here scales or bounds it.
        /// </summary>
        private int _damageratio;
        public int DamageRatio {
            get { return _damageratio; }
            set {
                _damageratio = value;
                if (!memberSets.ContainsKey(4)) memberSets[4] = 1;
                else memberSets[4]++;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom((Stream)stream);
            }
        }

        public override void ReadFrom(Stream stream) {
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// The same header loop as MissionTypeData, with four cases and no nested messages.
        /// Repeated field numbers overwrite, and unknown ones are skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int key;
            while ((key = reader.ReadFieldHeader()) != 0) {
                switch (key) {
                case 1:
                    Id = reader.ReadInt64();
                    break;
                case 2:
                    // The int read is cast to Element with no range check, and the same applies to
                    // TargetElement below.
                    Element = (Element)reader.ReadInt32();
                    break;
                case 3:
                    TargetElement = (Element)reader.ReadInt32();
                    break;
                case 4:
                    DamageRatio = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }

        public override void WriteTo(Stream stream) {
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Writes only the set fields, in order 1 to 4. An object with nothing set writes zero
        /// bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if(this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Id, writer);
            }
            if(this.memberSets.ContainsKey(2)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Element, writer);
            }
            if(this.memberSets.ContainsKey(3)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)TargetElement, writer);
            }
            if(this.memberSets.ContainsKey(4)) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt32(DamageRatio, writer);
            }
        }

        /// <summary>
        /// All four entries are always present, so the output has the shape
        /// {Id:…,Element:…,TargetElement:…,DamageRatio:…}. An undefined enum number prints as
        /// digits.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id);
            sb.Append(",");
            sb.Append("Element:" + Element);
            sb.Append(",");
            sb.Append("TargetElement:" + TargetElement);
            sb.Append(",");
            sb.Append("DamageRatio:" + DamageRatio);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// No list fields exist, so the call at the start of ReadFrom does nothing.
        /// </summary>
        private void ClearArray() {
        }
    }
    /// <summary>
    /// Nine scalar fields numbered 1 to 9 without gaps: two strings (Name and Icon), three enums
    /// (Currency, Quality) and the rest ints or a long. Only the string fields can be skipped by
    /// WriteTo despite being set, which happens when they hold null.
    /// </summary>
    public class AwardsKeyTypeData : ProtoObject {
        private long _id;
        public long Id {
            get { return _id; }
            set {
                _id = value;
                if (!memberSets.ContainsKey(1)) memberSets[1] = 1;
                else memberSets[1]++;
            }
        }
        private string _name;
        public string Name {
            get { return _name; }
            set {
                _name = value;
                if (!memberSets.ContainsKey(2)) memberSets[2] = 1;
                else memberSets[2]++;
            }
        }
        private string _icon;
        public string Icon {
            get { return _icon; }
            set {
                _icon = value;
                if (!memberSets.ContainsKey(3)) memberSets[3] = 1;
                else memberSets[3]++;
            }
        }
        private int _freehours;
        public int FreeHours {
            get { return _freehours; }
            set {
                _freehours = value;
                if (!memberSets.ContainsKey(4)) memberSets[4] = 1;
                else memberSets[4]++;
            }
        }
        private int _maxfreecount;
        public int MaxFreeCount {
            get { return _maxfreecount; }
            set {
                _maxfreecount = value;
                if (!memberSets.ContainsKey(5)) memberSets[5] = 1;
                else memberSets[5]++;
            }
        }

        /// <summary>
        /// As with Element, the property name matches its enum type, and the cast at case 6 refers
        /// to the type.
        /// </summary>
        private Currency _currency;
        public Currency Currency {
            get { return _currency; }
            set {
                _currency = value;
                if (!memberSets.ContainsKey(6)) memberSets[6] = 1;
                else memberSets[6]++;
            }
        }
        private int _price;
        public int Price {
            get { return _price; }
            set {
                _price = value;
                if (!memberSets.ContainsKey(7)) memberSets[7] = 1;
                else memberSets[7]++;
            }
        }

        private Quality _quality;
        public Quality Quality {
            get { return _quality; }
            set {
                _quality = value;
                if (!memberSets.ContainsKey(8)) memberSets[8] = 1;
                else memberSets[8]++;
            }
        }
        private int _group;
        public int Group {
            get { return _group; }
            set {
                _group = value;
                if (!memberSets.ContainsKey(9)) memberSets[9] = 1;
                else memberSets[9]++;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom((Stream)stream);
            }
        }

        public override void ReadFrom(Stream stream) {
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// Field numbers 1 to 9 map straight onto the nine setters. Anything else is skipped, and
        /// repeated numbers keep the last value.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int key;
            while ((key = reader.ReadFieldHeader()) != 0) {
                switch (key) {
                case 1:
                    Id = reader.ReadInt64();
                    break;
                case 2:
                    Name = reader.ReadString();
                    break;
                case 3:
                    Icon = reader.ReadString();
                    break;
                case 4:
                    FreeHours = reader.ReadInt32();
                    break;
                case 5:
                    MaxFreeCount = reader.ReadInt32();
                    break;
                case 6:
                    Currency = (Currency)reader.ReadInt32();
                    break;
                case 7:
                    Price = reader.ReadInt32();
                    break;
                case 8:
                    Quality = (Quality)reader.ReadInt32();
                    break;
                case 9:
                    Group = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }

        public override void WriteTo(Stream stream) {
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Fields are written in number order 1 to 9. Name and Icon are skipped when null, even if
        /// they were set.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if(this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Id, writer);
            }
            if(this.memberSets.ContainsKey(2)) {
                if (Name != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(Name, writer);
                }
            }
            if(this.memberSets.ContainsKey(3)) {
                if (Icon != null) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    ProtoWriter.WriteString(Icon, writer);
                }
            }
            if(this.memberSets.ContainsKey(4)) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt32(FreeHours, writer);
            }
            if(this.memberSets.ContainsKey(5)) {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
                ProtoWriter.WriteInt32(MaxFreeCount, writer);
            }
            if(this.memberSets.ContainsKey(6)) {
                ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Currency, writer);
            }
            if(this.memberSets.ContainsKey(7)) {
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
                ProtoWriter.WriteInt32(Price, writer);
            }
            if(this.memberSets.ContainsKey(8)) {
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Quality, writer);
            }
            if(this.memberSets.ContainsKey(9)) {
                ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
                ProtoWriter.WriteInt32(Group, writer);
            }
        }

        /// <summary>
        /// Name and Icon are omitted when null. The seven value fields are always shown, even if
        /// never set, so an empty object prints {Id:0,FreeHours:0,…,Group:0} with the enums in
        /// their default text.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id);
            sb.Append(",");
            if (Name != null) {
                sb.Append("Name:" + Name);
                sb.Append(",");
            }
            if (Icon != null) {
                sb.Append("Icon:" + Icon);
                sb.Append(",");
            }
            sb.Append("FreeHours:" + FreeHours);
            sb.Append(",");
            sb.Append("MaxFreeCount:" + MaxFreeCount);
            sb.Append(",");
            sb.Append("Currency:" + Currency);
            sb.Append(",");
            sb.Append("Price:" + Price);
            sb.Append(",");
            sb.Append("Quality:" + Quality);
            sb.Append(",");
            sb.Append("Group:" + Group);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Nothing to clear; this class holds no list.
        /// </summary>
        private void ClearArray() {
        }
    }
    /// <summary>
    /// One enum field, Panel, under field 1. ClosePanelData has the identical layout, so bytes
    /// written by either class parse into the other.
    /// </summary>
    public class OpenPanelData : ProtoObject {
        private PanelCode _panel;
        public PanelCode Panel {
            get { return _panel; }
            set {
                _panel = value;
                if (!memberSets.ContainsKey(1)) memberSets[1] = 1;
                else memberSets[1]++;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom((Stream)stream);
            }
        }

        public override void ReadFrom(Stream stream) {
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// If the input carries field 1 several times, Panel ends with the last value read.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int key;
            while ((key = reader.ReadFieldHeader()) != 0) {
                switch (key) {
                case 1:
                    Panel = (PanelCode)reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }

        public override void WriteTo(Stream stream) {
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// If Panel was never set, nothing is written, and ReadFrom on that empty output leaves
        /// Panel at its default.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if(this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Panel, writer);
            }
        }

        /// <summary>
        /// The output is always a single entry, such as {Panel:…}. The trailing-comma check always
        /// removes the one comma added.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Panel:" + Panel);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }

        private void ClearArray() {
        }
    }
    /// <summary>
    /// The same single Panel field under number 1 as OpenPanelData, with the same read, write and
    /// print behavior.
    /// </summary>
    public class ClosePanelData : ProtoObject {
        private PanelCode _panel;
        public PanelCode Panel {
            get { return _panel; }
            set {
                _panel = value;
                if (!memberSets.ContainsKey(1)) memberSets[1] = 1;
                else memberSets[1]++;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom((Stream)stream);
            }
        }

        public override void ReadFrom(Stream stream) {
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// The loop assigns Panel for each field-1 entry and skips every other field number.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int key;
            while ((key = reader.ReadFieldHeader()) != 0) {
                switch (key) {
                case 1:
                    Panel = (PanelCode)reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
                }
            }
        }

        public override void WriteTo(Stream stream) {
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        /// <summary>
        /// Panel is written only when it has been set, so a fresh instance serializes to zero
        /// bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if(this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Panel, writer);
            }
        }

        /// <summary>
        /// The result has the form {Panel:…}, with the enum's name, or its number when undefined.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Panel:" + Panel);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Empty because there is no list field; ReadFrom still calls it first.
        /// </summary>
        private void ClearArray() {
        }
    }
}
