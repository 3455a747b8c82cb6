/*
 * Four message types mirror protobuf messages about scenes: a delete request, an editor request
 * carrying blocks, an entrance transform and components, an editor request carrying scene
 * settings, and scene structure data. Each type records which fields have been assigned in the
 * inherited memberSets dictionary, keyed by protobuf field number. Its WriteTo emits a scalar or
 * single nested field only when that key is present, and emits a list whenever it is non-empty.
 * Reading runs from a byte slice to a MemoryStream, then a ProtoReader, then a field loop, and
 * every decoded value passes through its property setter, so a read object writes back the same
 * fields it received. Nested values use their own ReadFrom and WriteTo, wrapped in protobuf-net
 * sub-item calls.
 */
namespace Proto.GameModel
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Carries one field, the scene Id under protobuf field 1; an instance whose Id was never
    /// assigned writes zero bytes.
    /// </summary>
    public class DeleteSceneRequest : ProtoObject
    {
        private long _id;

        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                // Marks field 1 as assigned by bumping its count in memberSets: the first set
                // stores 1, a second set stores 2. WriteTo only tests that the key exists, so the
                // count does not change the output, and assigning 0 still causes the field to be
                // written.
                int num = 1;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        /// <summary>
        /// Wraps only the count bytes starting at index in a MemoryStream, so bytes outside that
        /// slice are never read; the stream is disposed once decoding returns.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(Stream stream)
        {
            // The two null arguments leave the reader without a type model or serialization
            // context, which works here because every field is decoded by hand in the loop below.
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // The method body is empty in this type because it has no list fields to reset.
            this.ClearArray();
            int num;
            // ReadFieldHeader returns 0 at the end of the stream, which ends the loop. Unknown
            // field numbers are skipped by the switch default.
            while ((num = reader.ReadFieldHeader()) != 0)
            {
                switch (num)
                {
                    case 1:
                        // Going through the setter instead of writing _id marks field 1 as
                        // assigned, so a decoded request re-encodes with its Id.
                        this.Id = reader.ReadInt64();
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
            this.WriteTo(writer);
            // Close flushes what the writer buffered into the stream; without it the message can
            // be left partly written.
            writer.Close();
        }

        public void WriteTo(ProtoWriter writer)
        {
            // Example: an instance with Id set to 0 still writes the header and a zero varint,
            // while a fresh instance with no assignment writes nothing.
            if (this.memberSets.ContainsKey(1))
            {
                // Variant is protobuf's varint wire type; the header for field 1 with that wire
                // type is (1 << 3) | 0 = 8, a single byte.
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            // Id is printed whether or not it was assigned, so an unset Id shows as 0; an Id of 42
            // gives "{Id:42}" once the trailing comma is trimmed.
            builder.Append("Id:" + this.Id.ToString());
            builder.Append(",");
            // Strips the comma left after the last appended field so the text closes cleanly
            // before the brace.
            if (builder[builder.Length - 1] == ',')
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

    /// <summary>
    /// Editor request holding a scene Id (field 1), a repeated list of block positions (field 3),
    /// one entrance transform (field 5) and a repeated list of components (field 11).
    /// </summary>
    public class EditorSceneStructureRequest : ProtoObject
    {
        private long _id;
        private List<IntVector3Data> _blocks;
        private IntTransformData _entrancesettings;
        private List<SceneComponentData> _components;

        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                int num = 1;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        /// <summary>
        /// The list is created on first read of the property, so callers can Add without a null
        /// check; the private setter means the list object is only replaced from inside the class.
        /// Lists have no memberSets mark: whether they are written depends only on their count.
        /// </summary>
        public List<IntVector3Data> Blocks
        {
            get
            {
                if (this._blocks == null)
                {
                    this._blocks = new List<IntVector3Data>();
                }
                return this._blocks;
            }
            private set
            {
                this._blocks = value;
            }
        }

        public IntTransformData EntranceSettings
        {
            get
            {
                return this._entrancesettings;
            }
            set
            {
                this._entrancesettings = value;
                // Assigning null still marks field 5, but WriteTo also checks for null, so a null
                // EntranceSettings is never written.
                int num = 5;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public List<SceneComponentData> Components
        {
            get
            {
                if (this._components == null)
                {
                    this._components = new List<SceneComponentData>();
                }
                return this._components;
            }
            private set
            {
                this._components = value;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // Empties both lists first, so reading into an instance that already held items does
            // not append to them; scalar fields absent from the input keep their current values
            // and memberSets marks.
            this.ClearArray();
            int num;
            while ((num = reader.ReadFieldHeader()) != 0)
            {
                switch (num)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        continue;

                    // Each occurrence of field 3 adds one element, as protobuf encodes repeated
                    // fields: three field-3 entries give a three-element Blocks list in input
                    // order.
                    case 3:
                    {
                        IntVector3Data item = new IntVector3Data();
                        // StartSubItem confines reading to one embedded message and EndSubItem
                        // returns to the outer field loop; leaving out either call would misalign
                        // the rest of the stream.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        item.ReadFrom(reader);
                        ProtoReader.EndSubItem(token, reader);
                        this.Blocks.Add(item);
                        continue;
                    }
                    // A second field 5 in the input replaces the first, since each occurrence
                    // builds a fresh IntTransformData and assigns it.
                    case 5:
                    {
                        IntTransformData data4 = new IntTransformData();
                        SubItemToken token2 = ProtoReader.StartSubItem(reader);
                        data4.ReadFrom(reader);
                        ProtoReader.EndSubItem(token2, reader);
                        this.EntranceSettings = data4;
                        continue;
                    }
                    case 11:
                    {
                        SceneComponentData data5 = new SceneComponentData();
                        SubItemToken token3 = ProtoReader.StartSubItem(reader);
                        data5.ReadFrom(reader);
                        ProtoReader.EndSubItem(token3, reader);
                        this.Components.Add(data5);
                        continue;
                    }
                    default:
                        reader.SkipField();
                        continue;
                }
            }
        }

        public override void WriteTo(Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            // Tests the backing field rather than the property so that writing does not allocate
            // an empty list; an empty or never-touched list writes nothing.
            if ((this._blocks != null) && (this._blocks.Count > 0))
            {
                for (int i = 0; i < this.Blocks.Count; i++)
                {
                    IntVector3Data data = this.Blocks[i];
                    // StartGroup makes each element a protobuf group bounded by start and end
                    // markers instead of a length-prefixed field; the reading side must accept
                    // that same encoding.
                    ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(this.Blocks, writer);
                    data.WriteTo(writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Requires both the memberSets mark and a non-null value before the transform is
            // written.
            if (this.memberSets.ContainsKey(5) && (this.EntranceSettings != null))
            {
                ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
                SubItemToken token2 = ProtoWriter.StartSubItem(this.EntranceSettings, writer);
                this.EntranceSettings.WriteTo(writer);
                ProtoWriter.EndSubItem(token2, writer);
            }
            if ((this._components != null) && (this._components.Count > 0))
            {
                for (int j = 0; j < this.Components.Count; j++)
                {
                    SceneComponentData data2 = this.Components[j];
                    // Components go out after EntranceSettings, so fields appear in ascending
                    // order: 1, 3, 5, then 11.
                    ProtoWriter.WriteFieldHeader(11, WireType.StartGroup, writer);
                    SubItemToken token3 = ProtoWriter.StartSubItem(this.Components, writer);
                    data2.WriteTo(writer);
                    ProtoWriter.EndSubItem(token3, writer);
                }
            }
        }

        /// <summary>
        /// Lists print as their elements' ToString run together inside brackets with no separator;
        /// empty lists and a null EntranceSettings are left out. Example: Id 7 with nothing else
        /// gives "{Id:7}".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + this.Id.ToString());
            builder.Append(",");
            if ((this._blocks != null) && (this._blocks.Count > 0))
            {
                builder.Append("Blocks:[");
                for (int i = 0; i < this.Blocks.Count; i++)
                {
                    builder.Append(this.Blocks[i].ToString());
                }
                builder.Append("],");
            }
            if (this.EntranceSettings != null)
            {
                builder.Append("EntranceSettings:" + this.EntranceSettings.ToString());
                builder.Append(",");
            }
            if ((this._components != null) && (this._components.Count > 0))
            {
                builder.Append("Components:[");
                for (int j = 0; j < this.Components.Count; j++)
                {
                    builder.Append(this.Components[j].ToString());
                }
                builder.Append("],");
            }
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Clears rather than replaces the lists, so a reference a caller got from Blocks or
        /// Components is still the live list and sees it emptied.
        /// </summary>
        private void ClearArray()
        {
            if (this._blocks != null)
            {
                this._blocks.Clear();
            }
            if (this._components != null)
            {
                this._components.Clear();
            }
        }
    }

    /// <summary>
    /// Scene settings keyed by field numbers 1 to 4, 10 to 14, 20, and 32 to 33; any other field
    /// number in the input is skipped.
    /// </summary>
    public class EditorSceneSettingRequest : ProtoObject
    {
        private long _id;
        private string _name;
        private SceneEnterRule _enterrule;
        private string _password;
        /// <summary>
        /// Levels, VIP bounds and the player cap are bytes, so each holds 0 to 255.
        /// </summary>
        private byte _minlv;
        private byte _maxlv;
        private byte _minvip;
        private byte _maxvip;
        private RelationGroup _relationgroup;
        private byte _maxplayer;
        private bool _canshowsign;
        private bool _canfly;

        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                int num = 1;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                int num = 2;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public SceneEnterRule EnterRule
        {
            get
            {
                return this._enterrule;
            }
            set
            {
                this._enterrule = value;
                int num = 3;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
                int num = 4;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public byte MinLv
        {
            get
            {
                return this._minlv;
            }
            set
            {
                this._minlv = value;
                int num = 10;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public byte MaxLv
        {
            get
            {
                return this._maxlv;
            }
            set
            {
                this._maxlv = value;
                int num = 11;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public byte MinVIP
        {
            get
            {
                return this._minvip;
            }
            set
            {
                this._minvip = value;
                int num = 12;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public byte MaxVIP
        {
            get
            {
                return this._maxvip;
            }
            set
            {
                this._maxvip = value;
                int num = 13;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public RelationGroup RelationGroup
        {
            get
            {
                return this._relationgroup;
            }
            set
            {
                this._relationgroup = value;
                int num = 14;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public byte MaxPlayer
        {
            get
            {
                return this._maxplayer;
            }
            set
            {
                this._maxplayer = value;
                int num = 20;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public bool CanShowSign
        {
            get
            {
                return this._canshowsign;
            }
            set
            {
                this._canshowsign = value;
                // 0x20 is field 32; its tag, 32 << 3 = 256, no longer fits in one varint byte, so
                // the CanShowSign and CanFly headers take two bytes each.
                int num = 0x20;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public bool CanFly
        {
            get
            {
                return this._canfly;
            }
            set
            {
                this._canfly = value;
                int num = 0x21;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            int num;
            while ((num = reader.ReadFieldHeader()) != 0)
            {
                switch (num)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;

                    case 2:
                        this.Name = reader.ReadString();
                        break;

                    case 3:
                        // The enum arrives as a plain Int32 and is cast with no range check, so a
                        // number that matches no defined member is kept as is.
                        this.EnterRule = (SceneEnterRule) reader.ReadInt32();
                        break;

                    case 4:
                        this.Password = reader.ReadString();
                        break;

                    case 10:
                        this.MinLv = reader.ReadByte();
                        break;

                    case 11:
                        this.MaxLv = reader.ReadByte();
                        break;

                    case 12:
                        this.MinVIP = reader.ReadByte();
                        break;

                    case 13:
                        this.MaxVIP = reader.ReadByte();
                        break;

                    case 14:
                        // Same cast as EnterRule: RelationGroup holds whatever Int32 was read.
                        this.RelationGroup = (RelationGroup) reader.ReadInt32();
                        break;

                    case 20:
                        this.MaxPlayer = reader.ReadByte();
                        break;

                    case 0x20:
                        this.CanShowSign = reader.ReadBoolean();
                        break;

                    case 0x21:
                        this.CanFly = reader.ReadBoolean();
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
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            // Strings need both the mark and a non-null value; a Name set to null is marked but
            // not written.
            if (this.memberSets.ContainsKey(2) && (this.Name != null))
            {
                // The String wire type is length-delimited: a varint byte length followed by the
                // UTF-8 bytes.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(this.Name, writer);
            }
            if (this.memberSets.ContainsKey(3))
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int) this.EnterRule, writer);
            }
            if (this.memberSets.ContainsKey(4) && (this.Password != null))
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoWriter.WriteString(this.Password, writer);
            }
            if (this.memberSets.ContainsKey(10))
            {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
                // The byte is written as a varint, so values up to 127 take one byte and 128 to
                // 255 take two.
                ProtoWriter.WriteByte(this.MinLv, writer);
            }
            if (this.memberSets.ContainsKey(11))
            {
                ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
                ProtoWriter.WriteByte(this.MaxLv, writer);
            }
            if (this.memberSets.ContainsKey(12))
            {
                ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
                ProtoWriter.WriteByte(this.MinVIP, writer);
            }
            if (this.memberSets.ContainsKey(13))
            {
                ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
                ProtoWriter.WriteByte(this.MaxVIP, writer);
            }
            if (this.memberSets.ContainsKey(14))
            {
                ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int) this.RelationGroup, writer);
            }
            if (this.memberSets.ContainsKey(20))
            {
                ProtoWriter.WriteFieldHeader(20, WireType.Variant, writer);
                ProtoWriter.WriteByte(this.MaxPlayer, writer);
            }
            if (this.memberSets.ContainsKey(0x20))
            {
                ProtoWriter.WriteFieldHeader(0x20, WireType.Variant, writer);
                // Booleans go out as varint 0 or 1; false is still written once the field has been
                // set.
                ProtoWriter.WriteBoolean(this.CanShowSign, writer);
            }
            if (this.memberSets.ContainsKey(0x21))
            {
                ProtoWriter.WriteFieldHeader(0x21, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(this.CanFly, writer);
            }
        }

        /// <summary>
        /// Unlike WriteTo, ToString prints every non-string field whether or not it was assigned,
        /// so unset fields appear with defaults such as MinLv:0 and CanFly:False; Name and Password
        /// appear only when non-null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + this.Id.ToString());
            builder.Append(",");
            if (this.Name != null)
            {
                builder.Append("Name:" + this.Name.ToString());
                builder.Append(",");
            }
            // An enum value with no defined member prints as its number rather than a name.
            builder.Append("EnterRule:" + this.EnterRule.ToString());
            builder.Append(",");
            if (this.Password != null)
            {
                builder.Append("Password:" + this.Password.ToString());
                builder.Append(",");
            }
            builder.Append("MinLv:" + this.MinLv.ToString());
            builder.Append(",");
            builder.Append("MaxLv:" + this.MaxLv.ToString());
            builder.Append(",");
            builder.Append("MinVIP:" + this.MinVIP.ToString());
            builder.Append(",");
            builder.Append("MaxVIP:" + this.MaxVIP.ToString());
            builder.Append(",");
            builder.Append("RelationGroup:" + this.RelationGroup.ToString());
            builder.Append(",");
            builder.Append("MaxPlayer:" + this.MaxPlayer.ToString());
            builder.Append(",");
            builder.Append("CanShowSign:" + this.CanShowSign.ToString());
            builder.Append(",");
            builder.Append("CanFly:" + this.CanFly.ToString());
            builder.Append(",");
            if (builder[builder.Length - 1] == ',')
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

    /// <summary>
    /// Scene structure data with Id (1), block list (10), available block count (11) and entrance
    /// transform (12). These numbers differ from EditorSceneStructureRequest, which uses 3 and 5
    /// for blocks and entrance and 11 for a component group, so bytes of one do not decode into the
    /// matching fields of the other.
    /// </summary>
    public class SceneStructureData : ProtoObject
    {
        private long _id;
        private List<IntVector3Data> _blocks;
        private int _availableblockcount;
        private IntTransformData _entrancesettings;

        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                int num = 1;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public List<IntVector3Data> Blocks
        {
            get
            {
                if (this._blocks == null)
                {
                    this._blocks = new List<IntVector3Data>();
                }
                return this._blocks;
            }
            private set
            {
                this._blocks = value;
            }
        }

        /// <summary>
        /// AvailableBlockCount is a separate field with its own mark; nothing here ties it to
        /// Blocks.Count.
        /// </summary>
        public int AvailableBlockCount
        {
            get
            {
                return this._availableblockcount;
            }
            set
            {
                this._availableblockcount = value;
                int num = 11;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public IntTransformData EntranceSettings
        {
            get
            {
                return this._entrancesettings;
            }
            set
            {
                this._entrancesettings = value;
                int num = 12;
                this.memberSets[num] = base.memberSets.ContainsKey(num) ? (base.memberSets[num] + 1) : 1;
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }

        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // Only Blocks is reset; AvailableBlockCount, Id and EntranceSettings keep their values
            // when the input lacks them.
            this.ClearArray();
            int num;
            while ((num = reader.ReadFieldHeader()) != 0)
            {
                switch (num)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        continue;

                    case 10:
                    {
                        IntVector3Data item = new IntVector3Data();
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        item.ReadFrom(reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Each field-10 occurrence appends one block, in input order.
                        this.Blocks.Add(item);
                        continue;
                    }
                    case 11:
                        // Read as a varint Int32; a negative count would still decode, because no
                        // range check is made.
                        this.AvailableBlockCount = reader.ReadInt32();
                        continue;

                    case 12:
                    {
                        IntTransformData data3 = new IntTransformData();
                        SubItemToken token2 = ProtoReader.StartSubItem(reader);
                        data3.ReadFrom(reader);
                        ProtoReader.EndSubItem(token2, reader);
                        this.EntranceSettings = data3;
                        continue;
                    }
                    default:
                        reader.SkipField();
                        continue;
                }
            }
        }

        public override void WriteTo(Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }

        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            // Blocks are emitted before field 11 so that field numbers stay ascending: 1, 10, 11,
            // 12.
            if ((this._blocks != null) && (this._blocks.Count > 0))
            {
                for (int i = 0; i < this.Blocks.Count; i++)
                {
                    IntVector3Data data = this.Blocks[i];
                    ProtoWriter.WriteFieldHeader(10, WireType.StartGroup, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(this.Blocks, writer);
                    data.WriteTo(writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            if (this.memberSets.ContainsKey(11))
            {
                ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.AvailableBlockCount, writer);
            }
            if (this.memberSets.ContainsKey(12) && (this.EntranceSettings != null))
            {
                ProtoWriter.WriteFieldHeader(12, WireType.StartGroup, writer);
                SubItemToken token2 = ProtoWriter.StartSubItem(this.EntranceSettings, writer);
                this.EntranceSettings.WriteTo(writer);
                ProtoWriter.EndSubItem(token2, writer);
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + this.Id.ToString());
            builder.Append(",");
            if ((this._blocks != null) && (this._blocks.Count > 0))
            {
                builder.Append("Blocks:[");
                for (int i = 0; i < this.Blocks.Count; i++)
                {
                    builder.Append(this.Blocks[i].ToString());
                }
                builder.Append("],");
            }
            // The count is always printed, even when never assigned, in which case it shows 0.
            builder.Append("AvailableBlockCount:" + this.AvailableBlockCount.ToString());
            builder.Append(",");
            if (this.EntranceSettings != null)
            {
                builder.Append("EntranceSettings:" + this.EntranceSettings.ToString());
                builder.Append(",");
            }
            // Every path above ends with a comma, so this trim always removes one here.
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Clears Blocks in place for the same reason as the other types: references held by
        /// callers remain the live list.
        /// </summary>
        private void ClearArray()
        {
            if (this._blocks != null)
            {
                this._blocks.Clear();
            }
        }
    }
}
