/*
 * Describes an avatar type (id, name, gender, bundle and asset names for its model and animator,
 * group, default equipment, radius and height) and converts it to and from protobuf-net's wire
 * format. Scalar setters record their field numbers in the inherited memberSets counter. WriteTo
 * emits a scalar only when its number is present, a string only when it is also non-null, and
 * DefaultEquips only when non-empty. ReadFrom empties DefaultEquips, then assigns or appends each
 * field as it arrives and skips unknown numbers. DefaultEquipDictionary indexes the default
 * equipment by part, resolving each type id through DataManager.FindEquipType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using ProtoBuf.Meta;
using GameModel.Data;
namespace Proto.GameModel {
public class AvatarTypeData : ProtoObject{

	    /// <summary>
	    /// The cache is built on first read from DefaultEquips as it stands at that moment. Later
	    /// additions, or a later ReadFrom, do not rebuild it.
	    /// </summary>
	    private Dictionary<EquipPart, EquipTypeData> _defaultEquipDictionary = null;
	public Dictionary<EquipPart, EquipTypeData> DefaultEquipDictionary {
        get {
			// DefaultEquips is never null because its getter creates the list, so only the cache
			// test decides whether to build.
			if(_defaultEquipDictionary == null && DefaultEquips != null) {
				_defaultEquipDictionary = new Dictionary<EquipPart, EquipTypeData>();
				foreach(var item in DefaultEquips) {
					// Dictionary.Add throws ArgumentException if two default entries share a Part.
					_defaultEquipDictionary.Add(item.Part, DataManager.FindEquipType(item.Type));
				}
			}
			return _defaultEquipDictionary;
        }
    }
    private long _id = 0;
	/// <summary>
	/// 编号
	/// </summary>
	public long Id {
		get {return _id;}
		set {
										_id = value;
						// The first assignment adds key 1 and each later one increments it.
						// WriteTo writes Id whenever the key exists, even if Id is zero.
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
    private string _name = null;
	/// <summary>
	/// 名称
	/// </summary>
	public string Name {
		get {return _name;}
		set {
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
    private Gender _gender = default(Gender);
	/// <summary>
	/// 性别
	/// </summary>
	public Gender Gender {
		get {return _gender;}
		set {
										_gender = value;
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
    private string _prefabbundle = null;
	/// <summary>
	/// 模型所在包名
	/// </summary>
	public string PrefabBundle {
		get {return _prefabbundle;}
		set {
										_prefabbundle = value;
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
    private string _prefab = null;
	/// <summary>
	/// 模型对象
	/// </summary>
	public string Prefab {
		get {return _prefab;}
		set {
										_prefab = value;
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
    private string _animatorbundle = null;
	/// <summary>
	/// 动画所在包名
	/// </summary>
	public string AnimatorBundle {
		get {return _animatorbundle;}
		set {
										_animatorbundle = value;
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
    private string _animatorcontroller = null;
	/// <summary>
	/// 动画模型名
	/// </summary>
	public string AnimatorController {
		get {return _animatorcontroller;}
		set {
										_animatorcontroller = value;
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
    private AvatarGroup _group = default(AvatarGroup);
	/// <summary>
	/// 分组
	/// </summary>
	public AvatarGroup Group {
		get {return _group;}
		set {
										_group = value;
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
	    private List<EquipReplaceData> _defaultequips = null;
	/// <summary>
	/// 默认装备归类
	/// </summary>
	public List<EquipReplaceData> DefaultEquips {
		// The list is created on demand so callers can Add without a null check. The serialization
		// methods test _defaultequips directly, which avoids allocating.
		get {
			if(_defaultequips == null)
			{
				_defaultequips = new List<EquipReplaceData>();
			}
			return _defaultequips;
		}
		private set {
			_defaultequips = value;
		}
	}
    private float _radius = 0f;
	/// <summary>
	/// 碰撞半径
	/// </summary>
	public float Radius {
		get {return _radius;}
		set {
										_radius = value;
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
    private float _height = 0f;
	/// <summary>
	/// 相机高度
	/// </summary>
	public float Height {
		get {return _height;}
		set {
										_height = value;
						if(!memberSets.ContainsKey(21))
			{
				memberSets[21] = 1;
			}
			else
			{
				memberSets[21]++;
			}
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

public void ReadFrom(ProtoReader reader)
{
    // Only DefaultEquips is cleared. Scalars missing from the incoming data keep their old values,
    // and DefaultEquipDictionary is not rebuilt.
    ClearArray();
    int index;
    while((index = reader.ReadFieldHeader()) != 0)
    {
        switch (index)
        {
        			case 1:
				Id = reader.ReadInt64();
				break;
			case 2:
				Name = reader.ReadString();
				break;
			case 3:
				// Any integer is accepted; a value with no named Gender member is stored as is.
				Gender = (Gender)reader.ReadInt32();
				break;
			case 4:
				PrefabBundle = reader.ReadString();
				break;
			case 5:
				Prefab = reader.ReadString();
				break;
			case 6:
				AnimatorBundle = reader.ReadString();
				break;
			case 7:
				AnimatorController = reader.ReadString();
				break;
			case 8:
				Group = (AvatarGroup)reader.ReadInt32();
				break;
			case 10:
				// Each default-equipment entry is a nested message read between StartSubItem and
				// EndSubItem, then appended to DefaultEquips.
				EquipReplaceData _defaultequips_item_10 = new EquipReplaceData();
				SubItemToken subToken_defaultequips_item_10 = ProtoReader.StartSubItem(reader);
				_defaultequips_item_10.ReadFrom(reader);
				ProtoReader.EndSubItem(subToken_defaultequips_item_10, reader);
				DefaultEquips.Add(_defaultequips_item_10);
				break;
			case 20:
				// Read as four-byte floats, matching the Fixed32 headers that WriteTo uses for
				// fields 20 and 21.
				Radius = reader.ReadSingle();
				break;
			case 21:
				Height = reader.ReadSingle();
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
	if(memberSets.ContainsKey(1))
	{
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt64(Id, writer);
	}
	if(memberSets.ContainsKey(2))
	{
		// A Name assigned null keeps its memberSets key but writes nothing, so reading the output
		// back never assigns Name.
		if(Name != null)
		{
							    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(Name, writer);
		}
	}
	if(memberSets.ContainsKey(3))
	{
			    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		// Gender is cast to its underlying int and written as a varint; Group below is handled the
		// same way.
		ProtoWriter.WriteInt32((int)Gender, writer);
	}
	if(memberSets.ContainsKey(4))
	{
		if(PrefabBundle != null)
		{
							    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(PrefabBundle, writer);
		}
	}
	if(memberSets.ContainsKey(5))
	{
		if(Prefab != null)
		{
							    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(Prefab, writer);
		}
	}
	if(memberSets.ContainsKey(6))
	{
		if(AnimatorBundle != null)
		{
							    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(AnimatorBundle, writer);
		}
	}
	if(memberSets.ContainsKey(7))
	{
		if(AnimatorController != null)
		{
							    ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			ProtoWriter.WriteString(AnimatorController, writer);
		}
	}
	if(memberSets.ContainsKey(8))
	{
			    ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)Group, writer);
	}
	if(_defaultequips != null && _defaultequips.Count > 0)
	{
		for(int i=0;i<DefaultEquips.Count;i++)
		{
			EquipReplaceData val = DefaultEquips[i];
								    ProtoWriter.WriteFieldHeader(10, WireType.StartGroup, writer);
		    // Each entry becomes its own group, and EndSubItem writes its end-group marker.
		    SubItemToken token_10 = ProtoWriter.StartSubItem(DefaultEquips, writer);
		val.WriteTo(writer);
				ProtoWriter.EndSubItem(token_10, writer);
		}
	}
	if(memberSets.ContainsKey(20))
	{
			    // Fixed32 stores the float's four bytes directly, so the size does not depend on
			    // the value.
			    ProtoWriter.WriteFieldHeader(20, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(Radius, writer);
	}
	if(memberSets.ContainsKey(21))
	{
			    ProtoWriter.WriteFieldHeader(21, WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(Height, writer);
	}
}

public override string ToString()
{
    StringBuilder str = new StringBuilder();
    str.Append("{");
		str.Append("Id:" + Id.ToString());
	str.Append(",");
		if(Name != null)
		{
			// Strings print only when non-null, unlike Id, Gender, Group, Radius and Height, which
			// always print.
			str.Append("Name:" + Name.ToString());
			str.Append(",");
		}
		str.Append("Gender:" + Gender.ToString());
	str.Append(",");
		if(PrefabBundle != null)
		{
			str.Append("PrefabBundle:" + PrefabBundle.ToString());
			str.Append(",");
		}
		if(Prefab != null)
		{
			str.Append("Prefab:" + Prefab.ToString());
			str.Append(",");
		}
		if(AnimatorBundle != null)
		{
			str.Append("AnimatorBundle:" + AnimatorBundle.ToString());
			str.Append(",");
		}
		if(AnimatorController != null)
		{
			str.Append("AnimatorController:" + AnimatorController.ToString());
			str.Append(",");
		}
		str.Append("Group:" + Group.ToString());
	str.Append(",");
		if(_defaultequips != null && _defaultequips.Count > 0)
		{
			str.Append("DefaultEquips:[");
			for(int i=0;i<DefaultEquips.Count;i++)
			{
				// Entries are concatenated with no separator between them.
				str.Append(DefaultEquips[i].ToString());
			}
			str.Append("],");
		}
		str.Append("Radius:" + Radius.ToString());
	str.Append(",");
		str.Append("Height:" + Height.ToString());
	str.Append(",");
	// Height is always followed by a comma, so this test always succeeds here and removes it.
	if (str[str.Length - 1] == ',')
	{
		str.Remove(str.Length - 1, 1);
	}
    str.Append("}");
    return str.ToString();
}

    private void ClearArray()
    {
		// The cached DefaultEquipDictionary is left untouched.
		if(_defaultequips != null)
		{
			_defaultequips.Clear();
		}
    }
}
}
