/*
 * Holds one action state record (status, time, target category, target id, target index and
 * animation name) and converts it to and from protocol buffer bytes with the ProtoBuf reader and
 * writer. Each setter records its field number in the inherited memberSets counter. Reading
 * assigns through those same setters, and writing emits only fields whose number is recorded. A
 * value that was read in is therefore written back out, and a field never assigned stays off the
 * wire. ToString gives a brace-wrapped, comma-separated dump.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class ActionStatusData : ProtoObject
    {
        /// <summary>
        /// The field numbers 1 to 6 used in the setters, ReadFrom and WriteTo are the wire tags and
        /// must stay matched in all three places.
        /// </summary>
        private ActionStatus _status;
        private float _time;
        private ActionTargetCategory _targetcategory;
        private long _targetid;
        private int _targetindex;
        private string _animationname;

        public ActionStatus Status
        {
            get { return _status; }
            // Assigning marks field 1 as present even when the value is the enum's default, so
            // WriteTo will emit it. The count grows by one per assignment, but only the key's
            // existence is ever checked.
            set
            {
                _status = value;
                if (!memberSets.ContainsKey(1))
                    memberSets[1] = 1;
                else
                    memberSets[1]++;
            }
        }

        public float Time
        {
            get { return _time; }
            set
            {
                // Time travels as a four-byte Fixed32 float, while the other numeric fields here
                // are varints.
                _time = value;
                if (!memberSets.ContainsKey(2))
                    memberSets[2] = 1;
                else
                    memberSets[2]++;
            }
        }

        public ActionTargetCategory TargetCategory
        {
            get { return _targetcategory; }
            set
            {
                _targetcategory = value;
                if (!memberSets.ContainsKey(3))
                    memberSets[3] = 1;
                else
                    memberSets[3]++;
            }
        }

        public long TargetID
        {
            get { return _targetid; }
            set
            {
                _targetid = value;
                if (!memberSets.ContainsKey(4))
                    memberSets[4] = 1;
                else
                    memberSets[4]++;
            }
        }

        public int TargetIndex
        {
            get { return _targetindex; }
            set
            {
                _targetindex = value;
                if (!memberSets.ContainsKey(5))
                    memberSets[5] = 1;
                else
                    memberSets[5]++;
            }
        }

        public string AnimationName
        {
            get { return _animationname; }
            set
            {
                // Assigning null still records field 6, but WriteTo skips a null string, so
                // nothing is written for it.
                _animationname = value;
                if (!memberSets.ContainsKey(6))
                    memberSets[6] = 1;
                else
                    memberSets[6]++;
            }
        }


        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Only the slice is parsed: index 4 with count 10 reads bytes 4 through 13. The using
            // block disposes the stream afterwards.
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }

        public override void ReadFrom(Stream stream)
        {

            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// Loops until ReadFieldHeader returns 0, which happens at the end of the data or at the
        /// end of the enclosing sub-message. ClearArray has an empty body, so a field absent from
        /// the input keeps its earlier value and presence mark.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();
            int fieldNum;
            while ((fieldNum = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldNum)
                {
                    case 1:
                        // The int32 is cast to the enum without a range check, so a number with no
                        // named member is stored as it is.
                        Status = (ActionStatus)reader.ReadInt32();
                        break;
                    case 2:
                        Time = reader.ReadSingle();
                        break;
                    case 3:
                        TargetCategory = (ActionTargetCategory)reader.ReadInt32();
                        break;
                    case 4:
                        TargetID = reader.ReadInt64();
                        break;
                    case 5:
                        TargetIndex = reader.ReadInt32();
                        break;
                    case 6:
                        AnimationName = reader.ReadString();
                        break;
                    default:
                        // Unknown field numbers are skipped rather than rejected, so input that
                        // carries extra fields still parses.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the writer's buffered bytes into the stream; without it the output can
            // be incomplete.
            writer.Close();
        }

        /// <summary>
        /// Writes fields in tag order 1 to 6, each only if its setter has run. A fresh instance
        /// writes zero bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)Status, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
                ProtoWriter.WriteSingle(Time, writer);
            }
            if (memberSets.ContainsKey(3))
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)TargetCategory, writer);
            }
            if (memberSets.ContainsKey(4))
            {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt64(TargetID, writer);
            }
            if (memberSets.ContainsKey(5))
            {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
                ProtoWriter.WriteInt32(TargetIndex, writer);
            }
            if (memberSets.ContainsKey(6))
            {
                if (AnimationName != null)
                {
                    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                    ProtoWriter.WriteString(AnimationName, writer);
                }
            }
        }

        /// <summary>
        /// Unlike WriteTo, this prints every value-type field whether it was set or not. For
        /// example, TargetID 7, TargetIndex 0, Time 2 and a null AnimationName end with
        /// "TargetID:7,TargetIndex:0}" after the final comma is trimmed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Status:" + Status.ToString());
            sb.Append(",");
            sb.Append("Time:" + Time.ToString());
            sb.Append(",");
            sb.Append("TargetCategory:" + TargetCategory.ToString());
            sb.Append(",");
            sb.Append("TargetID:" + TargetID.ToString());
            sb.Append(",");
            sb.Append("TargetIndex:" + TargetIndex.ToString());
            sb.Append(",");
            if (AnimationName != null)
            {
                sb.Append("AnimationName:" + AnimationName.ToString());
                sb.Append(",");
            }
            if (sb[sb.Length - 1] == ',')
            {
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append("}");
        	return sb.ToString();
        }

        private void ClearArray()
        {
        }
    }
}
