/*
 * Carries a list of RoomData messages as repeated field 1 and serializes it with protobuf-net.
 * Unlike the single-value messages, it keeps no memberSets entries. WriteTo writes one nested item
 * per element when the list is non-empty. ReadFrom clears the list first and then appends each
 * decoded room, so a read replaces the previous contents.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class RoomGroupData : ProtoObject
    {


        private List<RoomData> _datas;
        public List<RoomData> Datas
        {
            // The getter creates the list on first access, so callers can call Add without a null
            // check; the setter is private, so only this class can replace the list.
            get
            {
                if (_datas == null)
                {
                    _datas = new List<RoomData>();
                }
                return _datas;
            }
            private set
            {
                _datas = value;
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (var stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        public void ReadFrom(ProtoReader reader)
        {
            // Clearing the list here makes each read start from empty instead of appending to
            // rooms from an earlier read.
            ClearArray();
            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) > 0)
            {
                switch (fieldId)
                {
                    case 1:
                        // Each occurrence of field 1 is one nested message. StartSubItem limits
                        // the reader to that item, RoomData.ReadFrom reads until the item ends,
                        // and EndSubItem returns to the outer message. A fresh RoomData is built
                        // for every occurrence.
                        var datasSubItem = new RoomData();
                        var datasToken = ProtoReader.StartSubItem(reader);
                        datasSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(datasToken, reader);
                        Datas.Add(datasSubItem);
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }

        }
        public override void WriteTo(System.IO.Stream stream)
        {
            var writer = new ProtoBuf.ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {

            // The backing field is tested directly so that writing does not create a list through
            // the getter; a null or empty list writes nothing.
            if (_datas != null && _datas.Count > 0)
            {

                for (int i = 0; i < Datas.Count; i++)
                {
                    var datasItem = Datas[i];
                    // Items are encoded as groups, bracketed by a start marker (1<<3)|3 = 11 and
                    // an end marker (1<<3)|4 = 12, rather than as length-prefixed bytes.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                    var datasToken = ProtoWriter.StartSubItem(Datas, writer);
                    datasItem.WriteTo(writer);
                    ProtoWriter.EndSubItem(datasToken, writer);
                }
            }

        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            if (_datas != null && _datas.Count > 0)
            {
                builder.Append("Datas:[");
                for (int i = 0; i < Datas.Count; i++)
                {
                    // Items are appended back to back with no separator, so two rooms give
                    // {Datas:[{Id:1,…}{Id:2,…}]}; an empty list gives {}.
                    builder.Append(Datas[i].ToString());
                }
                builder.Append("]");
                builder.Append(",");
            }
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
            // A list never created stays null; an existing one is emptied in place, so references
            // held elsewhere see the cleared list.
            if (_datas != null)
            {
                _datas.Clear();
            }
        }
    }

}
