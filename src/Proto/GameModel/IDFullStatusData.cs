/*
 * Combines a long id (field 1) with a nested MoveStatusData (field 2) and a nested
 * ActionStatusData (field 3) in one protocol buffer message. Setters mark each tag in memberSets,
 * and WriteTo writes only marked tags, in the order 1, 2, 3. Each nested record is parsed or
 * written by its own ReadFrom/WriteTo inside a sub-item bracket on the shared reader or writer.
 * The two properties share their type names; C# resolves each name to the type in declarations and
 * constructor calls, and to the property elsewhere.
 */
namespace Proto.GameModel
{
    using System.Text;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.IO;

    public class IDFullStatusData : ProtoObject
    {
        private long _id;
        private MoveStatusData _movestatusdata;
        private ActionStatusData _actionstatusdata;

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

        public MoveStatusData MoveStatusData
        {
            get { return _movestatusdata; }
            set
            {
                // Only the reference is stored, so later changes made through the caller's
                // MoveStatusData object show up in what WriteTo writes.
                _movestatusdata = value;
                if (!memberSets.ContainsKey(2))
                    memberSets[2] = 1;
                else
                    memberSets[2]++;
            }
        }

        public ActionStatusData ActionStatusData
        {
            get { return _actionstatusdata; }
            set
            {
                _actionstatusdata = value;
                if (!memberSets.ContainsKey(3))
                    memberSets[3] = 1;
                else
                    memberSets[3]++;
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
        /// The header loop ends when ReadFieldHeader returns 0. ClearArray is empty, so fields
        /// absent from the input keep their earlier values and marks. Fields 2 and 3 may arrive in
        /// any order.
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
                        // Each occurrence creates a new MoveStatusData, so a repeated field 2
                        // replaces the previous one instead of merging with it.
                        MoveStatusData f_2 = new MoveStatusData();
                        // StartSubItem bounds the nested parse to field 2, and EndSubItem must
                        // follow to resume reading this message's fields.
                        SubItemToken subItemToken_MoveStatusData = ProtoReader.StartSubItem(reader);
                        f_2.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_MoveStatusData,reader);
                        MoveStatusData = f_2;
                        break;
                    case 3:
                        ActionStatusData f_3 = new ActionStatusData();
                        // The same bracketing is used for the action record. Its nested loop stops
                        // at the end of field 3, not at the end of the whole input.
                        SubItemToken subItemToken_ActionStatusData = ProtoReader.StartSubItem(reader);
                        f_3.ReadFrom(reader);
                        ProtoReader.EndSubItem(subItemToken_ActionStatusData,reader);
                        ActionStatusData = f_3;
                        break;
                    default:
                        // Skipping unknown tags keeps parsing going when the sender has added
                        // fields.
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
        /// Example: with Id 9 set, a MoveStatusData assigned and ActionStatusData never assigned,
        /// tags 1 and 2 are written and tag 3 is omitted. Assigning null to a nested property also
        /// writes nothing for that tag.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            if (memberSets.ContainsKey(1))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(Id, writer);
            }
            if (memberSets.ContainsKey(2))
            {
                if (MoveStatusData != null)
                {
                    // Nested records are framed as groups with start and end markers rather than
                    // length prefixes.
                    ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
                    SubItemToken subItemToken_MoveStatusData = ProtoWriter.StartSubItem(MoveStatusData, writer);
                    MoveStatusData.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_MoveStatusData, writer);
                }
            }
            if (memberSets.ContainsKey(3))
            {
                if (ActionStatusData != null)
                {
                    ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
                    SubItemToken subItemToken_ActionStatusData = ProtoWriter.StartSubItem(ActionStatusData, writer);
                    ActionStatusData.WriteTo( writer);
                    ProtoWriter.EndSubItem(subItemToken_ActionStatusData, writer);
                }
            }
        }

        /// <summary>
        /// Example: Id 9 with only a move record gives "{Id:9,MoveStatusData:{...}}"; the final
        /// comma is trimmed before the closing brace.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:" + Id.ToString());
            sb.Append(",");
            if (MoveStatusData != null)
            {
                sb.Append("MoveStatusData:" + MoveStatusData.ToString());
                sb.Append(",");
            }
            if (ActionStatusData != null)
            {
                sb.Append("ActionStatusData:" + ActionStatusData.ToString());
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
