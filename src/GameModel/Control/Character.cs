/*
 * Client-side cache of the logged-in character. It holds the server's character record plus
 * dictionaries of items, equipment, lottery records, relations, missions, mails, scene objects and
 * roles, each keyed by Id. EnterGame fills these caches from the login payload and then starts the
 * first scene. After that, per-message methods such as AddItemObject or DeleteMail change one
 * dictionary and raise the matching Action so UI code can react. Update merges a partial
 * CharacterData into Data, and CheckDataChange raises currency, exp and level events for the
 * members it names.
 */
using System;
using System.Collections.Generic;
using GameModel.Data;
using System.IO;
using UnityEngine;
using Proto.GameModel;
using GameModel.UI;
namespace GameModel.Control
{
    public class Character : DisposeObject
    {
        public Action<ItemData> OnAddItemObject;
        public Action<ItemData> OnUpdateItemObject;
        public Action<ItemData> OnRemoveItemObject;

        public Action<EquipData> OnAddEquipObject;
        public Action<EquipData> OnUpdateEquipObject;
        public Action<EquipData> OnRemoveEquipObject;

        public Action<LotteryRecordData> OnNewLottery;
        public Action<LotteryRecordData> OnDeleteLottery;
        public Action<RelationData> OnNewRelation;
        public Action<RelationData> OnUpdateRelation;
        public Action<long> OnDeleteRelation;
        public Action<long> OnDeleteFollower;
        public Action<long> OnBlacklistRemove;


        public Action<RelationData> OnNewFollower;
        public Action<CharacterSpecDataList> OnRecommendFriend;
        public Action<MissionData> OnNewMission;
        public Action<MissionData> OnUpdateMission;
        public Action<MissionData> OnDeleteMission;
        public Action<MissionSuccessData> OnMissionSuccess;
        public Action<MailData> OnNewMail;
        public Action<MailData> OnReadMail;
        public Action<MailData> OnMailAward;
        public Action<MailData> OnDeleteMail;
        public Action<MailData> OnAllMailAward;
        public Action OnDeleteAllMail;
        public Action<SceneObjectData> OnAddSceneObject;

        public Action<SceneObjectData> OnUpdateSceneObject;
        public Action<SceneObjectData> OnRemoveSceneObject;

        public Action<Single, bool> OnExpChange;
        public Action<RoleData> OnAddRole;
        public Action<RoleData> OnUpdateRole;
        public Action<RoleData> OnRemoveRole;
        public Action<Single, bool> OnChatacterExpChange;

        public Action<Int64> OnLvChanged;
        public Action<Int64, Int32> OnCoinChanged;
        public Action<Int32> OnDollarChanged;
        public Action<Int32> OnDiamondChanged;
        public Action<Int64> OnCrystalChanged;

        public Action<ChangeRoleMessage> OnRoleChanged;

        /// <summary>
        /// Keyed by ItemData.Id. AddItemObject and UpdateItemObject both write through the indexer,
        /// so either one inserts a new item or replaces an existing one.
        /// </summary>
        private Dictionary<Int64, ItemData> _itemObjects = new Dictionary<Int64, ItemData>();
        public Dictionary<Int64, ItemData> ItemObjects
        {
            get { return _itemObjects; }
        }
        public void AddItemObject(ItemData ed)
        {
            ItemObjects[ed.Id] = ed;
            if (OnAddItemObject != null)
            {
                OnAddItemObject(ed);
            }
        }

        public void UpdateItemObject(ItemData ed)
        {
            ItemObjects[ed.Id] = ed;
            if (OnUpdateItemObject != null)
            {
                OnUpdateItemObject(ed);
            }
        }

        public void RemoveItemObject(Int64 id)
        {

            // An unknown id is ignored and raises no event. For a known id, the handler gets the
            // data that was removed.
            if (ItemObjects.ContainsKey(id))
            {
                ItemData ed = ItemObjects[id];
                ItemObjects.Remove(id);

                if (OnRemoveItemObject != null)
                {
                    OnRemoveItemObject(ed);
                }
            }
        }

        /// <summary>
        /// Same insert-or-replace and remove rules as the item cache, applied to equipment.
        /// </summary>
        private Dictionary<Int64, EquipData> _equipObjects = new Dictionary<Int64, EquipData>();
        public Dictionary<Int64, EquipData> EquipObjects
        {
            get { return _equipObjects; }
        }
        public void AddEquipObject(EquipData ed)
        {
            EquipObjects[ed.Id] = ed;
            if (OnAddEquipObject != null)
            {
                OnAddEquipObject(ed);
            }
        }

        public void UpdateEquipObject(EquipData ed)
        {
            EquipObjects[ed.Id] = ed;
            if (OnUpdateEquipObject != null)
            {
                OnUpdateEquipObject(ed);
            }
        }

        public void RemoveEquipObject(Int64 id)
        {

            if (EquipObjects.ContainsKey(id))
            {
                EquipData ed = EquipObjects[id];
                EquipObjects.Remove(id);

                if (OnRemoveEquipObject != null)
                {
                    OnRemoveEquipObject(ed);
                }
            }
        }

        /// <summary>
        /// Lottery records only have add and delete. NewLottery replaces any record with the same
        /// Id.
        /// </summary>
        public Dictionary<Int64, LotteryRecordData> _lottery = new Dictionary<Int64, LotteryRecordData>();
        public Dictionary<Int64, LotteryRecordData> Lottery
        {
            get { return _lottery; }
        }

        public void NewLottery(LotteryRecordData ed)
        {
             Lottery[ed.Id] = ed;
            if (OnNewLottery != null)
            {
                OnNewLottery(ed);
            }
        }

        public void DeleteLottery(Int64 id)
        {

            if (Lottery.ContainsKey(id))
            {
                LotteryRecordData ed = Lottery[id];
                Lottery.Remove(id);

                if (OnDeleteLottery != null)
                {
                    OnDeleteLottery(ed);
                }
            }
        }
        /// <summary>
        /// Followed characters. NewRelation adds entries and DeleteRelation removes them.
        /// </summary>
        private Dictionary<Int64, RelationData> _attentions = new Dictionary<Int64, RelationData>();
        public Dictionary<Int64, RelationData> Attentions
        {
            get { return _attentions; }
        }

        /// <summary>
        /// Within this class, entries are only ever removed, by DeleteRelation. The public getter
        /// exposes the dictionary for other code to fill.
        /// </summary>
        private Dictionary<Int64, RelationData> _friends = new Dictionary<Int64, RelationData>();
        public Dictionary<Int64, RelationData> Friends
        {
            get { return _friends; }
        }
        /// <summary>
        /// Blocked characters, added by UpdateRelation. Unlike the other caches, the whole
        /// dictionary can be swapped through the setter.
        /// </summary>
        private Dictionary<Int64, RelationData> _blackist = new Dictionary<Int64, RelationData>();
        public Dictionary<Int64, RelationData> Blackist {
            get {
                return _blackist;
            }
            set {
                _blackist = value;
            }
        }
        private Dictionary<Int64, RelationData> _follower = new Dictionary<Int64, RelationData>();
        public Dictionary<Int64, RelationData> Followers
        {
            get { return _follower; }
        }


        /// <summary>
        /// Cleared and refilled by each RecommendFriend call.
        /// </summary>
        private Dictionary<Int64, CharacterSpecData> _recommendFriend = new Dictionary<Int64, CharacterSpecData>();
        public Dictionary<Int64, CharacterSpecData> RecommendFriends
        {
            get { return _recommendFriend; }
        }
        /// <summary>
        /// An existing entry for the same Id is kept, not replaced. The cache is always written,
        /// but OnNewRelation is skipped while PanelManager.ContextPanel.IsAttentionFromPlayerInfor
        /// is true.
        /// </summary>
        public void NewRelation(RelationData ed)
        {
			Debug.Log("_attentions.Add   " + ed.Id);
            if (!_attentions.ContainsKey(ed.Id) )
            {
                _attentions.Add(ed.Id,ed);
            }
            if( !PanelManager.ContextPanel.IsAttentionFromPlayerInfor )
            {
                OnNewRelation?.Invoke(ed);
            }
        }

        /// <summary>
        /// Adds the relation to the blacklist if its Id is absent, keeping any existing entry.
        /// OnUpdateRelation is raised either way.
        /// </summary>
        public void UpdateRelation(RelationData ed)
        {
			Debug.Log("_blackist.Add   " + ed.Id+(!_blackist.ContainsKey(ed.Id)).ToString()  );
            if (!_blackist.ContainsKey(ed.Id))
            {
                _blackist.Add(ed.Id, ed);
            }

            OnUpdateRelation?.Invoke(ed);
        }
        /// <summary>
        /// The id is checked against attentions, blacklist and friends independently, so a
        /// character in several lists is removed from each. Only the attention and blacklist
        /// removals raise events; a friend removal raises none.
        /// </summary>
        public void DeleteRelation(IDMessage ed)
        {
            if (_attentions.ContainsKey(ed.Id))
            {
                Debug.Log("_attentions.Remove "+ ed.Id);
                _attentions.Remove(ed.Id);
                OnDeleteRelation?.Invoke(ed.Id);
            }
			if (_blackist.ContainsKey(ed.Id))
            {
                Debug.Log("_blackist.Remove " + ed.Id);
                _blackist.Remove(ed.Id);
                OnBlacklistRemove?.Invoke(ed.Id);

            }
            if (_friends.ContainsKey(ed.Id))
            {
                Debug.Log("_friends.Remove " + ed.Id);

                _friends.Remove(ed.Id);
            }
        }
        /// <summary>
        /// Keeps any existing follower entry, and raises OnNewFollower whether or not the follower
        /// was new.
        /// </summary>
        public void NewFollower(RelationData ed)
        {
           
            if (!_follower.ContainsKey(ed.Id))
            {
                _follower.Add(ed.Id, ed);
            }
			
            OnNewFollower?.Invoke(ed);
        }
        public void RecommendFriend(CharacterSpecDataList ed)
        {
			Debug.Log("  搜索的结果  " + ed);
			// Entries are inserted with Add after Clear, so duplicate Ids within ed.Datas would
			// throw ArgumentException.
			RecommendFriends.Clear();
			foreach(CharacterSpecData d in ed.Datas)
			{
                Debug.Log(d.Id + "  <  > " + d.Name);
				RecommendFriends.Add(d.Id,d);
			}
            OnRecommendFriend?.Invoke(ed);
        }
		
		 /// <summary>
		 /// OnDeleteFollower is raised even when the id was not cached.
		 /// </summary>
		 public void DeleteFollower(IDMessage ed)
		 {
             Debug.Log("删除缓存 粉丝ID "+ed.Id +" 是否包含ID "+_follower.ContainsKey(ed.Id));
			 if(_follower.ContainsKey(ed.Id))
			 {
				 _follower.Remove(ed.Id);
			 }

             OnDeleteFollower?.Invoke(ed.Id);
         }
		
        public Dictionary<Int64, MissionData> _missions = new Dictionary<Int64, MissionData>();
        public Dictionary<Int64, MissionData> Missions
        {
            get { return _missions; }
        }

        public void NewMission(MissionData ed)
        {
            Missions[ed.Id] = ed;
            if (OnNewMission != null)
            {
                OnNewMission(ed);
            }
        }

        /// <summary>
        /// Only missions already cached are replaced. An unknown mission is not added, yet
        /// OnUpdateMission still fires with it.
        /// </summary>
        public void UpdateMission(MissionData ed)
        {
            if (Missions.ContainsKey(ed.Id))
            {
                Missions[ed.Id] = ed;
            }

            if (OnUpdateMission != null)
            {
                OnUpdateMission(ed);
            }
        }

        public void DeleteMission(Int64 id)
        {
            if (Missions.ContainsKey(id))
            {
                MissionData ed = Missions[id];
                Missions.Remove(id);

                if (OnDeleteMission != null)
                {
                    OnDeleteMission(ed);
                }
            }
        }

        /// <summary>
        /// Nothing is cached here; the success data is only forwarded to the handler.
        /// </summary>
        public void MissionSuccess(MissionSuccessData msd)
        {
            if (OnMissionSuccess != null)
                OnMissionSuccess(msd);

        }

        public Dictionary<Int64, MailData> _mails = new Dictionary<Int64, MailData>();
        public Dictionary<Int64, MailData> Mails
        {
            get { return _mails; }
        }

        /// <summary>
        /// Both award methods only forward to their handlers and leave Mails untouched.
        /// </summary>
        public void GetAllMailAward(MailData ed)
        {
            if (OnAllMailAward != null)
            {
                OnAllMailAward(ed);
            }
        }
        public void GetMailAward(MailData ed)
        {
            if (OnMailAward != null)
            {
                OnMailAward(ed);
            }
        }
        public void NewMail(MailData ed)
        {
            Mails[ed.Id] = ed;
            if (OnNewMail != null)
            {
                OnNewMail(ed);
            }
        }

        /// <summary>
        /// Sets Status on the cached copy found by ed.Id, not on ed itself, while the handler
        /// receives ed. The id must already be in Mails, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void ReadMail(MailData ed)
        {

            Mails[ed.Id].Status = MailStatus.READ;
            if (OnReadMail != null)
            {
                OnReadMail(ed);
            }
        }

        public void DeleteMail(Int64 id)
        {

            if (Mails.ContainsKey(id))
            {
                MailData ed = Mails[id];
                Mails.Remove(id);

                if (OnDeleteMail != null)
                {
                    OnDeleteMail(ed);
                }
            }
            else
            {
                Debug.Log("服务器删除一份邮件，本地 Character。Mails 没有此邮件");
            }
        }

        /// <summary>
        /// Only ids present in Mails are removed. OnDeleteAllMail then fires once with no argument,
        /// even if no id matched.
        /// </summary>
        public void DeleteAllMail(IDListMessage IdList)
        {

            foreach (Int64 id in IdList.Items)
            {

                if (Mails.ContainsKey(id))
                {
                    Mails.Remove(id);
                }
            }

            if (OnDeleteAllMail != null)
            {
                OnDeleteAllMail();
            }
        }

        /// <summary>
        /// Scene objects are mirrored into DataManager: each add, update and remove below calls the
        /// matching DataManager method after writing this dictionary.
        /// </summary>
        private Dictionary<Int64, SceneObjectData> _sceneObjects = new Dictionary<Int64, SceneObjectData>();
        public Dictionary<Int64, SceneObjectData> SceneObjects
        {
            get { return _sceneObjects; }
        }

        public void AddSceneObject(SceneObjectData sod)
        {
            SceneObjects[sod.Id] = sod;
            GameModel.Data.DataManager.AddItem(sod);
            if (OnAddSceneObject != null)
            {
                OnAddSceneObject(sod);
            }
        }

        public void UpdateSceneObject(SceneObjectData sod)
        {
            SceneObjects[sod.Id] = sod;
            GameModel.Data.DataManager.UpdateItem(sod);

            if (OnUpdateSceneObject != null)
            {
                OnUpdateSceneObject(sod);
            }
        }

        public void RemoveSceneObject(Int64 id)
        {

            if (SceneObjects.ContainsKey(id))
            {
                SceneObjectData sod = SceneObjects[id];
                SceneObjects.Remove(id);

                GameModel.Data.DataManager.RemoveItem(sod);
                if (OnRemoveSceneObject != null)
                {
                    OnRemoveSceneObject(sod);
                }
            }
        }

        private Dictionary<Int64, RoleData> _roles = new Dictionary<Int64, RoleData>();
        public Dictionary<Int64, RoleData> Roles
        {
            get { return _roles; }
        }

        /// <summary>
        /// The role at the HERO1 position, chosen by EnterGame. UpdateRole keeps it pointing at the
        /// latest data for that Id.
        /// </summary>
        public RoleData currentRoleData = null;

        /// <summary>
        /// Uses Dictionary.Add, so a role whose Id is already cached throws ArgumentException
        /// instead of being replaced.
        /// </summary>
        public void AddRole(RoleData hd) {
            Roles.Add(hd.Id, hd);

            if (OnAddRole != null) {
                OnAddRole(hd);
            }
        }



            /// <summary>
            /// Both checks compare against currentRoleData before it and _roles take the new data.
            /// </summary>
            public void UpdateRole(RoleData hd)
        {
            // A level rise on the current role adds a 3-second level-up effect to the scene's
            // current player.
            if (currentRoleData != null && currentRoleData.Id == hd.Id  &&hd.Lv > currentRoleData.Lv)
            {
                EffectStatusData ed = new EffectStatusData();
                ed.Bone = "";
                ed.PrefabBundle = "effects/fx_roles_levelup";
                ed.Prefab = "fx_roles_levelup";
                ed.Seconds = 3f;
                SceneManager.CurrentScene.CurrentPlayer.AddVisibleEffect(ed);
            }


            if (OnExpChange !=null&&currentRoleData != null && currentRoleData.Id == hd.Id && (hd.Exp > currentRoleData.Exp || hd.Lv > currentRoleData.Lv))
            {
                // Progress is Exp divided by MaxExp, made fractional by the float cast. For
                // example, Exp 30 with MaxExp 120 gives 0.25.
                var value = hd.Exp / (float)hd.MaxExp;
                OnExpChange(value, true);
            }

            // Unlike AddRole, this inserts or replaces.
            _roles[hd.Id] = hd;
            if (currentRoleData != null && currentRoleData.Id == hd.Id)
            {
                currentRoleData = hd;
            }

            if (OnUpdateRole != null) {
                OnUpdateRole(hd);
            }
        }

        public void RemoveRole(Int64 id) {

            if (Roles.ContainsKey(id))
            {
                RoleData rd = Roles[id];
                Roles.Remove(id);

                if (OnRemoveRole != null)
                {
                    OnRemoveRole(rd);
                }
            }
        }

        /// <summary>
        /// Returns 0 until Initialize has set Data.
        /// </summary>
        public Int64 ID
        {
            get
            {
                if (Data != null)
                {
                    return Data.Id;
                }
                return 0;
            }
        }

        public CharacterData Data { get; private set; }

        public Int64 DefaultSceneID { get; set; }

        public void EnterGame(EnterGameData eg)
        {
            // Must run first, because the fallback scene below reads Data.Id and Data.Name.
            Initialize(eg);
            DefaultSceneID = eg.DefaultScene;
            if (eg.Roles != null)
            {
                foreach (RoleData hd in eg.Roles)
                {
                    // If several roles sit at HERO1, the last one in the list becomes current.
                    if (hd.Position == (int)HeroPositionType.HERO1)
                    {
                        currentRoleData = hd;
                    }
                    if(!_roles.ContainsKey(hd.Id))_roles.Add(hd.Id, hd); else _roles[hd.Id] = hd;
                }
            }

            if (eg.SceneObjects != null)
            {
                foreach (SceneObjectData sod in eg.SceneObjects)
                {
                    // Written straight into the dictionary, without DataManager.AddItem or
                    // OnAddSceneObject. DataManager.InitializeDynamicDatas runs only after every
                    // cache here is filled.
                    if(!_sceneObjects.ContainsKey(sod.Id))_sceneObjects.Add(sod.Id, sod); else _sceneObjects[sod.Id] = sod;
                }
            }
            if (eg.Equips != null)
            {
                foreach (EquipData ed in eg.Equips)
                {
                    if (!_equipObjects.ContainsKey(ed.Id)) _equipObjects.Add(ed.Id, ed); else _equipObjects[ed.Id] = ed;
                }
            }

            if (eg.Items != null)
            {
                foreach (ItemData id in eg.Items)
                {
                    if (!_itemObjects.ContainsKey(id.Id)) _itemObjects.Add(id.Id, id); else _itemObjects[id.Id] = id;
                }
            }

            if (eg.Mails != null)
            {
                foreach (MailData md in eg.Mails)
                {
                    if (!_mails.ContainsKey(md.Id)) _mails.Add(md.Id, md); else _mails[md.Id] = md;
                }
            }

            if (eg.Missions != null)
            {
                foreach (MissionData md in eg.Missions)
                {
                    if (!_missions.ContainsKey(md.Id)) _missions.Add(md.Id, md); else _missions[md.Id] = md;
                }
            }

            if (eg.LotteryRecords != null)
            {

                foreach (LotteryRecordData Lr in eg.LotteryRecords)
                {
                    if (!_lottery.ContainsKey(Lr.Id)) _lottery.Add(Lr.Id, Lr); else _lottery[Lr.Id] = Lr;
                }
            }

            // Ids are added to DataManager.FavoriteSceneList as given, without clearing the list
            // first.
            if (eg.FavoriteSceneIDList != null)
            {
                foreach(Int64  id in eg.FavoriteSceneIDList)
                {
                    GameModel.Data.DataManager.FavoriteSceneList.Add(id);
                }
            }
            
            GameModel.Data.DataManager.InitializeDynamicDatas();


            // The UI switches from login to main before the first scene is requested or entered.
            PanelManager.LoginPanel.Hide();
            PanelManager.MainPanel.Show();
            PassingMask.Close();

            // A positive DefaultScene asks the server to enter that scene. Zero or less unloads
            // all loaded resources and enters a locally built scene of type 10000, whose Id and
            // owner are the character itself.
            if (DefaultSceneID > 0)
            {
                CommandHandle.Send(ServiceMethod.TryEnterScene, new IDMessage() { Id = DefaultSceneID });
            }
            else
            {

                ResourceLoader.UnloadAll();
                EnterSceneData data = new EnterSceneData();
                SceneData sd = new SceneData();
                sd.Type = 10000;
                sd.Id = Data.Id;
                sd.Name = "编辑房间";
                sd.OwnerName = Data.Name;
                sd.OwnerID = Data.Id;
                data.SceneData = sd;

                SceneManager.EnterScene(data);
            }
        }

        public void Initialize(EnterGameData eg)
        {
            Data = eg.Character;
            
        }

        public void Update(CharacterData cd)
        {
            // Data is not replaced: cd is serialized to a stream and read back into the existing
            // Data, so references held elsewhere to Data stay valid. OldCoin is captured before
            // the read, so CheckDataChange can compute the coin delta. Data must already be set by
            // Initialize.
            OldCoin = Data.Coin;
            using (MemoryStream ms = new MemoryStream())
            {
                cd.WriteTo(ms);
                ms.Position = 0;
                Data.ReadFrom(ms);

                CheckDataChange(cd);
            }
        }
        private long OldCoin = 0;
        /// <summary>
        /// Walks cd.MemberSets and acts only on keys that match a listed member. Each match copies
        /// that field from cd and raises its event. Example: OldCoin 100 and cd.Coin 150 give an
        /// offset of 50, so OnCoinChanged gets (150, 50). The HUD prompt sits inside the handler
        /// check, so it appears only when OnCoinChanged has a subscriber and the offset is
        /// positive.
        /// </summary>
        public void CheckDataChange(CharacterData cd)
        {
            foreach (KeyValuePair<int, int> kv in cd.MemberSets)
            {
                if (kv.Key == (int)CharacterData.CharacterDataMember.Coin)
                {
                    Data.Coin = cd.Coin;
                    if (OnCoinChanged != null)
                    {
                        // The delta is narrowed to int for the handler.
                        long offset = Data.Coin - OldCoin;
                        OnCoinChanged(Data.Coin, (int)offset);

                        if (offset > 0)
                        {
                            SceneManager.CurrentScene.CurrentPlayer.hud.AddPrompMessage("银币+"+ offset , Quality.一星);
                        }
                    }
                }
                else if (kv.Key == (int)CharacterData.CharacterDataMember.Dollar)
                {
                    Data.Dollar = cd.Dollar;
                    if (OnDollarChanged != null)
                    {
                        OnDollarChanged(Data.Dollar);
                    }
                }
                else if (kv.Key == (int)CharacterData.CharacterDataMember.Diamond)
                {
                    Data.Diamond = cd.Diamond;

                    if (OnDiamondChanged != null)
                    {
                        OnDiamondChanged(Data.Diamond);
                    }
                }
                else if (kv.Key == (int)CharacterData.CharacterDataMember.Crystal)
                {
                    Data.Crystal = cd.Crystal;

                    if (OnCrystalChanged != null)
                    {
                        OnCrystalChanged(Data.Crystal);
                    }
                }
                else if (kv.Key == (int)CharacterData.CharacterDataMember.Exp)
                {
                    Data.Exp = cd.Exp;
                    Data.MaxExp = cd.MaxExp;
                    if (OnChatacterExpChange != null)
                    {
                        var value = Data.Exp / (float)Data.MaxExp;
                        // Character exp passes false as the second argument, whereas role exp in
                        // UpdateRole passes true.
                        OnChatacterExpChange(value, false);
                    }
                }
                else if (kv.Key ==(int)CharacterData.CharacterDataMember.Lv)
                {
                    // This branch copies nothing from cd and reports Data.Lv as it currently
                    // stands.
                    if (OnLvChanged != null)
                    {
                        OnLvChanged(Data.Lv);
                    }
                }

            }
        }

        private void GetMemberValue(CharacterData.CharacterDataMember cm)
        {

        }

        public override void Dispose()
        {
            // Disposing the character only disposes the current scene, if there is one. The caches
            // are left as they are.
            if (SceneManager.CurrentScene != null)
            {
                SceneManager.CurrentScene.Dispose();
            }
        }
    }
}
