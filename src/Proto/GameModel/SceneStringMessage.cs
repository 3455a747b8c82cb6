/*
 * Pairs a long scene id (field 1) with a nested IDStringMessage (field 2) and serializes them as a
 * protocol buffer message. Setters record presence in memberSets, and WriteTo emits only recorded
 * tags. The nested message is handled only through its ReadFrom(ProtoReader) and
 * WriteTo(ProtoWriter), between sub-item start and end calls on the same reader or writer.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class SceneStringMessage : ProtoObject
    {
        private long _sceneid;
        private IDStringMessage _msg;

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

        public IDStringMessage Msg
        {
            get { return _msg; }
            set
            {
                _msg = value;
                if (!memberSets.ContainsKey(2))
                    memberSets[2] = 1;
                else
                    memberSets[2]++;
            }
        }


        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Only count bytes starting at index are parsed; index 2 with count 5 reads bytes 2
            // through 6.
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
        /// ClearArray has no body, so a reused instance keeps the values and presence marks of
        /// fields the input omits.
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
                        SceneID = reader.ReadInt64();
                        break;
                    case 2:
                        // A new IDStringMessage is built for every field 2, so a repeated field
                        // replaces the earlier one instead of merging.
                        IDStringMessage f_2 = new IDStringMessage();
                        // StartSubItem limits the nested ReadFrom to this field's bytes, and
                        // EndSubItem must follow to resume reading at this level.
                        SubItemToken subItemToken_Msg = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_Msg,reader);
                        Msg = f_2;
                        break;
                    default:
                        // Unknown tags are skipped, so added fields do not break parsing.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes any buffered bytes into the stream.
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
                // A null Msg writes nothing even though its setter marked tag 2.
                if (Msg != null)
                {
                    // Framed as a group with an end marker rather than a length prefix.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_Msg = ProtoWriter.StartSubItem(Msg, writer);
                    Msg.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_Msg, writer);
                }
            }
        }

        /// <summary>
        /// Example: SceneID 4 with no Msg yields "{SceneID:4}" after the trailing comma is removed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("SceneID:" + SceneID.ToString());
            sb.Append(",");
            if (Msg != null)
            {
                sb.Append("Msg:" + Msg.ToString());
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
