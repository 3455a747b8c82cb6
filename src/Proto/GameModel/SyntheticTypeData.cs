/*
 * Holds a record made of an id, a name, a list of SyntheticConditionData entries, a long Products
 * value and a SyntheticGroup enum, and converts it to and from the protobuf wire format. Scalar
 * setters record their field numbers in the inherited memberSets map, which WriteTo consults to
 * decide which scalars to emit, while the Conditions list is emitted whenever it is non-empty. On
 * read, each field 3 occurrence is decoded by a fresh SyntheticConditionData inside a sub-item
 * scope and appended. On write, each entry is written by its own WriteTo inside a group. ReadFrom
 * clears the list first, so decoding replaces earlier entries instead of adding to them.
 */
using Proto;
using System;
using System.Text;
using System.Collections.Generic;

namespace Proto.GameModel
{
    public  class SyntheticTypeData:ProtoObject
    {

        #region Members
        private long _id;
        private string _name;
        /// <summary>
        /// Backing list for repeated field 3; it stays null until the Conditions getter is first
        /// read.
        /// </summary>
        private List<SyntheticConditionData> _conditions;
        private long _products;
        private SyntheticGroup _group;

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
        /// <summary>
        /// Created lazily, so Conditions.Add always has a list to add to. ToString and WriteTo test
        /// _conditions directly so that checking it does not create an empty list.
        /// </summary>
        public List<SyntheticConditionData> Conditions
        {
            get{ if (_conditions == null) _conditions = new List<SyntheticConditionData>(); return _conditions; }
            private set { _conditions = value; }
        }
        /// <summary>
        /// Field 4, a 64-bit value. Like the other scalar setters, it marks its number in
        /// memberSets on every assignment.
        /// </summary>
        public long Products
        {
            get{ return _products; }
            set
            {
                _products = value;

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
        /// <summary>
        /// Field 5. ReadFrom casts the raw int32 to SyntheticGroup, so a number without a named
        /// member is kept as that number.
        /// </summary>
        public SyntheticGroup Group
        {
            get{ return _group; }
            set
            {
                _group = value;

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
        #endregion
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom(ms);
            }
        }

        public override void ReadFrom(System.IO.Stream stream)
        {
            ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// Reads headers until 0. Clearing the list first means that reading two conditions into an
        /// object that already held three leaves exactly two.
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
            // One condition per field 3 header: StartSubItem confines the reader to the nested
            // message, SyntheticConditionData.ReadFrom reads until that message ends, and
            // EndSubItem resumes this message's fields. List order follows wire order.
            var subBuilder3 = new global::Proto.GameModel.SyntheticConditionData();
            var token3 = ProtoBuf.ProtoReader.StartSubItem(reader);
            subBuilder3.ReadFrom(reader);
            ProtoBuf.ProtoReader.EndSubItem(token3, reader);
            this.Conditions.Add(subBuilder3);
                        break;
                    case 4:
                        this.Products = reader.ReadInt64();
                        break;
                    case 5:
                        this.Group = (SyntheticGroup)reader.ReadInt32();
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
        /// Fields go out in number order; the conditions sit between Name and Products because they
        /// are field 3.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if(this.memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(this.Id, writer);
            }
            if(this.memberSets.ContainsKey(2))
            {
                if(this.Name != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.Name, writer);
                }
            }
            // Each condition gets its own field 3 header and group wrapper rather than one packed
            // block, which matches ReadFrom adding one entry per header.
            if(this._conditions != null && this._conditions.Count > 0)
            {
        		for(int i = 0; i < this.Conditions.Count; i++)
                {
                    global::Proto.GameModel.SyntheticConditionData obj = this.Conditions[i];
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.StartGroup, writer);
            var token3 = ProtoBuf.ProtoWriter.StartSubItem(this.Conditions, writer);
            obj.WriteTo(writer);
            ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
                }
            }
            if(this.memberSets.ContainsKey(4))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(this.Products, writer);
            }
            if(this.memberSets.ContainsKey(5))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)this.Group, writer);
            }
        }
        /// <summary>
        /// Id, Products and Group always print; Name prints only when non-null and Conditions only
        /// when non-empty, with entries concatenated without a separator, e.g.
        /// Conditions:[{Type:1,Value:2}{Type:3,Value:4}].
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
            if(this._conditions != null && this._conditions.Count > 0)
            {
            builder.Append("Conditions:[");
            for(int i = 0; i < this.Conditions.Count; i++)
            {
            builder.Append(this.Conditions[i].ToString());
            }
            builder.Append("],");
            }
            builder.Append("Products:" + this.Products.ToString());
            builder.Append(",");
            builder.Append("Group:" + this.Group.ToString());
            builder.Append(",");
            // Removes the trailing comma added after Group before closing the brace.
            if(builder[builder.Length-1] == ',') builder.Remove(builder.Length-1, 1);
            builder.Append("}");
            return builder.ToString();
        }
        /// <summary>
        /// Only the list needs resetting before a read; scalar fields are overwritten as their
        /// headers arrive.
        /// </summary>
        private void ClearArray()
        {
            if (this._conditions!= null) this._conditions.Clear();
        }
    }
}
