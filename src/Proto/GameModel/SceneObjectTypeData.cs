/*
 * Holds one scene-object type record and converts it to and from protobuf wire data through
 * ProtoReader and ProtoWriter. Each scalar setter counts its writes in the inherited memberSets
 * dictionary under the field's wire number, and WriteTo emits a scalar only when that number has
 * an entry, so a value never assigned is left out instead of being written as its default.
 * Repeated fields are written whenever their list has elements, and ReadFrom empties those lists
 * first so a reused instance does not pile up entries. The second partial class turns the JSON
 * strings in FunctionStrings into SceneObjectFunction objects on first use and looks them up by
 * trigger or class name.
 */
namespace Proto.GameModel
{
  using ProtoBuf;
  using System;
  using System.IO;
  using System.Text;
  using System.Collections.Generic;
  
  
  #region Messages
  
  public partial class SceneObjectTypeData : ProtoObject
  {
    
    /// <summary>
    /// Backing field for wire field 1; every scalar below follows the same pattern of a private
    /// field plus a setter that marks its field number in memberSets.
    /// </summary>
    private long _id;
    
    // Id
    public long Id
    {
      get
      {
        return _id;
      }
      set
      {
        _id = value;
        // The count goes up on every assignment, so setting Id twice leaves memberSets[1] at 2;
        // WriteTo only checks that the key exists, not the count.
        if(!memberSets.ContainsKey(1))
          memberSets[1] = 1;
        else
          memberSets[1]++;
      }
    }
    
    private string _name;
    
    // Name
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
          memberSets[2] = 1;
        else
          memberSets[2]++;
      }
    }
    
    private string _description;
    
    // Description
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        if(!memberSets.ContainsKey(3))
          memberSets[3] = 1;
        else
          memberSets[3]++;
      }
    }
    
    private string _prefabbundle;
    
    // Prefab资源包
    public string PrefabBundle
    {
      get
      {
        return _prefabbundle;
      }
      set
      {
        _prefabbundle = value;
        if(!memberSets.ContainsKey(4))
          memberSets[4] = 1;
        else
          memberSets[4]++;
      }
    }
    
    private string _prefab;
    
    // Prefab
    public string Prefab
    {
      get
      {
        return _prefab;
      }
      set
      {
        _prefab = value;
        if(!memberSets.ContainsKey(5))
          memberSets[5] = 1;
        else
          memberSets[5]++;
      }
    }
    
    private string _iconbundle;
    
    // 图标资源包
    public string IconBundle
    {
      get
      {
        return _iconbundle;
      }
      set
      {
        _iconbundle = value;
        if(!memberSets.ContainsKey(6))
          memberSets[6] = 1;
        else
          memberSets[6]++;
      }
    }
    
    private string _icon;
    
    // 图标
    public string Icon
    {
      get
      {
        return _icon;
      }
      set
      {
        _icon = value;
        if(!memberSets.ContainsKey(7))
          memberSets[7] = 1;
        else
          memberSets[7]++;
      }
    }
    
    private int _unit;
    
    // 单位
    public int Unit
    {
      get
      {
        return _unit;
      }
      set
      {
        _unit = value;
        if(!memberSets.ContainsKey(8))
          memberSets[8] = 1;
        else
          memberSets[8]++;
      }
    }
    
    /// <summary>
    /// Field numbers are not contiguous: Length uses 10, so number 9 is never written or read by
    /// this class.
    /// </summary>
    private byte _length;
    
    // 长
    public byte Length
    {
      get
      {
        return _length;
      }
      set
      {
        _length = value;
        if(!memberSets.ContainsKey(10))
          memberSets[10] = 1;
        else
          memberSets[10]++;
      }
    }
    
    private byte _width;
    
    // 宽
    public byte Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
        if(!memberSets.ContainsKey(11))
          memberSets[11] = 1;
        else
          memberSets[11]++;
      }
    }
    
    private byte _height;
    
    // 高
    public byte Height
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
        if(!memberSets.ContainsKey(12))
          memberSets[12] = 1;
        else
          memberSets[12]++;
      }
    }
    
    private byte _overlayheight;
    
    // 层叠高度
    public byte OverlayHeight
    {
      get
      {
        return _overlayheight;
      }
      set
      {
        _overlayheight = value;
        if(!memberSets.ContainsKey(13))
          memberSets[13] = 1;
        else
          memberSets[13]++;
      }
    }
    
    private float _offsety;

    // 高度偏移
    public float OffsetY
    {
      get
      {
        return _offsety;
      }
      set
      {
        _offsety = value;
        if(!memberSets.ContainsKey(14))
          memberSets[14] = 1;
        else
          memberSets[14]++;
      }
    }
    
    private bool _walkable;
    
    // 可作为道路
    public bool Walkable
    {
      get
      {
        return _walkable;
      }
      set
      {
        _walkable = value;
        if(!memberSets.ContainsKey(15))
          memberSets[15] = 1;
        else
          memberSets[15]++;
      }
    }
    
    private bool _hollow;
    
    // 可用于镂空
    public bool Hollow
    {
      get
      {
        return _hollow;
      }
      set
      {
        _hollow = value;
        if(!memberSets.ContainsKey(16))
          memberSets[16] = 1;
        else
          memberSets[16]++;
      }
    }
    
    /// <summary>
    /// Repeated field 20; each element is one JSON string that DeserializeFunction later turns into
    /// a function object.
    /// </summary>
    private List<string> _functionstrings;
    
    // 功能
    public List<string> FunctionStrings
    {
      get
      {
        // Created on first read, so callers can Add without a null check; WriteTo and ToString
        // test the backing field instead, which keeps them from allocating empty lists.
        if(this._functionstrings == null)
          this._functionstrings = new List<string>();
        return this._functionstrings;
      }
      // List setters do not touch memberSets; whether a list is written depends only on its
      // element count.
      private set
      {
        this._functionstrings = value;
      }
    }
    
    private PlacePointType _placepointtype;
    
    // 放置点类型
    public PlacePointType PlacePointType
    {
      get
      {
        return _placepointtype;
      }
      set
      {
        _placepointtype = value;
        if(!memberSets.ContainsKey(21))
          memberSets[21] = 1;
        else
          memberSets[21]++;
      }
    }
    
    /// <summary>
    /// Repeated field 22 holding nested IntVector3Data messages rather than scalars.
    /// </summary>
    private List<IntVector3Data> _placepoints;
    
    // 放置点
    public List<IntVector3Data> PlacePoints
    {
      get
      {
        if(this._placepoints == null)
          this._placepoints = new List<IntVector3Data>();
        return this._placepoints;
      }
      private set
      {
        this._placepoints = value;
      }
    }
    
    private PlaceTarget _placetarget;
    
    // 放置对象
    public PlaceTarget PlaceTarget
    {
      get
      {
        return _placetarget;
      }
      set
      {
        _placetarget = value;
        if(!memberSets.ContainsKey(23))
          memberSets[23] = 1;
        else
          memberSets[23]++;
      }
    }
    
    private PlaceSceneTarget _placescenetarget;
    
    // 放置场景对象
    public PlaceSceneTarget PlaceSceneTarget
    {
      get
      {
        return _placescenetarget;
      }
      set
      {
        _placescenetarget = value;
        if(!memberSets.ContainsKey(24))
          memberSets[24] = 1;
        else
          memberSets[24]++;
      }
    }
    
    /// <summary>
    /// Styles, ColorGroups and MaterialGroups are repeated enum fields 30, 31 and 32, each element
    /// stored as an Int32.
    /// </summary>
    private List<SceneObjectStyle> _styles;
    
    // 适用风格
    public List<SceneObjectStyle> Styles
    {
      get
      {
        if(this._styles == null)
          this._styles = new List<SceneObjectStyle>();
        return this._styles;
      }
      private set
      {
        this._styles = value;
      }
    }
    
    private List<ColorGroup> _colorgroups;
    
    // 颜色分组
    public List<ColorGroup> ColorGroups
    {
      get
      {
        if(this._colorgroups == null)
          this._colorgroups = new List<ColorGroup>();
        return this._colorgroups;
      }
      private set
      {
        this._colorgroups = value;
      }
    }
    
    private List<MaterialGroup> _materialgroups;
    
    // 材质分组
    public List<MaterialGroup> MaterialGroups
    {
      get
      {
        if(this._materialgroups == null)
          this._materialgroups = new List<MaterialGroup>();
        return this._materialgroups;
      }
      private set
      {
        this._materialgroups = value;
      }
    }
    
    private SceneObjectCategory _category;
    
    // 设施分类
    public SceneObjectCategory Category
    {
      get
      {
        return _category;
      }
      set
      {
        _category = value;
        if(!memberSets.ContainsKey(33))
          memberSets[33] = 1;
        else
          memberSets[33]++;
      }
    }
    
    private Quality _quality;
    
    // 品质
    public Quality Quality
    {
      get
      {
        return _quality;
      }
      set
      {
        _quality = value;
        if(!memberSets.ContainsKey(34))
          memberSets[34] = 1;
        else
          memberSets[34]++;
      }
    }
    
    /// <summary>
    /// Field 40; numbers 35 to 39 are unused by this class.
    /// </summary>
    private int _crystal;

    // 购买产生晶币
    public int Crystal
    {
      get
      {
        return _crystal;
      }
      set
      {
        _crystal = value;
        if(!memberSets.ContainsKey(40))
          memberSets[40] = 1;
        else
          memberSets[40]++;
      }
    }
    
    public override void ReadFrom(byte[] bytes, int index, int count)
    {
      // Reads only the count bytes starting at index, because the MemoryStream is opened over that
      // slice of the array and disposed once parsing ends.
      using (MemoryStream stream = new MemoryStream(bytes, index, count))
        ReadFrom(stream);
    }
    
    public override void ReadFrom(Stream stream)
    {
      // Both extra arguments are passed as null, so no type model or context is supplied and the
      // nested IntVector3Data reads itself through its own ReadFrom.
      ProtoReader reader = new ProtoReader(stream, null, null);
      ReadFrom(reader);
      reader.Dispose();
    }

    /// <summary>
    /// Fills this instance from the reader until ReadFieldHeader returns 0, which marks the end of
    /// the current message or sub-item.
    /// </summary>
    public void ReadFrom(ProtoReader reader)
    {
      // Only the lists are emptied; scalars missing from the new data keep their earlier values
      // and their memberSets marks.
      ClearArray();
      int fieldHeader;
      // The header value is the field number, so the switch below picks a property by that number,
      // whatever order the fields come in.
      while ((fieldHeader = reader.ReadFieldHeader()) != 0)
      {
        // Field numbers with no case here are skipped; 9, 17 to 19, 25 to 29 and 35 to 39 have no
        // member.
        switch(fieldHeader)
        {
          case 1://Id
          {
            // Assigning through the property instead of the field also marks memberSets, so a
            // record that was read writes the same fields back out.
            this.Id = reader.ReadInt64();
            break;
          }
          case 2://Name
          {
            this.Name = reader.ReadString();
            break;
          }
          case 3://Description
          {
            this.Description = reader.ReadString();
            break;
          }
          case 4://PrefabBundle
          {
            this.PrefabBundle = reader.ReadString();
            break;
          }
          case 5://Prefab
          {
            this.Prefab = reader.ReadString();
            break;
          }
          case 6://IconBundle
          {
            this.IconBundle = reader.ReadString();
            break;
          }
          case 7://Icon
          {
            this.Icon = reader.ReadString();
            break;
          }
          case 8://Unit
          {
            this.Unit = reader.ReadInt32();
            break;
          }
          case 10://Length
          {
            this.Length = reader.ReadByte();
            break;
          }
          case 11://Width
          {
            this.Width = reader.ReadByte();
            break;
          }
          case 12://Height
          {
            this.Height = reader.ReadByte();
            break;
          }
          case 13://OverlayHeight
          {
            this.OverlayHeight = reader.ReadByte();
            break;
          }
          case 14://OffsetY
          {
            this.OffsetY = reader.ReadSingle();
            break;
          }
          case 15://Walkable
          {
            this.Walkable = reader.ReadBoolean();
            break;
          }
          case 16://Hollow
          {
            this.Hollow = reader.ReadBoolean();
            break;
          }
          case 20://FunctionStrings
          {
            // Each occurrence of field 20 adds one string, so three field-20 entries on the wire
            // give a three-element list in wire order.
            var value = reader.ReadString();
            this.FunctionStrings.Add(value);
            break;
          }
          case 21://PlacePointType
          {
            // An enum cast from Int32 does not check the value, so an unknown number is kept as-is
            // and written back unchanged.
            this.PlacePointType = (PlacePointType)reader.ReadInt32();
            break;
          }
          case 22://PlacePoints
          {
            // The point is read as a nested message: StartSubItem limits the reader to that item,
            // IntVector3Data reads until its own end, and EndSubItem returns to this message
            // before the point is added.
            IntVector3Data value = new IntVector3Data();
            SubItemToken subToken = ProtoReader.StartSubItem(reader);
            value.ReadFrom(reader);
            ProtoReader.EndSubItem(subToken, reader);
            this.PlacePoints.Add(value);
            break;
          }
          case 23://PlaceTarget
          {
            this.PlaceTarget = (PlaceTarget)reader.ReadInt32();
            break;
          }
          case 24://PlaceSceneTarget
          {
            this.PlaceSceneTarget = (PlaceSceneTarget)reader.ReadInt32();
            break;
          }
          case 30://Styles
          {
            // Repeated enums come one field header per element, not as a packed block.
            var value = (SceneObjectStyle)reader.ReadInt32();
            this.Styles.Add(value);
            break;
          }
          case 31://ColorGroups
          {
            var value = (ColorGroup)reader.ReadInt32();
            this.ColorGroups.Add(value);
            break;
          }
          case 32://MaterialGroups
          {
            var value = (MaterialGroup)reader.ReadInt32();
            this.MaterialGroups.Add(value);
            break;
          }
          case 33://Category
          {
            this.Category = (SceneObjectCategory)reader.ReadInt32();
            break;
          }
          case 34://Quality
          {
            this.Quality = (Quality)reader.ReadInt32();
            break;
          }
          case 40://Crystal
          {
            this.Crystal = reader.ReadInt32();
            break;
          }
          default:
          {
            // Unknown or unused field numbers are skipped and not kept, so they are lost if the
            // object is written back.
            reader.SkipField();
            break;
          }
        }
      }
    }
    
    public override void WriteTo(Stream stream)
    {
      // Close is required after WriteTo so the writer finishes and the buffered bytes reach the
      // stream.
      ProtoWriter writer = new ProtoWriter(stream, null, null);
      WriteTo(writer);
      writer.Close();
    }
    
    /// <summary>
    /// Writes fields in ascending field-number order, scalars only when marked in memberSets and
    /// lists only when they have elements.
    /// </summary>
    public void WriteTo(ProtoWriter writer)
    {
      if(memberSets.ContainsKey(1))
      {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoWriter.WriteInt64(Id, writer);
      }
      if(memberSets.ContainsKey(2))
      {
        // A string that was set to null is marked in memberSets but still left out, since no null
        // string is written.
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
        if(IconBundle != null)
        {
          ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
          ProtoWriter.WriteString(IconBundle, writer);
        }
      }
      if(memberSets.ContainsKey(7))
      {
        if(Icon != null)
        {
          ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
          ProtoWriter.WriteString(Icon, writer);
        }
      }
      if(memberSets.ContainsKey(8))
      {
        // Marked scalars are written even when they hold the default, so Unit set to 0 still
        // produces a field-8 entry.
        ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
        ProtoWriter.WriteInt32(Unit, writer);
      }
      if(memberSets.ContainsKey(10))
      {
        ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
        ProtoWriter.WriteByte(Length, writer);
      }
      if(memberSets.ContainsKey(11))
      {
        ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
        ProtoWriter.WriteByte(Width, writer);
      }
      if(memberSets.ContainsKey(12))
      {
        ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
        ProtoWriter.WriteByte(Height, writer);
      }
      if(memberSets.ContainsKey(13))
      {
        ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
        ProtoWriter.WriteByte(OverlayHeight, writer);
      }
      if(memberSets.ContainsKey(14))
      {
        ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, writer);
        ProtoWriter.WriteSingle(OffsetY, writer);
      }
      if(memberSets.ContainsKey(15))
      {
        ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(Walkable, writer);
      }
      if(memberSets.ContainsKey(16))
      {
        ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
        ProtoWriter.WriteBoolean(Hollow, writer);
      }
      // Checking _functionstrings directly avoids creating an empty list through the getter just
      // to find it has no entries.
      if(this._functionstrings != null && this._functionstrings.Count > 0)
      {
        for (int i=0; i<FunctionStrings.Count; i++)
        {
          var value = FunctionStrings[i];
          ProtoWriter.WriteFieldHeader(20, WireType.String, writer);
          ProtoWriter.WriteString(value, writer);
        }
      }
      if(memberSets.ContainsKey(21))
      {
        ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)PlacePointType, writer);
      }
      if(this._placepoints != null && this._placepoints.Count > 0)
      {
        for (int i=0; i<PlacePoints.Count; i++)
        {
          IntVector3Data value = PlacePoints[i];
          // Each point gets its own field-22 header with the StartGroup wire type, and
          // StartSubItem and EndSubItem surround the point's WriteTo so its fields sit inside that
          // item.
          ProtoWriter.WriteFieldHeader(22, WireType.StartGroup, writer);
          var subToken = ProtoWriter.StartSubItem(PlacePoints, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(subToken, writer);
        }
      }
      if(memberSets.ContainsKey(23))
      {
        ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)PlaceTarget, writer);
      }
      if(memberSets.ContainsKey(24))
      {
        ProtoWriter.WriteFieldHeader(24, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)PlaceSceneTarget, writer);
      }
      if(this._styles != null && this._styles.Count > 0)
      {
        for (int i=0; i<Styles.Count; i++)
        {
          var value = Styles[i];
          // One field-30 header per style, matching how ReadFrom adds one style per header.
          ProtoWriter.WriteFieldHeader(30, WireType.Variant, writer);
          ProtoWriter.WriteInt32((int)value, writer);
        }
      }
      if(this._colorgroups != null && this._colorgroups.Count > 0)
      {
        for (int i=0; i<ColorGroups.Count; i++)
        {
          var value = ColorGroups[i];
          ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
          ProtoWriter.WriteInt32((int)value, writer);
        }
      }
      if(this._materialgroups != null && this._materialgroups.Count > 0)
      {
        for (int i=0; i<MaterialGroups.Count; i++)
        {
          var value = MaterialGroups[i];
          ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
          ProtoWriter.WriteInt32((int)value, writer);
        }
      }
      if(memberSets.ContainsKey(33))
      {
        ProtoWriter.WriteFieldHeader(33, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)Category, writer);
      }
      if(memberSets.ContainsKey(34))
      {
        ProtoWriter.WriteFieldHeader(34, WireType.Variant, writer);
        ProtoWriter.WriteInt32((int)Quality, writer);
      }
      if(memberSets.ContainsKey(40))
      {
        ProtoWriter.WriteFieldHeader(40, WireType.Variant, writer);
        ProtoWriter.WriteInt32(Crystal, writer);
      }
    }
    
    /// <summary>
    /// Builds a one-line debug text: value-type members always appear, strings only when non-null,
    /// lists only when non-empty.
    /// </summary>
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("{"); 
      // Id is printed even when it was never set in memberSets, so an unset record shows Id:0.
      builder.Append("Id:" + Id.ToString());
      builder.Append(",");
      if(Name != null)
      {
        builder.Append("Name:" + Name.ToString());
        builder.Append(",");
      }
      if(Description != null)
      {
        builder.Append("Description:" + Description.ToString());
        builder.Append(",");
      }
      if(PrefabBundle != null)
      {
        builder.Append("PrefabBundle:" + PrefabBundle.ToString());
        builder.Append(",");
      }
      if(Prefab != null)
      {
        builder.Append("Prefab:" + Prefab.ToString());
        builder.Append(",");
      }
      if(IconBundle != null)
      {
        builder.Append("IconBundle:" + IconBundle.ToString());
        builder.Append(",");
      }
      if(Icon != null)
      {
        builder.Append("Icon:" + Icon.ToString());
        builder.Append(",");
      }
      builder.Append("Unit:" + Unit.ToString());
      builder.Append(",");
      builder.Append("Length:" + Length.ToString());
      builder.Append(",");
      builder.Append("Width:" + Width.ToString());
      builder.Append(",");
      builder.Append("Height:" + Height.ToString());
      builder.Append(",");
      builder.Append("OverlayHeight:" + OverlayHeight.ToString());
      builder.Append(",");
      builder.Append("OffsetY:" + OffsetY.ToString());
      builder.Append(",");
      builder.Append("Walkable:" + Walkable.ToString());
      builder.Append(",");
      builder.Append("Hollow:" + Hollow.ToString());
      builder.Append(",");
      if(this._functionstrings != null && this._functionstrings.Count > 0)
      {
        builder.Append("FunctionStrings:[");
        for (int i=0; i<FunctionStrings.Count; i++)
        {
          // List elements are appended with no separator, so FunctionStrings of "a" and "b" shows
          // as FunctionStrings:[ab].
          builder.Append(FunctionStrings[i].ToString());
        }
        builder.Append("],");
      }
      // Enum members print through Enum.ToString, which gives the member name, or the number when
      // the value matches no named member.
      builder.Append("PlacePointType:" + PlacePointType.ToString());
      builder.Append(",");
      if(this._placepoints != null && this._placepoints.Count > 0)
      {
        builder.Append("PlacePoints:[");
        for (int i=0; i<PlacePoints.Count; i++)
        {
          builder.Append(PlacePoints[i].ToString());
        }
        builder.Append("],");
      }
      builder.Append("PlaceTarget:" + PlaceTarget.ToString());
      builder.Append(",");
      builder.Append("PlaceSceneTarget:" + PlaceSceneTarget.ToString());
      builder.Append(",");
      if(this._styles != null && this._styles.Count > 0)
      {
        builder.Append("Styles:[");
        for (int i=0; i<Styles.Count; i++)
        {
          builder.Append(Styles[i].ToString());
        }
        builder.Append("],");
      }
      if(this._colorgroups != null && this._colorgroups.Count > 0)
      {
        builder.Append("ColorGroups:[");
        for (int i=0; i<ColorGroups.Count; i++)
        {
          builder.Append(ColorGroups[i].ToString());
        }
        builder.Append("],");
      }
      if(this._materialgroups != null && this._materialgroups.Count > 0)
      {
        builder.Append("MaterialGroups:[");
        for (int i=0; i<MaterialGroups.Count; i++)
        {
          builder.Append(MaterialGroups[i].ToString());
        }
        builder.Append("],");
      }
      builder.Append("Category:" + Category.ToString());
      builder.Append(",");
      builder.Append("Quality:" + Quality.ToString());
      builder.Append(",");
      builder.Append("Crystal:" + Crystal.ToString());
      builder.Append(",");
      // Every member appends a trailing comma and Crystal always comes last, so this always drops
      // one comma; a record with only Id 5 set ends in ",Crystal:0}".
      if(builder[builder.Length - 1] == ',') 
        builder.Remove(builder.Length - 1, 1);
      builder.Append("}");
      return builder.ToString();
    }
    
    /// <summary>
    /// 清空数组
    /// </summary>
    private void ClearArray()
    {
      // Lists are cleared in place instead of set to null, so a list a caller got from a getter
      // earlier is the one that gets refilled.
      if (this._functionstrings != null)
        this._functionstrings.Clear();
      if (this._placepoints != null)
        this._placepoints.Clear();
      if (this._styles != null)
        this._styles.Clear();
      if (this._colorgroups != null)
        this._colorgroups.Clear();
      if (this._materialgroups != null)
        this._materialgroups.Clear();
    }
  }
  #endregion
}
namespace Proto.GameModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class SceneObjectTypeData
    {
        /// <summary>
        /// Cache of parsed functions; it stays null until Functions is read while FunctionStrings
        /// has at least one entry.
        /// </summary>
        private List<SceneObjectFunction> _functions;

        /// <summary>
        /// Parses every entry of FunctionStrings on first access and keeps the result; later
        /// changes to FunctionStrings are not reflected because the cache is not rebuilt once it is
        /// set.
        /// </summary>
        protected List<SceneObjectFunction> Functions
        {
            get 
            {
                // With no strings the getter returns null and tries again on the next access; with
                // strings that all fail to parse it stores and returns an empty list.
                if (_functions == null && FunctionStrings.Count > 0)
                {
                    _functions = new List<SceneObjectFunction>();
                    foreach(var s in FunctionStrings)
                    {
                        var func = DeserializeFunction(s);
                        // Strings naming an unknown function come back null and are left out, so
                        // the cache can hold fewer entries than FunctionStrings.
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
        /// Returns a new list of the functions whose Trigger equals the given one, which may be
        /// empty, or null when there are no parsed functions at all.
        /// </summary>
        public List<SceneObjectFunction> GetFunctions(SceneObjectFunctionTrigger trigger)
        {
            if (Functions != null && Functions.Count > 0)
            {
                var rs = new List<SceneObjectFunction>();
                foreach (var f in Functions)
                {
                    if (f.Trigger == trigger)
                    {
                        rs.Add(f);
                    }
                }
                return rs;
            }

            return null;
        }

        /// <summary>
        /// Returns the first parsed function whose ClassName matches fn exactly, with a
        /// case-sensitive comparison, or null when none matches.
        /// </summary>
        public SceneObjectFunction GetFunction(string fn)
        {
            if (Functions != null && Functions.Count > 0)
            {
                foreach (var f in Functions)
                {
                    if (f.ClassName == fn)
                    {
                        return f;
                    }
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Builds one function object from a JSON string whose ClassName picks the concrete type;
        /// the rest of the object is handed to that type to read.
        /// </summary>
        public SceneObjectFunction DeserializeFunction(string s)
        {
            // The parsed value is cast straight to JsonObject, so text that is not a JSON object
            // throws here instead of returning null.
            var objs = (System.Json.JsonObject)global::GameModel.Json.JsonSerializer.Deserialize(s);
            // ClassName must be a JSON string primitive; its value decides the type and is later
            // copied onto the object.
            var fn = (string)((System.Json.JsonPrimitive)objs["ClassName"]).Value;
            
            SceneObjectFunction use = null;

            // Thirteen names are recognized and each maps to a class of the same name; any other
            // spelling, including a different case, leaves use null.
            if (fn == "ShowEffect")
            {
                use = new ShowEffect();
            }
            else if (fn == "IgnoreObstacle")
            {
                use = new IgnoreObstacle();
            }
            else if (fn == "KnockDown")
            {
                use = new KnockDown();
            }
            else if (fn == "LostControl")
            {
                use = new LostControl();
            }
            else if (fn == "ExtraSpeed")
            {
                use = new ExtraSpeed();
            }
            else if (fn == "DoAction")
            {
                use = new DoAction();
            }
            else if (fn == "Transport")
            {
                use = new Transport();
            }
            else if (fn == "RandomStatus")
            {
                use = new RandomStatus();
            }
            else if (fn == "SwitchStatus")
            {
                use = new SwitchStatus();
            }
            else if (fn == "VariableAppearance")
            {
                use = new VariableAppearance();
            }
            else if (fn == "PickUp")
            {
                use = new PickUp();
            }
            else if (fn == "GrowthAward")
            {
                use = new GrowthAward();
            }
            else if (fn == "GetPoolAwards")
            {
                use = new GetPoolAwards();
            }

            if (use != null)
            {
                // Owner and ClassName are set before DeserializeObject so the new function can
                // already see its owning type record while it reads its settings.
                use.Owner = this;
                use.ClassName = fn;
                // The whole JSON object is passed on, ClassName key included, and each function
                // type reads its own keys from it.
                use.DeserializeObject(objs);
            }
            else
            {
                // Unknown class names are logged and not thrown, so one bad entry does not stop
                // the others from loading in Functions.
                Logger.Error.Write("ScenePropFunction "+fn+" 未解析");
            }

            return use;
        }

    }
}
