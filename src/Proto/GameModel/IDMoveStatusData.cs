/*
 * Pairs a long id (field 1) with a nested MoveStatusData (field 2) and serializes them as a
 * protocol buffer message. Every setter call adds its tag to memberSets, and WriteTo emits only
 * tags present there. Reading goes through the setters too, so a parsed message writes back the
 * same set of fields. The nested record passes through its own ReadFrom/WriteTo between
 * StartSubItem and EndSubItem.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class IDMoveStatusData : ProtoObject
    {
        private long _id;
        private MoveStatusData _statusdata;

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

        public MoveStatusData StatusData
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
            // Parses only bytes[index] through bytes[index + count - 1]; for example, index 0 with
            // count 6 reads the first six bytes.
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
        /// Because ClearArray has no body, a field missing from the input keeps its previous value
        /// and presence mark.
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
                        // A new MoveStatusData is built per occurrence of field 2, so the last one
                        // read wins.
                        MoveStatusData f_2 = new MoveStatusData();
                        // Within this bracket the nested ReadFrom's loop sees a header of 0 at the
                        // end of field 2. EndSubItem then restores reading at this message's
                        // level.
                        SubItemToken subItemToken_StatusData = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_StatusData,reader);
                        StatusData = f_2;
                        break;
                    default:
                        // Unknown tags are skipped, so newer senders can add fields.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes the buffered bytes into the stream.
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
                // A null StatusData is not written even if its setter ran.
                if (StatusData != null)
                {
                    // Group framing marks the nested record's end with an end-group marker, not a
                    // length prefix.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_StatusData = ProtoWriter.StartSubItem(StatusData, writer);
                    StatusData.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_StatusData, writer);
                }
            }
        }

        /// <summary>
        /// Example: Id 1 and no StatusData give "{Id:1}" after the trailing comma is removed.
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
