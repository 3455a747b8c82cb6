/*
 * Defines game messages for roles, role changes and dimension maps, and each type reads itself
 * from and writes itself to the protobuf wire format through protobuf-net's ProtoReader and
 * ProtoWriter. Every scalar property setter records its wire field number in the inherited
 * memberSets table, and WriteTo emits a scalar only when its number is present there, so a
 * never-set scalar is left off the wire rather than written as zero. ReadFrom assigns through the
 * same setters, so fields read from input are marked for later writing. RoleDatas and
 * DimensionListData nest RoleData and DimensionData elements under field 1 and hand each element
 * to that element's own ReadFrom and WriteTo. Repeated fields live in lists that are created on
 * first access and cleared by ClearArray at the start of each read.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;
using Sys = System;

namespace Proto.GameModel
{
    /// <summary>
    /// Role record with twelve tracked fields whose wire numbers are not contiguous: 1–6, 10–13, 15
    /// and 20. Each number appears in three places: the property setter's memberSets key, the
    /// ReadFrom case and the WriteTo header. A renumbering must change all three together, or the
    /// field would be tracked under one number and written or read under another.
    /// </summary>
    public class RoleData : ProtoObject
    {
        #region fields

        /// <summary>
        /// Backing fields. The int ones start at an explicit 0, and the long and string ones start
        /// at their defaults of 0 and null. Assigning a backing field directly skips the memberSets
        /// mark, so such a value is not serialized unless its property has also been set at some
        /// point.
        /// </summary>
        private long _id;
        private long _type;
        private string _name;
        private Int32 _lv=0;
        private Int32 _exp=0;
        private Int32 _count=0;
        private Int32 _maxhp=0;
        private Int32 _hp=0;
        private Int32 _attack=0;
        private Int32 _defense=0;
        private Int32 _maxexp=0;
        private Int32 _position=0;
        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                // Stores the value first, then counts the assignment under key 1: the first set
                // creates the entry with 1, and later sets add one. WriteTo only checks that the
                // key exists, so the count does not change the output, and setting Id to 0 still
                // marks it for writing.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        public long Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                // Key 2 is both the memberSets mark and the wire number that WriteTo uses for
                // Type.
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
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
                // Marks field 3 even when the assigned value is null. WriteTo then skips the field
                // anyway, because it also tests Name for null.
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        public Int32 Lv
        {
            get
            {
                return this._lv;
            }
            set
            {
                this._lv = value;
                if (!this.memberSets.ContainsKey(4))
                    this.memberSets[4] = 1;
                else
                    this.memberSets[4]++;
            }
        }
        public Int32 Exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
                if (!this.memberSets.ContainsKey(5))
                    this.memberSets[5] = 1;
                else
                    this.memberSets[5]++;
            }
        }
        public Int32 Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
                if (!this.memberSets.ContainsKey(6))
                    this.memberSets[6] = 1;
                else
                    this.memberSets[6]++;
            }
        }
        public Int32 MaxHP
        {
            get
            {
                return this._maxhp;
            }
            set
            {
                this._maxhp = value;
                // The key jumps from 6 to 10 because MaxHP travels on wire field 10. The key has
                // to equal the number in ReadFrom's case 10 and in WriteTo's header.
                if (!this.memberSets.ContainsKey(10))
                    this.memberSets[10] = 1;
                else
                    this.memberSets[10]++;
            }
        }
        public Int32 HP
        {
            get
            {
                return this._hp;
            }
            set
            {
                this._hp = value;
                if (!this.memberSets.ContainsKey(11))
                    this.memberSets[11] = 1;
                else
                    this.memberSets[11]++;
            }
        }
        public Int32 Attack
        {
            get
            {
                return this._attack;
            }
            set
            {
                this._attack = value;
                if (!this.memberSets.ContainsKey(12))
                    this.memberSets[12] = 1;
                else
                    this.memberSets[12]++;
            }
        }
        public Int32 Defense
        {
            get
            {
                return this._defense;
            }
            set
            {
                this._defense = value;
                if (!this.memberSets.ContainsKey(13))
                    this.memberSets[13] = 1;
                else
                    this.memberSets[13]++;
            }
        }
        public Int32 MaxExp
        {
            get
            {
                return this._maxexp;
            }
            set
            {
                this._maxexp = value;
                // MaxExp uses field 15. That is the largest number whose tag still fits in one
                // byte: (15 << 3) | 0 = 120, which is below 128.
                if (!this.memberSets.ContainsKey(15))
                    this.memberSets[15] = 1;
                else
                    this.memberSets[15]++;
            }
        }
        public Int32 Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
                // Field 20 needs a two-byte tag on the wire: (20 << 3) | 0 = 160, and a varint
                // above 127 takes a second byte.
                if (!this.memberSets.ContainsKey(20))
                    this.memberSets[20] = 1;
                else
                    this.memberSets[20]++;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Parses only the count bytes that start at index, because the MemoryStream covers just
        /// that slice of the existing array. The using block disposes the stream when the stream
        /// overload returns, and also when parsing throws.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        /// <summary>
        /// Builds a protobuf-net reader with no type model and no context. That is enough here,
        /// because all decoding goes through the reader's primitive calls in ReadFrom(ProtoReader).
        /// </summary>
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Reads field headers until ReadFieldHeader returns 0, which marks the end of the data or
        /// of the enclosing sub-item. Each known field is assigned through its property, so the
        /// memberSets mark is recorded. If a number appears twice, the later value wins. Fields
        /// missing from the input are not reset, so a RoleData that is read into a second time
        /// keeps its earlier values and marks, and WriteTo still emits them.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // Resets nothing for RoleData, which has no list fields. Scalars keep whatever they
            // held before this read.
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Type = reader.ReadInt64();
                        break;
                    case 3:
                        // Reads a length-delimited UTF-8 string; an empty string is stored as "",
                        // not null.
                        this.Name = reader.ReadString();
                        break;
                    case 4:
                        this.Lv = reader.ReadInt32();
                        break;
                    case 5:
                        this.Exp = reader.ReadInt32();
                        break;
                    case 6:
                        this.Count = reader.ReadInt32();
                        break;
                    case 10:
                        this.MaxHP = reader.ReadInt32();
                        break;
                    case 11:
                        this.HP = reader.ReadInt32();
                        break;
                    case 12:
                        this.Attack = reader.ReadInt32();
                        break;
                    case 13:
                        this.Defense = reader.ReadInt32();
                        break;
                    case 15:
                        this.MaxExp = reader.ReadInt32();
                        break;
                    case 20:
                        this.Position = reader.ReadInt32();
                        break;
                    // Unknown numbers, such as 7–9, 14 or 16–19 here, are skipped by consuming
                    // their payload according to the wire type in the header. Input carrying extra
                    // fields therefore still parses. The continue jumps straight to the next
                    // header, which has the same effect as break in this loop.
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        /// <summary>
        /// Wraps the stream in a writer with no type model or context, writes the fields, then
        /// closes the writer. Close flushes the writer's buffered bytes into the stream. When
        /// WriteTo(ProtoWriter) is called on a writer supplied by the caller, the bytes stay
        /// pending until that caller closes it.
        /// </summary>
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// Emits each marked field as a tag followed by its value, in ascending field order. Ints
        /// and longs use plain varints, not zigzag: 300 takes two bytes, and a negative value such
        /// as HP = -1 takes ten. Example: with only Id = 5 and Lv = 3 set, the output is 08 05 20
        /// 03, since field 1 gives tag 8 and field 4 gives tag 32, or 0x20.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoWriter.WriteFieldHeader((int)2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Type, writer);
            }
            if (memberSets.ContainsKey(3))
            {
                // A Name set to null stays marked but is not written, so a fresh reader sees the
                // field as absent and leaves its Name null.
                if (this.Name != null)
                {
                    // WireType.String makes the field length-delimited: the writer puts the
                    // string's UTF-8 byte length ahead of its bytes.
                    ProtoWriter.WriteFieldHeader((int)3, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name, writer);
                }
            }
            if (memberSets.ContainsKey(4))
            {
                ProtoWriter.WriteFieldHeader((int)4, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Lv, writer);
            }
            if (memberSets.ContainsKey(5))
            {
                ProtoWriter.WriteFieldHeader((int)5, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Exp, writer);
            }
            if (memberSets.ContainsKey(6))
            {
                ProtoWriter.WriteFieldHeader((int)6, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Count, writer);
            }
            if (memberSets.ContainsKey(10))
            {
                ProtoWriter.WriteFieldHeader((int)10, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.MaxHP, writer);
            }
            if (memberSets.ContainsKey(11))
            {
                ProtoWriter.WriteFieldHeader((int)11, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.HP, writer);
            }
            if (memberSets.ContainsKey(12))
            {
                ProtoWriter.WriteFieldHeader((int)12, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Attack, writer);
            }
            if (memberSets.ContainsKey(13))
            {
                ProtoWriter.WriteFieldHeader((int)13, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Defense, writer);
            }
            if (memberSets.ContainsKey(15))
            {
                ProtoWriter.WriteFieldHeader((int)15, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.MaxExp, writer);
            }
            if (memberSets.ContainsKey(20))
            {
                ProtoWriter.WriteFieldHeader((int)20, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Position, writer);
            }

            #endregion
        }
        /// <summary>
        /// Builds a one-line debug form such as {Id:5,Type:2,Lv:3,...}. Unlike WriteTo, it prints
        /// every scalar whether or not it was set, so unset ints show as 0. Name is the only field
        /// left out, and only when it is null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Id" + ":" + Id.ToString());
            builder.Append(",");
            builder.Append("Type" + ":" + Type.ToString());
            builder.Append(",");
            if (this.Name != null)
            {
                builder.Append("Name" + ":" + this.Name.ToString());
                builder.Append(",");
            }
            builder.Append("Lv" + ":" + Lv.ToString());
            builder.Append(",");
            builder.Append("Exp" + ":" + Exp.ToString());
            builder.Append(",");
            builder.Append("Count" + ":" + Count.ToString());
            builder.Append(",");
            builder.Append("MaxHP" + ":" + MaxHP.ToString());
            builder.Append(",");
            builder.Append("HP" + ":" + HP.ToString());
            builder.Append(",");
            builder.Append("Attack" + ":" + Attack.ToString());
            builder.Append(",");
            builder.Append("Defense" + ":" + Defense.ToString());
            builder.Append(",");
            builder.Append("MaxExp" + ":" + MaxExp.ToString());
            builder.Append(",");
            builder.Append("Position" + ":" + Position.ToString());
            builder.Append(",");

            #endregion

            // Every section ends with a comma, so the last one is dropped before the closing
            // brace: "{Id:5,...,Position:0," becomes "{Id:5,...,Position:0}". In RoleData the last
            // character is always a comma at this point, because Position is printed
            // unconditionally.
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Container for a repeated RoleData list under field 1. It has no scalar fields, so memberSets
    /// plays no part here, and the list contents alone decide what is written.
    /// </summary>
    public class RoleDatas : ProtoObject
    {
        #region fields

        private System.Collections.Generic.List<RoleData> _datas;
        /// <summary>
        /// Created on first access, so callers can Add without a null check. WriteTo, ToString and
        /// ClearArray test _datas directly, so serializing, printing or clearing an object whose
        /// list was never touched does not allocate one.
        /// </summary>
        public System.Collections.Generic.List<RoleData> Datas
        {
            get
            {
                if (_datas == null)
                    _datas = new System.Collections.Generic.List<RoleData>();
                return _datas;
            }
            private set
            {
                _datas = value;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Each field-1 entry is decoded as a nested RoleData. StartSubItem bounds the reader to
        /// that entry, whether it arrives length-prefixed or as a group, so the inner ReadFrom
        /// stops at the entry's end when ReadFieldHeader returns 0. EndSubItem then returns to the
        /// outer level. Entries are appended in input order, and any other field numbers are
        /// skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // Empties the list left by a previous read, so the result holds only this input's
            // entries instead of appending to the old ones.
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        {
                            // A new RoleData for each entry, so entries never share values or
                            // memberSets marks.
                            var table = new RoleData();
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            table.ReadFrom(reader);
                            ProtoReader.EndSubItem(token, reader);
                            Datas.Add(table);
                        }
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// Writes each element under field 1 with the StartGroup wire type. StartSubItem and
        /// EndSubItem wrap the element's own fields, and after a group header protobuf-net closes
        /// the element with an end-group marker instead of a length prefix. A list that was never
        /// created, or is empty, writes nothing and reads back as an empty list.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if ((_datas != null && _datas.Count > 0))
            {
                for (int index = 0; index < Datas.Count; index++)
                {
                    var item = Datas[index];
                    ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(Datas, writer);
                    item.WriteTo(writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }

            #endregion
        }
        /// <summary>
        /// Elements are appended back to back with no separator, for example
        /// {Datas:[{Id:1,...}{Id:3,...}]}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            if (_datas != null && _datas.Count > 0)
            {
                builder.Append("Datas" + ":[");

                for (int index = 0; index < Datas.Count; index++)
                {
                    builder.Append(Datas[index].ToString());
                }
                builder.Append("]" + ",");
            }

            #endregion

            // When the list section was printed, the last character is the comma after ']'.
            // Otherwise it is the opening '{', nothing is removed, and the result is "{}".
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            if (_datas != null)
                _datas.Clear();

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Two-field record using the same numbers and wire types as RoleData's Id and Type. Bytes
    /// written by either class therefore decode those two fields in the other, and this reader
    /// skips RoleData's remaining fields.
    /// </summary>
    public class RoleRecordData : ProtoObject
    {
        #region fields

        private long _id;
        private long _type;
        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        public long Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Like RoleData, this reader leaves fields that are missing from the input at their
        /// earlier values and keeps their marks.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Type = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// Only marked fields are written. A freshly constructed instance with neither property set
        /// serializes to zero bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoWriter.WriteFieldHeader((int)2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Type, writer);
            }

            #endregion
        }
        /// <summary>
        /// Always prints both values, for example {Id:7,Type:0}, even when Type was never set.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Id" + ":" + Id.ToString());
            builder.Append(",");
            builder.Append("Type" + ":" + Type.ToString());
            builder.Append(",");

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Message carrying Id and OldID as int64 fields 1 and 2, and Value as int32 field 3. Each
    /// field is tracked through memberSets like the other scalar messages.
    /// </summary>
    public class ChangeRoleMessage : ProtoObject
    {
        #region fields

        private long _id;
        private long _oldid;
        private Int32 _value;
        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        public long OldID
        {
            get
            {
                return this._oldid;
            }
            set
            {
                this._oldid = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        public Int32 Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// ClearArray is empty here, so reading into a reused message merges: fields missing from
        /// the new bytes keep their earlier values and stay marked for WriteTo.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.OldID = reader.ReadInt64();
                        break;
                    case 3:
                        this.Value = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// An explicitly set Value of 0 is still written as 18 00, since field 3 gives tag 24, or
        /// 0x18. That keeps it distinct from a Value that was never set, which produces no bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoWriter.WriteFieldHeader((int)2, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.OldID, writer);
            }
            if (memberSets.ContainsKey(3))
            {
                ProtoWriter.WriteFieldHeader((int)3, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.Value, writer);
            }

            #endregion
        }
        /// <summary>
        /// Prints all three values unconditionally, for example {Id:9,OldID:4,Value:0}.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Id" + ":" + Id.ToString());
            builder.Append(",");
            builder.Append("OldID" + ":" + OldID.ToString());
            builder.Append(",");
            builder.Append("Value" + ":" + Value.ToString());
            builder.Append(",");

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Id plus an optional Name. Here Name is on field 2, not on field 3 as in RoleData, so the two
    /// classes share a layout only for field 1.
    /// </summary>
    public class DimensionData : ProtoObject
    {
        #region fields

        private long _id;
        private string _name;
        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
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
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Name = reader.ReadString();
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                // As in RoleData, a Name set to null is marked but skipped, so only Id is written.
                if (this.Name != null)
                {
                    ProtoWriter.WriteFieldHeader((int)2, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name, writer);
                }
            }

            #endregion
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Id" + ":" + Id.ToString());
            builder.Append(",");
            // With a null Name the output is just {Id:4}, because the trailing comma after Id is
            // removed below.
            if (this.Name != null)
            {
                builder.Append("Name" + ":" + this.Name.ToString());
                builder.Append(",");
            }

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Dimension map state: a DimensionType on field 1, an int32 on field 2, an int64 on field 3
    /// and a repeated int32 list on field 4. The three scalars are written only when marked in
    /// memberSets, while the list is written whenever it has elements.
    /// </summary>
    public class DimensionMapData : ProtoObject
    {
        #region fields

        private DimensionType _type;
        private Int32 _templevel;
        private Int64 _templevelclosetime;
        private System.Collections.Generic.List<int> _eternallevels;
        public DimensionType Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        public Int32 TempLevel
        {
            get
            {
                return this._templevel;
            }
            set
            {
                this._templevel = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        public Int64 TempLevelCloseTime
        {
            get
            {
                return this._templevelclosetime;
            }
            set
            {
                this._templevelclosetime = value;
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        /// <summary>
        /// Created lazily like the other list properties. The serializing and printing code tests
        /// _eternallevels directly, so an untouched list is never allocated by them.
        /// </summary>
        public System.Collections.Generic.List<int> EternalLevels
        {
            get
            {
                if (_eternallevels == null)
                    _eternallevels = new System.Collections.Generic.List<int>();
                return _eternallevels;
            }
            private set
            {
                _eternallevels = value;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoReader reader)
        {
            // Clears EternalLevels before parsing. A list holding [3, 5] followed by input with
            // entries 7 and 9 becomes [7, 9], not [3, 5, 7, 9].
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        // The int32 is cast to DimensionType with no range check, so a number that
                        // names no enum member is stored as it is and written back unchanged.
                        this.Type = (DimensionType)reader.ReadInt32();
                        break;
                    case 2:
                        this.TempLevel = reader.ReadInt32();
                        break;
                    case 3:
                        this.TempLevelCloseTime = reader.ReadInt64();
                        break;
                    case 4:
                        {
                            // Each field-4 header carries one element. Repeated headers accumulate
                            // in arrival order, which rebuilds the list from the
                            // one-element-per-header form that WriteTo produces.
                            var table = reader.ReadInt32();
                            EternalLevels.Add(table);
                        }
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                // The (int) cast writes the enum's underlying number, which matches the cast back
                // to DimensionType in ReadFrom.
                ProtoWriter.WriteInt32((int)this.Type, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoWriter.WriteFieldHeader((int)2, WireType.Variant, writer);
                ProtoWriter.WriteInt32(this.TempLevel, writer);
            }
            if (memberSets.ContainsKey(3))
            {
                ProtoWriter.WriteFieldHeader((int)3, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.TempLevelCloseTime, writer);
            }
            // Writes one tag and varint per element, not a packed block: [3, 5] becomes 20 03 20
            // 05, since field 4 with wire type 0 gives tag 4 << 3 = 32, or 0x20.
            if ((_eternallevels != null && _eternallevels.Count > 0))
            {
                for (int index = 0; index < EternalLevels.Count; index++)
                {
                    var item = EternalLevels[index];
                    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                    ProtoWriter.WriteInt32(item, writer);
                }
            }

            #endregion
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Type" + ":" + Type.ToString());
            builder.Append(",");
            builder.Append("TempLevel" + ":" + TempLevel.ToString());
            builder.Append(",");
            // Printed as the raw int64 number, with no conversion to a date or time.
            builder.Append("TempLevelCloseTime" + ":" + TempLevelCloseTime.ToString());
            builder.Append(",");
            if (_eternallevels != null && _eternallevels.Count > 0)
            {
                builder.Append("EternalLevels" + ":[");

                for (int index = 0; index < EternalLevels.Count; index++)
                {
                    // Elements are appended with no separator, so [3, 5] prints as
                    // EternalLevels:[35].
                    builder.Append(EternalLevels[index].ToString());
                }
                builder.Append("]" + ",");
            }

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            // Only an existing list is cleared; a list that was never created stays null.
            if (_eternallevels != null)
                _eternallevels.Clear();

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Single-field request carrying a DimensionType on field 1. Its layout is identical to
    /// DimensionMapRequest, so bytes written by either type decode in the other.
    /// </summary>
    public class DimensionListRequest : ProtoObject
    {
        #region fields

        private DimensionType _type;
        public DimensionType Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Reads field 1 as an int32 and casts it to DimensionType; every other field number is
        /// skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Type = (DimensionType)reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// An instance whose Type was never set writes nothing. A fresh reader then leaves Type at
        /// 0 cast to DimensionType.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)this.Type, writer);
            }

            #endregion
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            // Uses the enum's ToString, so a known member prints by its name and an unnamed number
            // prints as digits.
            builder.Append("Type" + ":" + Type.ToString());
            builder.Append(",");

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Request with a single DimensionType on field 1. It is encoded exactly like
    /// DimensionListRequest and differs only in its class.
    /// </summary>
    public class DimensionMapRequest : ProtoObject
    {
        #region fields

        private DimensionType _type;
        public DimensionType Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Parses the same way as DimensionListRequest: the field-1 int32 is cast to the enum, and
        /// other fields are skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        this.Type = (DimensionType)reader.ReadInt32();
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            // Writes the tag 08 and then the enum's number as a varint, for example 08 02 for an
            // underlying value of 2.
            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader((int)1, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)this.Type, writer);
            }

            #endregion
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            builder.Append("Type" + ":" + Type.ToString());
            builder.Append(",");

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// List holder with the same structure as RoleDatas, but with DimensionData elements under
    /// field 1.
    /// </summary>
    public class DimensionListData : ProtoObject
    {
        #region fields

        private System.Collections.Generic.List<DimensionData> _datas;
        public System.Collections.Generic.List<DimensionData> Datas
        {
            get
            {
                if (_datas == null)
                    _datas = new System.Collections.Generic.List<DimensionData>();
                return _datas;
            }
            private set
            {
                _datas = value;
            }
        }
        #endregion
        #region methods
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// Each field-1 entry becomes a new DimensionData, read inside its own sub-item bounds and
        /// appended in input order.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // Starts from an empty list, so entries from an earlier read into this object do not
            // remain.
            ClearArray();

            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) != 0)
            {
                #region Assigns

                switch (fieldId)
                {
                    case 1:
                        {
                            var table = new DimensionData();
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            table.ReadFrom(reader);
                            ProtoReader.EndSubItem(token, reader);
                            Datas.Add(table);
                        }
                        break;
                    default:
                        reader.SkipField();
                        continue;
                }

                #endregion
            }
        }
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);

            WriteTo( writer);

            writer.Close();
        }
        /// <summary>
        /// Each DimensionData is written as a group under field 1: the start-group tag, the
        /// element's own fields, then the end-group tag. For example, an element with only Id = 2
        /// set gives 0B 08 02 0C, since field 1 with wire type 3 is 0x0B and with wire type 4 is
        /// 0x0C.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            #region Serializes

            if ((_datas != null && _datas.Count > 0))
            {
                for (int index = 0; index < Datas.Count; index++)
                {
                    var item = Datas[index];
                    ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(Datas, writer);
                    item.WriteTo(writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }

            #endregion
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");

            #region Print

            if (_datas != null && _datas.Count > 0)
            {
                builder.Append("Datas" + ":[");

                for (int index = 0; index < Datas.Count; index++)
                {
                    // Elements print back to back, for example {Datas:[{Id:1,Name:a}{Id:2}]}.
                    builder.Append(Datas[index].ToString());
                }
                builder.Append("]" + ",");
            }

            #endregion

            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            #region Clear

            // Leaves a never-created list as null; only an existing list is emptied.
            if (_datas != null)
                _datas.Clear();

            #endregion
        }
        #endregion
    }
}
