/*
 * Holds one message made of typed game definition tables and converts it to and from the protocol
 * buffer wire format, using protobuf-net's low-level reader and writer. Each table is a list that
 * ReadFrom fills by switching on field numbers; every nested record is handed to that record
 * type's own ReadFrom. WriteTo walks the same lists in field-number order and emits each record as
 * a group. The single config record is a scalar whose setter counts assignments in the inherited
 * memberSets map, and WriteTo checks that map before emitting field 30. ToString renders the
 * non-empty tables for inspection.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;
namespace Proto.GameModel {
  public class TypeGroupData : ProtoObject {
    #region Private Fields
    /// <summary>
    /// Backing fields stay null until a getter or ReadFrom touches them. WriteTo, ToString and
    /// ClearArray test these fields directly, so merely inspecting the object does not allocate
    /// empty lists.
    /// </summary>
    private List<AvatarTypeData> _avatartypes;
    private List<SceneTypeData> _scenetypes;
    private List<RoomTypeData> _roomtypes;
    private List<EquipTypeData> _equiptypes;
    private List<SceneObjectTypeData> _sceneobjecttypes;
    private List<SceneComponentTypeData> _scenecomponenttypes;
    private List<ItemTypeData> _itemtypes;
    private List<RoleTypeData> _roletypes;
    private List<SkillTypeData> _skilltypes;
    private List<BulletTypeData> _bullettypedatas;
    private List<ShopItemTypeData> _shopitemtypes;
    private List<SyntheticTypeData> _synthetictypes;
    private List<MissionTypeData> _missiontypes;
    private List<SyntheticFactoryData> _syntheticfactorydata;
    /// <summary>
    /// This is the only member that is not a list, and it is not created lazily, so it can stay
    /// null.
    /// </summary>
    private GameConfigData _gameconfig;
    private List<ElementRelationData> _elementrelationdatas;
    private List<AwardsKeyTypeData> _awardskeytypedatas;
    #endregion
    #region Public Properties
    /// <summary>
    /// Each list getter creates an empty list on first access, so callers can Add without a null
    /// check. The same instance is returned afterwards, and ReadFrom clears it rather than
    /// replacing it.
    /// </summary>
    public List<AvatarTypeData> AvatarTypes {
      get {
        if (_avatartypes == null)
            _avatartypes = new List<AvatarTypeData>();
        return _avatartypes;
      }
        // The setter is private, so outside code can only change the contents of the list the
        // getter hands out, not swap in another list.
        private set { _avatartypes = value; }
    }

    public List<SceneTypeData> SceneTypes {
      get {
        if (_scenetypes == null)
            _scenetypes = new List<SceneTypeData>();
        return _scenetypes;
      }
        private set { _scenetypes = value; }
    }

    public List<RoomTypeData> RoomTypes {
      get {
        if (_roomtypes == null)
            _roomtypes = new List<RoomTypeData>();
        return _roomtypes;
      }
        private set { _roomtypes = value; }
    }

    public List<EquipTypeData> EquipTypes {
      get {
        if (_equiptypes == null)
            _equiptypes = new List<EquipTypeData>();
        return _equiptypes;
      }
        private set { _equiptypes = value; }
    }

    public List<SceneObjectTypeData> SceneObjectTypes {
      get {
        if (_sceneobjecttypes == null)
            _sceneobjecttypes = new List<SceneObjectTypeData>();
        return _sceneobjecttypes;
      }
        private set { _sceneobjecttypes = value; }
    }

    public List<SceneComponentTypeData> SceneComponentTypes {
      get {
        if (_scenecomponenttypes == null)
            _scenecomponenttypes = new List<SceneComponentTypeData>();
        return _scenecomponenttypes;
      }
        private set { _scenecomponenttypes = value; }
    }

    public List<ItemTypeData> ItemTypes {
      get {
        if (_itemtypes == null)
            _itemtypes = new List<ItemTypeData>();
        return _itemtypes;
      }
        private set { _itemtypes = value; }
    }

    public List<RoleTypeData> RoleTypes {
      get {
        if (_roletypes == null)
            _roletypes = new List<RoleTypeData>();
        return _roletypes;
      }
        private set { _roletypes = value; }
    }

    public List<SkillTypeData> SkillTypes {
      get {
        if (_skilltypes == null)
            _skilltypes = new List<SkillTypeData>();
        return _skilltypes;
      }
        private set { _skilltypes = value; }
    }

    public List<BulletTypeData> BulletTypeDatas {
      get {
        if (_bullettypedatas == null)
            _bullettypedatas = new List<BulletTypeData>();
        return _bullettypedatas;
      }
        private set { _bullettypedatas = value; }
    }

    public List<ShopItemTypeData> ShopItemTypes {
      get {
        if (_shopitemtypes == null)
            _shopitemtypes = new List<ShopItemTypeData>();
        return _shopitemtypes;
      }
        private set { _shopitemtypes = value; }
    }

    public List<SyntheticTypeData> SyntheticTypes {
      get {
        if (_synthetictypes == null)
            _synthetictypes = new List<SyntheticTypeData>();
        return _synthetictypes;
      }
        private set { _synthetictypes = value; }
    }

    public List<MissionTypeData> MissionTypes {
      get {
        if (_missiontypes == null)
            _missiontypes = new List<MissionTypeData>();
        return _missiontypes;
      }
        private set { _missiontypes = value; }
    }

    /// <summary>
    /// The property has the same name as its element type. In ReadFrom, the name after new refers
    /// to the type, while SyntheticFactoryData.Add refers to this property's list.
    /// </summary>
    public List<SyntheticFactoryData> SyntheticFactoryData {
      get {
        if (_syntheticfactorydata == null)
            _syntheticfactorydata = new List<SyntheticFactoryData>();
        return _syntheticfactorydata;
      }
        private set { _syntheticfactorydata = value; }
    }

    /// <summary>
    /// Unlike the lists, this setter is public and records each assignment by bumping
    /// memberSets[30]. That entry, and not just a non-null value, is what lets WriteTo emit field
    /// 30.
    /// </summary>
    public GameConfigData GameConfig {
      get { return _gameconfig; }
      set {
        _gameconfig = value;
        // The first assignment stores 1 and later ones increment, so the entry counts assignments:
        // two occurrences of field 30 in one read leave it at 2. Assigning null still creates the
        // entry, but WriteTo then writes nothing because it also checks for null.
        if (!memberSets.ContainsKey(30))
            memberSets[30] = 1;
       else
             memberSets[30]++;
      }
    }

    public List<ElementRelationData> ElementRelationDatas {
      get {
        if (_elementrelationdatas == null)
            _elementrelationdatas = new List<ElementRelationData>();
        return _elementrelationdatas;
      }
        private set { _elementrelationdatas = value; }
    }

    public List<AwardsKeyTypeData> AwardsKeyTypeDatas {
      get {
        if (_awardskeytypedatas == null)
            _awardskeytypedatas = new List<AwardsKeyTypeData>();
        return _awardskeytypedatas;
      }
        private set { _awardskeytypedatas = value; }
    }

    #endregion

    #region Implementation of ProtoObject
    /// <summary>
    /// Parses a slice of a byte array. The MemoryStream covers bytes[index] through
    /// bytes[index+count-1], so with index 4 and count 10 only bytes 4 through 13 are read. The
    /// stream is disposed when parsing returns.
    /// </summary>
    public override void ReadFrom(byte[] bytes, int index, int count) {
      using (var stream = new MemoryStream(bytes, index, count)) {
        ReadFrom(stream);
      }
    }

    /// <summary>
    /// Wraps the stream in a ProtoReader with no type model and no context. That is enough because
    /// this class decodes every field itself instead of relying on a model.
    /// </summary>
    public override void ReadFrom(Stream stream) {
      var reader = new ProtoReader(stream, null, null);
      ReadFrom(reader);
      // The reader is released here after parsing completes.
      reader.Dispose();
    }

    /// <summary>
    /// Decodes fields until ReadFieldHeader returns 0, which marks the end of the current message
    /// or sub-item.
    /// </summary>
    public void ReadFrom(ProtoReader reader) {
      // Empties the lists first, so reading into a reused object replaces its tables rather than
      // appending to them. GameConfig and memberSets are not reset here, so if the input lacks
      // field 30 the previous config remains.
      ClearArray();
      int fieldId;
      // Entries of a list field may arrive interleaved with other fields. Each one is appended, so
      // every list keeps the order in which its entries appear on the wire.
      while ((fieldId = reader.ReadFieldHeader()) != 0) {
        switch (fieldId) {
          case 1:
            AvatarTypeData fvalue1 = new AvatarTypeData();
            // StartSubItem opens the nested record according to the wire type of the header just
            // read, whether length-prefixed or group. EndSubItem closes it, so the next header
            // read belongs to this message again. The same three-step pattern is used for every
            // case below.
            SubItemToken token1 = ProtoReader.StartSubItem(reader);
            fvalue1.ReadFrom(reader);
            ProtoReader.EndSubItem(token1, reader);
            AvatarTypes.Add(fvalue1);
            break;
          case 2:
            SceneTypeData fvalue2 = new SceneTypeData();
            SubItemToken token2 = ProtoReader.StartSubItem(reader);
            fvalue2.ReadFrom(reader);
            ProtoReader.EndSubItem(token2, reader);
            SceneTypes.Add(fvalue2);
            break;
          case 3:
            RoomTypeData fvalue3 = new RoomTypeData();
            SubItemToken token3 = ProtoReader.StartSubItem(reader);
            fvalue3.ReadFrom(reader);
            ProtoReader.EndSubItem(token3, reader);
            RoomTypes.Add(fvalue3);
            break;
          case 4:
            EquipTypeData fvalue4 = new EquipTypeData();
            SubItemToken token4 = ProtoReader.StartSubItem(reader);
            fvalue4.ReadFrom(reader);
            ProtoReader.EndSubItem(token4, reader);
            EquipTypes.Add(fvalue4);
            break;
          case 5:
            SceneObjectTypeData fvalue5 = new SceneObjectTypeData();
            SubItemToken token5 = ProtoReader.StartSubItem(reader);
            fvalue5.ReadFrom(reader);
            ProtoReader.EndSubItem(token5, reader);
            SceneObjectTypes.Add(fvalue5);
            break;
          case 6:
            SceneComponentTypeData fvalue6 = new SceneComponentTypeData();
            SubItemToken token6 = ProtoReader.StartSubItem(reader);
            fvalue6.ReadFrom(reader);
            ProtoReader.EndSubItem(token6, reader);
            SceneComponentTypes.Add(fvalue6);
            break;
          case 7:
            ItemTypeData fvalue7 = new ItemTypeData();
            SubItemToken token7 = ProtoReader.StartSubItem(reader);
            fvalue7.ReadFrom(reader);
            ProtoReader.EndSubItem(token7, reader);
            ItemTypes.Add(fvalue7);
            break;
          // Field numbers jump from 7 to 10 here, and later to 20 and 30. Numbers in the gaps fall
          // through to the default branch.
          case 10:
            RoleTypeData fvalue10 = new RoleTypeData();
            SubItemToken token10 = ProtoReader.StartSubItem(reader);
            fvalue10.ReadFrom(reader);
            ProtoReader.EndSubItem(token10, reader);
            RoleTypes.Add(fvalue10);
            break;
          case 11:
            SkillTypeData fvalue11 = new SkillTypeData();
            SubItemToken token11 = ProtoReader.StartSubItem(reader);
            fvalue11.ReadFrom(reader);
            ProtoReader.EndSubItem(token11, reader);
            SkillTypes.Add(fvalue11);
            break;
          case 12:
            BulletTypeData fvalue12 = new BulletTypeData();
            SubItemToken token12 = ProtoReader.StartSubItem(reader);
            fvalue12.ReadFrom(reader);
            ProtoReader.EndSubItem(token12, reader);
            BulletTypeDatas.Add(fvalue12);
            break;
          // The local names continue the case count (fvalue13) while the field number is 20. Only
          // the number in the case label matters on the wire.
          case 20:
            ShopItemTypeData fvalue13 = new ShopItemTypeData();
            SubItemToken token13 = ProtoReader.StartSubItem(reader);
            fvalue13.ReadFrom(reader);
            ProtoReader.EndSubItem(token13, reader);
            ShopItemTypes.Add(fvalue13);
            break;
          case 21:
            SyntheticTypeData fvalue14 = new SyntheticTypeData();
            SubItemToken token14 = ProtoReader.StartSubItem(reader);
            fvalue14.ReadFrom(reader);
            ProtoReader.EndSubItem(token14, reader);
            SyntheticTypes.Add(fvalue14);
            break;
          case 22:
            MissionTypeData fvalue15 = new MissionTypeData();
            SubItemToken token15 = ProtoReader.StartSubItem(reader);
            fvalue15.ReadFrom(reader);
            ProtoReader.EndSubItem(token15, reader);
            MissionTypes.Add(fvalue15);
            break;
          case 23:
            SyntheticFactoryData fvalue16 = new SyntheticFactoryData();
            SubItemToken token16 = ProtoReader.StartSubItem(reader);
            fvalue16.ReadFrom(reader);
            ProtoReader.EndSubItem(token16, reader);
            SyntheticFactoryData.Add(fvalue16);
            break;
          // A repeated field 30 is not an error. Each occurrence builds a fresh GameConfigData and
          // replaces the previous one, so the last occurrence wins.
          case 30:
            GameConfigData fvalue17 = new GameConfigData();
            SubItemToken token17 = ProtoReader.StartSubItem(reader);
            fvalue17.ReadFrom(reader);
            ProtoReader.EndSubItem(token17, reader);
            // Assigned through the property so that memberSets[30] is recorded and WriteTo will
            // emit the config again on a round trip.
            GameConfig = fvalue17;
            break;
          case 31:
            ElementRelationData fvalue18 = new ElementRelationData();
            SubItemToken token18 = ProtoReader.StartSubItem(reader);
            fvalue18.ReadFrom(reader);
            ProtoReader.EndSubItem(token18, reader);
            ElementRelationDatas.Add(fvalue18);
            break;
          case 32:
            AwardsKeyTypeData fvalue19 = new AwardsKeyTypeData();
            SubItemToken token19 = ProtoReader.StartSubItem(reader);
            fvalue19.ReadFrom(reader);
            ProtoReader.EndSubItem(token19, reader);
            AwardsKeyTypeDatas.Add(fvalue19);
            break;
          // Unknown field numbers are skipped according to their wire type, so input with extra
          // fields still loads. The skipped values are not kept and are not written back by
          // WriteTo.
          default:
            reader.SkipField();
            break;
        }
      }
    }

    /// <summary>
    /// Uses the same null model and null context as ReadFrom(Stream).
    /// </summary>
    public override void WriteTo(Stream stream) {
      var writer = new ProtoWriter(stream, null, null);
      WriteTo(writer);
      // Close flushes whatever the ProtoWriter buffered into the stream. Without it, the written
      // output may be incomplete.
      writer.Close();
    }

    /// <summary>
    /// Emits fields in ascending field-number order. Null or empty lists write nothing, and an
    /// absent field reads back as an empty list through the lazy getters, so empty and absent
    /// tables round-trip the same way.
    /// </summary>
    public void WriteTo(ProtoWriter writer) {
      if (_avatartypes != null && _avatartypes.Count > 0) {
        for (int i = 0; i < AvatarTypes.Count; i++) {
          var value = AvatarTypes[i];
          // Every record is written as a group (StartGroup) rather than a length-prefixed block,
          // so its size need not be known before writing it. ReadFrom's StartSubItem accepts this
          // form.
          ProtoWriter.WriteFieldHeader(1, WireType.StartGroup, writer);
          // The token ties this record to its matching EndSubItem, which closes the group for
          // field 1. The list object is passed as the instance argument, and every list below
          // follows the same pattern.
          SubItemToken token = ProtoWriter.StartSubItem(AvatarTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_scenetypes != null && _scenetypes.Count > 0) {
        for (int i = 0; i < SceneTypes.Count; i++) {
          var value = SceneTypes[i];
          ProtoWriter.WriteFieldHeader(2, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SceneTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_roomtypes != null && _roomtypes.Count > 0) {
        for (int i = 0; i < RoomTypes.Count; i++) {
          var value = RoomTypes[i];
          ProtoWriter.WriteFieldHeader(3, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(RoomTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_equiptypes != null && _equiptypes.Count > 0) {
        for (int i = 0; i < EquipTypes.Count; i++) {
          var value = EquipTypes[i];
          ProtoWriter.WriteFieldHeader(4, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(EquipTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_sceneobjecttypes != null && _sceneobjecttypes.Count > 0) {
        for (int i = 0; i < SceneObjectTypes.Count; i++) {
          var value = SceneObjectTypes[i];
          ProtoWriter.WriteFieldHeader(5, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SceneObjectTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_scenecomponenttypes != null && _scenecomponenttypes.Count > 0) {
        for (int i = 0; i < SceneComponentTypes.Count; i++) {
          var value = SceneComponentTypes[i];
          ProtoWriter.WriteFieldHeader(6, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SceneComponentTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_itemtypes != null && _itemtypes.Count > 0) {
        for (int i = 0; i < ItemTypes.Count; i++) {
          var value = ItemTypes[i];
          ProtoWriter.WriteFieldHeader(7, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(ItemTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_roletypes != null && _roletypes.Count > 0) {
        for (int i = 0; i < RoleTypes.Count; i++) {
          var value = RoleTypes[i];
          ProtoWriter.WriteFieldHeader(10, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(RoleTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_skilltypes != null && _skilltypes.Count > 0) {
        for (int i = 0; i < SkillTypes.Count; i++) {
          var value = SkillTypes[i];
          ProtoWriter.WriteFieldHeader(11, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SkillTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_bullettypedatas != null && _bullettypedatas.Count > 0) {
        for (int i = 0; i < BulletTypeDatas.Count; i++) {
          var value = BulletTypeDatas[i];
          ProtoWriter.WriteFieldHeader(12, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(BulletTypeDatas, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_shopitemtypes != null && _shopitemtypes.Count > 0) {
        for (int i = 0; i < ShopItemTypes.Count; i++) {
          var value = ShopItemTypes[i];
          ProtoWriter.WriteFieldHeader(20, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(ShopItemTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_synthetictypes != null && _synthetictypes.Count > 0) {
        for (int i = 0; i < SyntheticTypes.Count; i++) {
          var value = SyntheticTypes[i];
          ProtoWriter.WriteFieldHeader(21, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SyntheticTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_missiontypes != null && _missiontypes.Count > 0) {
        for (int i = 0; i < MissionTypes.Count; i++) {
          var value = MissionTypes[i];
          ProtoWriter.WriteFieldHeader(22, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(MissionTypes, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_syntheticfactorydata != null && _syntheticfactorydata.Count > 0) {
        for (int i = 0; i < SyntheticFactoryData.Count; i++) {
          var value = SyntheticFactoryData[i];
          ProtoWriter.WriteFieldHeader(23, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(SyntheticFactoryData, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      // Both conditions are needed. The memberSets entry exists after any assignment, even of
      // null, and the null check keeps an assigned null from producing an empty group.
      if (memberSets.ContainsKey(30) == true) {
        if (GameConfig != null) {
          ProtoWriter.WriteFieldHeader(30, WireType.StartGroup, writer);
          var token = ProtoWriter.StartSubItem(GameConfig, writer);
          GameConfig.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      // Fields 31 and 32 come after the config, which keeps the whole output in ascending field
      // order.
      if (_elementrelationdatas != null && _elementrelationdatas.Count > 0) {
        for (int i = 0; i < ElementRelationDatas.Count; i++) {
          var value = ElementRelationDatas[i];
          ProtoWriter.WriteFieldHeader(31, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(ElementRelationDatas, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }

      if (_awardskeytypedatas != null && _awardskeytypedatas.Count > 0) {
        for (int i = 0; i < AwardsKeyTypeDatas.Count; i++) {
          var value = AwardsKeyTypeDatas[i];
          ProtoWriter.WriteFieldHeader(32, WireType.StartGroup, writer);
          SubItemToken token = ProtoWriter.StartSubItem(AwardsKeyTypeDatas, writer);
          value.WriteTo(writer);
          ProtoWriter.EndSubItem(token, writer);
        }
      }
    }

    /// <summary>
    /// Builds a compact debug string of the form {Name:[...],Name:[...]}. It lists only non-empty
    /// tables and a non-null config, in field-number order.
    /// </summary>
    public override string ToString() {
      StringBuilder sb = new StringBuilder();
      // The opening brace also guarantees the buffer is non-empty when the trailing-comma check
      // runs at the end.
      sb.Append("{");
      if (_avatartypes != null && _avatartypes.Count > 0) {
        sb.Append("AvatarTypes:[");
        for (int i = 0; i < AvatarTypes.Count; i++) {
          // Elements are concatenated with no separator, so a list whose items render as "a" and
          // "b" prints as AvatarTypes:[ab].
          sb.Append(AvatarTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_scenetypes != null && _scenetypes.Count > 0) {
        sb.Append("SceneTypes:[");
        for (int i = 0; i < SceneTypes.Count; i++) {
          sb.Append(SceneTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_roomtypes != null && _roomtypes.Count > 0) {
        sb.Append("RoomTypes:[");
        for (int i = 0; i < RoomTypes.Count; i++) {
          sb.Append(RoomTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_equiptypes != null && _equiptypes.Count > 0) {
        sb.Append("EquipTypes:[");
        for (int i = 0; i < EquipTypes.Count; i++) {
          sb.Append(EquipTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_sceneobjecttypes != null && _sceneobjecttypes.Count > 0) {
        sb.Append("SceneObjectTypes:[");
        for (int i = 0; i < SceneObjectTypes.Count; i++) {
          sb.Append(SceneObjectTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_scenecomponenttypes != null && _scenecomponenttypes.Count > 0) {
        sb.Append("SceneComponentTypes:[");
        for (int i = 0; i < SceneComponentTypes.Count; i++) {
          sb.Append(SceneComponentTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_itemtypes != null && _itemtypes.Count > 0) {
        sb.Append("ItemTypes:[");
        for (int i = 0; i < ItemTypes.Count; i++) {
          sb.Append(ItemTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_roletypes != null && _roletypes.Count > 0) {
        sb.Append("RoleTypes:[");
        for (int i = 0; i < RoleTypes.Count; i++) {
          sb.Append(RoleTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_skilltypes != null && _skilltypes.Count > 0) {
        sb.Append("SkillTypes:[");
        for (int i = 0; i < SkillTypes.Count; i++) {
          sb.Append(SkillTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_bullettypedatas != null && _bullettypedatas.Count > 0) {
        sb.Append("BulletTypeDatas:[");
        for (int i = 0; i < BulletTypeDatas.Count; i++) {
          sb.Append(BulletTypeDatas[i].ToString());
        }
        sb.Append("],");
      }
      if (_shopitemtypes != null && _shopitemtypes.Count > 0) {
        sb.Append("ShopItemTypes:[");
        for (int i = 0; i < ShopItemTypes.Count; i++) {
          sb.Append(ShopItemTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_synthetictypes != null && _synthetictypes.Count > 0) {
        sb.Append("SyntheticTypes:[");
        for (int i = 0; i < SyntheticTypes.Count; i++) {
          sb.Append(SyntheticTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_missiontypes != null && _missiontypes.Count > 0) {
        sb.Append("MissionTypes:[");
        for (int i = 0; i < MissionTypes.Count; i++) {
          sb.Append(MissionTypes[i].ToString());
        }
        sb.Append("],");
      }
      if (_syntheticfactorydata != null && _syntheticfactorydata.Count > 0) {
        sb.Append("SyntheticFactoryData:[");
        for (int i = 0; i < SyntheticFactoryData.Count; i++) {
          sb.Append(SyntheticFactoryData[i].ToString());
        }
        sb.Append("],");
      }
      // Unlike WriteTo, this check looks only at the value, not at memberSets.
      if (GameConfig != null) {
        sb.Append("GameConfig:" + GameConfig.ToString());
        sb.Append(",");
      }
      if (_elementrelationdatas != null && _elementrelationdatas.Count > 0) {
        sb.Append("ElementRelationDatas:[");
        for (int i = 0; i < ElementRelationDatas.Count; i++) {
          sb.Append(ElementRelationDatas[i].ToString());
        }
        sb.Append("],");
      }
      if (_awardskeytypedatas != null && _awardskeytypedatas.Count > 0) {
        sb.Append("AwardsKeyTypeDatas:[");
        for (int i = 0; i < AwardsKeyTypeDatas.Count; i++) {
          sb.Append(AwardsKeyTypeDatas[i].ToString());
        }
        sb.Append("],");
      }
      // Drops the comma left by the last section. With nothing to show, the result is just "{}";
      // with only a config that renders as "c", it is "{GameConfig:c}".
      if (sb[sb.Length - 1] == ',')
          sb.Remove(sb.Length - 1, 1);
      sb.Append("}");
      return sb.ToString();
    }

    /// <summary>
    /// Clears lists in place rather than setting them to null, so references obtained earlier from
    /// the getters see the new contents after ReadFrom. Lists that were never created stay null,
    /// and GameConfig is left untouched.
    /// </summary>
    private void ClearArray() {
      if (_avatartypes != null)
        _avatartypes.Clear();
      if (_scenetypes != null)
        _scenetypes.Clear();
      if (_roomtypes != null)
        _roomtypes.Clear();
      if (_equiptypes != null)
        _equiptypes.Clear();
      if (_sceneobjecttypes != null)
        _sceneobjecttypes.Clear();
      if (_scenecomponenttypes != null)
        _scenecomponenttypes.Clear();
      if (_itemtypes != null)
        _itemtypes.Clear();
      if (_roletypes != null)
        _roletypes.Clear();
      if (_skilltypes != null)
        _skilltypes.Clear();
      if (_bullettypedatas != null)
        _bullettypedatas.Clear();
      if (_shopitemtypes != null)
        _shopitemtypes.Clear();
      if (_synthetictypes != null)
        _synthetictypes.Clear();
      if (_missiontypes != null)
        _missiontypes.Clear();
      if (_syntheticfactorydata != null)
        _syntheticfactorydata.Clear();
      if (_elementrelationdatas != null)
        _elementrelationdatas.Clear();
      if (_awardskeytypedatas != null)
        _awardskeytypedatas.Clear();
    }
    #endregion
  }
}
