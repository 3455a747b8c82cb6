/*
 * Protobuf message for an item type, with field coding written by hand on protobuf-net's
 * ProtoReader and ProtoWriter, plus lazy parsing of its JSON function strings into ItemFunction
 * objects. Each scalar setter records its field number in the inherited memberSets map, and
 * WriteTo emits only recorded fields, so a property never assigned is left off the wire. ReadFrom
 * clears the function strings and assigns through the setters, so fields it reads are marked and
 * will be written back. Functions parses FunctionStrings on first access and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ProtoBuf;
using GameModel;
using System.Json;
using GameModel.Json;
using GameModel.Control;
using UnityEngine;

namespace Proto.GameModel
{
	#region ItemTypeData
	public class ItemTypeData : ProtoObject
	{
        /// <summary>
        /// Cache of parsed functions. It is null until Functions is read while at least one
        /// function string exists.
        /// </summary>
        private List<ItemFunction> _functions;

        public List<ItemFunction> Functions
        {
            get
            {
                // With no function strings the getter returns null rather than an empty list and
                // caches nothing, so a later read tries again. Once the list is built, strings
                // read or added afterwards are not parsed into it.
                if (_functions == null && FunctionStrings.Count > 0)
                {
                    _functions = new List<ItemFunction>();
                    foreach (var x in FunctionStrings)
                    {
                        // Strings whose ClassName matches no known function come back null and are
                        // dropped, so this list can be shorter than FunctionStrings.
                        var func = DeserializeFunction(x);
                        if (func != null)
                        {
                            _functions.Add(func);
                        }
                    }
                }
                return _functions;
            }
        }

        /// <summary>
        /// Parses one JSON function string and picks a concrete ItemFunction by its ClassName. It
        /// then sets Owner and ClassName and lets the function read its own keys. Unknown names are
        /// logged and yield null.
        /// </summary>
        public ItemFunction DeserializeFunction(string s)
        {
            var root = (JsonObject)JsonSerializer.Deserialize(s);
            var className = (string)((JsonPrimitive)root["ClassName"]).Value;
            ItemFunction function = null;
            // Each check is a separate if, not an else-if, so the last matching check decides
            // which instance is returned.
            if (className == "CreateScene")
                function = new CreateScene();
            if (className == "GetObjectByGender")
                function = new GetObjectByGender();
            //染剂的临时处理
            if(className == "SelectEquipColor")
            {
                // SelectEquipColor is built as CreateScene and its className is renamed. Its
                // ClassName, and so the Name in any Use request, therefore carry CreateScene.
                function = new CreateScene();
                className = "CreateScene";
                Debug.LogWarning("染色剂没有添加完整功能，暂时用海景房功能代替！");
            }
            if (className == "SyntheticEnergy")
                function = new SyntheticEnergy();
            if (className == "SyntheticMap")
                function = new SyntheticMap();
            if (className == "GetObjectByGender")
                function = new GetObjectByGender();

            if (function != null)
            {
                function.Owner = this;
                function.ClassName = className.ToString();
                function.DeserializeObject(root);
            }
            else
            {
                Logger.Error.Write("ItemFunction " + className.ToString() + " 未解析");
            }
            return function;
        }
		#region Variable Define

			private Int64 _id;

			private String _name;

			private String _description;

			private String _iconbundle;

			private String _icon;

			private ItemSubType _subtype;

			private Quality _quality;

			/// <summary>
			/// Backing list for the repeated field 20. The FunctionStrings getter creates it on
			/// demand, so it can be null until first read.
			/// </summary>
			private List<String> _functionstrings;

		#endregion

		#region Property Define

		/// <summary>
		/// Every setter here follows one pattern: store the value, then add its field number to
		/// memberSets or increment its count. WriteTo checks only presence, so a string set to null
		/// is marked but still skipped when written.
		/// </summary>
		public Int64 Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				
				if(!memberSets.ContainsKey(1)) 
				{
					memberSets[1] =  1;
				}
				else 
				{
					memberSets[1]++;
				}
				
				
			}
			
		}

		public String Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				
				if(!memberSets.ContainsKey(2)) 
				{
					memberSets[2] =  1;
				}
				else 
				{
					memberSets[2]++;
				}
				
				
			}
			
		}

		public String Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				
				if(!memberSets.ContainsKey(3)) 
				{
					memberSets[3] =  1;
				}
				else 
				{
					memberSets[3]++;
				}
				
				
			}
			
		}

		public String IconBundle
		{
			get
			{
				return _iconbundle;
			}
			set
			{
				_iconbundle = value;
				
				if(!memberSets.ContainsKey(4)) 
				{
					memberSets[4] =  1;
				}
				else 
				{
					memberSets[4]++;
				}
				
				
			}
			
		}

		public String Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
				
				if(!memberSets.ContainsKey(5)) 
				{
					memberSets[5] =  1;
				}
				else 
				{
					memberSets[5]++;
				}
				
				
			}
			
		}

		public ItemSubType SubType
		{
			get
			{
				return _subtype;
			}
			set
			{
				_subtype = value;
				
				if(!memberSets.ContainsKey(6)) 
				{
					memberSets[6] =  1;
				}
				else 
				{
					memberSets[6]++;
				}
				
				
			}
			
		}

		public Quality Quality
		{
			get
			{
				return _quality;
			}
			set
			{
				_quality = value;
				
				if(!memberSets.ContainsKey(7)) 
				{
					memberSets[7] =  1;
				}
				else 
				{
					memberSets[7]++;
				}
				
				
			}
			
		}

		/// <summary>
		/// The getter never returns null, creating the list on first access. Unlike the scalars it
		/// does not touch memberSets; WriteTo emits it whenever it is non-empty.
		/// </summary>
		public List<String> FunctionStrings
		{
			get
			{
				if (_functionstrings == null) {
					_functionstrings = new List<String>();
				}
				return _functionstrings;
			}
			private set
			{
				_functionstrings = value;
			}
		}

		#endregion
		
		#region Method Define

		/// <summary>
		/// Reads from a read-only window of count bytes starting at index, and disposes the stream
		/// afterwards.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using(var stream = new MemoryStream(bytes,index,count, false))
				ReadFrom(stream);
		}
		
		/// <summary>
		/// Wraps the stream in a writer with no type model or context, writes the marked fields,
		/// then closes the writer to finish the output.
		/// </summary>
		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			writer.Close();
		}
		
		public void WriteTo(ProtoBuf.ProtoWriter writer)
		{
			if(memberSets.ContainsKey(1))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(Id, writer);
			}
			
			if(memberSets.ContainsKey(2))
			{
				if(Name!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Name, writer);
				}
			}
			
			if(memberSets.ContainsKey(3))
			{
				if(Description!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Description, writer);
				}
			}
			
			if(memberSets.ContainsKey(4))
			{
				if(IconBundle!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(IconBundle, writer);
				}
			}
			
			if(memberSets.ContainsKey(5))
			{
				if(Icon!=null)
				{
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(Icon, writer);
				}
			}
			
			if(memberSets.ContainsKey(6))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
				// Enum fields travel as 32-bit varints by casting to int, and ReadFrom casts them
				// back.
				ProtoBuf.ProtoWriter.WriteInt32((int)SubType, writer);
			}
		
			if(memberSets.ContainsKey(7))
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32((int)Quality, writer);
			}
			
			// Each function string is written as its own field 20 entry, which is the
			// repeated-field encoding. An empty list writes nothing.
			if(_functionstrings!=null && _functionstrings.Count > 0)
			{
				for (int i=0,count=FunctionStrings.Count; i<count; ++i)
				{
					var item = FunctionStrings[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(item, writer);
				}
			}
			
		}
			
		public override void ReadFrom(Stream stream)
		{
			var reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoBuf.ProtoReader reader)
		{
			// Clears prior function strings so a read replaces them instead of appending. Scalar
			// fields absent from the input keep their old values and their memberSets marks.
			ClearArray();
			int num;
			// ReadFieldHeader returns zero at the end of the message, which ends the loop.
			while((num = reader.ReadFieldHeader())>0)
			{
				switch(num)
				{
					case 1:
						Id = reader.ReadInt64();
						break;
					case 2:
						Name = reader.ReadString();
						break;
					case 3:
						Description = reader.ReadString();
						break;
					case 4:
						IconBundle = reader.ReadString();
						break;
					case 5:
						Icon = reader.ReadString();
						break;
					case 6:
						SubType = (ItemSubType)reader.ReadInt32();
						break;
					case 7:
						Quality = (Quality)reader.ReadInt32();
						break;
					// Each field 20 occurrence appends one string, so the order on the wire is
					// kept.
					case 20:
						var item_FunctionStrings = reader.ReadString();
						FunctionStrings.Add(item_FunctionStrings);
						break;
					default:
						// Unknown field numbers are skipped, so input that carries other fields
						// still reads.
						reader.SkipField();
						break;
				}
			}
		}

		/// <summary>
		/// Builds a debug string. For example, Id 5 and Name "Sword" with no other strings give
		/// {Id:5,Name:Sword,SubType:…,Quality:…}. Null strings are omitted, and function strings
		/// are joined with no separator.
		/// </summary>
		public override string  ToString()
		{
			var sb = new StringBuilder();
			sb.Append("{");
			
			sb.Append("Id:" + Id.ToString());
			sb.Append(",");
			
				if(Name!=null)
				{
					sb.Append("Name:" + Name.ToString());
					sb.Append(",");
				}
				
				if(Description!=null)
				{
					sb.Append("Description:" + Description.ToString());
					sb.Append(",");
				}
				
				if(IconBundle!=null)
				{
					sb.Append("IconBundle:" + IconBundle.ToString());
					sb.Append(",");
				}
				
				if(Icon!=null)
				{
					sb.Append("Icon:" + Icon.ToString());
					sb.Append(",");
				}
				
			sb.Append("SubType:" + SubType.ToString());
			sb.Append(",");
			
			sb.Append("Quality:" + Quality.ToString());
			sb.Append(",");
			
			if(_functionstrings!=null && _functionstrings.Count > 0)
			{
				sb.Append("FunctionStrings:[");
				for (int i=0,count=FunctionStrings.Count; i<count; ++i)
				{
					sb.Append(FunctionStrings[i].ToString());
				}
				sb.Append("],");
			}
			
			// The last append always ends with a comma, and this trims it before the closing
			// brace.
			if(sb[sb.Length-1] == ',') sb.Remove(sb.Length-1,1);
			sb.Append("}");
			return sb.ToString();
		}
		
		/// <summary>
		/// Only the repeated field needs resetting before a read, and the existing list object is
		/// kept rather than replaced.
		/// </summary>
		private void ClearArray()
		{
			
			if(_functionstrings!=null) _functionstrings.Clear();
			
		}

		#endregion
	}
	#endregion
}
