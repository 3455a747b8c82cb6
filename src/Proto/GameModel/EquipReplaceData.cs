/*
 * Holds one equipment-part replacement, made of an EquipPart, a long Type and a string Model, and
 * converts it to and from protobuf fields 1 to 3 with protobuf-net's ProtoReader and ProtoWriter.
 * Each property setter records its field number in the inherited memberSets map, and WriteTo emits
 * only the fields that have an entry there. Because ReadFrom assigns through the setters, every
 * field read from input is marked and is written back out again. The byte-array and stream
 * overloads of ReadFrom wrap their input and end in the reader overload, which EquipTypeData also
 * calls directly for each nested entry.
 */
using System;

namespace Proto.GameModel
{
    public class EquipReplaceData : ProtoObject
    {
        private EquipPart _part;
        private long _type;
        private string _model;

        public EquipPart Part
        {
            get
            {
                return _part;
            }
            set
            {
                _part = value;
                // Every assignment bumps a counter keyed by the protobuf field number; setting
                // Part twice leaves memberSets[1] at 2, although WriteTo only checks that the key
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

        public long Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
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

        public string Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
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
            reader.Dispose();
        }

        public void ReadFrom(ProtoBuf.ProtoReader reader)
        {
            // There are no repeated fields here, so ClearArray has nothing to empty, and scalar
            // properties absent from the input keep their earlier values.
            ClearArray();
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the input, or at the end of the enclosing
            // sub-item when EquipTypeData drives this reader, and that ends the loop.
            while ((fieldNumber = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        // Assigning through the property rather than the field marks field 1 as
                        // set, so WriteTo emits it again.
                        Part = (EquipPart)reader.ReadInt32();
                        break;
                    case 2:
                        Type = reader.ReadInt64();
                        break;
                    case 3:
                        Model = reader.ReadString();
                        break;
                    default:
                        // Skipping consumes the payload of an unknown field number, so the next
                        // ReadFieldHeader starts at a real header.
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
            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32((int)Part, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Type, writer);
            }
            // A Model assigned null is marked as set but is still left out, because no string
            // payload can be written for it.
            if (memberSets.ContainsKey(3) && Model != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(Model, writer);
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("{");
            builder.Append("Part:" + Part + ",");
            builder.Append("Type:" + Type + ",");
            if (Model != null)
            {
                builder.Append("Model:" + Model + ",");
            }
            // Drops the trailing comma: with Type 7 and Model null the result ends in "Type:7}".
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
}
