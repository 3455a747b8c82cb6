/*
 * Holds one equipment type record and converts it to and from protobuf with protobuf-net's
 * ProtoReader and ProtoWriter. Scalar attributes use fields 1 to 15, 20 to 23 and 25, and repeated
 * values use fields 16, 24 and 30 to 32. Scalar setters record their field number in the inherited
 * memberSets map, and WriteTo emits a scalar only when that entry exists, while each lazily
 * created list is emitted whenever it is non-empty. ReadFrom first empties the lists and then
 * assigns every field through its property, so whatever was read is marked for writing. Fields 16
 * and 24 carry nested Color3Data and EquipReplaceData messages, and the Animations string can be
 * parsed as JSON to look up animation names by key.
 */
using System;

namespace Proto.GameModel
{
    public class EquipTypeData : ProtoObject
    {
        private long _id;
        private string _name;
        private string _description;
        private EquipPart _part;
        private string _iconbundle;
        private string _icon;
        private string _prefabbundle;
        private string _prefab;
        private string _texturebundle;
        private string _texture;
        private string _parentbone;
        private string _defaultanimation;
        private string _animations;
        private float _addheight;
        private int _changeablecolorcount;
        /// <summary>
        /// The list fields stay null until their getter first runs; WriteTo, ToString and
        /// ClearArray read these backing fields directly, so they never allocate an empty list.
        /// </summary>
        private System.Collections.Generic.List<Color3Data> _defaultcolors;
        private Gender _gender;
        private OwnerGroup _ownergroup;
        private Quality _quality;
        private TradeType _tradetype;
        private System.Collections.Generic.List<EquipReplaceData> _replaceparts;
        private int _partgroup;
        private System.Collections.Generic.List<EquipStyle> _styles;
        private System.Collections.Generic.List<ColorGroup> _colorgroups;
        private System.Collections.Generic.List<MaterialGroup> _materialgroups;
        /// <summary>
        /// Parsed form of Animations, filled on the first AnimationCache read that finds Animations
        /// non-null, and kept afterwards.
        /// </summary>
        private System.Json.JsonObject animationCache;

        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Every assignment bumps a counter keyed by the protobuf field number; setting Id
                // twice leaves memberSets[1] at 2, but serialization only asks whether the key
                // exists.
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
            }
        }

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
            }
        }

        public EquipPart Part
        {
            get
            {
                return _part;
            }
            set
            {
                _part = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
            }
        }

        public string IconBundle
        {
            get
            {
                return _iconbundle;
            }
            set
            {
                _iconbundle = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
            }
        }

        public string Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                if (!memberSets.ContainsKey(6))
                {
                    memberSets[6] = 1;
                }
                else
                {
                    memberSets[6]++;
                }
            }
        }

        public string PrefabBundle
        {
            get
            {
                return _prefabbundle;
            }
            set
            {
                _prefabbundle = value;
                if (!memberSets.ContainsKey(7))
                {
                    memberSets[7] = 1;
                }
                else
                {
                    memberSets[7]++;
                }
            }
        }

        public string Prefab
        {
            get
            {
                return _prefab;
            }
            set
            {
                _prefab = value;
                if (!memberSets.ContainsKey(8))
                {
                    memberSets[8] = 1;
                }
                else
                {
                    memberSets[8]++;
                }
            }
        }

        public string TextureBundle
        {
            get
            {
                return _texturebundle;
            }
            set
            {
                _texturebundle = value;
                if (!memberSets.ContainsKey(9))
                {
                    memberSets[9] = 1;
                }
                else
                {
                    memberSets[9]++;
                }
            }
        }

        public string Texture
        {
            get
            {
                return _texture;
            }
            set
            {
                _texture = value;
                if (!memberSets.ContainsKey(10))
                {
                    memberSets[10] = 1;
                }
                else
                {
                    memberSets[10]++;
                }
            }
        }

        public string ParentBone
        {
            get
            {
                return _parentbone;
            }
            set
            {
                _parentbone = value;
                if (!memberSets.ContainsKey(11))
                {
                    memberSets[11] = 1;
                }
                else
                {
                    memberSets[11]++;
                }
            }
        }

        public string DefaultAnimation
        {
            get
            {
                return _defaultanimation;
            }
            set
            {
                _defaultanimation = value;
                if (!memberSets.ContainsKey(12))
                {
                    memberSets[12] = 1;
                }
                else
                {
                    memberSets[12]++;
                }
            }
        }

        public string Animations
        {
            get
            {
                return _animations;
            }
            set
            {
                _animations = value;
                if (!memberSets.ContainsKey(13))
                {
                    memberSets[13] = 1;
                }
                else
                {
                    memberSets[13]++;
                }
            }
        }

        public float AddHeight
        {
            get
            {
                return _addheight;
            }
            set
            {
                _addheight = value;
                if (!memberSets.ContainsKey(14))
                {
                    memberSets[14] = 1;
                }
                else
                {
                    memberSets[14]++;
                }
            }
        }

        public int ChangeableColorCount
        {
            get
            {
                return _changeablecolorcount;
            }
            set
            {
                _changeablecolorcount = value;
                if (!memberSets.ContainsKey(15))
                {
                    memberSets[15] = 1;
                }
                else
                {
                    memberSets[15]++;
                }
            }
        }

        public System.Collections.Generic.List<Color3Data> DefaultColors
        {
            get
            {
                // Creating the list on first read lets ReadFrom and callers Add without a null
                // check; list properties have no memberSets entry, and their setter is private, so
                // callers change only the contents.
                if (_defaultcolors == null)
                {
                    _defaultcolors = new System.Collections.Generic.List<Color3Data>();
                }
                return _defaultcolors;
            }
            private set
            {
                _defaultcolors = value;
            }
        }

        public Gender Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                _gender = value;
                // Field numbers jump from 16 to 20 here; 17 to 19 have no property and go through
                // SkipField when read.
                if (!memberSets.ContainsKey(20))
                {
                    memberSets[20] = 1;
                }
                else
                {
                    memberSets[20]++;
                }
            }
        }

        public OwnerGroup OwnerGroup
        {
            get
            {
                return _ownergroup;
            }
            set
            {
                _ownergroup = value;
                if (!memberSets.ContainsKey(21))
                {
                    memberSets[21] = 1;
                }
                else
                {
                    memberSets[21]++;
                }
            }
        }

        public Quality Quality
        {
            get
            {
                return _quality;
            }
            set
            {
                _quality = value;
                if (!memberSets.ContainsKey(22))
                {
                    memberSets[22] = 1;
                }
                else
                {
                    memberSets[22]++;
                }
            }
        }

        public TradeType TradeType
        {
            get
            {
                return _tradetype;
            }
            set
            {
                _tradetype = value;
                if (!memberSets.ContainsKey(23))
                {
                    memberSets[23] = 1;
                }
                else
                {
                    memberSets[23]++;
                }
            }
        }

        public System.Collections.Generic.List<EquipReplaceData> ReplaceParts
        {
            get
            {
                if (_replaceparts == null)
                {
                    _replaceparts = new System.Collections.Generic.List<EquipReplaceData>();
                }
                return _replaceparts;
            }
            private set
            {
                _replaceparts = value;
            }
        }

        public int PartGroup
        {
            get
            {
                return _partgroup;
            }
            set
            {
                _partgroup = value;
                if (!memberSets.ContainsKey(25))
                {
                    memberSets[25] = 1;
                }
                else
                {
                    memberSets[25]++;
                }
            }
        }

        public System.Collections.Generic.List<EquipStyle> Styles
        {
            get
            {
                if (_styles == null)
                {
                    _styles = new System.Collections.Generic.List<EquipStyle>();
                }
                return _styles;
            }
            private set
            {
                _styles = value;
            }
        }

        public System.Collections.Generic.List<ColorGroup> ColorGroups
        {
            get
            {
                if (_colorgroups == null)
                {
                    _colorgroups = new System.Collections.Generic.List<ColorGroup>();
                }
                return _colorgroups;
            }
            private set
            {
                _colorgroups = value;
            }
        }

        public System.Collections.Generic.List<MaterialGroup> MaterialGroups
        {
            get
            {
                if (_materialgroups == null)
                {
                    _materialgroups = new System.Collections.Generic.List<MaterialGroup>();
                }
                return _materialgroups;
            }
            private set
            {
                _materialgroups = value;
            }
        }

        public System.Json.JsonObject AnimationCache
        {
            get
            {
                // The parse runs on the first read after Animations becomes non-null, and later
                // reads return the same object, so it reflects Animations as it was at that first
                // read.
                if (animationCache == null && Animations != null)
                {
                    // Animations must hold a JSON object; if the parsed value is an array or a
                    // primitive, the explicit cast throws InvalidCastException.
                    animationCache = (System.Json.JsonObject)System.Json.JsonValue.Parse(Animations);
                }
                return animationCache;
            }
        }

        /// <summary>
        /// Looks the key up in the parsed Animations object and returns its string; with Animations
        /// {"run":"Run01"}, GetAnimation("run") gives "Run01", while GetAnimation("idle") or a null
        /// Animations gives DefaultAnimation.
        /// </summary>
        public string GetAnimation(string key)
        {
            System.Json.JsonObject cache = AnimationCache;
            if (cache != null && cache.ContainsKey(key))
            {
                // The entry must be a JSON primitive whose Value is a string; any other JSON value
                // makes one of these casts throw.
                return (string)((System.Json.JsonPrimitive)cache[key]).Value;
            }
            return DefaultAnimation;
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // The MemoryStream covers only count bytes starting at index, so bytes outside that
            // slice are never read.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            // The reader is disposed only once the whole message, nested items included, has been
            // consumed.
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // Emptying the lists first keeps a second ReadFrom from appending to the entries of
            // the first, whereas scalar properties absent from the new input keep their old
            // values.
            ClearArray();
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the input, or of the enclosing sub-item when
            // nested, and that ends the loop.
            while ((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        // Assigning through the property marks field 1 in memberSets, so a value
                        // read here is written again by WriteTo.
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        Name = reader.ReadString();
                        break;
                    case 3:
                        Description = reader.ReadString();
                        break;
                    case 4:
                        Part = (EquipPart)reader.ReadInt32();
                        break;
                    case 5:
                        IconBundle = reader.ReadString();
                        break;
                    case 6:
                        Icon = reader.ReadString();
                        break;
                    case 7:
                        PrefabBundle = reader.ReadString();
                        break;
                    case 8:
                        Prefab = reader.ReadString();
                        break;
                    case 9:
                        TextureBundle = reader.ReadString();
                        break;
                    case 10:
                        Texture = reader.ReadString();
                        break;
                    case 11:
                        ParentBone = reader.ReadString();
                        break;
                    case 12:
                        DefaultAnimation = reader.ReadString();
                        break;
                    case 13:
                        Animations = reader.ReadString();
                        break;
                    case 14:
                        // ReadSingle pairs with the Fixed32 wire type that WriteTo uses for field
                        // 14.
                        AddHeight = reader.ReadSingle();
                        break;
                    case 15:
                        ChangeableColorCount = reader.ReadInt32();
                        break;
                    case 16:
                        {
                            Color3Data color = new Color3Data();
                            // StartSubItem bounds the reader to this nested message, so the loop
                            // in Color3Data's ReadFrom stops at its end, and EndSubItem hands
                            // control back to the outer message.
                            ProtoBuf.SubItemToken colorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                            color.ReadFrom(reader);
                            ProtoBuf.ProtoReader.EndSubItem(colorToken, reader);
                            // Each occurrence of field 16 appends one color, so the list keeps the
                            // order in which the entries appear in the input.
                            DefaultColors.Add(color);
                        }
                        break;
                    case 20:
                        // C# allows any int to be cast to an enum, so a number with no named
                        // member is stored unchanged.
                        this.Gender = (Gender)reader.ReadInt32();
                        break;
                    case 21:
                        this.OwnerGroup = (OwnerGroup)reader.ReadInt32();
                        break;
                    case 22:
                        this.Quality = (Quality)reader.ReadInt32();
                        break;
                    case 23:
                        this.TradeType = (TradeType)reader.ReadInt32();
                        break;
                    case 24:
                        {
                            EquipReplaceData replacePart = new EquipReplaceData();
                            ProtoBuf.SubItemToken replaceToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                            // EquipReplaceData's reader overload parses fields 1 to 3 of the
                            // nested message inside the bounds set by StartSubItem.
                            replacePart.ReadFrom(reader);
                            ProtoBuf.ProtoReader.EndSubItem(replaceToken, reader);
                            ReplaceParts.Add(replacePart);
                        }
                        break;
                    case 25:
                        PartGroup = reader.ReadInt32();
                        break;
                    case 30:
                        // Fields 30 to 32 carry one varint per header, so each occurrence appends
                        // a single element; three field-30 entries give Styles three items.
                        Styles.Add((EquipStyle)reader.ReadInt32());
                        break;
                    case 31:
                        ColorGroups.Add((ColorGroup)reader.ReadInt32());
                        break;
                    case 32:
                        MaterialGroups.Add((MaterialGroup)reader.ReadInt32());
                        break;
                    default:
                        // Skipping consumes the payload of any unlisted field number, so the next
                        // header is read from the right place.
                        reader.SkipField();
                        break;
                }
            }
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close pushes whatever the writer buffered into the stream, so it must follow
            // WriteTo.
            writer.Close();
        }

        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            // Id is emitted only if it was ever assigned, so a default 0 that was never set is
            // left out.
            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
            }
            // A string is written only when it was assigned and is not null; see WriteStringField.
            WriteStringField(2, Name, writer);
            WriteStringField(3, Description, writer);
            if (memberSets.ContainsKey(4))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)Part, writer);
            }
            WriteStringField(5, IconBundle, writer);
            WriteStringField(6, Icon, writer);
            WriteStringField(7, PrefabBundle, writer);
            WriteStringField(8, Prefab, writer);
            WriteStringField(9, TextureBundle, writer);
            WriteStringField(10, Texture, writer);
            WriteStringField(11, ParentBone, writer);
            WriteStringField(12, DefaultAnimation, writer);
            WriteStringField(13, Animations, writer);
            if (memberSets.ContainsKey(14))
            {
                // A float always takes four fixed bytes, which is why this field uses Fixed32
                // rather than a varint.
                ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(AddHeight, writer);
            }
            WriteInt32Field(15, ChangeableColorCount, writer);
            // Testing the backing field avoids creating an empty list through the getter, and
            // because lists have no memberSets entry, any non-empty list is written in full.
            if (_defaultcolors != null && _defaultcolors.Count > 0)
            {
                foreach (Color3Data color in DefaultColors)
                {
                    // Each color gets its own field-16 header and a sub-item frame opened by
                    // StartSubItem and closed by EndSubItem, with Color3Data writing its own
                    // fields inside.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.StartGroup, writer);
                    ProtoBuf.SubItemToken colorToken = ProtoBuf.ProtoWriter.StartSubItem(DefaultColors, writer);
                    color.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(colorToken, writer);
                }
            }
            // Enums are written as their int value, and only when the property was assigned; see
            // WriteInt32Field.
            WriteInt32Field(20, (int)this.Gender, writer);
            WriteInt32Field(21, (int)this.OwnerGroup, writer);
            WriteInt32Field(22, (int)this.Quality, writer);
            WriteInt32Field(23, (int)this.TradeType, writer);
            if (_replaceparts != null && _replaceparts.Count > 0)
            {
                foreach (EquipReplaceData replacePart in ReplaceParts)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.StartGroup, writer);
                    // Each replacement part is framed separately under field 24, and
                    // EquipReplaceData writes only the fields marked in its own memberSets.
                    ProtoBuf.SubItemToken replaceToken = ProtoBuf.ProtoWriter.StartSubItem(ReplaceParts, writer);
                    replacePart.WriteTo(writer);
                    ProtoBuf.ProtoWriter.EndSubItem(replaceToken, writer);
                }
            }
            WriteInt32Field(25, PartGroup, writer);
            if (_styles != null && _styles.Count > 0)
            {
                foreach (EquipStyle style in Styles)
                {
                    // Elements are written one header each rather than packed, which matches the
                    // one-element-per-header loop in ReadFrom; two styles write field 30 twice.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteInt32((int)style, writer);
                }
            }
            if (_colorgroups != null && _colorgroups.Count > 0)
            {
                foreach (ColorGroup colorGroup in ColorGroups)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(31, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteInt32((int)colorGroup, writer);
                }
            }
            if (_materialgroups != null && _materialgroups.Count > 0)
            {
                foreach (MaterialGroup materialGroup in MaterialGroups)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(32, ProtoBuf.WireType.Variant, writer);
                    ProtoBuf.ProtoWriter.WriteInt32((int)materialGroup, writer);
                }
            }
        }

        /// <summary>
        /// Writes a length-delimited string field only if the field number has a memberSets entry
        /// and the value is non-null; Name set to null is marked under key 2 but produces no bytes.
        /// </summary>
        private void WriteStringField(int fieldNumber, string value, ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(fieldNumber) && value != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(fieldNumber, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(value, writer);
            }
        }

        /// <summary>
        /// Writes a varint field only if its number has a memberSets entry, so an unassigned Gender
        /// is left out even though its value is 0.
        /// </summary>
        private void WriteInt32Field(int fieldNumber, int value, ProtoBuf.ProtoWriter writer)
        {
            if (memberSets.ContainsKey(fieldNumber))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(fieldNumber, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(value, writer);
            }
        }

        /// <summary>
        /// Id, Part, AddHeight, ChangeableColorCount, the four enums and PartGroup always appear;
        /// strings appear only when non-null and lists only when non-empty.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + Id + ",");
            AppendText(builder, "Name", Name);
            AppendText(builder, "Description", Description);
            builder.Append("Part:" + Part + ",");
            AppendText(builder, "IconBundle", IconBundle);
            AppendText(builder, "Icon", Icon);
            AppendText(builder, "PrefabBundle", PrefabBundle);
            AppendText(builder, "Prefab", Prefab);
            AppendText(builder, "TextureBundle", TextureBundle);
            AppendText(builder, "Texture", Texture);
            AppendText(builder, "ParentBone", ParentBone);
            AppendText(builder, "DefaultAnimation", DefaultAnimation);
            AppendText(builder, "Animations", Animations);
            builder.Append("AddHeight:" + AddHeight + ",");
            builder.Append("ChangeableColorCount:" + ChangeableColorCount + ",");
            AppendList(builder, "DefaultColors", _defaultcolors);
            builder.Append("Gender:" + this.Gender + ",");
            builder.Append("OwnerGroup:" + this.OwnerGroup + ",");
            builder.Append("Quality:" + this.Quality + ",");
            builder.Append("TradeType:" + this.TradeType + ",");
            AppendList(builder, "ReplaceParts", _replaceparts);
            builder.Append("PartGroup:" + PartGroup + ",");
            AppendList(builder, "Styles", _styles);
            AppendList(builder, "ColorGroups", _colorgroups);
            AppendList(builder, "MaterialGroups", _materialgroups);
            // Drops the trailing comma left by the last appended item, so the text ends with "}"
            // directly after a value or a closing "]".
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Null strings are left out entirely rather than printed as an empty value.
        /// </summary>
        private static void AppendText(System.Text.StringBuilder builder, string label, string value)
        {
            if (value != null)
            {
                builder.Append(label + ":" + value + ",");
            }
        }

        /// <summary>
        /// Element texts are concatenated with nothing between them; a Styles list holding A and B
        /// gives "Styles:[AB],", and a null or empty list adds nothing.
        /// </summary>
        private static void AppendList<T>(System.Text.StringBuilder builder, string label, System.Collections.Generic.List<T> items)
        {
            if (items != null && items.Count > 0)
            {
                builder.Append(label + ":[");
                foreach (T item in items)
                {
                    builder.Append(item.ToString());
                }
                builder.Append("],");
            }
        }

        /// <summary>
        /// Lists are emptied in place, so a reference a caller already got from a getter stays the
        /// same object and becomes empty, while lists never created stay null.
        /// </summary>
        private void ClearArray()
        {
            if (_defaultcolors != null)
            {
                _defaultcolors.Clear();
            }
            if (_replaceparts != null)
            {
                _replaceparts.Clear();
            }
            if (_styles != null)
            {
                _styles.Clear();
            }
            if (_colorgroups != null)
            {
                _colorgroups.Clear();
            }
            if (_materialgroups != null)
            {
                _materialgroups.Clear();
            }
        }
    }
}
