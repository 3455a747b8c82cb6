/*
 * Holds one scene component's name, description, asset and code strings and a placement target,
 * and converts them to and from protobuf wire format with protobuf-net's ProtoReader and
 * ProtoWriter. Every property setter marks its field tag in the inherited memberSets map, and
 * ReadFrom decodes through those setters. WriteTo emits only marked tags, and string fields also
 * need a non-null value. The class has no repeated fields, so ClearArray has nothing to empty.
 * ToString renders the current values for debugging.
 */
namespace Proto.GameModel
{
    using System.IO;
    using System.Text;
    using ProtoBuf;
    /// <summary>
    /// The nine fields use tags 1 to 9. Id and PlaceTarget are the only ones that are not strings.
    /// </summary>
    public class SceneComponentTypeData : ProtoObject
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
                _id = value;
                // The first assignment adds key 1 with the value 1, and each later assignment
                // increments it. Only the key's presence matters to WriteTo.
                if (!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;
                }
                return;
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
                _name = value;
                if (!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;
                }
                return;
            }
        }
        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                if (!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;
                }
                return;
            }
        }
        private string _bundle;
        public string Bundle
        {
            get
            {
                return _bundle;
            }
            set
            {
                _bundle = value;
                if (!memberSets.ContainsKey(4))
                {
                    memberSets[4] = 1;
                }
                else
                {
                    memberSets[4]++;
                }
                return;
            }
        }
        private string _code;
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
                if (!memberSets.ContainsKey(5))
                {
                    memberSets[5] = 1;
                }
                else
                {
                    memberSets[5]++;
                }
                return;
            }
        }
        private string _icon;
        public string Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                if (!memberSets.ContainsKey(6))
                {
                    memberSets[6] = 1;
                }
                else
                {
                    memberSets[6]++;
                }
                return;
            }
        }
        private PlaceTarget _placetarget;
        public PlaceTarget PlaceTarget
        {
            get
            {
                return _placetarget;
            }
            set
            {
                // PlaceTarget is an enum stored under tag 7 and sent as its int value.
                _placetarget = value;
                if (!memberSets.ContainsKey(7))
                {
                    memberSets[7] = 1;
                }
                else
                {
                    memberSets[7]++;
                }
                return;
            }
        }
        private string _sidebundle;
        public string SideBundle
        {
            get
            {
                return _sidebundle;
            }
            set
            {
                _sidebundle = value;
                if (!memberSets.ContainsKey(8))
                {
                    memberSets[8] = 1;
                }
                else
                {
                    memberSets[8]++;
                }
                return;
            }
        }
        private string _sidecode;
        public string SideCode
        {
            get
            {
                return _sidecode;
            }
            set
            {
                _sidecode = value;
                if (!memberSets.ContainsKey(9))
                {
                    memberSets[9] = 1;
                }
                else
                {
                    memberSets[9]++;
                }
                return;
            }
        }
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            // Decodes only bytes[index] through bytes[index + count - 1]. With index 2 and count
            // 6, that is bytes 2 to 7.
            using (var stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
            return;
        }
        
        public override void ReadFrom(Stream stream)
        {
            // The reader is disposed once the whole message has been read.
            var reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
            return;
        }
        /// <summary>
        /// Merges into the current object rather than resetting it: fields absent from the input
        /// keep their old values and memberSets entries. Unknown tags are skipped.
        /// </summary>
        public void ReadFrom(ProtoReader reader)
        {
            // ClearArray returns at once here, so nothing is reset before the loop.
            this.ClearArray();
            var tag = 0;
            for (;;)
            {
                tag = reader.ReadFieldHeader();
                // A header of 0 means the input is exhausted and ends the loop.
                if (tag == 0) break;
                switch (tag)
                {
                    case 1:
                        this.Id = reader.ReadInt64();
                        break;
                    case 2:
                        this.Name = reader.ReadString();
                        break;
                    case 3:
                        this.Description = reader.ReadString();
                        break;
                    case 4:
                        this.Bundle = reader.ReadString();
                        break;
                    case 5:
                        this.Code = reader.ReadString();
                        break;
                    case 6:
                        this.Icon = reader.ReadString();
                        break;
                    case 7:
                        // The int is cast to PlaceTarget without checking that it names a member.
                        // An unnamed number is stored and written back unchanged.
                        this.PlaceTarget = (PlaceTarget) reader.ReadInt32();
                        break;
                    case 8:
                        this.SideBundle = reader.ReadString();
                        break;
                    case 9:
                        this.SideCode = reader.ReadString();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
            return;
        }
        public override void WriteTo(Stream stream)
        {
            // Closing the writer flushes its buffered bytes into the stream, so the stream
            // contents are complete only after this call.
            var writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
            return;
        }
        
        /// <summary>
        /// Writes tags in ascending order from 1 to 9. An Id or PlaceTarget of 0 is still written
        /// if it was assigned. For example, after Name = "x" and then Name = null, memberSets holds
        /// key 2, but no tag 2 is written.
        /// </summary>
        public void WriteTo(ProtoWriter writer)
        {
            if (this.memberSets.ContainsKey(1) == true)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt64(this.Id, writer);
            }
            if (this.memberSets.ContainsKey(2) == true)
            {
                if (this.Name != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(this.Name, writer);
                }
            }
            if (this.memberSets.ContainsKey(3) == true)
            {
                if (this.Description != null)
                {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    ProtoWriter.WriteString(this.Description, writer);
                }
            }
            if (this.memberSets.ContainsKey(4) == true)
            {
                if (this.Bundle != null)
                {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    ProtoWriter.WriteString(this.Bundle, writer);
                }
            }
            if (this.memberSets.ContainsKey(5) == true)
            {
                if (this.Code != null)
                {
                    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    ProtoWriter.WriteString(this.Code, writer);
                }
            }
            if (this.memberSets.ContainsKey(6) == true)
            {
                if (this.Icon != null)
                {
                    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                    ProtoWriter.WriteString(this.Icon, writer);
                }
            }
            if (this.memberSets.ContainsKey(7) == true)
            {
                // PlaceTarget is written as a Variant int, matching the ReadInt32 cast in
                // ReadFrom.
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)this.PlaceTarget, writer);
            }
            if (this.memberSets.ContainsKey(8) == true)
            {
                if (this.SideBundle != null)
                {
                    ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
                    ProtoWriter.WriteString(this.SideBundle, writer);
                }
            }
            if (this.memberSets.ContainsKey(9) == true)
            {
                if (this.SideCode != null)
                {
                    ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                    ProtoWriter.WriteString(this.SideCode, writer);
                }
            }
            return;
        }
        /// <summary>
        /// Id and PlaceTarget always print, even when never assigned, while null strings are left
        /// out. A fresh object therefore prints only Id and PlaceTarget.
        /// </summary>
        public override string ToString()
        {
            var ret = new StringBuilder();
            ret.Append("{");
            ret.Append("Id:" + this.Id);
            ret.Append(",");
            if (this.Name != null)
            {
                ret.Append("Name:" + this.Name);
                ret.Append(",");
            }
            if (this.Description != null)
            {
                ret.Append("Description:" + this.Description);
                ret.Append(",");
            }
            if (this.Bundle != null)
            {
                ret.Append("Bundle:" + this.Bundle);
                ret.Append(",");
            }
            if (this.Code != null)
            {
                ret.Append("Code:" + this.Code);
                ret.Append(",");
            }
            if (this.Icon != null)
            {
                ret.Append("Icon:" + this.Icon);
                ret.Append(",");
            }
            ret.Append("PlaceTarget:" + this.PlaceTarget);
            ret.Append(",");
            if (this.SideBundle != null)
            {
                ret.Append("SideBundle:" + this.SideBundle);
                ret.Append(",");
            }
            if (this.SideCode != null)
            {
                ret.Append("SideCode:" + this.SideCode);
                ret.Append(",");
            }
            // The text always ends in a comma here, since PlaceTarget adds one unconditionally and
            // every later field adds its own. This step trims it before the closing brace.
            if (ret[ret.Length - 1] == ',')
            {
                ret.Remove(ret.Length - 1, 1);
            };
            ret.Append("}");
            return ret.ToString();
        }
        /// <summary>
        /// There are no lists to empty, so this returns at once.
        /// </summary>
        private void ClearArray()
        {
            return;
        }
    }
}
