/*
 * Holds a single condition record of three fields, a long Type, a string Property and an int
 * Value, and encodes it to and decodes it from the protobuf wire format. Setters record each
 * assigned field number in the inherited memberSets map, and WriteTo emits only the fields
 * recorded there, so fields never assigned are left out. SyntheticTypeData reads and writes these
 * records as nested sub-messages by calling the ProtoReader and ProtoWriter overloads directly.
 */
using Proto;
using System;
using System.Text;
using System.Collections.Generic;

namespace Proto.GameModel
{
    public  class SyntheticConditionData:ProtoObject
    {

        #region Members
        private long _type;
        private string _property;
        private int _value;

        /// <summary>
        /// Field 1, written as a 64-bit varint. The first assignment stores count 1 under key 1 and
        /// later ones increment it; WriteTo checks only that the key exists.
        /// </summary>
        public long Type
        {
            get{ return _type; }
            set
            {
                _type = value;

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
        public string Property
        {
            get{ return _property; }
            set
            {
                _property = value;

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
        public int Value
        {
            get{ return _value; }
            set
            {
                _value = value;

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
        #endregion
        /// <summary>
        /// Decodes the count bytes beginning at index through a MemoryStream over that slice,
        /// disposed when the read finishes.
        /// </summary>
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
        /// Loops until the header is 0, which marks the end of the input or, when called from
        /// SyntheticTypeData, the end of the enclosing sub-item. Unknown field numbers are skipped
        /// rather than rejected, so input carrying extra fields still decodes.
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
                        this.Type = reader.ReadInt64();
                        break;
                    case 2:
                        this.Property = reader.ReadString();
                        break;
                    case 3:
                        this.Value = reader.ReadInt32();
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
        /// Emits fields 1 to 3 in order when marked as set. A Value explicitly set to 0 is written,
        /// while a Property that was set to null is not.
        /// </summary>
        public void WriteTo(ProtoBuf.ProtoWriter writer)
        {
            if(this.memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(this.Type, writer);
            }
            if(this.memberSets.ContainsKey(2))
            {
                if(this.Property != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(this.Property, writer);
                }
            }
            if(this.memberSets.ContainsKey(3))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(this.Value, writer);
            }
        }
        /// <summary>
        /// Type and Value always appear and Property only when non-null, so a freshly created
        /// object prints {Type:0,Value:0}.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("{");
            builder.Append("Type:" + this.Type.ToString());
            builder.Append(",");
            if(this.Property != null)
            {
            builder.Append("Property:" + this.Property.ToString());
            builder.Append(",");
            }
            builder.Append("Value:" + this.Value.ToString());
            builder.Append(",");
            if(builder[builder.Length-1] == ',') builder.Remove(builder.Length-1, 1);
            builder.Append("}");
            return builder.ToString();
        }
        /// <summary>
        /// Empty because this message has no list fields; ReadFrom still calls it like the classes
        /// that do have lists.
        /// </summary>
        private void ClearArray()
        {
        }
    }
}
