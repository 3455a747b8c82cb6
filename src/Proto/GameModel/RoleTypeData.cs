/*
 * Holds one role's stats, asset references and skill lists, and converts them to and from protobuf
 * wire format with protobuf-net's ProtoReader and ProtoWriter. Each scalar setter records its
 * field tag in the inherited memberSets map. WriteTo emits only tags found there, so a field is
 * written once it has been assigned, even if the value is zero. The four skill lists stay out of
 * memberSets and are written whenever they are non-empty. ReadFrom(ProtoReader) empties those
 * lists, then passes every decoded scalar through the same setters, so a decoded object writes
 * back the fields it received.
 */
namespace Proto.GameModel
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using ProtoBuf;
    /// <summary>
    /// Scalars use tags 1 to 17 and 40 to 41, and the skill lists use 30 to 33. A member's setter,
    /// its case in the ReadFrom switch and its block in WriteTo must all use the same tag number,
    /// or the field is lost or misread on a round trip.
    /// </summary>
    public class RoleTypeData : ProtoObject
    {
        private long _id;
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Storing the value also marks tag 1. The first assignment stores 1 and each later
                // one adds 1, so setting Id twice leaves memberSets[1] at 2. WriteTo only checks
                // that the key exists, so the count never changes the output.
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
                return;
            }
        }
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
                // Marking tag 2 does not by itself cause output, because WriteTo also skips a null
                // Name. Assigning null therefore leaves the key in memberSets, but no tag 2 is
                // written.
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
                return;
            }
        }
        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
                return;
            }
        }
        private long _maleavatar;
        public long MaleAvatar
        {
            get
            {
                return _maleavatar;
            }
            set
            {
                // MaleAvatar is a long sent as a varint under tag 4. Once assigned it is written
                // even when it is 0, unlike the string fields, which also need a non-null value.
                _maleavatar = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
                return;
            }
        }
        private long _femaleavatar;
        public long FemaleAvatar
        {
            get
            {
                return _femaleavatar;
            }
            set
            {
                _femaleavatar = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
                return;
            }
        }
        private string _iconbundle;
        public string IconBundle
        {
            get
            {
                return _iconbundle;
            }
            set
            {
                _iconbundle = value;
                if (!memberSets.ContainsKey(6))
                {
                    memberSets[6] = 1;
                }
                else
                {
                    memberSets[6]++;
                }
                return;
            }
        }
        private string _maleicon;
        public string MaleIcon
        {
            get
            {
                return _maleicon;
            }
            set
            {
                _maleicon = value;
                if (!memberSets.ContainsKey(7))
                {
                    memberSets[7] = 1;
                }
                else
                {
                    memberSets[7]++;
                }
                return;
            }
        }
        private string _femaleicon;
        public string FemaleIcon
        {
            get
            {
                return _femaleicon;
            }
            set
            {
                _femaleicon = value;
                if (!memberSets.ContainsKey(8))
                {
                    memberSets[8] = 1;
                }
                else
                {
                    memberSets[8]++;
                }
                return;
            }
        }
        private RoleGroup _group;
        public RoleGroup Group
        {
            get
            {
                return _group;
            }
            set
            {
                // Group is an enum marked under tag 9. On the wire it travels as its int value,
                // cast back in ReadFrom and cast to int in WriteTo.
                _group = value;
                if (!memberSets.ContainsKey(9))
                {
                    memberSets[9] = 1;
                }
                else
                {
                    memberSets[9]++;
                }
                return;
            }
        }
        private Element _element;
        public Element Element
        {
            get
            {
                return _element;
            }
            set
            {
                _element = value;
                if (!memberSets.ContainsKey(10))
                {
                    memberSets[10] = 1;
                }
                else
                {
                    memberSets[10]++;
                }
                return;
            }
        }
        private double _movespeed;
        public double MoveSpeed
        {
            get
            {
                return _movespeed;
            }
            set
            {
                // Doubles such as this one are marked like the other scalars but are encoded with
                // the Fixed64 wire type in WriteTo, not as varints.
                _movespeed = value;
                if (!memberSets.ContainsKey(11))
                {
                    memberSets[11] = 1;
                }
                else
                {
                    memberSets[11]++;
                }
                return;
            }
        }
        private double _baseattack;
        public double BaseAttack
        {
            get
            {
                return _baseattack;
            }
            set
            {
                _baseattack = value;
                if (!memberSets.ContainsKey(12))
                {
                    memberSets[12] = 1;
                }
                else
                {
                    memberSets[12]++;
                }
                return;
            }
        }
        private double _basedefense;
        public double BaseDefense
        {
            get
            {
                return _basedefense;
            }
            set
            {
                _basedefense = value;
                if (!memberSets.ContainsKey(13))
                {
                    memberSets[13] = 1;
                }
                else
                {
                    memberSets[13]++;
                }
                return;
            }
        }
        private double _basehp;
        public double BaseHP
        {
            get
            {
                return _basehp;
            }
            set
            {
                _basehp = value;
                if (!memberSets.ContainsKey(14))
                {
                    memberSets[14] = 1;
                }
                else
                {
                    memberSets[14]++;
                }
                return;
            }
        }
        private double _attackincrement;
        public double AttackIncrement
        {
            get
            {
                return _attackincrement;
            }
            set
            {
                _attackincrement = value;
                if (!memberSets.ContainsKey(15))
                {
                    memberSets[15] = 1;
                }
                else
                {
                    memberSets[15]++;
                }
                return;
            }
        }
        private double _defenseincrement;
        public double DefenseIncrement
        {
            get
            {
                return _defenseincrement;
            }
            set
            {
                _defenseincrement = value;
                if (!memberSets.ContainsKey(16))
                {
                    memberSets[16] = 1;
                }
                else
                {
                    memberSets[16]++;
                }
                return;
            }
        }
        private double _hpincrement;
        public double HPIncrement
        {
            get
            {
                return _hpincrement;
            }
            set
            {
                _hpincrement = value;
                if (!memberSets.ContainsKey(17))
                {
                    memberSets[17] = 1;
                }
                else
                {
                    memberSets[17]++;
                }
                return;
            }
        }
        /// <summary>
        /// The backing field stays null until the getter is first read. WriteTo, ToString and
        /// ClearArray test the field directly, so inspecting an unused list never allocates one.
        /// </summary>
        private List<long> _commonskills;
        public List<long> CommonSkills
        {
            // The getter creates the list lazily, so callers can Add to it without a null check.
            // Because the setter is private, code outside the class can change the list's contents
            // but cannot swap in another list.
            get
            {
                if (_commonskills == null)
                {
                    _commonskills = new List<long>();
                }
                return _commonskills;
            }
            private set
            {
                _commonskills = value;
                return;
            }
        }
        private List<long> _firstskills;
        public List<long> FirstSkills
        {
            get
            {
                if (_firstskills == null)
                {
                    _firstskills = new List<long>();
                }
                return _firstskills;
            }
            private set
            {
                _firstskills = value;
                return;
            }
        }
        private List<long> _secondskills;
        public List<long> SecondSkills
        {
            get
            {
                if (_secondskills == null)
                {
                    _secondskills = new List<long>();
                }
                return _secondskills;
            }
            private set
            {
                _secondskills = value;
                return;
            }
        }
        private List<long> _thirdskills;
        public List<long> ThirdSkills
        {
            get
            {
                if (_thirdskills == null)
                {
                    _thirdskills = new List<long>();
                }
                return _thirdskills;
            }
            private set
            {
                _thirdskills = value;
                return;
            }
        }
        private double _maxpursuedistance;
        public double MaxPursueDistance
        {
            get
            {
                return _maxpursuedistance;
            }
            set
            {
                // The tag jumps to 40 after the skill lists' 30 to 33. The same number must appear
                // in the ReadFrom switch and in WriteTo.
                _maxpursuedistance = value;
                if (!memberSets.ContainsKey(40))
                {
                    memberSets[40] = 1;
                }
                else
                {
                    memberSets[40]++;
                }
                return;
            }
        }
        private int _reviveseconds;
        public int ReviveSeconds
        {
            get
            {
                return _reviveseconds;
            }
            set
            {
                // ReviveSeconds is an int sent as a varint under tag 41. It is read back with
                // ReadInt32.
                _reviveseconds = value;
                if (!memberSets.ContainsKey(41))
                {
                    memberSets[41] = 1;
                }
                else
                {
                    memberSets[41]++;
                }
                return;
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // The MemoryStream covers only the slice starting at index with length count, so
            // decoding stops at the slice end rather than the array end. For example, index 4 and
            // count 10 reads bytes 4 through 13. The using block disposes the stream afterwards.
            using (var stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
            return;
        }
        
        public override void ReadFrom(Stream stream)
        {
            // No type model or context is passed in, because every field is decoded by hand in
            // ReadFrom(ProtoReader). The reader is disposed only after the whole message has been
            // read.
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
            return;
        }
        /// <summary>
        /// Decodes fields until ReadFieldHeader returns 0 at the end of the input. Scalars are
        /// assigned through their setters, so each one read is marked in memberSets. Scalars absent
        /// from the input keep their previous values and marks. Unknown tags are skipped, so input
        /// carrying tags this class lacks still decodes.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // Only the four lists are reset first, because list tags append one element per
            // occurrence. Without this step, reading a message holding skills 7 and 8 twice into
            // one object would leave 7, 8, 7, 8.
            this.ClearArray();
            var tag = 0;
            for (;;)
            {
                tag = reader.ReadFieldHeader();
                if (tag == 0) break;
                switch (tag)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Name = reader.ReadString();
                        break;
                    case 3:
                        this.Description = reader.ReadString();
                        break;
                    case 4:
                        this.MaleAvatar = reader.ReadInt64();
                        break;
                    case 5:
                        this.FemaleAvatar = reader.ReadInt64();
                        break;
                    case 6:
                        this.IconBundle = reader.ReadString();
                        break;
                    case 7:
                        this.MaleIcon = reader.ReadString();
                        break;
                    case 8:
                        this.FemaleIcon = reader.ReadString();
                        break;
                    case 9:
                        // Enum values arrive as int32 varints and are cast directly. C# accepts a
                        // number that matches no named member, and that number is then stored and
                        // written back unchanged.
                        this.Group = (RoleGroup) reader.ReadInt32();
                        break;
                    case 10:
                        this.Element = (Element) reader.ReadInt32();
                        break;
                    case 11:
                        this.MoveSpeed = reader.ReadDouble();
                        break;
                    case 12:
                        this.BaseAttack = reader.ReadDouble();
                        break;
                    case 13:
                        this.BaseDefense = reader.ReadDouble();
                        break;
                    case 14:
                        this.BaseHP = reader.ReadDouble();
                        break;
                    case 15:
                        this.AttackIncrement = reader.ReadDouble();
                        break;
                    case 16:
                        this.DefenseIncrement = reader.ReadDouble();
                        break;
                    case 17:
                        this.HPIncrement = reader.ReadDouble();
                        break;
                    // Each occurrence of tag 30 carries one long and appends it, so the order in
                    // the input becomes the order in the list.
                    case 30:
                        var val30 = reader.ReadInt64();
                        this.CommonSkills.Add(val30);
                        break;
                    case 31:
                        var val31 = reader.ReadInt64();
                        this.FirstSkills.Add(val31);
                        break;
                    case 32:
                        var val32 = reader.ReadInt64();
                        this.SecondSkills.Add(val32);
                        break;
                    case 33:
                        var val33 = reader.ReadInt64();
                        this.ThirdSkills.Add(val33);
                        break;
                    case 40:
                        this.MaxPursueDistance = reader.ReadDouble();
                        break;
                    case 41:
                        this.ReviveSeconds = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
            return;
        }
        public override void WriteTo(Stream stream)
        {
            // Closing the writer flushes its buffered bytes into the stream, so the stream
            // contents are complete only after this call.
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
            return;
        }
        
        /// <summary>
        /// Writes fields in ascending tag order, each only if its tag is in memberSets. An object
        /// with no assigned fields writes nothing. For example, after setting only Id = 5 and
        /// BaseHP = 0, the output holds tags 1 and 14 and nothing else.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1) == true)
            {
                // An Id that was assigned is sent even when it is 0. An Id never assigned is left
                // out and reads back as 0.
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (this.memberSets.ContainsKey(2) == true)
            {
                // String fields need both the mark and a non-null value, because the wire format
                // has no null string. A null Name is simply omitted.
                if (this.Name != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name, writer);
                }
            }
            if (this.memberSets.ContainsKey(3) == true)
            {
                if (this.Description != null)
                {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    ProtoWriter.WriteString(this.Description, writer);
                }
            }
            if (this.memberSets.ContainsKey(4) == true)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.MaleAvatar, writer);
            }
            if (this.memberSets.ContainsKey(5) == true)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.FemaleAvatar, writer);
            }
            if (this.memberSets.ContainsKey(6) == true)
            {
                if (this.IconBundle != null)
                {
                    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                    ProtoWriter.WriteString(this.IconBundle, writer);
                }
            }
            if (this.memberSets.ContainsKey(7) == true)
            {
                if (this.MaleIcon != null)
                {
                    ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                    ProtoWriter.WriteString(this.MaleIcon, writer);
                }
            }
            if (this.memberSets.ContainsKey(8) == true)
            {
                if (this.FemaleIcon != null)
                {
                    ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                    ProtoWriter.WriteString(this.FemaleIcon, writer);
                }
            }
            if (this.memberSets.ContainsKey(9) == true)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
                // Enums are written as their int value with the Variant wire type, matching the
                // ReadInt32 cast in ReadFrom.
                ProtoWriter.WriteInt32((int)this.Group, writer);
            }
            if (this.memberSets.ContainsKey(10) == true)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)this.Element, writer);
            }
            if (this.memberSets.ContainsKey(11) == true)
            {
                // Doubles use the Fixed64 wire type, which takes eight bytes after the header,
                // matching ReadDouble in ReadFrom.
                ProtoWriter.WriteFieldHeader(11, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.MoveSpeed, writer);
            }
            if (this.memberSets.ContainsKey(12) == true)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.BaseAttack, writer);
            }
            if (this.memberSets.ContainsKey(13) == true)
            {
                ProtoWriter.WriteFieldHeader(13, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.BaseDefense, writer);
            }
            if (this.memberSets.ContainsKey(14) == true)
            {
                ProtoWriter.WriteFieldHeader(14, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.BaseHP, writer);
            }
            if (this.memberSets.ContainsKey(15) == true)
            {
                ProtoWriter.WriteFieldHeader(15, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.AttackIncrement, writer);
            }
            if (this.memberSets.ContainsKey(16) == true)
            {
                ProtoWriter.WriteFieldHeader(16, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.DefenseIncrement, writer);
            }
            if (this.memberSets.ContainsKey(17) == true)
            {
                ProtoWriter.WriteFieldHeader(17, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.HPIncrement, writer);
            }
            // Lists are not tracked in memberSets, so a list is written whenever it holds at least
            // one element. An empty or never-created list writes nothing. Testing the backing
            // field avoids the getter's allocation.
            if (this._commonskills != null && this._commonskills.Count > 0)
            {
                for (var i = 0; i < this.CommonSkills.Count; i++)
                {
                    var val30 = this.CommonSkills[i];
                    // Each element gets its own header (unpacked encoding), so a list of three
                    // skills writes tag 30 three times. ReadFrom appends one element per header in
                    // the same order.
                    ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
                    ProtoWriter.WriteInt64(val30, writer);
                }
            }
            if (this._firstskills != null && this._firstskills.Count > 0)
            {
                for (var i = 0; i < this.FirstSkills.Count; i++)
                {
                    var val31 = this.FirstSkills[i];
                    ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
                    ProtoWriter.WriteInt64(val31, writer);
                }
            }
            if (this._secondskills != null && this._secondskills.Count > 0)
            {
                for (var i = 0; i < this.SecondSkills.Count; i++)
                {
                    var val32 = this.SecondSkills[i];
                    ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
                    ProtoWriter.WriteInt64(val32, writer);
                }
            }
            if (this._thirdskills != null && this._thirdskills.Count > 0)
            {
                for (var i = 0; i < this.ThirdSkills.Count; i++)
                {
                    var val33 = this.ThirdSkills[i];
                    ProtoWriter.WriteFieldHeader(33, WireType.Variant, writer);
                    ProtoWriter.WriteInt64(val33, writer);
                }
            }
            // Tags 40 and 41 come after the lists, which keeps the output in ascending tag order.
            if (this.memberSets.ContainsKey(40) == true)
            {
                ProtoWriter.WriteFieldHeader(40, WireType.Fixed64, writer);
                ProtoWriter.WriteDouble(this.MaxPursueDistance, writer);
            }
            if (this.memberSets.ContainsKey(41) == true)
            {
                ProtoWriter.WriteFieldHeader(41, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.ReviveSeconds, writer);
            }
            return;
        }
        /// <summary>
        /// Prints the current values as {Name:value,...} without consulting memberSets. Numbers and
        /// enums always appear, including defaults such as MoveSpeed:0, while null strings and
        /// empty lists are omitted.
        /// </summary>
        public override string ToString()
        {
            var ret = new StringBuilder();
            ret.Append("{");
            ret.Append("Id:" + this.Id);
            ret.Append(",");
            if (this.Name != null)
            {
                ret.Append("Name:" + this.Name);
                ret.Append(",");
            }
            if (this.Description != null)
            {
                ret.Append("Description:" + this.Description);
                ret.Append(",");
            }
            ret.Append("MaleAvatar:" + this.MaleAvatar);
            ret.Append(",");
            ret.Append("FemaleAvatar:" + this.FemaleAvatar);
            ret.Append(",");
            if (this.IconBundle != null)
            {
                ret.Append("IconBundle:" + this.IconBundle);
                ret.Append(",");
            }
            if (this.MaleIcon != null)
            {
                ret.Append("MaleIcon:" + this.MaleIcon);
                ret.Append(",");
            }
            if (this.FemaleIcon != null)
            {
                ret.Append("FemaleIcon:" + this.FemaleIcon);
                ret.Append(",");
            }
            // Group and Element print through the enum's ToString, which gives the member name, or
            // the plain number when no member matches.
            ret.Append("Group:" + this.Group);
            ret.Append(",");
            ret.Append("Element:" + this.Element);
            ret.Append(",");
            ret.Append("MoveSpeed:" + this.MoveSpeed);
            ret.Append(",");
            ret.Append("BaseAttack:" + this.BaseAttack);
            ret.Append(",");
            ret.Append("BaseDefense:" + this.BaseDefense);
            ret.Append(",");
            ret.Append("BaseHP:" + this.BaseHP);
            ret.Append(",");
            ret.Append("AttackIncrement:" + this.AttackIncrement);
            ret.Append(",");
            ret.Append("DefenseIncrement:" + this.DefenseIncrement);
            ret.Append(",");
            ret.Append("HPIncrement:" + this.HPIncrement);
            ret.Append(",");
            if (this._commonskills != null && this._commonskills.Count > 0)
            {
                ret.Append("CommonSkills:[");
                // Elements are appended with no separator, so skills 101 and 102 print as
                // CommonSkills:[101102].
                for (var i = 0; i < this.CommonSkills.Count; i++)
                {
                    ret.Append(this.CommonSkills[i]);
                }
                ret.Append("],");
            }
            if (this._firstskills != null && this._firstskills.Count > 0)
            {
                ret.Append("FirstSkills:[");
                for (var i = 0; i < this.FirstSkills.Count; i++)
                {
                    ret.Append(this.FirstSkills[i]);
                }
                ret.Append("],");
            }
            if (this._secondskills != null && this._secondskills.Count > 0)
            {
                ret.Append("SecondSkills:[");
                for (var i = 0; i < this.SecondSkills.Count; i++)
                {
                    ret.Append(this.SecondSkills[i]);
                }
                ret.Append("],");
            }
            if (this._thirdskills != null && this._thirdskills.Count > 0)
            {
                ret.Append("ThirdSkills:[");
                for (var i = 0; i < this.ThirdSkills.Count; i++)
                {
                    ret.Append(this.ThirdSkills[i]);
                }
                ret.Append("],");
            }
            ret.Append("MaxPursueDistance:" + this.MaxPursueDistance);
            ret.Append(",");
            ret.Append("ReviveSeconds:" + this.ReviveSeconds);
            ret.Append(",");
            // Every appended item ends with a comma. This step drops the final one so the text
            // closes as ReviveSeconds:0} rather than ReviveSeconds:0,}.
            if (ret[ret.Length - 1] == ',')
            {
                ret.Remove(ret.Length - 1, 1);
            };
            ret.Append("}");
            return ret.ToString();
        }
        /// <summary>
        /// Empties any list already created without replacing it, and lists never created stay
        /// null. A caller still holding a list reference from a getter sees that same list emptied.
        /// </summary>
        private void ClearArray()
        {
            if (this._commonskills != null)
            {
                this._commonskills.Clear();
            }
            if (this._firstskills != null)
            {
                this._firstskills.Clear();
            }
            if (this._secondskills != null)
            {
                this._secondskills.Clear();
            }
            if (this._thirdskills != null)
            {
                this._thirdskills.Clear();
            }
            return;
        }
    }
}
