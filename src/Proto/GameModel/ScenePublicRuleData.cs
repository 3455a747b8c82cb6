/*
 * Holds three on/off permissions for a scene and converts them to and from the protobuf wire
 * format; SceneData carries it nested as field 51. Each setter records its field number in the
 * inherited memberSets map, and WriteTo emits only recorded flags, so a permission that was never
 * assigned is left off the wire rather than sent as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
    [System.SerializableAttribute()]
    public partial class ScenePublicRuleData : ProtoObject
    {
        /// <summary>
        /// All flags default to false, so on a freshly created object a flag that was not sent
        /// reads the same as one sent as false.
        /// </summary>
        private bool _canspeak = false;
        private bool _canshowsign = false;
        private bool _canfly = false;
        
        //Permission to speak
        public bool CanSpeak 
        {
            get
            {
                return _canspeak;
            }
            set
            {
                _canspeak = value;
                // Key 1 matches case 1 in ReadFrom and the field header in WriteTo; the count
                // grows with each assignment, but only the key's presence is checked.
                if(!memberSets.ContainsKey(1))
                {
                    memberSets[1] = 1;
                }
                else
                {
                    memberSets[1]++;  
                }
            }
        }

        //Authorization to publish notices
        public bool CanShowSign 
        {
            get
            {
                return _canshowsign;
            }
            set
            {
                _canshowsign = value;
                if(!memberSets.ContainsKey(2))
                {
                    memberSets[2] = 1;
                }
                else
                {
                    memberSets[2]++;  
                }
            }
        }

        //Flying permissions
        public bool CanFly 
        {
            get
            {
                return _canfly;
            }
            set
            {
                _canfly = value;
                if(!memberSets.ContainsKey(3))
                {
                    memberSets[3] = 1;
                }
                else
                {
                    memberSets[3]++;  
                }
            }
        }

        public override void ReadFrom(byte[] bytes, int index, int count)
        {
            using (MemoryStream stream = new MemoryStream(bytes, index, count))
            {
                this.ReadFrom(stream);
            }
        }
        public override void ReadFrom (Stream stream)
        {
            ProtoReader reader = new ProtoReader(stream, null, null);
            ReadFrom(reader);
            reader.Dispose();
        }

        public void ReadFrom(ProtoReader reader)
        {
            // With no lists this call does nothing, so flags from an earlier read stay unless the
            // new message carries them.
            this.ClearArray();
            
            int field;
            while ((field = reader.ReadFieldHeader()) != 0)
            {
                switch(field){
                
                case 1:
                    // Each read goes through the setter, so a flag that was received is also sent
                    // back by WriteTo.
                    this.CanSpeak = reader.ReadBoolean();
                    break;
                
                case 2:
                    this.CanShowSign = reader.ReadBoolean();
                    break;
                
                case 3:
                    this.CanFly = reader.ReadBoolean();
                    break;
                
                default:
                    reader.SkipField();
                    break;
                }        
            }
        }
        
        
        public override void WriteTo(Stream stream)
        {
            ProtoWriter writer = new ProtoWriter(stream, null, null);
            WriteTo(writer);
            writer.Close();
        }
        
        public void WriteTo(ProtoWriter writer)
        {
            // Assigning false through the setter still sends field 1, carrying the value false.
            if(memberSets.ContainsKey(1)){
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(CanSpeak, writer);
            }
            if(memberSets.ContainsKey(2)){
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(CanShowSign, writer);
            }
            if(memberSets.ContainsKey(3)){
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(CanFly, writer);
            }
        }
        
        /// <summary>
        /// Example: CanSpeak true and the other two false gives
        /// {CanSpeak:True,CanShowSign:False,CanFly:False}, because bool.ToString yields True or
        /// False; all three flags are printed whether they were set or not.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("CanSpeak:" + CanSpeak.ToString());
            builder.Append(",");
            builder.Append("CanShowSign:" + CanShowSign.ToString());
            builder.Append(",");
            builder.Append("CanFly:" + CanFly.ToString());
            builder.Append(",");
            // The last flag always leaves a trailing comma, so this check always removes one.
            if(builder[builder.Length - 1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
           return builder.ToString();
        }
        
        
        void ClearArray()
        {
        }
    }
}
