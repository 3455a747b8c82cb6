/*
 * Describes one actor in a scene as a protobuf message with sparse field numbers (1 to 8, 10 to
 * 12, 20, 30, 31 and 40) that mixes integers, strings and four kinds of nested message. Every
 * setter records its field number in the inherited memberSets map. WriteTo walks the fields in
 * ascending number order and writes only the recorded ones, also skipping null strings and null
 * nested messages. ReadFrom decodes through the same setters and hands each nested field to that
 * type's own ReadFrom inside a StartSubItem/EndSubItem pair; WriteTo does the same with the nested
 * type's WriteTo. ToString builds a one-line debug dump.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Proto.GameModel
{
    public class SceneActorData : ProtoObject
    {


        private long _id;
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                // The memberSets key is the wire field number, not the property's position. The
                // setters below jump from 8 to 10, 20, 30 and 40, and ReadFrom and WriteTo use the
                // same numbers, so all three must change together.
                _id = value;
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
            }
        }
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Assigning null marks field 2, but WriteTo skips a null Name, so the field is
                // then absent from the output.
                _name = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
            }
        }
        private long _ownerid;
        public long OwnerID
        {
            get
            {
                return _ownerid;
            }
            set
            {
                _ownerid = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
            }
        }
        private AvatarData _avatardata;
        public AvatarData AvatarData
        {
            get
            {
                return _avatardata;
            }
            set
            {
                // Assigning null marks field 4, but WriteTo then skips it because AvatarData is
                // null, so clearing the property removes the field from the output.
                _avatardata = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
            }
        }
        private TransformData _transform;
        public TransformData Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
            }
        }
        private long _roletype;
        public long RoleType
        {
            get
            {
                return _roletype;
            }
            set
            {
                // RoleType is a 64-bit value under field 6; ReadFrom and WriteTo both use the
                // Int64 calls for it.
                _roletype = value;
                if (!memberSets.ContainsKey(6))
                {
                    memberSets[6] = 1;
                }
                else
                {
                    memberSets[6]++;
                }
            }
        }
        private ActionStatusData _actionstatusdata;
        public ActionStatusData ActionStatusData
        {
            get
            {
                return _actionstatusdata;
            }
            set
            {
                _actionstatusdata = value;
                if (!memberSets.ContainsKey(7))
                {
                    memberSets[7] = 1;
                }
                else
                {
                    memberSets[7]++;
                }
            }
        }
        private MoveStatusData _movestatusdata;
        public MoveStatusData MoveStatusData
        {
            get
            {
                return _movestatusdata;
            }
            set
            {
                _movestatusdata = value;
                if (!memberSets.ContainsKey(8))
                {
                    memberSets[8] = 1;
                }
                else
                {
                    memberSets[8]++;
                }
            }
        }
        private int _hp;
        public int HP
        {
            get
            {
                return _hp;
            }
            set
            {
                _hp = value;
                // HP and MaxHP are independent fields 10 and 11; nothing in this class keeps HP
                // within MaxHP.
                if (!memberSets.ContainsKey(10))
                {
                    memberSets[10] = 1;
                }
                else
                {
                    memberSets[10]++;
                }
            }
        }
        private int _maxhp;
        public int MaxHP
        {
            get
            {
                return _maxhp;
            }
            set
            {
                _maxhp = value;
                if (!memberSets.ContainsKey(11))
                {
                    memberSets[11] = 1;
                }
                else
                {
                    memberSets[11]++;
                }
            }
        }
        private long _lv;
        public long Lv
        {
            get
            {
                return _lv;
            }
            set
            {
                _lv = value;
                if (!memberSets.ContainsKey(12))
                {
                    memberSets[12] = 1;
                }
                else
                {
                    memberSets[12]++;
                }
            }
        }
        private AvatarData _interactionavatardata;
        public AvatarData InteractionAvatarData
        {
            get
            {
                return _interactionavatardata;
            }
            set
            {
                _interactionavatardata = value;
                // InteractionAvatarData reuses the AvatarData type under field 20, so the two
                // avatar fields are told apart only by their numbers.
                if (!memberSets.ContainsKey(20))
                {
                    memberSets[20] = 1;
                }
                else
                {
                    memberSets[20]++;
                }
            }
        }
        private int _group;
        public int Group
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
                if (!memberSets.ContainsKey(30))
                {
                    memberSets[30] = 1;
                }
                else
                {
                    memberSets[30]++;
                }
            }
        }
        private int _position;
        public int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
                if (!memberSets.ContainsKey(31))
                {
                    memberSets[31] = 1;
                }
                else
                {
                    memberSets[31]++;
                }
            }
        }
        private string _sign;
        public string Sign
        {
            get
            {
                return _sign;
            }
            set
            {
                // Sign is stored as given; a null Sign still marks field 40, but WriteTo skips it.
                _sign = value;
                if (!memberSets.ContainsKey(40))
                {
                    memberSets[40] = 1;
                }
                else
                {
                    memberSets[40]++;
                }
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Decodes count bytes from index through a MemoryStream that the using block disposes;
            // index 0 with count equal to bytes.Length decodes the whole array.
            using (var stream = new MemoryStream(bytes, index, count))
            {
                ReadFrom(stream);
            }
        }
        public override void ReadFrom(System.IO.Stream stream)
        {
            // The reader is built with no type model or context because all decoding is done by
            // hand below; it is disposed once the fields are read.
            var reader = new ProtoBuf.ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }
        /// <summary>
        /// This overload is public so that an enclosing message can decode an actor from inside its
        /// own sub-item; the loop then ends where that sub-item ends.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // ClearArray is empty because there are no repeated fields. Properties missing from
            // the input keep their previous values and memberSets entries.
            ClearArray();
            int fieldId;
            while ((fieldId = reader.ReadFieldHeader()) > 0)
            {
                // Unknown field numbers are skipped in the default case.
                switch (fieldId)
                {
                    case 1:
                        Id = reader.ReadInt64();
                        break;

                    case 2:
                        Name = reader.ReadString();
                        break;

                    case 3:
                        OwnerID = reader.ReadInt64();
                        break;

                    case 4:
                        // A new AvatarData is built for each occurrence, so a repeated field 4
                        // replaces the earlier value instead of merging into it. StartSubItem
                        // confines the nested ReadFrom to this item's bytes, and EndSubItem
                        // returns to the outer message.
                        var avatarDataSubItem = new AvatarData();
                        var avatarDataToken = ProtoReader.StartSubItem(reader);
                        avatarDataSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(avatarDataToken, reader);
                        AvatarData = avatarDataSubItem;
                        break;

                    case 5:
                        var transformSubItem = new TransformData();
                        var transformToken = ProtoReader.StartSubItem(reader);
                        transformSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(transformToken, reader);
                        // The property is assigned only after EndSubItem, so Transform is set once
                        // its sub-item has been read in full.
                        Transform = transformSubItem;
                        break;

                    case 6:
                        RoleType = reader.ReadInt64();
                        break;

                    case 7:
                        var actionStatusDataSubItem = new ActionStatusData();
                        var actionStatusDataToken = ProtoReader.StartSubItem(reader);
                        actionStatusDataSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(actionStatusDataToken, reader);
                        ActionStatusData = actionStatusDataSubItem;
                        break;

                    case 8:
                        var moveStatusDataSubItem = new MoveStatusData();
                        var moveStatusDataToken = ProtoReader.StartSubItem(reader);
                        moveStatusDataSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(moveStatusDataToken, reader);
                        MoveStatusData = moveStatusDataSubItem;
                        break;

                    case 10:
                        // Int fields are read as 32-bit varints; a negative HP arrives as a
                        // ten-byte sign-extended varint and is narrowed back to int here.
                        HP = reader.ReadInt32();
                        break;

                    case 11:
                        MaxHP = reader.ReadInt32();
                        break;

                    case 12:
                        // Lv is 64-bit, unlike HP and MaxHP, and must be read with ReadInt64 to
                        // match the WriteInt64 used for field 12.
                        Lv = reader.ReadInt64();
                        break;

                    case 20:
                        var interactionAvatarDataSubItem = new AvatarData();
                        var interactionAvatarDataToken = ProtoReader.StartSubItem(reader);
                        interactionAvatarDataSubItem.ReadFrom(reader);
                        ProtoReader.EndSubItem(interactionAvatarDataToken, reader);
                        // Field 20 is decoded with the same steps as field 4 but into its own
                        // AvatarData instance, so the two avatars never share an object.
                        InteractionAvatarData = interactionAvatarDataSubItem;
                        break;

                    case 30:
                        Group = reader.ReadInt32();
                        break;

                    case 31:
                        Position = reader.ReadInt32();
                        break;

                    case 40:
                        // Field 40 is the highest number here; its header needs two bytes,
                        // (40<<3)|2 = 322, encoded as 0xC2 0x02.
                        Sign = reader.ReadString();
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
            // ProtoWriter buffers output, and Close flushes it to the stream.
            writer.Close();
        }
        public void WriteTo(ProtoWriter writer)
        {

            // The test is on whether Id was ever assigned, not on its value, so an actor built
            // with no assignments encodes to an empty message.
            if (memberSets.ContainsKey(1))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
            }


            if (memberSets.ContainsKey(2))
            {
                if (Name != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(Name, writer);
                }
            }


            if (memberSets.ContainsKey(3))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(OwnerID, writer);
            }


            if (memberSets.ContainsKey(4))
            {
                // A nested message needs both the memberSets mark and a non-null value. When both
                // hold, the nested WriteTo writes its own fields between the markers that
                // StartSubItem and EndSubItem produce.
                if (AvatarData != null)
                {

                    // For a group the header byte is (4<<3)|3 = 35 (0x23), and the closing marker
                    // is (4<<3)|4 = 36 (0x24).
                    ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
                    var avatarDataToken = ProtoWriter.StartSubItem(AvatarData, writer);
                    AvatarData.WriteTo(writer);
                    ProtoWriter.EndSubItem(avatarDataToken, writer);
                }
            }


            if (memberSets.ContainsKey(5))
            {
                if (Transform != null)
                {

                    // Transform, ActionStatusData and MoveStatusData follow the same pattern under
                    // fields 5, 7 and 8, each closed by its own end marker.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
                    var transformToken = ProtoWriter.StartSubItem(Transform, writer);
                    Transform.WriteTo(writer);
                    ProtoWriter.EndSubItem(transformToken, writer);
                }
            }


            if (memberSets.ContainsKey(6))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(RoleType, writer);
            }


            if (memberSets.ContainsKey(7))
            {
                if (ActionStatusData != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.StartGroup, writer);
                    var actionStatusDataToken = ProtoWriter.StartSubItem(ActionStatusData, writer);
                    ActionStatusData.WriteTo(writer);
                    ProtoWriter.EndSubItem(actionStatusDataToken, writer);
                }
            }


            if (memberSets.ContainsKey(8))
            {
                if (MoveStatusData != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(8, WireType.StartGroup, writer);
                    var moveStatusDataToken = ProtoWriter.StartSubItem(MoveStatusData, writer);
                    MoveStatusData.WriteTo(writer);
                    ProtoWriter.EndSubItem(moveStatusDataToken, writer);
                }
            }


            if (memberSets.ContainsKey(10))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
                // HP is written as a 32-bit varint; a value of 100 takes one header byte (10<<3)|0
                // = 0x50 and one value byte, 0x64.
                ProtoBuf.ProtoWriter.WriteInt32(HP, writer);
            }


            if (memberSets.ContainsKey(11))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(MaxHP, writer);
            }


            if (memberSets.ContainsKey(12))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt64(Lv, writer);
            }


            if (memberSets.ContainsKey(20))
            {
                if (InteractionAvatarData != null)
                {

                    // Field 20's group header is longer than one byte: (20<<3)|3 = 163, written as
                    // the varint 0xA3 0x01.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(20, WireType.StartGroup, writer);
                    var interactionAvatarDataToken = ProtoWriter.StartSubItem(InteractionAvatarData, writer);
                    InteractionAvatarData.WriteTo(writer);
                    ProtoWriter.EndSubItem(interactionAvatarDataToken, writer);
                }
            }


            if (memberSets.ContainsKey(30))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
                // Group and Position are plain int32 varints under fields 30 and 31. Field 31's
                // header, (31<<3)|0 = 248, takes two bytes: 0xF8 0x01.
                ProtoBuf.ProtoWriter.WriteInt32(Group, writer);
            }


            if (memberSets.ContainsKey(31))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(Position, writer);
            }


            if (memberSets.ContainsKey(40))
            {
                if (Sign != null)
                {

                    ProtoBuf.ProtoWriter.WriteFieldHeader(40, WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(Sign, writer);
                }
            }

        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            // Value-type fields are printed even when never assigned, showing 0, so this string
            // does not show which fields WriteTo would write.
            builder.Append("Id:" + Id.ToString());
            builder.Append(",");
            if (null != Name)
            {
                builder.Append("Name:" + Name.ToString());
                builder.Append(",");
            }
            builder.Append("OwnerID:" + OwnerID.ToString());
            builder.Append(",");
            // Nested messages are printed through their own ToString and left out when null, in
            // the same way as Name and Sign.
            if (null != AvatarData)
            {
                builder.Append("AvatarData:" + AvatarData.ToString());
                builder.Append(",");
            }
            if (null != Transform)
            {
                builder.Append("Transform:" + Transform.ToString());
                builder.Append(",");
            }
            builder.Append("RoleType:" + RoleType.ToString());
            builder.Append(",");
            if (null != ActionStatusData)
            {
                builder.Append("ActionStatusData:" + ActionStatusData.ToString());
                builder.Append(",");
            }
            if (null != MoveStatusData)
            {
                builder.Append("MoveStatusData:" + MoveStatusData.ToString());
                builder.Append(",");
            }
            builder.Append("HP:" + HP.ToString());
            builder.Append(",");
            builder.Append("MaxHP:" + MaxHP.ToString());
            builder.Append(",");
            builder.Append("Lv:" + Lv.ToString());
            builder.Append(",");
            if (null != InteractionAvatarData)
            {
                builder.Append("InteractionAvatarData:" + InteractionAvatarData.ToString());
                builder.Append(",");
            }
            builder.Append("Group:" + Group.ToString());
            builder.Append(",");
            builder.Append("Position:" + Position.ToString());
            builder.Append(",");
            if (null != Sign)
            {
                builder.Append("Sign:" + Sign.ToString());
                builder.Append(",");
            }
            // Every entry is followed by a comma, so the final one is removed here. With only Id 5
            // set, the output still lists every value field:
            // {Id:5,OwnerID:0,RoleType:0,HP:0,MaxHP:0,Lv:0,Group:0,Position:0}.
            if (builder[builder.Length - 1] == ',')
            {
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
            return builder.ToString();
        }
        private void ClearArray()
        {
        }
    }

}
