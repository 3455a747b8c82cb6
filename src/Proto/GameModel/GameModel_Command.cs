/*
 * Two single-field protobuf messages, TestData and JsonCommand, each carry one string Msg as field
 * 1 and use identical read, write and ToString logic. As a result, bytes written by one type parse
 * unchanged as the other. Assigning Msg marks field 1 in the inherited memberSets map, and WriteTo
 * emits the string only when it is marked and non-null.
 */
using Proto;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto.GameModel
{
    public class TestData : ProtoObject
    {
        /// <summary>
        /// Parses only bytes[index .. index+count) through a disposable MemoryStream.
        /// </summary>
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private string _msg;
        public string Msg
        {
            get { return _msg; }
            // Marks field 1 even when null is assigned, but the null check in WriteTo still keeps
            // a null Msg off the wire.
            set { _msg = value;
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
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            int fieldID;

            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						// A zero-length string on the wire yields "" rather than null, and it
						// still marks field 1.
						this.Msg = reader.ReadString();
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
            if (this.memberSets.ContainsKey(1))
            {
                // Msg is written only when it is both assigned and non-null.
                if (this.Msg != null)
                {
			        // For Msg "hi" the output is 0x0A ((1 << 3) | 2 for the length-delimited wire
			        // type), the length 0x02, then the UTF-8 bytes for h and i.
			        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			        ProtoWriter.WriteString(this.Msg, writer);
                }
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            // When Msg is null, nothing is appended after "{". The check below then finds no
            // trailing comma, so the result is {}.
            if (this.Msg != null) {
                result.Append("Msg:" + this.Msg.ToString());
                result.Append(",");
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
        }
    }
    /// <summary>
    /// JsonCommand holds its text as a plain string. Nothing here parses or checks the content.
    /// </summary>
    public class JsonCommand : ProtoObject
    {
        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count))
            {
                this.ReadFrom((Stream)stream);
            }
        }
        private string _msg;
        public string Msg
        {
            get { return _msg; }
            // Same marking rule as TestData: any assignment, including null, marks field 1.
            set { _msg = value;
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
        public override void ReadFrom(Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            this.ClearArray();
            int fieldID;

            while ((fieldID = reader.ReadFieldHeader()) != 0)
            {
                switch (fieldID)
                {
                    case 1:
						// Repeated field-1 occurrences overwrite each other, so only the last
						// string is kept.
						this.Msg = reader.ReadString();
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
            if (this.memberSets.ContainsKey(1))
            {
                // A marked but null Msg writes nothing, so on the wire it looks the same as an
                // unset one.
                if (this.Msg != null)
                {
			        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			        ProtoWriter.WriteString(this.Msg, writer);
                }
            }
        }
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("{");
            // A null Msg produces {}, while "" produces {Msg:}.
            if (this.Msg != null) {
                result.Append("Msg:" + this.Msg.ToString());
                result.Append(",");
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
        }
    }
}
