/*
 * Stores three single-precision coordinates and encodes them as protobuf fields 1 to 3 with the
 * 32-bit fixed wire type, using protobuf-net. Each setter records its field number in the
 * inherited memberSets dictionary. WriteTo emits only recorded coordinates, so a vector with just
 * X assigned encodes one field. ReadFrom reads each present coordinate with ReadSingle and assigns
 * it through the setter, so it is recorded.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using System.Text;

namespace Proto.GameModel {
    public class Vector3Data : ProtoObject {
        private float _x;
        private float _y;
        private float _z;
        public float X {
            get { return this._x; }
            set {
                this._x = value;
                // Key 1 is field X. Assigning 0f still records it, so the zero is written.
                if (!this.memberSets.ContainsKey(1))
                    this.memberSets[1] = 1;
                else
                    this.memberSets[1]++;
            }
        }
        
        public float Y {
            get { return this._y; }
            set {
                this._y = value;
                if (!this.memberSets.ContainsKey(2))
                    this.memberSets[2] = 1;
                else
                    this.memberSets[2]++;
            }
        }
        
        public float Z {
            get { return this._z; }
            set {
                this._z = value;
                if (!this.memberSets.ContainsKey(3))
                    this.memberSets[3] = 1;
                else
                    this.memberSets[3]++;
            }
        }
        
        
        public override void ReadFrom(byte[] bytes, int index, int count) {
            using (MemoryStream stream = new MemoryStream(bytes, index, count)) {
                this.ReadFrom(stream);
            }
        }
        
        public override void ReadFrom(Stream stream) {
            ProtoReader reader = new ProtoReader(stream, null, null);
            this.ReadFrom(reader);
            reader.Dispose();
        }
        
        /// <summary>
        /// Coordinates missing from the input keep their previous values, since this method resets
        /// neither the fields nor their records.
        /// </summary>
        public void ReadFrom(ProtoReader reader) {
            this.ClearArray();
            int field;
            while ((field = reader.ReadFieldHeader()) != 0) {
                switch (field) {
                    case 1:
                        this.X = reader.ReadSingle();
                        break;
                    case 2:
                        this.Y = reader.ReadSingle();
                        break;
                    case 3:
                        this.Z = reader.ReadSingle();
                        break;
                    default:
                        reader.SkipField();
                        break;
                }
            }
        }
        
        public override void WriteTo(Stream stream) {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            this.WriteTo(writer);
            writer.Close();
        }
        
        /// <summary>
        /// Fixed32 writes each float as exactly four bytes, so three recorded coordinates occupy
        /// three one-byte headers plus twelve bytes.
        /// </summary>
        public void WriteTo(ProtoWriter writer) {
            if (this.memberSets.ContainsKey(1)) {
                ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, writer);
                ProtoWriter.WriteSingle(this.X, writer);
            }
            
            if (this.memberSets.ContainsKey(2)) {
                ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
                ProtoWriter.WriteSingle(this.Y, writer);
            }
            
            if (this.memberSets.ContainsKey(3)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
                ProtoWriter.WriteSingle(this.Z, writer);
            }
        }
        
        /// <summary>
        /// All three coordinates are printed, using the float's default string conversion, which
        /// follows the current culture. For example, 1, 2 and 3 give "{X:1,Y:2,Z:3}".
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("X:" + this.X);
            sb.Append(",");
            sb.Append("Y:" + this.Y);
            sb.Append(",");
            sb.Append("Z:" + this.Z);
            sb.Append(",");
            if (sb[sb.Length - 1] == ',') sb.Remove(sb.Length - 1, 1);
            sb.Append("}");
            return sb.ToString();
        }
        
        /// <summary>
        /// No list fields, so nothing is cleared before decoding.
        /// </summary>
        private void ClearArray() {
        }
    }
}
