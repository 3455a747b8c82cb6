/*
 * Bundles what a client receives when a character enters the game: the character record, lists of
 * roles, mails, items, equipment, missions, scene objects and lottery records, a default scene id,
 * a guide progress index, stored settings, activity data and favorite scene ids. ReadFrom clears
 * the lists, then walks the field headers, decoding nested messages between StartSubItem and
 * EndSubItem and appending each repeated occurrence to its list. WriteTo emits single-valued
 * fields only when their number is marked in memberSets and lists whenever they are non-empty, in
 * ascending field-number order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoBuf;


/// <summary>
/// 人物登录进入游戏的数据
/// </summary>
namespace Proto.GameModel {
	public class EnterGameData : ProtoObject {
		/// <summary>
		/// The list fields stay null until their property getter first runs, which lets WriteTo,
		/// ToString and ClearArray test for null without allocating.
		/// </summary>
		private CharacterData _character;
		private System.Collections.Generic.List<RoleData> _roles;
		private System.Collections.Generic.List<MailData> _mails;
		private System.Collections.Generic.List<ItemData> _items;
		private System.Collections.Generic.List<EquipData> _equips;
		private System.Collections.Generic.List<MissionData> _missions;
		private System.Collections.Generic.List<SceneObjectData> _sceneobjects;
		private long _defaultscene;
		private System.Collections.Generic.List<LotteryRecordData> _lotteryrecords;
		private int _guideindex;
		private CharacterSettingData _settingdata;
		private ActivityData _activitydata;
		private System.Collections.Generic.List<long> _favoritesceneidlist;
		
		public CharacterData Character {
			get {
				return _character;
			}
			set {
				_character = value;
				if (!memberSets.ContainsKey(1)) {
					memberSets[1] = 1;
				} else {
					memberSets[1]++;
				}
			}
		}
		/// <summary>
		/// Created on first access and replaceable only through the private setter; every list
		/// property below follows the same pattern, and none has a memberSets entry.
		/// </summary>
		public System.Collections.Generic.List<RoleData> Roles {
			get {
				if (_roles == null) {
					_roles = new System.Collections.Generic.List<RoleData>();
				}
				return _roles;
			}
			private set {
				_roles = value;
			}
		}
		public System.Collections.Generic.List<MailData> Mails {
			get {
				if (_mails == null) {
					_mails = new System.Collections.Generic.List<MailData>();
				}
				return _mails;
			}
			private set {
				_mails = value;
			}
		}
		public System.Collections.Generic.List<ItemData> Items {
			get {
				if (_items == null) {
					_items = new System.Collections.Generic.List<ItemData>();
				}
				return _items;
			}
			private set {
				_items = value;
			}
		}
		public System.Collections.Generic.List<EquipData> Equips {
			get {
				if (_equips == null) {
					_equips = new System.Collections.Generic.List<EquipData>();
				}
				return _equips;
			}
			private set {
				_equips = value;
			}
		}
		public System.Collections.Generic.List<MissionData> Missions {
			get {
				if (_missions == null) {
					_missions = new System.Collections.Generic.List<MissionData>();
				}
				return _missions;
			}
			private set {
				_missions = value;
			}
		}
		public System.Collections.Generic.List<SceneObjectData> SceneObjects {
			get {
				if (_sceneobjects == null) {
					_sceneobjects = new System.Collections.Generic.List<SceneObjectData>();
				}
				return _sceneobjects;
			}
			private set {
				_sceneobjects = value;
			}
		}
		/// <summary>
		/// Uses field number 11; the numbers in this type are not contiguous (1, 3 to 8, 11, 20 to
		/// 22, 30, 40), so each setter, ReadFrom case and WriteTo header must agree on the same
		/// number.
		/// </summary>
		public long DefaultScene {
			get {
				return _defaultscene;
			}
			set {
				_defaultscene = value;
				if (!memberSets.ContainsKey(11)) {
					memberSets[11] = 1;
				} else {
					memberSets[11]++;
				}
			}
		}
		public System.Collections.Generic.List<LotteryRecordData> LotteryRecords {
			get {
				if (_lotteryrecords == null) {
					_lotteryrecords = new System.Collections.Generic.List<LotteryRecordData>();
				}
				return _lotteryrecords;
			}
			private set {
				_lotteryrecords = value;
			}
		}
		/// <summary>
		/// 指引进度值
		/// </summary>
		public int GuideIndex {
			get {
				return _guideindex;
			}
			set {
				_guideindex = value;
				if (!memberSets.ContainsKey(21)) {
					memberSets[21] = 1;
				} else {
					memberSets[21]++;
				}
			}
		}
		/// <summary>
		/// 玩家存储的设置信息
		/// </summary>
		public CharacterSettingData SettingData {
			get {
				return _settingdata;
			}
			set {
				_settingdata = value;
				if (!memberSets.ContainsKey(22)) {
					memberSets[22] = 1;
				} else {
					memberSets[22]++;
				}
			}
		}
		/// <summary>
		/// Field 30; like Character and SettingData it holds a nested message that WriteTo skips
		/// when null.
		/// </summary>
		public ActivityData ActivityData {
			get {
				return _activitydata;
			}
			set {
				_activitydata = value;
				if (!memberSets.ContainsKey(30)) {
					memberSets[30] = 1;
				} else {
					memberSets[30]++;
				}
			}
		}
		/// <summary>
		/// Holds plain Int64 ids, whereas the other lists hold nested messages.
		/// </summary>
		public System.Collections.Generic.List<long> FavoriteSceneIDList {
			get {
				if (_favoritesceneidlist == null) {
					_favoritesceneidlist = new System.Collections.Generic.List<long>();
				}
				return _favoritesceneidlist;
			}
            private set {
				_favoritesceneidlist = value;
			}
		}
		public override void ReadFrom(byte[] bytes, int index, int count) {
			// Parses only the count bytes starting at index; the MemoryStream is disposed once
			// parsing ends.
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes, index, count)) {
				ReadFrom(stream);
			}
		}

		public override void ReadFrom(System.IO.Stream stream) {
			// The reader is built with no model or context; nested types are decoded by their own
			// ReadFrom(ProtoReader) calls below.
			ProtoBuf.ProtoReader reader = new ProtoBuf.ProtoReader(stream, null, null);
			ReadFrom(reader);
			reader.Dispose();
		}

		public void ReadFrom(ProtoReader reader) {
			// Lists are cleared first so reading into a reused object does not append to old
			// entries; scalar and nested values change only when their field appears.
			this.ClearArray();
			int fieldHeader;
			// A header of 0 marks the end of the stream or of the enclosing sub-item. Field
			// numbers with no matching case are skipped.
			while ((fieldHeader = reader.ReadFieldHeader()) != 0) {
				switch (fieldHeader) {
				case 1:
					// A fresh CharacterData per occurrence; if field 1 appears twice, the later
					// one replaces the earlier through the setter.
					CharacterData tmpCharacter = new CharacterData();
					// StartSubItem bounds the reader to the nested message so the nested ReadFrom
					// loop stops at its end, and EndSubItem moves back to this level; every nested
					// case keeps this order.
					ProtoBuf.SubItemToken tmpCharacterStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpCharacter.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpCharacterStart, reader);
					this.Character = tmpCharacter;
					break;
				case 3:
					// Each field-3 occurrence is one RoleData appended in stream order; the other
					// list cases (4 to 8 and 20) work the same way.
					RoleData tmpRoles = new RoleData();
					ProtoBuf.SubItemToken tmpRolesStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpRoles.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpRolesStart, reader);
					this.Roles.Add(tmpRoles);
					break;
				case 4:
					MailData tmpMails = new MailData();
					ProtoBuf.SubItemToken tmpMailsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpMails.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpMailsStart, reader);
					this.Mails.Add(tmpMails);
					break;
				case 5:
					ItemData tmpItems = new ItemData();
					ProtoBuf.SubItemToken tmpItemsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpItems.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpItemsStart, reader);
					this.Items.Add(tmpItems);
					break;
				case 6:
					EquipData tmpEquips = new EquipData();
					ProtoBuf.SubItemToken tmpEquipsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpEquips.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpEquipsStart, reader);
					this.Equips.Add(tmpEquips);
					break;
				case 7:
					MissionData tmpMissions = new MissionData();
					ProtoBuf.SubItemToken tmpMissionsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpMissions.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpMissionsStart, reader);
					this.Missions.Add(tmpMissions);
					break;
				case 8:
					SceneObjectData tmpSceneObjects = new SceneObjectData();
					ProtoBuf.SubItemToken tmpSceneObjectsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpSceneObjects.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpSceneObjectsStart, reader);
					this.SceneObjects.Add(tmpSceneObjects);
					break;
				case 11:
					// Reading through the setter marks field 11, so WriteTo writes it back out.
					this.DefaultScene = reader.ReadInt64();
					break;
				case 20:
					LotteryRecordData tmpLotteryRecords = new LotteryRecordData();
					ProtoBuf.SubItemToken tmpLotteryRecordsStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpLotteryRecords.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpLotteryRecordsStart, reader);
					this.LotteryRecords.Add(tmpLotteryRecords);
					break;
				case 21:
					this.GuideIndex = reader.ReadInt32();
					break;
				case 22:
					// Parsed by CharacterSettingData.ReadFrom(ProtoReader), whose loop stops at
					// the header 0 that ends this sub-item.
					CharacterSettingData tmpSettingData = new CharacterSettingData();
					ProtoBuf.SubItemToken tmpSettingDataStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpSettingData.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpSettingDataStart, reader);
					this.SettingData = tmpSettingData;
					break;
				case 30:
					ActivityData tmpActivityData = new ActivityData();
					ProtoBuf.SubItemToken tmpActivityDataStart = ProtoBuf.ProtoReader.StartSubItem(reader);
					tmpActivityData.ReadFrom(reader);
					ProtoBuf.ProtoReader.EndSubItem(tmpActivityDataStart, reader);
					this.ActivityData = tmpActivityData;
					break;
				case 40:
					// One Int64 per field-40 occurrence: two headers carrying 101 and 205 leave
					// the list as [101, 205].
					long tmpFavoriteSceneIDList = reader.ReadInt64();
					this.FavoriteSceneIDList.Add(tmpFavoriteSceneIDList);
					break;
				default:
					reader.SkipField();
					break;
				}
			}
		}

		public override void WriteTo(System.IO.Stream stream) {
			ProtoBuf.ProtoWriter writer = new ProtoBuf.ProtoWriter(stream, null, null);
			WriteTo(writer);
			// Close flushes the writer's buffered output to the stream.
			writer.Close();
		}

		public void WriteTo(ProtoBuf.ProtoWriter writer) {
			// Field 1 needs both the memberSets mark and a non-null value; a Character assigned
			// null is marked but produces nothing.
			if (this.memberSets.ContainsKey(1)) {
				if (Character != null) {
					// With StartGroup as the wire type the nested message is written as a group,
					// and EndSubItem writes the closing marker that the reader's EndSubItem
					// expects.
					ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpCharacterToken = ProtoBuf.ProtoWriter.StartSubItem(Character, writer);
					Character.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpCharacterToken, writer);
				}
			}
			// Tests the backing field so an untouched list is not allocated; each element gets its
			// own field-3 header, as elements of the other lists do under theirs.
			if (_roles != null && _roles.Count > 0) {
				for (int i=0; i<Roles.Count; i++) {
					RoleData tmpRoles = Roles[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpRolesToken = ProtoBuf.ProtoWriter.StartSubItem(Roles, writer);
					tmpRoles.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpRolesToken, writer);
				}
			}
			if (_mails != null && _mails.Count > 0) {
				for (int i=0; i<Mails.Count; i++) {
					MailData tmpMails = Mails[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpMailsToken = ProtoBuf.ProtoWriter.StartSubItem(Mails, writer);
					tmpMails.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpMailsToken, writer);
				}
			}
			if (_items != null && _items.Count > 0) {
				for (int i=0; i<Items.Count; i++) {
					ItemData tmpItems = Items[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpItemsToken = ProtoBuf.ProtoWriter.StartSubItem(Items, writer);
					tmpItems.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpItemsToken, writer);
				}
			}
			if (_equips != null && _equips.Count > 0) {
				for (int i=0; i<Equips.Count; i++) {
					EquipData tmpEquips = Equips[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpEquipsToken = ProtoBuf.ProtoWriter.StartSubItem(Equips, writer);
					tmpEquips.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpEquipsToken, writer);
				}
			}
			if (_missions != null && _missions.Count > 0) {
				for (int i=0; i<Missions.Count; i++) {
					MissionData tmpMissions = Missions[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpMissionsToken = ProtoBuf.ProtoWriter.StartSubItem(Missions, writer);
					tmpMissions.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpMissionsToken, writer);
				}
			}
			if (_sceneobjects != null && _sceneobjects.Count > 0) {
				for (int i=0; i<SceneObjects.Count; i++) {
					SceneObjectData tmpSceneObjects = SceneObjects[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpSceneObjectsToken = ProtoBuf.ProtoWriter.StartSubItem(SceneObjects, writer);
					tmpSceneObjects.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpSceneObjectsToken, writer);
				}
			}
			// Written whenever field 11 was ever set, including a value of 0.
			if (this.memberSets.ContainsKey(11)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt64(DefaultScene, writer);
			}
			if (_lotteryrecords != null && _lotteryrecords.Count > 0) {
				for (int i=0; i<LotteryRecords.Count; i++) {
					LotteryRecordData tmpLotteryRecords = LotteryRecords[i];
					ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpLotteryRecordsToken = ProtoBuf.ProtoWriter.StartSubItem(LotteryRecords, writer);
					tmpLotteryRecords.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpLotteryRecordsToken, writer);
				}
			}
			if (this.memberSets.ContainsKey(21)) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(GuideIndex, writer);
			}
			// SettingData's own WriteTo emits IsFly only if it was set, so a marked but untouched
			// settings object still yields an empty group.
			if (this.memberSets.ContainsKey(22)) {
				if (SettingData != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpSettingDataToken = ProtoBuf.ProtoWriter.StartSubItem(SettingData, writer);
					SettingData.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpSettingDataToken, writer);
				}
			}
			if (this.memberSets.ContainsKey(30)) {
				if (ActivityData != null) {
					ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.StartGroup, writer);
					ProtoBuf.SubItemToken tmpActivityDataToken = ProtoBuf.ProtoWriter.StartSubItem(ActivityData, writer);
					ActivityData.WriteTo(writer);
					ProtoBuf.ProtoWriter.EndSubItem(tmpActivityDataToken, writer);
				}
			}
			if (_favoritesceneidlist != null && _favoritesceneidlist.Count > 0) {
				for (int i=0; i<FavoriteSceneIDList.Count; i++) {
					long tmpFavoriteSceneIDList = FavoriteSceneIDList[i];
					// Unpacked encoding, one header and varint per id: [101, 205] yields two
					// field-40 entries.
					ProtoBuf.ProtoWriter.WriteFieldHeader(40, ProtoBuf.WireType.Variant, writer);
					ProtoBuf.ProtoWriter.WriteInt64(tmpFavoriteSceneIDList, writer);
				}
			}
		}

		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			// Nested values and lists appear only when non-null or non-empty, while DefaultScene
			// and GuideIndex always appear, showing 0 if never set.
			if (Character!=null) {
				sb.Append("Character:"+Character.ToString());
				sb.Append(",");
			}
			if (_roles != null && _roles.Count > 0) {
				sb.Append("Roles:[");
				for (int i=0; i<Roles.Count; i++) {
					sb.Append(Roles[i].ToString());
				}
				sb.Append("],");
			}
			if (_mails != null && _mails.Count > 0) {
				sb.Append("Mails:[");
				for (int i=0; i<Mails.Count; i++) {
					sb.Append(Mails[i].ToString());
				}
				sb.Append("],");
			}
			if (_items != null && _items.Count > 0) {
				sb.Append("Items:[");
				for (int i=0; i<Items.Count; i++) {
					sb.Append(Items[i].ToString());
				}
				sb.Append("],");
			}
			if (_equips != null && _equips.Count > 0) {
				sb.Append("Equips:[");
				for (int i=0; i<Equips.Count; i++) {
					sb.Append(Equips[i].ToString());
				}
				sb.Append("],");
			}
			if (_missions != null && _missions.Count > 0) {
				sb.Append("Missions:[");
				for (int i=0; i<Missions.Count; i++) {
					sb.Append(Missions[i].ToString());
				}
				sb.Append("],");
			}
			if (_sceneobjects != null && _sceneobjects.Count > 0) {
				sb.Append("SceneObjects:[");
				for (int i=0; i<SceneObjects.Count; i++) {
					sb.Append(SceneObjects[i].ToString());
				}
				sb.Append("],");
			}
			sb.Append("DefaultScene:"+DefaultScene.ToString());
			sb.Append(",");
			if (_lotteryrecords != null && _lotteryrecords.Count > 0) {
				sb.Append("LotteryRecords:[");
				for (int i=0; i<LotteryRecords.Count; i++) {
					sb.Append(LotteryRecords[i].ToString());
				}
				sb.Append("],");
			}
			sb.Append("GuideIndex:"+GuideIndex.ToString());
			sb.Append(",");
			if (SettingData!=null) {
				sb.Append("SettingData:"+SettingData.ToString());
				sb.Append(",");
			}
			if (ActivityData!=null) {
				sb.Append("ActivityData:"+ActivityData.ToString());
				sb.Append(",");
			}
			if (_favoritesceneidlist != null && _favoritesceneidlist.Count > 0) {
				sb.Append("FavoriteSceneIDList:[");
				for (int i=0; i<FavoriteSceneIDList.Count; i++) {
					sb.Append(FavoriteSceneIDList[i].ToString());
				}
				sb.Append("],");
			}
			// Every path ends with a comma (GuideIndex's is unconditional and each later part ends
			// with one), so this always strips exactly one character before the closing brace.
			if (sb[sb.Length-1] == ',') {
				sb.Remove(sb.Length-1, 1);
			}
			sb.Append("}");
			return sb.ToString();
		}
		
		/// <summary>
		/// Resets only the eight lists, and only those already created; Character, DefaultScene,
		/// GuideIndex, SettingData, ActivityData and their memberSets marks keep their values
		/// across a read.
		/// </summary>
		private void ClearArray() {
			if (_roles != null) {
				_roles.Clear();
			}
			if (_mails != null) {
				_mails.Clear();
			}
			if (_items != null) {
				_items.Clear();
			}
			if (_equips != null) {
				_equips.Clear();
			}
			if (_missions != null) {
				_missions.Clear();
			}
			if (_sceneobjects != null) {
				_sceneobjects.Clear();
			}
			if (_lotteryrecords != null) {
				_lotteryrecords.Clear();
			}
			if (_favoritesceneidlist != null) {
				_favoritesceneidlist.Clear();
			}
		}
	}
}
