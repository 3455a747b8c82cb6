/*
 * Holds an avatar's type id, skin colour and three repeated lists, and converts them to and from
 * protobuf-net's wire format. Each scalar setter records its field number in the inherited
 * memberSets counter. WriteTo writes a scalar only when that number is present, so an unassigned
 * field is left out while one set to zero is written. Lists are written only when non-empty.
 * ReadFrom clears the lists, then assigns or appends each field as it arrives, and TypeData looks
 * up the type record from Type on first read and caches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using ProtoBuf.Meta;
namespace Proto.GameModel {
public class AvatarData : ProtoObject{

    protected AvatarTypeData _typeData = null;
    public AvatarTypeData TypeData {
        get {
            // A null lookup result is not kept as a hit, so the lookup runs again on the next
            // read.
            if (_typeData == null) {
                _typeData = global::GameModel.Data.DataManager.FindAvatarTypeData(Type);
            }
            return _typeData;
        }
    }
    private long _type = 0;
	/// <summary>
	/// 形象Id值
	/// </summary>
	public long Type {
		get {return _type;}
		set {
										_type = value;
						// The count rises on every assignment, including assignments made by
						// ReadFrom. WriteTo only tests whether the key exists.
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
	    private List<long> _tempequips = null;
	/// <summary>
	/// 临时装备列表
	/// </summary>
	public List<long> TempEquips {
		// The list is created on first read, so this getter never returns null. WriteTo, ToString
		// and ClearArray test the backing field instead, which avoids creating an empty list.
		get {
			if(_tempequips == null)
			{
				_tempequips = new List<long>();
			}
			return _tempequips;
		}
		private set {
			_tempequips = value;
		}
	}
	    private List<EquipData> _equips = null;
	/// <summary>
	/// 装备列表
	/// </summary>
	public List<EquipData> Equips {
		get {
			if(_equips == null)
			{
				_equips = new List<EquipData>();
			}
			return _equips;
		}
		private set {
			_equips = value;
		}
	}
	    private int _skincolor = 0;
	/// <summary>
	/// 肌肤颜色
	/// </summary>
	public int SkinColor {
		get {return _skincolor;}
		set {
										_skincolor = value;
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
	    private List<long> _interactionequips = null;
	/// <summary>
	/// 角色身上交互表情的装备列表
	/// </summary>
	public List<long> InteractionEquips {
		get {
			if(_interactionequips == null)
			{
				_interactionequips = new List<long>();
			}
			return _interactionequips;
		}
		private set {
			_interactionequips = value;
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
    // Lists are emptied in place, so a reused object does not accumulate entries from an earlier
    // read. Scalars absent from the new data keep their old values and their memberSets keys.
    ClearArray();
    int index;
    while((index = reader.ReadFieldHeader()) != 0)
    {
        // Unknown field numbers are skipped along with their data.
        switch (index)
        {
        			case 1:
				Type = reader.ReadInt64();
				break;
			case 2:
				long _tempequips_item_2 = reader.ReadInt64();
				TempEquips.Add(_tempequips_item_2);
				break;
			case 3:
				EquipData _equips_item_3 = new EquipData();
				// StartSubItem bounds the nested message, so the loop in EquipData.ReadFrom stops
				// at the item's end, and EndSubItem then returns the reader to the outer message.
				SubItemToken subToken_equips_item_3 = ProtoReader.StartSubItem(reader);
				_equips_item_3.ReadFrom(reader);
				ProtoReader.EndSubItem(subToken_equips_item_3, reader);
				Equips.Add(_equips_item_3);
				break;
			case 4:
				SkinColor = reader.ReadInt32();
				break;
			case 5:
				long _interactionequips_item_5 = reader.ReadInt64();
				InteractionEquips.Add(_interactionequips_item_5);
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
	// Field 1 is written whenever Type was ever assigned, even to zero. A new object whose Type
	// was never assigned writes no field 1.
	if(memberSets.ContainsKey(1))
	{
			    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt64(Type, writer);
	}
	if(_tempequips != null && _tempequips.Count > 0)
	{
		for(int i=0;i<TempEquips.Count;i++)
		{
			long val = TempEquips[i];
								    // Each element gets its own header (unpacked), which matches
								    // case 2 in ReadFrom appending a single value per header.
								    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		    ProtoWriter.WriteInt64(val, writer);

		}
	}
	if(_equips != null && _equips.Count > 0)
	{
		for(int i=0;i<Equips.Count;i++)
		{
			EquipData val = Equips[i];
								    // Each equipment is encoded as a group, and EndSubItem writes
								    // the matching end-group marker.
								    ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
		    SubItemToken token_3 = ProtoWriter.StartSubItem(Equips, writer);
		val.WriteTo(writer);
				ProtoWriter.EndSubItem(token_3, writer);
		}
	}
	if(memberSets.ContainsKey(4))
	{
			    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(SkinColor, writer);
	}
	if(_interactionequips != null && _interactionequips.Count > 0)
	{
		for(int i=0;i<InteractionEquips.Count;i++)
		{
			long val = InteractionEquips[i];
								    ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		    ProtoWriter.WriteInt64(val, writer);

		}
	}
}

public override string ToString()
{
    StringBuilder str = new StringBuilder();
    str.Append("{");
		str.Append("Type:" + Type.ToString());
	str.Append(",");
		if(_tempequips != null && _tempequips.Count > 0)
		{
			str.Append("TempEquips:[");
			for(int i=0;i<TempEquips.Count;i++)
			{
				// Elements are appended with no separator, so TempEquips holding 1 and 23 prints
				// as TempEquips:[123].
				str.Append(TempEquips[i].ToString());
			}
			str.Append("],");
		}
		if(_equips != null && _equips.Count > 0)
		{
			str.Append("Equips:[");
			for(int i=0;i<Equips.Count;i++)
			{
				str.Append(Equips[i].ToString());
			}
			str.Append("],");
		}
		str.Append("SkinColor:" + SkinColor.ToString());
	str.Append(",");
		if(_interactionequips != null && _interactionequips.Count > 0)
		{
			str.Append("InteractionEquips:[");
			for(int i=0;i<InteractionEquips.Count;i++)
			{
				str.Append(InteractionEquips[i].ToString());
			}
			str.Append("],");
		}
	// Removes the comma left after the last entry. Type and SkinColor always print, even when they
	// were never set.
	if (str[str.Length - 1] == ',')
	{
		str.Remove(str.Length - 1, 1);
	}
    str.Append("}");
    return str.ToString();
}

    private void ClearArray()
    {
		if(_tempequips != null)
		{
			_tempequips.Clear();
		}
		if(_equips != null)
		{
			_equips.Clear();
		}
		if(_interactionequips != null)
		{
			_interactionequips.Clear();
		}
    }
}
}
