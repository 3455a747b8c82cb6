/*
 * Pairs a long scene id (field 1) with a nested IDAvatarData (field 2) and serializes them as a
 * protocol buffer message. Setters mark presence in memberSets, and WriteTo writes only marked
 * tags. Parsing and writing descend two levels: this message contains IDAvatarData, which contains
 * AvatarData. Each level is bracketed by its own sub-item start and end on the shared reader or
 * writer.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class SceneAvatarData : ProtoObject
    {
        private long _sceneid;
        private IDAvatarData _data;

        public long SceneID
        {
            get { return _sceneid; }
            set
            {
                _sceneid = value;
                if (!memberSets.ContainsKey(1))
                    memberSets[1] = 1;
                else
                    memberSets[1]++;
            }
        }

        public IDAvatarData Data
        {
            get { return _data; }
            set
            {
                _data = value;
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

        /// <summary>
        /// The reader is disposed after parsing, but the stream belongs to the caller and is passed
        /// in by them.
        /// </summary>
        public override void ReadFrom(Stream stream)
        {

            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            ClearArray();
            int fieldNum;
            while ((fieldNum = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldNum)
                {
                    case 1:
                        SceneID = reader.ReadInt64();
                        break;
                    case 2:
                        // A new IDAvatarData is built for each field 2, so a repeated field
                        // replaces the earlier one rather than merging.
                        IDAvatarData f_2 = new IDAvatarData();
                        // The bracket makes the nested loop end at this field's boundary. Its own
                        // inner bracket for AvatarData nests inside this one, so the EndSubItem
                        // calls unwind in reverse order.
                        SubItemToken subItemToken_Data = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_Data,reader);
                        Data = f_2;
                        break;
                    default:
                        // Unknown tags are skipped, so extra fields are tolerated.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the buffered output into the stream.
            writer.Close();
        }

        public void WriteTo(ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(SceneID, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                // A null Data writes nothing for tag 2 even after its setter ran.
                if (Data != null)
                {
                    // Group framing is used at both nested levels, so each level ends with its own
                    // end-group marker.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_Data = ProtoWriter.StartSubItem(Data, writer);
                    Data.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_Data, writer);
                }
            }
        }

        /// <summary>
        /// Example: SceneID 5 with no Data gives "{SceneID:5}" once the trailing comma is cut.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("SceneID:" + SceneID.ToString());
            sb.Append(",");
            if (Data != null)
            {
                sb.Append("Data:" + Data.ToString());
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
