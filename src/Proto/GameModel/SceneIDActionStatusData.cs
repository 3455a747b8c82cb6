/*
 * Pairs a long scene id (field 1) with a nested IDActionStatusData (field 2) and converts them to
 * and from protocol buffer bytes. Setters mark presence in memberSets, and WriteTo emits only
 * marked tags. The data nests three messages deep: this message holds IDActionStatusData, which
 * holds ActionStatusData. Each level is read and written between its own StartSubItem and
 * EndSubItem on one shared reader or writer.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class SceneIDActionStatusData : ProtoObject
    {
        private long _sceneid;
        private IDActionStatusData _statusdata;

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

        public IDActionStatusData StatusData
        {
            get { return _statusdata; }
            set
            {
                _statusdata = value;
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
            // Disposing the reader here ends the parse; the stream itself is supplied and owned by
            // the caller.
            reader.Dispose();
        }

        /// <summary>
        /// The loop exits when ReadFieldHeader returns 0. ClearArray does nothing, so fields
        /// missing from the input keep their previous values and marks.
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
                        // Each field 2 creates a new IDActionStatusData, so the last occurrence is
                        // the one kept.
                        IDActionStatusData f_2 = new IDActionStatusData();
                        // This bracket confines the nested parse to field 2. The two inner levels
                        // open and close their own brackets inside it, and this EndSubItem closes
                        // last.
                        SubItemToken subItemToken_StatusData = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_StatusData,reader);
                        StatusData = f_2;
                        break;
                    default:
                        // Skipping unknown tags lets messages carrying extra fields still parse.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the writer into the stream; without it the output may be incomplete.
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
                // A null StatusData is left out entirely, even though its setter marked tag 2.
                if (StatusData != null)
                {
                    // The nested record is written as a group whose end is marked on the wire
                    // rather than given as a length prefix.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_StatusData = ProtoWriter.StartSubItem(StatusData, writer);
                    StatusData.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_StatusData, writer);
                }
            }
        }

        /// <summary>
        /// Example: SceneID 8 holding a record with Id 2 and no inner data gives
        /// "{SceneID:8,StatusData:{Id:2}}".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("SceneID:" + SceneID.ToString());
            sb.Append(",");
            if (StatusData != null)
            {
                sb.Append("StatusData:" + StatusData.ToString());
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
