/*
 * Wraps a SceneData together with an entry rule and a password as one protobuf message, converting
 * it to and from the wire format with ProtoReader and ProtoWriter. Setters record their field
 * numbers in the inherited memberSets map, and WriteTo sends only recorded fields, skipping null
 * ones. The nested SceneData is read and written as a sub-item, so its own memberSets decide which
 * scene fields appear inside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
    [System.SerializableAttribute()]
    public partial class ServiceSceneData : ProtoObject
    {
        private SceneData _data = default(SceneData);
        /// <summary>
        /// Carried on the wire as a 32-bit integer, converted by casts in ReadFrom and WriteTo.
        /// </summary>
        private SceneEnterRule _enterrule = default(SceneEnterRule);
        private string _password;
        
        //Serialized scene data
        public SceneData Data 
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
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

        //Entry Condition
        public SceneEnterRule EnterRule 
        {
            get
            {
                return _enterrule;
            }
            set
            {
                _enterrule = value;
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

        //Entry password
        public string Password 
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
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
            this.ClearArray();
            
            int field;
            while ((field = reader.ReadFieldHeader()) != 0)
            {
                switch(field){
                
                case 1:
                    // A fresh SceneData is built for each field-1 entry, so a repeated entry
                    // replaces the earlier scene instead of merging with it;
                    // StartSubItem/EndSubItem keep data.ReadFrom inside the nested message.
                    var data = new SceneData();
                    SubItemToken dataToken = ProtoReader.StartSubItem(reader);
                    data.ReadFrom(reader);
                    ProtoReader.EndSubItem(dataToken, reader);
                    this.Data = data;
                    break;
                
                case 2:
                    // The Int32 is cast straight to SceneEnterRule with no range check here, so an
                    // unrecognised number is kept as is and written back unchanged.
                    this.EnterRule = (SceneEnterRule)reader.ReadInt32();
                    break;
                
                case 3:
                    this.Password = reader.ReadString();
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
            if(memberSets.ContainsKey(1)){
            // Data assigned as null keeps key 1 in memberSets but writes nothing.
            if(Data != null){
                ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
                SubItemToken dataToken = ProtoWriter.StartSubItem(Data, writer);
                Data.WriteTo(writer);
                ProtoWriter.EndSubItem(dataToken, writer);
            }}
            if(memberSets.ContainsKey(2)){
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                // The cast back to int yields the same number that ReadFrom received.
                ProtoWriter.WriteInt32((int)EnterRule, writer);
            }
            if(memberSets.ContainsKey(3)){
            if(Password != null){
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoWriter.WriteString(Password, writer);
            }}
        }
        
        public override string ToString()
        {
            // Example: a null Data, a Password of "p" and any EnterRule give
            // {EnterRule:X,Password:p}, where X is whatever EnterRule.ToString() returns;
            // EnterRule is always printed, and Password appears whenever it is non-null.
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            if(Data != null){
                builder.Append("Data:" + Data.ToString());
                builder.Append(",");
            }
            builder.Append("EnterRule:" + EnterRule.ToString());
            builder.Append(",");
            if(Password != null){
                builder.Append("Password:" + Password.ToString());
                builder.Append(",");
            }
            // The builder always holds at least "{", so Length - 1 is a valid index.
            if(builder[builder.Length - 1] == ','){
                builder.Remove(builder.Length - 1, 1);
            }
            builder.Append("}");
           return builder.ToString();
        }
        
        
        /// <summary>
        /// With no list fields there is nothing to reset, so values from an earlier read remain
        /// unless the new message carries them.
        /// </summary>
        void ClearArray()
        {
        }
    }
}
