/*
 * Describes one piece of equipment (its id, type, host id and a list of colours) and converts it
 * to and from protobuf-net's wire format. GetColor turns a stored colour into an opaque Unity
 * colour. Scalar setters record their field numbers in the inherited memberSets counter, which
 * WriteTo checks before emitting each one. Colors is written as repeated groups only when
 * non-empty. ReadFrom clears Colors before appending, so a reused object holds only the newest
 * colours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;
namespace Proto.GameModel {
public class EquipData : ProtoObject{

	/// <summary>
	/// Returns opaque white when index is past the end. A negative index passes the Count test, and
	/// the list indexer then throws ArgumentOutOfRangeException.
	/// </summary>
	public Color GetColor(int index) {
		if(Colors != null && Colors.Count > index) {
			var color = Colors[index];
			// Alpha is forced to 255 whatever the stored colour. The Color32 converts implicitly
			// to Color, so a channel of 255 becomes 1.0.
			return new Color32(color.R, color.G, color.B, Convert.ToByte(255));
		}
		return Color.white;
	}
    private long _id = 0;
	/// <summary>
	/// 装备Id
	/// </summary>
	public long Id {
		get {return _id;}
		set {
										_id = value;
						// The first assignment adds key 1 and each later one increments it.
						// WriteTo writes Id only when the key exists, even if Id is zero.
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
    private long _type = 0;
	/// <summary>
	/// 装备类型
	/// </summary>
	public long Type {
		get {return _type;}
		set {
										_type = value;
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
    private long _host = 0;
	/// <summary>
	/// 拥有者Id
	/// </summary>
	public long Host {
		get {return _host;}
		set {
										_host = value;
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
	    private List<Color3Data> _colors = null;
	/// <summary>
	/// 颜色集
	/// </summary>
	public List<Color3Data> Colors {
		get {
			if(_colors == null)
			{
				_colors = new List<Color3Data>();
			}
			return _colors;
		}
		private set {
			_colors = value;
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
				Type = reader.ReadInt64();
				break;
			case 3:
				Host = reader.ReadInt64();
				break;
			case 4:
				Color3Data _colors_item_4 = new Color3Data();
				// Each colour is a nested message bounded by StartSubItem and EndSubItem, then
				// appended to Colors.
				SubItemToken subToken_colors_item_4 = ProtoReader.StartSubItem(reader);
				_colors_item_4.ReadFrom(reader);
				ProtoReader.EndSubItem(subToken_colors_item_4, reader);
				Colors.Add(_colors_item_4);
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
			    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt64(Type, writer);
	}
	if(memberSets.ContainsKey(3))
	{
			    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt64(Host, writer);
	}
	if(_colors != null && _colors.Count > 0)
	{
		for(int i=0;i<Colors.Count;i++)
		{
			Color3Data val = Colors[i];
								    ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
		    // Colours are written as groups with one header per element, and EndSubItem closes
		    // each with an end-group marker.
		    SubItemToken token_4 = ProtoWriter.StartSubItem(Colors, writer);
		val.WriteTo(writer);
				ProtoWriter.EndSubItem(token_4, writer);
		}
	}
}

public override string ToString()
{
    StringBuilder str = new StringBuilder();
    str.Append("{");
		str.Append("Id:" + Id.ToString());
	str.Append(",");
		str.Append("Type:" + Type.ToString());
	str.Append(",");
		str.Append("Host:" + Host.ToString());
	str.Append(",");
		if(_colors != null && _colors.Count > 0)
		{
			str.Append("Colors:[");
			for(int i=0;i<Colors.Count;i++)
			{
				// Colours are concatenated with no separator. Id, Type and Host always print, even
				// when never assigned.
				str.Append(Colors[i].ToString());
			}
			str.Append("],");
		}
	if (str[str.Length - 1] == ',')
	{
		str.Remove(str.Length - 1, 1);
	}
    str.Append("}");
    return str.ToString();
}

    private void ClearArray()
    {
		if(_colors != null)
		{
			_colors.Clear();
		}
    }
}
}
