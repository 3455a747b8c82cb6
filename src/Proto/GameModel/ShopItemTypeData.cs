/*
 * Holds one shop item record and converts it to and from the protobuf wire format through
 * protobuf-net's ProtoReader and ProtoWriter. Each scalar property setter records its field number
 * in the inherited memberSets map and counts how many times it was assigned. WriteTo emits a
 * scalar field only when its number is present there, so a value never assigned is left off the
 * wire while an explicitly assigned zero is written. ReadFrom goes through the same setters, so
 * fields that arrive in the input are marked and will be written again by the next WriteTo. Awards
 * is a repeated field of AwardSpecData sub-messages, each decoded and encoded by that class's own
 * ReadFrom and WriteTo.
 */
using Proto;
using System;
using System.Text;
using System.Collections.Generic;

namespace Proto.GameModel
{
    public  class ShopItemTypeData:ProtoObject
    {

        #region Members
        /// <summary>
        /// These back the properties below; _awards is the only one whose property does not touch
        /// memberSets, and it stays null until the Awards getter is first read.
        /// </summary>
        private long _id;
        private string _name;
        private string _description;
        private ShopGroup _group;
        private Currency _currency;
        private int _price;
        private string _iconbundle;
        private string _icon;
        private List<AwardSpecData> _awards;
        private int _subtype;

        /// <summary>
        /// Field 1. Like the other numbered scalar setters, the first assignment stores count 1
        /// under its field number and later ones increment it, so assigning the same value twice
        /// still counts as two sets; WriteTo tests only presence, not the count.
        /// </summary>
        public long Id
        {
            get{ return _id; }
            set
            {
                _id = value;

                if(!this.memberSets.ContainsKey(1))
                {
                    this.memberSets[1] = 1;
                }
                else
                {
                    this.memberSets[1]++;
                }
            }
        }
        public string Name
        {
            get{ return _name; }
            set
            {
                _name = value;

                if(!this.memberSets.ContainsKey(2))
                {
                    this.memberSets[2] = 1;
                }
                else
                {
                    this.memberSets[2]++;
                }
            }
        }
        public string Description
        {
            get{ return _description; }
            set
            {
                _description = value;

                if(!this.memberSets.ContainsKey(3))
                {
                    this.memberSets[3] = 1;
                }
                else
                {
                    this.memberSets[3]++;
                }
            }
        }
        /// <summary>
        /// Field 4. ReadFrom casts the raw int32 into this enum, so a number with no named member
        /// is kept as that numeric value.
        /// </summary>
        public ShopGroup Group
        {
            get{ return _group; }
            set
            {
                _group = value;

                if(!this.memberSets.ContainsKey(4))
                {
                    this.memberSets[4] = 1;
                }
                else
                {
                    this.memberSets[4]++;
                }
            }
        }
        public Currency Currency
        {
            get{ return _currency; }
            set
            {
                _currency = value;

                if(!this.memberSets.ContainsKey(5))
                {
                    this.memberSets[5] = 1;
                }
                else
                {
                    this.memberSets[5]++;
                }
            }
        }
        /// <summary>
        /// Field 6, a plain int32. A set value of 0 is still written, because presence in
        /// memberSets, not the value, decides emission.
        /// </summary>
        public int Price
        {
            get{ return _price; }
            set
            {
                _price = value;

                if(!this.memberSets.ContainsKey(6))
                {
                    this.memberSets[6] = 1;
                }
                else
                {
                    this.memberSets[6]++;
                }
            }
        }
        public string IconBundle
        {
            get{ return _iconbundle; }
            set
            {
                _iconbundle = value;

                if(!this.memberSets.ContainsKey(7))
                {
                    this.memberSets[7] = 1;
                }
                else
                {
                    this.memberSets[7]++;
                }
            }
        }
        public string Icon
        {
            get{ return _icon; }
            set
            {
                _icon = value;

                if(!this.memberSets.ContainsKey(8))
                {
                    this.memberSets[8] = 1;
                }
                else
                {
                    this.memberSets[8]++;
                }
            }
        }
        /// <summary>
        /// Repeated field 9. The getter creates an empty list on first read, so callers can Add
        /// without a null check; WriteTo and ToString test _awards directly so that checking it
        /// does not allocate a list.
        /// </summary>
        public List<AwardSpecData> Awards
        {
            get{ if (_awards == null) _awards = new List<AwardSpecData>(); return _awards; }
            private set { _awards = value; }
        }
        /// <summary>
        /// Field 10. Number 9 between Icon and SubType belongs to Awards, which is tracked by list
        /// contents rather than by memberSets.
        /// </summary>
        public int SubType
        {
            get{ return _subtype; }
            set
            {
                _subtype = value;

                if(!this.memberSets.ContainsKey(10))
                {
                    this.memberSets[10] = 1;
                }
                else
                {
                    this.memberSets[10]++;
                }
            }
        }
        #endregion
        /// <summary>
        /// Decodes exactly count bytes starting at index by wrapping that slice in a MemoryStream,
        /// which the using block disposes once the read returns.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(ms);
            }
        }

        /// <summary>
        /// Creates a reader over the stream with no type model or context, decodes through the
        /// reader overload, and disposes the reader afterwards.
        /// </summary>
        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// Reads field headers in a loop until ReadFieldHeader returns 0, which protobuf-net
        /// returns at the end of the stream or of the current sub-item, so the same method works
        /// for a top-level message and for one nested inside another. The awards list is emptied
        /// first so that reading into a reused object does not append to entries from an earlier
        /// read.
        /// </summary>
        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            ClearArray();
            while (true)
            {
                int num = reader.ReadFieldHeader();
                switch (num)
                {
                    case 0:
                        return;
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
                        this.Group = (ShopGroup)reader.ReadInt32();
                        break;
                    case 5:
                        this.Currency = (Currency)reader.ReadInt32();
                        break;
                    case 6:
                        this.Price = reader.ReadInt32();
                        break;
                    case 7:
                        this.IconBundle = reader.ReadString();
                        break;
                    case 8:
                        this.Icon = reader.ReadString();
                        break;
                    case 9:
            // Each occurrence of field 9 adds one award: StartSubItem confines the reader to that
            // nested message, the child's ReadFrom stops at its end, and EndSubItem returns the
            // reader to this message's fields. Three awards on the wire give three list entries in
            // wire order.
            var subBuilder3 = new global::Proto.GameModel.AwardSpecData();
            var token3 = ProtoBuf.ProtoReader.StartSubItem(reader);
            subBuilder3.ReadFrom(reader);
            ProtoBuf.ProtoReader.EndSubItem(token3, reader);
            this.Awards.Add(subBuilder3);
                        break;
                    case 10:
                        this.SubType = reader.ReadInt32();
                        // Fields the switch does not list are skipped by the default case.
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }
        /// <summary>
        /// Wraps the stream in a writer and closes the writer afterwards, which flushes any
        /// buffered output to the stream.
        /// </summary>
        public override void WriteTo(System.IO.Stream stream)
        {
            ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
        /// <summary>
        /// Writes fields in ascending number order, 1 to 10. For example, after setting only Id = 7
        /// and Price = 0, exactly two fields are emitted: field 1 with value 7 and field 6 with
        /// value 0.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if(this.memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(this.Id, writer);
            }
            // String fields need both a set mark and a non-null value; assigning null to Name
            // marks it but writes nothing for field 2.
            if(this.memberSets.ContainsKey(2))
            {
                if(this.Name != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.Name, writer);
                }
            }
            if(this.memberSets.ContainsKey(3))
            {
                if(this.Description != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.Description, writer);
                }
            }
            if(this.memberSets.ContainsKey(4))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)this.Group, writer);
            }
            if(this.memberSets.ContainsKey(5))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)this.Currency, writer);
            }
            if(this.memberSets.ContainsKey(6))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(this.Price, writer);
            }
            if(this.memberSets.ContainsKey(7))
            {
                if(this.IconBundle != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.IconBundle, writer);
                }
            }
            if(this.memberSets.ContainsKey(8))
            {
                if(this.Icon != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.Icon, writer);
                }
            }
            // Awards are emitted whenever the list is non-empty, with no set mark needed. Each
            // element gets its own field 9 header and is encoded as a group whose end marker
            // EndSubItem writes, with the contents coming from AwardSpecData.WriteTo.
            if(this._awards != null && this._awards.Count > 0)
            {
        		for(int i = 0; i < this.Awards.Count; i++)
                {
                    global::Proto.GameModel.AwardSpecData obj = this.Awards[i];
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.StartGroup, writer);
            var token3 = ProtoBuf.ProtoWriter.StartSubItem(this.Awards, writer);
            obj.WriteTo(writer);
            ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
                }
            }
            if(this.memberSets.ContainsKey(10))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(this.SubType, writer);
            }
        }
        /// <summary>
        /// Builds a brace-wrapped, comma-separated summary. Id, Group, Currency, Price and SubType
        /// always appear, even if never set; the strings appear only when non-null and Awards only
        /// when non-empty, with each award's string appended directly after the previous one, as in
        /// Awards:[{...}{...}].
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("{");
            builder.Append("Id:" + this.Id.ToString());
            builder.Append(",");
            if(this.Name != null)
            {
            builder.Append("Name:" + this.Name.ToString());
            builder.Append(",");
            }
            if(this.Description != null)
            {
            builder.Append("Description:" + this.Description.ToString());
            builder.Append(",");
            }
            builder.Append("Group:" + this.Group.ToString());
            builder.Append(",");
            builder.Append("Currency:" + this.Currency.ToString());
            builder.Append(",");
            builder.Append("Price:" + this.Price.ToString());
            builder.Append(",");
            if(this.IconBundle != null)
            {
            builder.Append("IconBundle:" + this.IconBundle.ToString());
            builder.Append(",");
            }
            if(this.Icon != null)
            {
            builder.Append("Icon:" + this.Icon.ToString());
            builder.Append(",");
            }
            if(this._awards != null && this._awards.Count > 0)
            {
            builder.Append("Awards:[");
            for(int i = 0; i < this.Awards.Count; i++)
            {
            builder.Append(this.Awards[i].ToString());
            }
            builder.Append("],");
            }
            builder.Append("SubType:" + this.SubType.ToString());
            builder.Append(",");
            // Drops the trailing comma left by the last entry; since the SubType entry always ends
            // with one, this always removes a character before the closing brace.
            if(builder[builder.Length-1] == ',') builder.Remove(builder.Length-1, 1);
            builder.Append("}");
            return builder.ToString();
        }
        /// <summary>
        /// Called at the start of ReadFrom. Only the list is reset; scalar fields and their
        /// memberSets marks stay as they were until the input overwrites them.
        /// </summary>
        private void ClearArray()
        {
            if (this._awards!= null) this._awards.Clear();
        }
    }
}
