/*
 * Holds two record types, one for skills and one for bullets, that move to and from the protobuf
 * wire format through protobuf-net's ProtoReader and ProtoWriter. Each property setter records its
 * field number in the inherited memberSets dictionary, and WriteTo emits a field only when its
 * number is present there, so only fields that were assigned, by code or by ReadFrom, are written.
 * ReadFrom clears repeated lists first and then assigns fields through those same setters, so a
 * read followed by a write reproduces the fields that were present in the input. SkillTypeData
 * also turns its list of JSON strings into SkillFunctionBase objects on demand, choosing the
 * concrete class by the ClassName entry of each string.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;

namespace Proto.GameModel
{

	/// <summary>
	/// Skill record using protobuf fields 1-3, 5-8, 10-12 and 23-30, with 12 repeated; numbers in
	/// the gaps, such as 4 or 9, are neither read nor written by this class and are skipped on
	/// input.
	/// </summary>
	public class SkillTypeData : ProtoObject
	{
		
		#region _id
		
		private long _id;
        public long Id {
            get {
                return this._id;
            }
            // The setter records field number 1 in memberSets, storing 1 on the first assignment
            // and adding one on each later one. WriteTo only checks that the key exists, so the
            // count does not change the output, and assigning the default 0 still marks the field
            // for writing.
            set {
                this._id = value;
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

		#endregion
		
		
		#region _name
		
		private string _name;
        public string Name {
            get {
                return this._name;
            }
            // Assigning null still adds key 2 to memberSets, but WriteTo skips null strings, so
            // the field stays out of the output.
            set {
                this._name = value;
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

		#endregion
		
		
		#region _description
		
		private string _description;
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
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

		#endregion
		
		
		#region _display
		
		private long _display;
        public long Display {
            get {
                return this._display;
            }
            set {
                // The key here is 5, not 4: each setter's key must equal the case number in
                // ReadFrom and the header number in WriteTo, or a read-then-write round trip drops
                // or renumbers the field.
                this._display = value;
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

		#endregion
		
		
		#region _animation
		
		private string _animation;
        public string Animation {
            get {
                return this._animation;
            }
            set {
                this._animation = value;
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

		#endregion
		
		
		#region _readytimepercent
		
		private int _readytimepercent;
        public int ReadyTimePercent {
            get {
                return this._readytimepercent;
            }
            set {
                this._readytimepercent = value;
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

		#endregion
		
		
		#region _animationlength
		
		private float _animationlength;
        public float AnimationLength {
            get {
                return this._animationlength;
            }
            set {
                this._animationlength = value;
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

		#endregion
		
		
		#region _cooldown
		
		private float _cooldown;
        public float CoolDown {
            get {
                return this._cooldown;
            }
            set {
                this._cooldown = value;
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

		#endregion
		
		
		#region _target
		
		/// <summary>
		/// Kept as the SkillTarget enum in memory and carried on the wire as its int value under
		/// field 11.
		/// </summary>
		private SkillTarget _target;
        public SkillTarget Target {
            get {
                return this._target;
            }
            set {
                this._target = value;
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

		#endregion
		
		
		#region _functionstrings
		/// <summary>
		/// Repeated field 12. Unlike the other fields it is not tracked in memberSets; WriteTo
		/// writes it whenever it holds at least one item.
		/// </summary>
		private List<string> _functionstrings;
        public List<string> FunctionStrings {
            get {
                // The list is created on first read of the property, so callers and ReadFrom can
                // Add without a null check; the backing field can still be null, and WriteTo and
                // ToString test it directly so that they never create an empty list.
                if (this._functionstrings == null)
                {
                    this._functionstrings = new List<string>();
                }
                return this._functionstrings;
            }

            // Private setter: outside code can change the contents but cannot replace the list
            // instance.
            private set {
                this._functionstrings = value;
            }
        }

		#endregion
		
		
		
		#region _iconbundle
		
		/// <summary>
		/// Field numbers jump from 12 to 23 here; 13 to 22 fall to the default case in ReadFrom.
		/// </summary>
		private string _iconbundle;
        public string IconBundle {
            get {
                return this._iconbundle;
            }
            set {
                this._iconbundle = value;
                if (!memberSets.ContainsKey(23))
                {
                    memberSets[23] = 1;
                }
                else
                {
                    memberSets[23]++;
                }
            }
        }

		#endregion
		
		
		#region _icon
		
		private string _icon;
        public string Icon {
            get {
                return this._icon;
            }
            set {
                this._icon = value;
                if (!memberSets.ContainsKey(24))
                {
                    memberSets[24] = 1;
                }
                else
                {
                    memberSets[24]++;
                }
            }
        }

		#endregion
		
		#region _effectbone
		
		private string _effectbone;
        public string EffectBone {
            get {
                return this._effectbone;
            }
            set {
                this._effectbone = value;
                if (!memberSets.ContainsKey(25))
                {
                    memberSets[25] = 1;
                }
                else
                {
                    memberSets[25]++;
                }
            }
        }

		#endregion
		
		
		#region _effectbundle
		
		private string _effectbundle;
        public string EffectBundle {
            get {
                return this._effectbundle;
            }
            set {
                this._effectbundle = value;
                if (!memberSets.ContainsKey(26))
                {
                    memberSets[26] = 1;
                }
                else
                {
                    memberSets[26]++;
                }
            }
        }

		#endregion
		
		
		#region _effectprefab
		
		private string _effectprefab;
        public string EffectPrefab {
            get {
                return this._effectprefab;
            }
            set {
                this._effectprefab = value;
                if (!memberSets.ContainsKey(27))
                {
                    memberSets[27] = 1;
                }
                else
                {
                    memberSets[27]++;
                }
            }
        }

		#endregion
		
		
		#region _hiteffctbone
		
		private string _hiteffctbone;
        public string HitEffctBone {
            get {
                return this._hiteffctbone;
            }
            set {
                this._hiteffctbone = value;
                if (!memberSets.ContainsKey(28))
                {
                    memberSets[28] = 1;
                }
                else
                {
                    memberSets[28]++;
                }
            }
        }

		#endregion
		
		
		#region _hiteffectbundle
		
		private string _hiteffectbundle;
        public string HitEffectBundle {
            get {
                return this._hiteffectbundle;
            }
            set {
                this._hiteffectbundle = value;
                if (!memberSets.ContainsKey(29))
                {
                    memberSets[29] = 1;
                }
                else
                {
                    memberSets[29]++;
                }
            }
        }

		#endregion
		
		
		#region _hiteffectprefab
		
		private string _hiteffectprefab;
        public string HitEffectPrefab {
            get {
                return this._hiteffectprefab;
            }
            set {
                this._hiteffectprefab = value;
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

		#endregion

		/// <summary>
		/// Wraps only the slice starting at index and spanning count bytes in a MemoryStream; for
		/// index 4 and count 10 it parses bytes 4 through 13 and nothing past them. The using block
		/// disposes the stream once parsing ends.
		/// </summary>
		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using( MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				ReadFrom(stream);
			}
		}
		
		public override void ReadFrom(Stream stream)
		{
			// The two null arguments give the reader no type model or context, so only the
			// field-by-field code in ReadFrom(ProtoReader) interprets the bytes.
			ProtoReader reader = new ProtoReader(stream, null, null);
			this.ReadFrom(reader);
			reader.Dispose();
		}
		
		public void ReadFrom(ProtoReader reader)
		{
			// Emptying FunctionStrings first keeps entries from an earlier read from piling up.
			// Scalar and string fields are not reset: one absent from the new input keeps its
			// previous value and its memberSets entry.
			ClearArray();
			
			int num;
			// A field header of 0 means end of input. Field numbers with no case here are skipped.
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
					{
						// Assigning through the property, not the backing field, records the field
						// number, so WriteTo will emit what was read.
						Id = (long)reader.ReadInt64();
						break;
					}
					case 2:
					{
						Name = (string)reader.ReadString();
						break;
					}
					case 3:
					{
						Description = (string)reader.ReadString();
						break;
					}
					case 5:
					{
						Display = (long)reader.ReadInt64();
						break;
					}
					case 6:
					{
						Animation = (string)reader.ReadString();
						break;
					}
					case 7:
					{
						ReadyTimePercent = (int)reader.ReadInt32();
						break;
					}
					case 8:
					{
						AnimationLength = (float)reader.ReadSingle();
						break;
					}
					case 10:
					{
						CoolDown = (float)reader.ReadSingle();
						break;
					}
					case 11:
					{
						// Any int read here becomes a SkillTarget, including values with no named
						// member.
						Target = (SkillTarget)reader.ReadInt32();
						break;
					}
					case 12:
					{
						// Each field-12 occurrence adds one string, so a list of three arrives as
						// three separate headers, the same unpacked form WriteTo produces.
						string item = (string)reader.ReadString();
						this.FunctionStrings.Add(item);
						break;
					}
					case 23:
					{
						IconBundle = (string)reader.ReadString();
						break;
					}
					case 24:
					{
						Icon = (string)reader.ReadString();
						break;
					}
					case 25:
					{
						EffectBone = (string)reader.ReadString();
						break;
					}
					case 26:
					{
						EffectBundle = (string)reader.ReadString();
						break;
					}
					case 27:
					{
						EffectPrefab = (string)reader.ReadString();
						break;
					}
					case 28:
					{
						HitEffctBone = (string)reader.ReadString();
						break;
					}
					case 29:
					{
						HitEffectBundle = (string)reader.ReadString();
						break;
					}
					case 30:
					{
						HitEffectPrefab = (string)reader.ReadString();
						break;
					}
					default:
					{
						reader.SkipField();
						break;
					}
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			// The writer is created per call; Close ends it so its buffered bytes are flushed into
			// the stream before the method returns.
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer)
		{
			// Fields go out in ascending number order. Value-type fields need only their
			// memberSets key; string fields also need a non-null value.
			if(memberSets.ContainsKey(1))
			{
				// Wire types must match the reads in ReadFrom: Variant for the long, int and enum
				// fields, Fixed32 for floats read back with ReadSingle, and String for text.
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64((long)Id, writer);
			}
			if(memberSets.ContainsKey(2))
			{
				if(Name != null)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Name, writer);
				}
			}
			if(memberSets.ContainsKey(3))
			{
				if(Description != null)
				{
					ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
					ProtoWriter.WriteString(Description, writer);
				}
			}
			if(memberSets.ContainsKey(5))
			{
				ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
				ProtoWriter.WriteInt64((long)Display, writer);
			}
			if(memberSets.ContainsKey(6))
			{
				if(Animation != null)
				{
					ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
					ProtoWriter.WriteString(Animation, writer);
				}
			}
			if(memberSets.ContainsKey(7))
			{
				// As a varint, a non-negative int takes one to five bytes, while a negative one is
				// sign-extended to 64 bits and takes ten.
				ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
				ProtoWriter.WriteInt32((int)ReadyTimePercent, writer);
			}
			if(memberSets.ContainsKey(8))
			{
				// Floats are written as four fixed bytes rather than as a varint, whatever their
				// value.
				ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle((float)AnimationLength, writer);
			}
			if(memberSets.ContainsKey(10))
			{
				ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle((float)CoolDown, writer);
			}
			if(memberSets.ContainsKey(11))
			{
				ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
				ProtoWriter.WriteInt32((int)Target, writer);
			}
			// The backing field is tested instead of the property so that writing never creates an
			// empty list. No packed length prefix is used.
			if(this._functionstrings != null  && this._functionstrings.Count > 0)
			{
				for (int i = 0; i < this.FunctionStrings.Count; i++)
				{
					// Each item gets its own header: for items "a" and "b" this writes header 12,
					// "a", header 12, "b".
					string d = (string)this.FunctionStrings[i];
					
					ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
					ProtoWriter.WriteString(d, writer);
				}
			}
			if(memberSets.ContainsKey(23))
			{
				if(IconBundle != null)
				{
					ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
					ProtoWriter.WriteString(IconBundle, writer);
				}
			}
			if(memberSets.ContainsKey(24))
			{
				if(Icon != null)
				{
					ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
					ProtoWriter.WriteString(Icon, writer);
				}
			}
			if(memberSets.ContainsKey(25))
			{
				if(EffectBone != null)
				{
					ProtoWriter.WriteFieldHeader(25, WireType.String, writer);
					ProtoWriter.WriteString(EffectBone, writer);
				}
			}
			if(memberSets.ContainsKey(26))
			{
				if(EffectBundle != null)
				{
					ProtoWriter.WriteFieldHeader(26, WireType.String, writer);
					ProtoWriter.WriteString(EffectBundle, writer);
				}
			}
			if(memberSets.ContainsKey(27))
			{
				if(EffectPrefab != null)
				{
					ProtoWriter.WriteFieldHeader(27, WireType.String, writer);
					ProtoWriter.WriteString(EffectPrefab, writer);
				}
			}
			if(memberSets.ContainsKey(28))
			{
				if(HitEffctBone != null)
				{
					ProtoWriter.WriteFieldHeader(28, WireType.String, writer);
					ProtoWriter.WriteString(HitEffctBone, writer);
				}
			}
			if(memberSets.ContainsKey(29))
			{
				if(HitEffectBundle != null)
				{
					ProtoWriter.WriteFieldHeader(29, WireType.String, writer);
					ProtoWriter.WriteString(HitEffectBundle, writer);
				}
			}
			if(memberSets.ContainsKey(30))
			{
				if(HitEffectPrefab != null)
				{
					ProtoWriter.WriteFieldHeader(30, WireType.String, writer);
					ProtoWriter.WriteString(HitEffectPrefab, writer);
				}
			}
		}

		public override string ToString()
		{
			// Builds a debug text of Name:value pairs. Value-type fields always appear, even when
			// never set, while string fields appear only when non-null, regardless of memberSets.
			StringBuilder builder = new StringBuilder();
			builder.Append("{");
			builder.Append("Id:" + this.Id.ToString());
			builder.Append(",");
			if(this.Name != null)
			{
				builder.Append("Name:" + this.Name.ToString());
				builder.Append(",");
			}
			if(this.Description != null)
			{
				builder.Append("Description:" + this.Description.ToString());
				builder.Append(",");
			}
			builder.Append("Display:" + this.Display.ToString());
			builder.Append(",");
			if(this.Animation != null)
			{
				builder.Append("Animation:" + this.Animation.ToString());
				builder.Append(",");
			}
			builder.Append("ReadyTimePercent:" + this.ReadyTimePercent.ToString());
			builder.Append(",");
			builder.Append("AnimationLength:" + this.AnimationLength.ToString());
			builder.Append(",");
			builder.Append("CoolDown:" + this.CoolDown.ToString());
			builder.Append(",");
			builder.Append("Target:" + this.Target.ToString());
			builder.Append(",");
			if(this._functionstrings != null && this._functionstrings.Count > 0)
			{
				// Items are appended with no separator, so the items "ab" and "c" print as
				// FunctionStrings:[abc].
				builder.Append("FunctionStrings:" + "[");
				for (int i = 0; i < this.FunctionStrings.Count; i++)
				{
					builder.Append(((string)this.FunctionStrings[i]).ToString());
				}
				builder.Append("],");
			}
			if(this.IconBundle != null)
			{
				builder.Append("IconBundle:" + this.IconBundle.ToString());
				builder.Append(",");
			}
			if(this.Icon != null)
			{
				builder.Append("Icon:" + this.Icon.ToString());
				builder.Append(",");
			}
			if(this.EffectBone != null)
			{
				builder.Append("EffectBone:" + this.EffectBone.ToString());
				builder.Append(",");
			}
			if(this.EffectBundle != null)
			{
				builder.Append("EffectBundle:" + this.EffectBundle.ToString());
				builder.Append(",");
			}
			if(this.EffectPrefab != null)
			{
				builder.Append("EffectPrefab:" + this.EffectPrefab.ToString());
				builder.Append(",");
			}
			if(this.HitEffctBone != null)
			{
				builder.Append("HitEffctBone:" + this.HitEffctBone.ToString());
				builder.Append(",");
			}
			if(this.HitEffectBundle != null)
			{
				builder.Append("HitEffectBundle:" + this.HitEffectBundle.ToString());
				builder.Append(",");
			}
			if(this.HitEffectPrefab != null)
			{
				builder.Append("HitEffectPrefab:" + this.HitEffectPrefab.ToString());
				builder.Append(",");
			}
			// Every appended piece ends with a comma, so this drops the one after the last field
			// before the closing brace.
			if (builder[builder.Length - 1] == ',')
			{
				builder.Remove(builder.Length - 1, 1);
			}
			builder.Append("}");
			return builder.ToString();
		}

		private void ClearArray()
		{
			// Empties the list in place; the list instance stays the same and the Functions cache
			// is not touched.
			if(this._functionstrings != null)
			{
				this._functionstrings.Clear();
			}
		}

		#region extensions here

        /// <summary>
        /// Parsed form of FunctionStrings; null until Functions is first read.
        /// </summary>
        private List<SkillFunctionBase> _functions;
        public List<SkillFunctionBase> Functions
        {
            get
            {
                // The list is built once, from the strings present at that moment; while the cache
                // is set, later changes to FunctionStrings or a new ReadFrom are not reflected in
                // it.
                if (_functions == null)
                {
                    _functions = new List<SkillFunctionBase>();

                    foreach (var s in FunctionStrings)
                    {
                        // A string whose class name has no match returns null and is left out, so
                        // Functions can be shorter than FunctionStrings: from three strings where
                        // one names an unknown class, Functions holds the other two in their
                        // original order.
                        SkillFunctionBase func = DeserializeFunction(s);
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
        /// Turns one JSON string into the SkillFunctionBase subclass named by its ClassName member,
        /// then lets that object read its own settings from the same parsed JSON object.
        /// </summary>
        public SkillFunctionBase DeserializeFunction(string s)
        {
            // The code assumes the parsed value is a JSON object whose ClassName entry is a string
            // primitive; there is no check before the casts.
            var jsonobj = (System.Json.JsonObject)global::GameModel.Json.JsonSerializer.Deserialize(s);
            var cname = (string)((System.Json.JsonPrimitive)jsonobj["ClassName"]).Value;

            SkillFunctionBase result = null;

            // Names are compared exactly and case-sensitively; a new subclass is only created here
            // once it has its own branch.
            if (cname == "MeleeAttack")
            {
                MeleeAttack mel = new MeleeAttack();
                result = mel;
            }
            
            else if (cname == "FireAttack")
            {
                FireAttack f = new FireAttack();
                result = f;
            }
            
            
            if (result != null)
            {
                // Owner and ClassName are set before DeserializeObject runs, so the subclass can
                // already use both while reading the rest of jsonobj.
                result.Owner = this;
                result.ClassName = cname;
                result.DeserializeObject(jsonobj);
            }
            else
            {
                // An unknown name is logged together with the class name and yields null, which
                // Functions then filters out.
                Logger.Error.Write(String.Format("SkillFunctionBase {0} 未解析", cname));
            }

            return result;
        }


        #endregion	
		
	}
	
	/// <summary>
	/// Bullet record with protobuf fields 1-4, 10 and 11 and no repeated field; it follows the same
	/// memberSets scheme as SkillTypeData.
	/// </summary>
	public class BulletTypeData : ProtoObject
	{
		
		#region _id
		
		private long _id;
        public long Id {
            get {
                return this._id;
            }
            set {
                this._id = value;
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

		#endregion
		
		
		#region _name
		
		private string _name;
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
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

		#endregion
		
		
		#region _speed
		
		/// <summary>
		/// Field 3 is a float here, written as Fixed32, while field 3 of SkillTypeData is a string;
		/// field numbers only have meaning within their own class.
		/// </summary>
		private float _speed;
        public float Speed {
            get {
                return this._speed;
            }
            set {
                this._speed = value;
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

		#endregion
		
		
		#region _radius
		
		private float _radius;
        public float Radius {
            get {
                return this._radius;
            }
            set {
                this._radius = value;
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

		#endregion
		
		
		#region _prefabbundle
		
		/// <summary>
		/// Field numbers jump from 4 to 10; fields 5 to 9 in the input fall to the default case and
		/// are skipped.
		/// </summary>
		private string _prefabbundle;
        public string PrefabBundle {
            get {
                return this._prefabbundle;
            }
            set {
                this._prefabbundle = value;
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

		#endregion
		
		
		#region _prefab
		
		private string _prefab;
        public string Prefab {
            get {
                return this._prefab;
            }
            set {
                this._prefab = value;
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

		#endregion
		

		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using( MemoryStream stream = new MemoryStream(bytes, index, count))
			{
				ReadFrom(stream);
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
			// This class has no list, so ClearArray empties nothing and the previous values of
			// absent fields remain.
			ClearArray();
			
			int num;
			// Reads until ReadFieldHeader returns 0; any number other than 1-4, 10 and 11 is
			// skipped by the default case.
			while ((num = reader.ReadFieldHeader()) != 0)
			{
				switch(num)
				{
					case 1:
					{
						Id = (long)reader.ReadInt64();
						break;
					}
					case 2:
					{
						Name = (string)reader.ReadString();
						break;
					}
					case 3:
					{
						Speed = (float)reader.ReadSingle();
						break;
					}
					case 4:
					{
						Radius = (float)reader.ReadSingle();
						break;
					}
					case 10:
					{
						PrefabBundle = (string)reader.ReadString();
						break;
					}
					case 11:
					{
						Prefab = (string)reader.ReadString();
						break;
					}
					default:
					{
						reader.SkipField();
						break;
					}
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			// Same pattern as SkillTypeData: a per-call writer that is closed so its buffered
			// bytes reach the stream.
			ProtoWriter writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}

		public void WriteTo(ProtoWriter writer)
		{
			// Same rules as SkillTypeData.WriteTo: a memberSets key is required, strings must also
			// be non-null, and output is in ascending field order.
			if(memberSets.ContainsKey(1))
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt64((long)Id, writer);
			}
			if(memberSets.ContainsKey(2))
			{
				if(Name != null)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					ProtoWriter.WriteString(Name, writer);
				}
			}
			if(memberSets.ContainsKey(3))
			{
				ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle((float)Speed, writer);
			}
			if(memberSets.ContainsKey(4))
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, writer);
				ProtoWriter.WriteSingle((float)Radius, writer);
			}
			if(memberSets.ContainsKey(10))
			{
				if(PrefabBundle != null)
				{
					ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
					ProtoWriter.WriteString(PrefabBundle, writer);
				}
			}
			if(memberSets.ContainsKey(11))
			{
				if(Prefab != null)
				{
					ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
					ProtoWriter.WriteString(Prefab, writer);
				}
			}
		}

		public override string ToString()
		{
			// With Id 3, Speed 4, Radius 0 and all strings null, the result is
			// {Id:3,Speed:4,Radius:0}; Speed and Radius print even if never set.
			StringBuilder builder = new StringBuilder();
			builder.Append("{");
			builder.Append("Id:" + this.Id.ToString());
			builder.Append(",");
			if(this.Name != null)
			{
				builder.Append("Name:" + this.Name.ToString());
				builder.Append(",");
			}
			builder.Append("Speed:" + this.Speed.ToString());
			builder.Append(",");
			builder.Append("Radius:" + this.Radius.ToString());
			builder.Append(",");
			if(this.PrefabBundle != null)
			{
				builder.Append("PrefabBundle:" + this.PrefabBundle.ToString());
				builder.Append(",");
			}
			if(this.Prefab != null)
			{
				builder.Append("Prefab:" + this.Prefab.ToString());
				builder.Append(",");
			}
			if (builder[builder.Length - 1] == ',')
			{
				builder.Remove(builder.Length - 1, 1);
			}
			builder.Append("}");
			return builder.ToString();
		}

		/// <summary>
		/// Empty because this class has no repeated field; ReadFrom still calls it in the same
		/// place as SkillTypeData does.
		/// </summary>
		private void ClearArray()
		{
		}
	}
}
