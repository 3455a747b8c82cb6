/*
 * A batch of scene objects travels as one payload: this message holds a repeated list of
 * SceneObjectData as field 1. ReadFrom empties the list, then appends one parsed SceneObjectData
 * for each field-1 occurrence in wire order. WriteTo writes each item as its own group-typed field
 * 1, and ToString concatenates the items' own ToString output.
 */
using Proto;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    public class SceneObjectDataList : ProtoObject
    {
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private List<SceneObjectData> _datas;
        public List<SceneObjectData> Datas
        {
            // The list is created on first access so that Add in ReadFrom and outside callers
            // never see null.
            get
            {
                if (this._datas == null)
                {
                    _datas = new List<SceneObjectData>();
                }
                return _datas;
            }
            private set { _datas = value;}
        }
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // Clearing first stops a repeated ReadFrom on the same object from appending to the
            // previous contents.
            this.ClearArray();
            int fieldID;

            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
                        // Each occurrence produces a new SceneObjectData parsed within its
                        // sub-item and appended, so order and duplicates are preserved.
                        var Datas_Task = new SceneObjectData();
                        var Datas_Token = ProtoReader.StartSubItem(reader);
                        Datas_Task.ReadFrom(reader);
                        ProtoReader.EndSubItem(Datas_Token, reader);
                        this.Datas.Add(Datas_Task);
                        break;
                    default:
                        reader.SkipField();
                        break;
        		}
            }
		}
        public override void WriteTo(Stream stream)
        {
            // Lets do auto serialize.
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
		
        public void WriteTo(ProtoWriter writer)
        {
            // A missing list and an empty list both write nothing, so either one reads back as an
            // empty list.
            if (this._datas != null && this._datas.Count > 0)
            {
                for (int i = 0; i < this.Datas.Count; i++)
                {
                    SceneObjectData Datas_i = this.Datas[i];
                    // The field-1 group key is (1 << 3) | 3 = 11. SceneObjectData.WriteTo writes
                    // the item's fields between this header and EndSubItem.
                    ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                    var Datas_Token = ProtoWriter.StartSubItem(this.Datas, writer);
                    Datas_i.WriteTo(writer);
                    ProtoWriter.EndSubItem(Datas_Token, writer);
                }
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            // The items are concatenated with no separator, so two objects print as
            // Datas:[{...}{...}], and an empty list prints as {}.
            if (_datas != null && _datas.Count > 0) {
                result.Append("Datas:[");
                for (int i = 0; i < this.Datas.Count; i++) {
                    result.Append(this.Datas[i].ToString());
                }
                result.Append("],");
            }
            if (result[result.Length - 1] == ',')
            {
                result.Remove(result.Length - 1, 1);
            }
            result.Append("}");
            return result.ToString();
        }
        private void ClearArray()
        {
            if (_datas != null)
            {
                _datas.Clear();
            }
        }
    }
}
