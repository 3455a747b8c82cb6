/*
 * Holds a movement status and a float time as tags 1 and 2 and converts them to and from protocol
 * buffer bytes. Setters mark each tag in memberSets. ReadFrom assigns through the setters, and
 * WriteTo emits only marked tags. ToString prints both values whether set or not.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class MoveStatusData : ProtoObject
    {
        private MoveStatus _status;
        private float _time;

        public MoveStatus Status
        {
            get { return _status; }
            set
            {
                // Marking happens even for the default enum value, so that value is then written
                // explicitly.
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
                // Sent as a four-byte Fixed32 float, so tag 2 costs five bytes on the wire: one
                // header byte plus four data bytes.
                _time = value;
                if (!memberSets.ContainsKey(2))
                    memberSets[2] = 1;
                else
                    memberSets[2]++;
            }
        }


        public override void ReadFrom(byte[] bytes, int index, int count)
        {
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
        /// Stops when ReadFieldHeader returns 0. ClearArray is empty, so a tag missing from the
        /// input leaves its old value and mark in place.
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
                        // The int32 is cast without a range check, so an unnamed enum number is
                        // kept as it is.
                        Status = (MoveStatus)reader.ReadInt32();
                        break;
                    case 2:
                        Time = reader.ReadSingle();
                        break;
                    default:
                        // Unknown tags are skipped, so extra fields do not stop parsing.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the writer's buffer into the stream.
            writer.Close();
        }

        /// <summary>
        /// A fresh instance with neither setter called writes nothing at all.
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
        }

        /// <summary>
        /// Example: Time 2 yields "Time:2" as the last entry, and the trailing comma after it is
        /// trimmed before the closing brace.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Status:" + Status.ToString());
            sb.Append(",");
            sb.Append("Time:" + Time.ToString());
            sb.Append(",");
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
