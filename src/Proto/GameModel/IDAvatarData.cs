/*
 * Pairs a long id (field 1) with a nested AvatarData (field 2) and converts the pair to and from
 * protocol buffer bytes. Each setter records its tag in memberSets, and WriteTo emits only
 * recorded tags, so an unset Id is omitted rather than written as 0. The AvatarData value is
 * handled only through its ReadFrom(ProtoReader) and WriteTo(ProtoWriter), bracketed by sub-item
 * start and end calls on the same reader or writer.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class IDAvatarData : ProtoObject
    {
        private long _id;
        private AvatarData _data;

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

        public AvatarData Data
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

        public override void ReadFrom(Stream stream)
        {

            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        /// <summary>
        /// ClearArray does nothing, so parsing into a reused instance leaves the values and
        /// presence marks of fields missing from the input in place.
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
                        // Each field 2 in the input yields a new AvatarData, and the last one read
                        // is kept.
                        AvatarData f_2 = new AvatarData();
                        // The token from StartSubItem is required by EndSubItem. The nested
                        // ReadFrom sees a header of 0 when it reaches this sub-message's end,
                        // which ends its loop without consuming the outer fields.
                        SubItemToken subItemToken_Data = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_Data,reader);
                        Data = f_2;
                        break;
                    default:
                        // Unknown tags are skipped, so extra fields from a sender do not break the
                        // parse.
                        reader.SkipField();
                        break;
                }
            }
        }


        public override void WriteTo(Stream stream)
        {

            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            // Close flushes everything buffered into the stream.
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
                // Setting Data to null marks field 2, but nothing is written for it.
                if (Data != null)
                {
                    // Written as a group, so the bytes carry an end-group marker instead of a
                    // length prefix.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_Data = ProtoWriter.StartSubItem(Data, writer);
                    Data.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_Data, writer);
                }
            }
        }

        /// <summary>
        /// Example: Id 3 and a null Data give "{Id:3}" once the trailing comma is removed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id.ToString());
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
