/*
 * Pairs a long id (field 1) with a nested ActionStatusData (field 2) and serializes them as one
 * protocol buffer message. Setters mark presence in memberSets, and WriteTo emits only the marked
 * fields. The nested record is read and written by its own ReadFrom/WriteTo, which run on the
 * shared reader or writer between StartSubItem and EndSubItem calls.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class IDActionStatusData : ProtoObject
    {
        private long _id;
        private ActionStatusData _statusdata;

        public long Id
        {
            get { return _id; }
            set
            {
                _id = value;
                if (!memberSets.ContainsKey(1))
                    memberSets[1] = 1;
                else
                    memberSets[1]++;
            }
        }

        public ActionStatusData StatusData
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
            reader.Dispose();
        }

        /// <summary>
        /// A fresh ActionStatusData is built for each occurrence of field 2, so a repeated field 2
        /// replaces the earlier record rather than merging into it. ClearArray is empty, so a field
        /// missing from the input keeps its prior value.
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
                        Id = reader.ReadInt64();
                        break;
                    case 2:
                        ActionStatusData f_2 = new ActionStatusData();
                        // StartSubItem bounds the nested ReadFrom to this field, so that
                        // ReadFrom's header loop stops at the sub-message end. EndSubItem must
                        // follow it to return the reader to this outer level.
                        SubItemToken subItemToken_StatusData = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_StatusData,reader);
                        StatusData = f_2;
                        break;
                    default:
                        // Unrecognized tags are skipped, so extra fields in the input do not stop
                        // the parse.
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
                ProtoWriter.WriteInt64(Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                // A null StatusData writes nothing even when field 2 was marked by its setter.
                if (StatusData != null)
                {
                    // The nested record is framed as a group with start and end markers instead of
                    // a length prefix. The reader's StartSubItem follows whichever wire type the
                    // header carries.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_StatusData = ProtoWriter.StartSubItem(StatusData, writer);
                    StatusData.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_StatusData, writer);
                }
            }
        }

        /// <summary>
        /// Example: Id 42 with no StatusData builds "{Id:42," and the trim yields "{Id:42}". A
        /// present record is embedded through its own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id.ToString());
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
