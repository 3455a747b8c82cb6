/*
 * Describes a scene as a protobuf message whose field numbers run from 1 to 20 with gaps. It mixes
 * scalar, string, enum, nested-message and repeated fields. Scalar, string and enum fields use the
 * memberSets pattern: each setter counts assignments, WriteTo emits only marked fields, and enums
 * travel as their int value. EntranceSettings and EntranceTransformData are single embedded
 * messages. StructureCells is a repeated list of SceneStructureCellData whose output depends on
 * its count, not on memberSets. Reading first empties that list through ClearArray, then appends a
 * cell for each field 13, read by SceneStructureCellData.ReadFrom within a sub-item token.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ProtoBuf;

namespace Proto.GameModel
{
	public class SceneTypeData : ProtoObject
	{
		#region Defensive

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
		private string _prefabbundle;
		public string PrefabBundle
		{
			get
			{
				return _prefabbundle;
			}
			set
			{
				_prefabbundle = value;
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
		private string _prefab;
		public string Prefab
		{
			get
			{
				return _prefab;
			}
			set
			{
				_prefab = value;
				if(!memberSets.ContainsKey(4))
				{
					memberSets[4] = 1;
				}
				else
				{
					memberSets[4]++;
				}
			}
		}
		/// <summary>
		/// Stored as the enum but carried on the wire as its int32 value under field 5.
		/// </summary>
		private SceneLocation _location;
		public SceneLocation Location
		{
			get
			{
				return _location;
			}
			set
			{
				_location = value;
				if(!memberSets.ContainsKey(5))
				{
					memberSets[5] = 1;
				}
				else
				{
					memberSets[5]++;
				}
			}
		}
		private IntTransformData _entrancesettings;
		public IntTransformData EntranceSettings
		{
			get
			{
				return _entrancesettings;
			}
			set
			{
				_entrancesettings = value;
				if(!memberSets.ContainsKey(6))
				{
					memberSets[6] = 1;
				}
				else
				{
					memberSets[6]++;
				}
			}
		}
		private TransformData _entrancetransformdata;
		public TransformData EntranceTransformData
		{
			get
			{
				return _entrancetransformdata;
			}
			set
			{
				_entrancetransformdata = value;
				if(!memberSets.ContainsKey(7))
				{
					memberSets[7] = 1;
				}
				else
				{
					memberSets[7]++;
				}
			}
		}
		private short _length;
		public short Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
				if(!memberSets.ContainsKey(8))
				{
					memberSets[8] = 1;
				}
				else
				{
					memberSets[8]++;
				}
			}
		}
		private short _width;
		public short Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
				if(!memberSets.ContainsKey(9))
				{
					memberSets[9] = 1;
				}
				else
				{
					memberSets[9]++;
				}
			}
		}
		private DimensionType _dimensiontype;
		public DimensionType DimensionType
		{
			get
			{
				return _dimensiontype;
			}
			set
			{
				_dimensiontype = value;
				if(!memberSets.ContainsKey(11))
				{
					memberSets[11] = 1;
				}
				else
				{
					memberSets[11]++;
				}
			}
		}
		private int _dimensionlevel;
		public int DimensionLevel
		{
			get
			{
				return _dimensionlevel;
			}
			set
			{
				_dimensionlevel = value;
				if(!memberSets.ContainsKey(12))
				{
					memberSets[12] = 1;
				}
				else
				{
					memberSets[12]++;
				}
			}
		}
		private List<SceneStructureCellData> _structurecells;
		/// <summary>
		/// The getter creates an empty list on first access, so it never returns null. The setter
		/// is private, and field 13 has no memberSets entry.
		/// </summary>
		public List<SceneStructureCellData> StructureCells
		{
			get
			{
				if (_structurecells == null)
					_structurecells = new List<SceneStructureCellData>();
				return _structurecells;
			}
			private set
			{
				_structurecells = value;
			}
		}
		private string _skybox;
		public string SkyBox
		{
			get
			{
				return _skybox;
			}
			set
			{
				_skybox = value;
				if(!memberSets.ContainsKey(20))
				{
					memberSets[20] = 1;
				}
				else
				{
					memberSets[20]++;
				}
			}
		}
		#endregion


		public override void ReadFrom(byte[] bytes, int index, int count)
		{
			using (var stream = new MemoryStream(bytes, index, count))
			{
				this.ReadFrom(stream);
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
			// Empties StructureCells before reading; without this, reading twice into one object
			// would append the second cell list to the first.
			this.ClearArray();
			int i;
			while ((i = reader.ReadFieldHeader()) != 0)
			{
				switch (i)
				{					
					case 1:
						this.Id = reader.ReadInt64();
						break;
					
					case 2:
						this.Name = reader.ReadString();
						break;
					
					case 3:
						this.PrefabBundle = reader.ReadString();
						break;
					
					case 4:
						this.Prefab = reader.ReadString();
						break;
					
					case 5:
						// Any int32 is cast to SceneLocation, including numbers that match no
						// named member.
						this.Location = (SceneLocation)reader.ReadInt32();
						break;
					
					case 6:
						// StartSubItem limits the reader to the nested message's length prefix, so
						// the nested ReadFrom stops at its end. EndSubItem must follow before the
						// outer loop reads the next header.
						IntTransformData value6 = new IntTransformData();
						SubItemToken to6 = ProtoReader.StartSubItem(reader);
						value6.ReadFrom(reader);
						ProtoReader.EndSubItem(to6, reader);
						this.EntranceSettings = value6;
						break;
					
					case 7:
						TransformData value7 = new TransformData();
						SubItemToken to7 = ProtoReader.StartSubItem(reader);
						value7.ReadFrom(reader);
						ProtoReader.EndSubItem(to7, reader);
						this.EntranceTransformData = value7;
						break;
					
					case 8:
						this.Length = reader.ReadInt16();
						break;
					
					case 9:
						this.Width = reader.ReadInt16();
						break;
					
					case 11:
						this.DimensionType = (DimensionType )reader.ReadInt32();
						break;
					
					case 12:
						this.DimensionLevel = reader.ReadInt32();
						break;
					
					case 13:
						// Each occurrence of field 13 is one cell, appended in arrival order; a
						// message with three such fields yields three cells.
						SceneStructureCellData value13 = new SceneStructureCellData();
						SubItemToken to13 = ProtoReader.StartSubItem(reader);
						value13.ReadFrom(reader);
						ProtoReader.EndSubItem(to13, reader);
						this.StructureCells.Add(value13);
						break;
					
					case 20:
						this.SkyBox = reader.ReadString();
						break;
					default:
						reader.SkipField();
						break;
				}
			}
		}

		public override void WriteTo(Stream stream)
		{
			var writer = new ProtoWriter(stream, null, null);
			this.WriteTo(writer);
			writer.Close();
		}
		public void WriteTo(ProtoWriter writer)
		{

			if(memberSets.ContainsKey(1)) 
			{
				ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt64(this.Id, writer);
			}
			if(memberSets.ContainsKey(2)) 
			{
				if (this.Name != null)
				{
					ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.Name, writer);
				}
			}
			if(memberSets.ContainsKey(3)) 
			{
				if (this.PrefabBundle != null)
				{
					ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.PrefabBundle, writer);
				}
			}
			if(memberSets.ContainsKey(4)) 
			{
				if (this.Prefab != null)
				{
					ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.Prefab, writer);
				}
			}
			if(memberSets.ContainsKey(5)) 
			{
				ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32((int)this.Location, writer);
			}
			if(memberSets.ContainsKey(6)) 
			{
				// A marked but null sub-message is skipped, so setting EntranceSettings to null
				// writes nothing for field 6.
				if(this.EntranceSettings != null)
				{
					ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
					// WireType.String with sub-item tokens writes a length-prefixed nested
					// message, which matches StartSubItem on the read side.
					SubItemToken to6 = ProtoWriter.StartSubItem(this.EntranceSettings, writer);
					this.EntranceSettings.WriteTo(writer);
					ProtoWriter.EndSubItem(to6, writer);
				}
			}
			if(memberSets.ContainsKey(7)) 
			{
				if(this.EntranceTransformData != null)
				{
					ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
					SubItemToken to7 = ProtoWriter.StartSubItem(this.EntranceTransformData, writer);
					this.EntranceTransformData.WriteTo(writer);
					ProtoWriter.EndSubItem(to7, writer);
				}
			}
			if(memberSets.ContainsKey(8)) 
			{
				ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt16(this.Length, writer);
			}
			if(memberSets.ContainsKey(9)) 
			{
				ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt16(this.Width, writer);
			}
			if(memberSets.ContainsKey(11)) 
			{
				ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32((int)this.DimensionType, writer);
			}
			if(memberSets.ContainsKey(12)) 
			{
				ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, writer);
				ProtoWriter.WriteInt32(this.DimensionLevel, writer);
			}
			// Checks the backing field so that writing an object with no cells does not create a
			// list through the getter. Each cell gets its own field 13 header, the unpacked
			// repeated form that ReadFrom expects.
			if (this._structurecells != null && _structurecells.Count>0)
			{
				for(int i = 0; i < this.StructureCells.Count; i ++)
				{
					SceneStructureCellData v = this.StructureCells[i];
					ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.String, writer);
					SubItemToken to = ProtoWriter.StartSubItem(this.StructureCells, writer);
					v.WriteTo(writer);
					ProtoWriter.EndSubItem(to, writer);
				}
			}

			// Field 20's header, (20 << 3) | 2 = 162, is above 127 and so takes two bytes as a
			// varint.
			if(memberSets.ContainsKey(20)) 
			{
				if (this.SkyBox != null)
				{
					ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
					ProtoWriter.WriteString(this.SkyBox, writer);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder main = new StringBuilder();
			main.Append("{");
			
			main.Append("Id:" + this.Id);
			main.Append(",");
			if (this.Name != null)
			{
				main.Append("Name:" + this.Name);
				main.Append(",");
			}
			if (this.PrefabBundle != null)
			{
				main.Append("PrefabBundle:" + this.PrefabBundle);
				main.Append(",");
			}
			if (this.Prefab != null)
			{
				main.Append("Prefab:" + this.Prefab);
				main.Append(",");
			}
			main.Append("Location:" + this.Location);
			main.Append(",");
			if (this.EntranceSettings != null)
			{
				main.Append("EntranceSettings:" + this.EntranceSettings.ToString());
				main.Append(",");
			}
			if (this.EntranceTransformData != null)
			{
				main.Append("EntranceTransformData:" + this.EntranceTransformData.ToString());
				main.Append(",");
			}
			main.Append("Length:" + this.Length);
			main.Append(",");
			main.Append("Width:" + this.Width);
			main.Append(",");
			main.Append("DimensionType:" + this.DimensionType);
			main.Append(",");
			main.Append("DimensionLevel:" + this.DimensionLevel);
			main.Append(",");
			// Cells are joined inside the brackets with no separator, e.g.
			// StructureCells:[{X:0,Y:0,Z:0,L:1,W:1,H:1}{X:1,Y:0,Z:0,L:1,W:1,H:1}],
			if (_structurecells != null && _structurecells.Count>0)
			{
				main.Append("StructureCells:[");
				for(int i = 0; i < this.StructureCells.Count; i ++)
				{
					main.Append(this.StructureCells[i].ToString());
				}
				main.Append("],");
			}
			if (this.SkyBox != null)
			{
				main.Append("SkyBox:" + this.SkyBox);
				main.Append(",");
			}
			// Removes the comma left by whichever field was printed last.
			if(main[main.Length-1] == ',') 
			{
				main.Remove(main.Length-1, 1);
			}
			main.Append("}");
			return main.ToString();
		}

		private void ClearArray()
		{
			if (_structurecells != null)
			{
				_structurecells.Clear();
			}
		}
	}
}
