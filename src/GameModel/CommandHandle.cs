/*
 * Static handlers that apply incoming server messages to the local character, the current scene,
 * the data tables and the UI panels, plus two helpers that serialize outgoing messages to the main
 * or the scene socket. Most handlers look up a target in GameMain.Character,
 * SceneManager.CurrentScene, Data.DataManager or a PanelManager panel and forward the payload
 * unchanged. Joining a scene is a chain of calls: RedirectScene stores the redirect data in a
 * static field and connects or reuses the scene socket, OnSceneServiceConnected logs in with that
 * field's token, LoginSceneServiceSuccess sends the enter-scene request, and EnterScene loads the
 * scene. Relation lists are rebuilt from scratch each time a full list arrives, while single add,
 * update and delete messages go to the matching Character method.
 */
using System.Collections.Generic;

namespace GameModel
{
    public class CommandHandle
    {
        #region Common
        /// <summary>
        /// Redirect data for the scene service in use, shared by RedirectScene,
        /// OnSceneServiceConnected and RequestEnterScene and cleared by OnSceneServiceDisconnected.
        /// It must be set before the connect callback fires, because the login message is built
        /// from its fields.
        /// </summary>
        static Proto.GameModel.SceneRedirectData SceneRedirectData;

        /// <summary>
        /// The actor is looked up among all actors of the current scene, and a message for an actor
        /// that is not present is dropped without error.
        /// </summary>
        public static void SkillBegin(Proto.GameModel.SkillBeginData sbd)
        {
            Control.ActorBase speakingActor = SceneManager.CurrentScene.FindInAllActor(sbd.Id);
            if (speakingActor != null)
            {
                speakingActor.SkillBegin(sbd);
            }
        }
        /// <summary>
        /// Only bullets whose TargetID is 0 get a local CollideBullet, built from the converted
        /// start position, direction and range. Bullets that name a target are skipped here.
        /// </summary>
        public static void FireAttack(Proto.GameModel.FireAttackData fad)
        {
            foreach (Proto.GameModel.BulletData item in fad.Bullets)
            {
                if (item.TargetID == 0)
                {
                    // The new bullet is not kept in any field or list in this method.
                    Control.CollideBullet bullet = new Control.CollideBullet();
                    bullet.Intialize(item.Type,ProtoHelp.FromProtoData(item.StartPosition),ProtoHelp.FromProtoData(item.Direction),item.Range);
                }
            }
        }


        /// <summary>
        /// Each result item goes to its own actor, and every item shares the message's SkillType.
        /// Items for actors not in the scene are skipped one by one, so the remaining items still
        /// apply.
        /// </summary>
        public static void SkillResult(Proto.GameModel.SkillResultData srd)
        {
            foreach (Proto.GameModel.SkillResultItem item in srd.Results)
            {
                Control.ActorBase speakingActor = SceneManager.CurrentScene.FindInAllActor(item.Id);
                if (speakingActor != null)
                {
                    speakingActor.ShowSkillResult(srd.SkillType, item);

                }
            }
            
        }

        
        /// <summary>
        /// Replaces the character's follower dictionary with the received list, then redraws the
        /// follower items and the relation counters from the same message.
        /// </summary>
        public static void ShowFollowerDatas(Proto.GameModel.RelationDatas data)
        {
            UnityEngine.Debug.Log("Follower " + data.Datas.Count);
            
            Dictionary<long, Proto.GameModel.RelationData> itemDic = GameMain.Character.Followers;
            // Clearing first makes the dictionary a snapshot of this message rather than a merge
            // with earlier lists.
            itemDic.Clear();

            foreach (Proto.GameModel.RelationData item in data.Datas)
            {
                
                UnityEngine.Debug.Log(item.TargetName + "  <  >  " + item.Id);
                    // For duplicate ids the first entry wins; with two items both carrying Id 7,
                    // the second is ignored.
                    if (!itemDic.ContainsKey(item.Id))
                        itemDic.Add(item.Id, item);
            }
            PanelManager.FriendPanel.ShowFollowerItem();
            PanelManager.FriendPanel.RefreshRelationNumber(data);
        }

        /// <summary>
        /// Routes a full relation list by its Group into Attentions, Friends or Blackist, clearing
        /// and refilling that one dictionary. Lists for other groups are ignored. The panel is
        /// redrawn only when the friend panel's current tab matches the group, so a list for a
        /// hidden tab updates the data without touching the UI.
        /// </summary>
        public static void ShowRelationDatas(Proto.GameModel.RelationDatas data)
        {
            UnityEngine.Debug.Log("---@@@@----->" + data.Group + "  " + data);
            if (data.Group == Proto.GameModel.RelationGroup.Attention)
            {
                UnityEngine.Debug.Log("关注 ： " + data.Datas.Count);
                Dictionary<long, Proto.GameModel.RelationData> itemDic = GameMain.Character.Attentions;
                itemDic.Clear();
                foreach (Proto.GameModel.RelationData item in data.Datas)
                {
                    UnityEngine.Debug.Log("  < 数据ID：>  " + item.Id + "< 角色ID ：>" + item.TargetID + item.Group);
                    if (!itemDic.ContainsKey(item.Id))
                        itemDic.Add(item.Id, item);
                }
                // The data is already stored at this point, so a later switch to this tab can draw
                // it even when this branch is skipped.
                if (PanelManager.FriendPanel.currentType == UI.RelationType.关注)
                {
                    PanelManager.FriendPanel.ShowAttentionItem();
                    PanelManager.FriendPanel.RefreshRelationNumber(data);
                }

            }
            else if (data.Group == Proto.GameModel.RelationGroup.Friend)
            {
                UnityEngine.Debug.Log("好友 ： " + data.Datas.Count);
                Dictionary<long, Proto.GameModel.RelationData> itemDic = GameMain.Character.Friends;
                itemDic.Clear();
                foreach (Proto.GameModel.RelationData item in data.Datas)
                {
                    UnityEngine.Debug.Log( "< 数据ID：>  " + item.Id + "< 角色ID ：>" + item.TargetID + item.Group);
                    if (!itemDic.ContainsKey(item.Id))
                        itemDic.Add(item.Id, item);
                }  
                if(PanelManager.FriendPanel.currentType == UI.RelationType.好友 )
                {
                    PanelManager.FriendPanel.ShowFriedndItem();
                    PanelManager.FriendPanel.RefreshRelationNumber(data);              
                }              
            }
            else if (data.Group == Proto.GameModel.RelationGroup.BlackList)
            {
                UnityEngine.Debug.Log("黑名单 ： " + data.Datas.Count);
                GameMain.Character.Blackist.Clear();//清楚一边 再添加
                Dictionary<long, Proto.GameModel.RelationData> itemDic = GameMain.Character.Blackist;
                foreach (Proto.GameModel.RelationData item in data.Datas)
                {
                    UnityEngine.Debug.Log(item.TargetName + "  < 数据ID：>  " + item.Id + "< 角色ID ：>" + item.TargetID + item.Group);
                    itemDic.Add(item.Id, item);
                }

                // The blacklist branch redraws the items but does not call RefreshRelationNumber,
                // unlike the attention and friend branches.
                if (PanelManager.FriendPanel.currentType == UI.RelationType.黑名单 )
                PanelManager.FriendPanel.ShowBlackItem();
            }

        }



        /// <summary>
        /// Wraps the summary in an otherwise empty RelationDatas so that RefreshRelationNumber,
        /// which takes the list type, can be reused for a summary-only update.
        /// </summary>
        public static void UpdateRelationSummary(Proto.GameModel.RelationSummaryData data)
        {
            Proto.GameModel.RelationDatas rds = new Proto.GameModel.RelationDatas();
            rds.Summary = data;
            //如果界面不是从点击关注打开的就刷新界面显示
            if (!PanelManager.ContextPanel.IsAttentionFromPlayerInfor)
            {
                PanelManager.FriendPanel.RefreshRelationNumber(rds);
            }
        }


        /// <summary>
        /// Single relation and follower changes are logged and passed unchanged to the matching
        /// Character method, which decides how its dictionaries and views change.
        /// </summary>
        public static void NewRelation(Proto.GameModel.RelationData data)
        {
            UnityEngine.Debug.Log("NewRelation  " + data);
            GameMain.Character.NewRelation(data);
        }
        public static void UpdateRelation(Proto.GameModel.RelationData data)
        {
            UnityEngine.Debug.Log("UpdateRelation  " + data);
            GameMain.Character.UpdateRelation(data);
        }
        public static void DeleteRelation(Proto.GameModel.IDMessage data)
        {
            UnityEngine.Debug.Log("DeleteRelation  " + data);
            GameMain.Character.DeleteRelation(data);
        }


        public static void NewFollower(Proto.GameModel.RelationData data)
        {
            UnityEngine.Debug.Log("NewFollower  " + data);
            GameMain.Character.NewFollower(data);
        }
        public static void DeleteFollower(Proto.GameModel.IDMessage data)
        {
            UnityEngine.Debug.Log(" 回调 DeleteFollower  " + data);
            GameMain.Character.DeleteFollower(data);
        }



        /// <summary>
        /// The recommended-character list is handed straight to the character's RecommendFriend.
        /// </summary>
        public static void ShowCharacterSpecList(Proto.GameModel.CharacterSpecDataList data)
        {
            GameMain.Character.RecommendFriend(data);
        }

        public static void NewItem(Proto.GameModel.ItemData data)
        {
            GameMain.Character.AddItemObject(data);
        }
        /// <summary>
        /// A batch goes through the same per-item AddItemObject as NewItem, in list order.
        /// </summary>
        public static void NewItems(Proto.GameModel.ItemDataList idl)
        {
            foreach (Proto.GameModel.ItemData item in idl.Datas)
            {
                GameMain.Character.AddItemObject(item);
            }
        }

        /// <summary>
        /// Only the item's Id is used for removal; the rest of the ItemData is ignored.
        /// </summary>
        public static void RemoveItem(Proto.GameModel.ItemData data)
        {
            GameMain.Character.RemoveItemObject(data.Id);
        }
        public static void UpdateItem(Proto.GameModel.ItemData data)
        {
            GameMain.Character.UpdateItemObject(data);
        }
        /// <summary>
        /// Each item in the batch is updated separately through UpdateItemObject, in list order.
        /// </summary>
        public static void UpdateItems(Proto.GameModel.ItemDataList idl)
        {
            foreach (Proto.GameModel.ItemData item in idl.Datas)
            {
                GameMain.Character.UpdateItemObject(item);
            }
        }


        /// <summary>
        /// Mail messages are forwarded to the character. DeleteMail passes only the id, while the
        /// other mail handlers pass the whole MailData.
        /// </summary>
        public static void NewMail(Proto.GameModel.MailData md)
        {
            GameMain.Character.NewMail(md);
        }

        public static void DeleteMail(Proto.GameModel.IDMessage md)
        {
            GameMain.Character.DeleteMail(md.Id);
        }

        public static void ReadMail(Proto.GameModel.MailData md)
        {
            GameMain.Character.ReadMail(md);
        }

        public static void GetMailAward(Proto.GameModel.MailData md)
        {
            GameMain.Character.GetMailAward(md);
        }
        /// <summary>
        /// The collect-all reply carries a single MailData, which is passed on as is.
        /// </summary>
        public static void GetAllMailAward(Proto.GameModel.MailData md)
        {
            GameMain.Character.GetAllMailAward(md);
        }
        /// <summary>
        /// The whole id list is passed in one call rather than deleted one id at a time.
        /// </summary>
        public static void DeleteAllMail(Proto.GameModel.IDListMessage id)
        {
            GameMain.Character.DeleteAllMail(id);
        }
        /// <summary>
        /// An update for a mail only writes a log line and changes no state.
        /// </summary>
        public static void UpdateMail(Proto.GameModel.MailData md)
        {
            UnityEngine.Debug.Log("6666  UpdateMail");
        }
        


 
        /// <summary>
        /// Role add and update pass the full RoleData to the character, and removal passes only the
        /// id.
        /// </summary>
        public static void NewRole(Proto.GameModel.RoleData data)
        {
            GameMain.Character.AddRole(data);
        }
        public static void UpdateRole(Proto.GameModel.RoleData data)
        {
            GameMain.Character.UpdateRole(data);
        }
        public static void RemoveRole(Proto.GameModel.IDMessage im)
        {
            GameMain.Character.RemoveRole(im.Id);
        }

        /// <summary>
        /// Serializes the payload with its WriteTo into a MemoryStream and sends the bytes on the
        /// main socket with the enum value as the integer opcode. A null payload sends a null body,
        /// so an opcode-only request such as GetAwardsKeys in AwardResult needs no message object.
        /// </summary>
        public static void Send(Proto.GameModel.ServiceMethod _oc, Proto.GameModel.ProtoObject po)
        {
            byte[] data = null;



            if (po != null)
            {
                // The using block disposes the stream once ToArray has taken the bytes.
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    po.WriteTo(ms);
                    data = ms.ToArray();
                }
            }

            GameApplication.Instance.MainSocketClient.SendOpcodeData((int)_oc, data);

        }
        /// <summary>
        /// Same serialization as Send, but the opcode comes from SceneServiceMethod and the data
        /// goes to the scene socket, so the two helpers cannot be swapped.
        /// </summary>
        public static void SendToSceneService(Proto.GameModel.SceneServiceMethod _oc, Proto.GameModel.ProtoObject po)
        {
            byte[] data = null;

            if (po != null)
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    po.WriteTo(ms);
                    data = ms.ToArray();
                }
            }

            GameApplication.Instance.SceneSocketClient.SendOpcodeData((int)_oc, data);
        }

        /// <summary>
        /// A CharacterID of 0 opens the new-character panel. Any other id is sent straight back as
        /// a SelectCharacter request, so login moves on to character selection without waiting for
        /// the user. The passing mask is closed first in both cases.
        /// </summary>
        public static void Login(Proto.GameModel.LoginData lo)
        {
            UnityEngine.Debug.Log("loginOK " + lo.CharacterID);
            UI.PassingMask.Close();
            if (lo.CharacterID == 0)
            {
                PanelManager.NewCharacterPanel.Show();
            }
            else
            {
                Proto.GameModel.IDMessage im = new Proto.GameModel.IDMessage();
                im.Id = lo.CharacterID;
                Send(Proto.GameModel.ServiceMethod.SelectCharacter, im);
            }
        }

        public static void SystemTime(Proto.GameModel.SystemTime st)
        {

        }

        /// <summary>
        /// The server error text is shown in a message box with null for both of its other
        /// arguments.
        /// </summary>
        public static void GameError(Proto.GameModel.GameErrorData error)
        {
            PanelManager.MessageBox.Show(error.Msg, null, null);
        }

        /// <summary>
        /// The character object is created on the first EnterGame and reused after that.
        /// ReturnToLogin disposes it but does not set the field to null, so a later EnterGame runs
        /// on the same instance.
        /// </summary>
        public static void EnterGame(Proto.GameModel.EnterGameData eg)
        {
            if (GameMain.Character == null)
                GameMain.Character = new Control.Character();
            GameMain.Character.EnterGame(eg);
        }

        public static void CommandResult(Proto.GameModel.CommandResult result)
        {

        }

        public static void CreateCharacterOK(Proto.GameModel.CreateCharacterOK ccOk)
        {

        }

        /// <summary>
        /// The type tables sent by the server are loaded into DataManager here.
        /// </summary>
        public static void TypeDatas(Proto.GameModel.TypeGroupData tgd)
        {

            Data.DataManager.InitializeTypeDataFromServer(tgd);
        }

        public static void TypeDatasMD5(Proto.GameModel.StringMessage sm)
        {
        }

        /// <summary>
        /// Both buttons of the message box return to login. Both sockets are then closed and their
        /// fields set to null, so RedirectScene's check on SceneSocketClient sees no open scene
        /// connection afterwards.
        /// </summary>
        public static void ShowDisconnect(Proto.GameModel.StringMessage sm)
        {   
            UI.PassingMask.Close();
            GameApplication.Instance.ShowMessageBox(sm.Msg, ReturnToLogin, ReturnToLogin);

            if (GameApplication.Instance.MainSocketClient != null)
            {
                GameApplication.Instance.MainSocketClient.Close("");
                GameApplication.Instance.MainSocketClient = null;
            }

            if (GameApplication.Instance.SceneSocketClient != null)
            {
                GameApplication.Instance.SceneSocketClient.Close("");
                GameApplication.Instance.SceneSocketClient = null;
            }

        }

        /// <summary>
        /// The login panel is shown before the character is disposed. When no character exists,
        /// only the panel is shown.
        /// </summary>
        public static void ReturnToLogin()
        {
            PanelManager.LoginPanel.Show();
            if (GameMain.Character != null)
            {
                GameMain.Character.Dispose();
            }
        }

        /// <summary>
        /// Character updates that arrive before any character exists are ignored.
        /// </summary>
        public static void UpdateCharacter(Proto.GameModel.CharacterData cd)
        {
            if (GameMain.Character != null)
            {
                GameMain.Character.Update(cd);
            }
        }

        public static void Goday(Proto.GameModel.Goday gd)
        {
        }
        public static void BuyProp(Proto.GameModel.AwardResultData bpr)
        {
        }
        /// <summary>
        /// A Value of 1 deploys role Id, sets it as currentRoleData, sets its Position to 1 and
        /// resets the role in OldID to Position 0. Any other Value clears currentRoleData and
        /// writes that Value into the role's Position. For example, Id 5, OldID 3 and Value 1 leave
        /// role 5 at Position 1 and role 3 at Position 0. Each change goes through UpdateRole.
        /// </summary>
        public static void ChangeRole(Proto.GameModel.ChangeRoleMessage CRM)
        {
            if (CRM.Value == 1)//出站
            {
                GameMain.Character.currentRoleData = GameMain.Character.Roles[CRM.Id];
                if (GameMain.Character.Roles.ContainsKey(CRM.Id))
                {
                    Proto.GameModel.RoleData rdata = GameMain.Character.Roles[CRM.Id];
                    rdata.Position = CRM.Value;
                    UpdateRole(rdata);
                }
                if (GameMain.Character.Roles.ContainsKey(CRM.OldID))
                {
                    Proto.GameModel.RoleData rdata = GameMain.Character.Roles[CRM.OldID];
                    rdata.Position = 0;
                    UpdateRole(rdata);
                }

            }
            else  //休眠
            {
                GameMain.Character.currentRoleData = null;
                if (GameMain.Character.Roles.ContainsKey(CRM.Id))
                {
                    Proto.GameModel.RoleData rdata = GameMain.Character.Roles[CRM.Id];
                    rdata.Position = CRM.Value;
                    UpdateRole(rdata);
                }
            }
            // The listeners run after the role positions are written, so they see the new state.
            // They run in both the deploy case and the sleep case.
            if (GameMain.Character.OnRoleChanged != null)
                GameMain.Character.OnRoleChanged(CRM);
            
        }

        /// <summary>
        /// The actor with the message's id has all its data replaced from the SceneActorData.
        /// </summary>
        public static void UpdateActorData(Proto.GameModel.SceneActorData SAD)
        {

            SceneManager.CurrentScene.FindInAllActor(SAD.Id).changeAllData(SAD);
        }


        /// <summary>
        /// The panel's material view is refreshed first. Then each award's Value goes to the list
        /// entry keyed by SRD.Id, so with several awards the same entry's CountChanged is called
        /// once per award, in order.
        /// </summary>
        public static void SyntheticResult(Proto.GameModel.SyntheticResultData SRD)
        {
            PanelManager.SyntheticMapPanel.ShowAllNeedMaterial();
            foreach (Proto.GameModel.AwardSpecData item in SRD.Awards)
            {
                if (PanelManager.SyntheticMapPanel.SyntheticList.ContainsKey(SRD.Id))
                {
                    PanelManager.SyntheticMapPanel.SyntheticList[SRD.Id].CountChanged(item.Value);
                }
            }
        }

        /// <summary>
        /// Each roll message is queued. Display starts only when the queue held no earlier message,
        /// meaning Count is at most 1 after the enqueue. When messages are already waiting, the new
        /// one is only appended. Any null panel, display or queue drops the message.
        /// </summary>
        public static void ShowRollMessage(Proto.GameModel.RollMessageData rmd)
        {
            if (PanelManager.ContextPanel != null)
            {
                if ((PanelManager.ContextPanel.promptboxrootDisplay != null))
                {
                    if ((PanelManager.ContextPanel.promptboxrootDisplay.RollMessageList != null))
                    {
                        PanelManager.ContextPanel.promptboxrootDisplay.RollMessageList.Enqueue(rmd);

                        if (PanelManager.ContextPanel.promptboxrootDisplay.RollMessageList.Count <= 1)
                        {
                            PanelManager.ContextPanel.promptboxrootDisplay.text();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The activity group is shown only when the announcement panel exists.
        /// </summary>
        public static void ShowActivityGroup(Proto.GameModel.ActivityGroupData AGD)
        {
            if (PanelManager.AnnoumcementPanel != null)
            {
                PanelManager.AnnoumcementPanel.showSendCard(AGD);
            }
            
        }


        /// <summary>
        /// Copies each key count into DataManager.keyCountList by position. For example, three
        /// entries with counts 2, 0 and 5 fill slots 0, 1 and 2 with 2, 0 and 5. Slots past the
        /// message's count keep their old values. The updateKeysTime callback then receives the
        /// whole message if one is set.
        /// </summary>
        public static void ShowAwardsKeys(Proto.GameModel.AwardsKeyListData akd)
        {
            
            int count = akd.Datas.Count;
            for (int i = 0; i < count; i++)
            {
                Data.DataManager.keyCountList[i] = akd.Datas[i].Count;
            }
            if (Data.DataManager.updateKeysTime != null)
            {
                Data.DataManager.updateKeysTime(akd);
            }
        }





        /// <summary>
        /// The award result itself is not read. Instead, an opcode-only GetAwardsKeys request asks
        /// the server for the current key counts.
        /// </summary>
        public static void AwardResult(Proto.GameModel.AwardResultData ard)
        {
            CommandHandle.Send(Proto.GameModel.ServiceMethod.GetAwardsKeys, null);
        }

        /// <summary>
        /// Only the final energy value is passed to the stochastic synthesis panel.
        /// </summary>
        public static void AddSyntheticGameEnergy(Proto.GameModel.SyntheticGameEnergyData SIDASD)
        {

            PanelManager.StochasticSynthesisPanel.ChangeEnergy(SIDASD.FinalEnergy);
        }

        /// <summary>
        /// The game data is stored on PanelManager before the panel's Show is called.
        /// </summary>
        public static void ShowSyntheticGameData(Proto.GameModel.SyntheticGameData SGD)
        {
            PanelManager.syntheticGameData = SGD;
            PanelManager.StochasticSynthesisPanel.Show();
        }

        /// <summary>
        /// Game start passes the whole SyntheticGameData to the panel's setGametimes.
        /// </summary>
        public static void StartSyntheticGame(Proto.GameModel.SyntheticGameData SGD)
        {
            PanelManager.StochasticSynthesisPanel.setGametimes(SGD);
        }

        public static void SyntheticGameResult(Proto.GameModel.SyntheticGameResultData SGRD)
        {

            PanelManager.StochasticSynthesisPanel.ShowSyntheticGameResult(SGRD);

        }

        /// <summary>
        /// The avatar data is applied to the actor with the message's id. The interaction avatar
        /// handler below works the same way with ChangeInteractionAvatar.
        /// </summary>
        public static void ChangeAvatar(Proto.GameModel.IDAvatarData ad)
        {
            SceneManager.CurrentScene.FindInAllActor(ad.Id).ChangeAvatar(ad.Data);
        }

        public static void ChangeInteractionAvatar(Proto.GameModel.IDAvatarData iad)
        {
            SceneManager.CurrentScene.FindInAllActor(iad.Id).ChangeInteractionAvatar(iad.Data);
        }

        /// <summary>
        /// Equip add and update pass the full EquipData to the character.
        /// </summary>
        public static void NewEquip(Proto.GameModel.EquipData ed)
        {
            GameMain.Character.AddEquipObject(ed);
        }

        public static void UpdateEquip(Proto.GameModel.EquipData ed)
        {
            GameMain.Character.UpdateEquipObject(ed);
        }
        /// <summary>
        /// Only deletes whose EntityName is Equip are acted on here. Any other entity kind is
        /// ignored.
        /// </summary>
        public static void DeleteEquipObject(Proto.GameModel.DeleteData dd)
        {
            if (dd.EntityName == Proto.GameModel.EntityName.Equip)
            {
                GameMain.Character.RemoveEquipObject(dd.Id);
            }
        }

        /// <summary>
        /// Scene objects here are added to the character's own collection, not to the current
        /// scene. PlaceSceneObject below adds them to the scene instead.
        /// </summary>
        public static void NewSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            GameMain.Character.AddSceneObject(sod);
        }
        public static void NewSceneObjects(Proto.GameModel.SceneObjectDataList sodl)
        {
            foreach (Proto.GameModel.SceneObjectData item in sodl.Datas)
            {
                GameMain.Character.AddSceneObject(item);
            }
        }

        public static void UpdateSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            GameMain.Character.UpdateSceneObject(sod);
        }
        /// <summary>
        /// Each object in the batch is updated separately, in list order.
        /// </summary>
        public static void UpdateSceneObjects(Proto.GameModel.SceneObjectDataList sodl)
        {
            foreach (Proto.GameModel.SceneObjectData item in sodl.Datas)
            {
                GameMain.Character.UpdateSceneObject(item);
            }
        }

        /// <summary>
        /// Dispatches one delete by entity kind to the matching Character remove method. Kinds
        /// other than these four are ignored.
        /// </summary>
        public static void DeleteObject(Proto.GameModel.DeleteData dd)
        {
            if (dd.EntityName == Proto.GameModel.EntityName.SceneObject)
            {
                GameMain.Character.RemoveSceneObject(dd.Id);
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Equip)
            {
                GameMain.Character.RemoveEquipObject(dd.Id);
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Role)
            {
                GameMain.Character.RemoveRole(dd.Id);
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Item)
            {
                GameMain.Character.RemoveItemObject(dd.Id);
            }
        }

        /// <summary>
        /// Same dispatch as DeleteObject, but every id in IdList is removed with the method chosen
        /// once for the whole list.
        /// </summary>
        public static void DeleteObjects(Proto.GameModel.DeleteObjectsMessage dd)
        {
            if (dd.EntityName == Proto.GameModel.EntityName.SceneObject)
            {
                foreach (long id in dd.IdList)
                {
                    GameMain.Character.RemoveSceneObject(id);
                }
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Equip)
            {
                foreach (long id in dd.IdList)
                {
                    GameMain.Character.RemoveEquipObject(id);
                }
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Role)
            {
                foreach (long id in dd.IdList)
                {
                    GameMain.Character.RemoveRole(id);
                }
            }
            else if (dd.EntityName == Proto.GameModel.EntityName.Item)
            {
                foreach (long id in dd.IdList)
                {
                    GameMain.Character.RemoveItemObject(id);
                }
            }
        }

        /// <summary>
        /// Builds a pickup prompt from the type's name and the count for the current player's HUD,
        /// tinted by quality. When the entity kind is unknown or the type lookup returns null, the
        /// default name and the Quality.一星 default are kept. Role types set only the name, so a
        /// role prompt always uses the default quality.
        /// </summary>
        public static void GetNewObject(Proto.GameModel.GetNewObjectData gnod)
        {
            string objectName = "未知物品";
            Proto.GameModel.Quality objectQuality = Proto.GameModel.Quality.一星;
            if (gnod.EntityName == Proto.GameModel.EntityName.SceneObject)
            {
                Proto.GameModel.SceneObjectTypeData sotd = Data.DataManager.FindSceneObjectType(gnod.Type);
                if (sotd != null)
                {
                    objectName = sotd.Name;
                    objectQuality = sotd.Quality;
                }
            }
            else if (gnod.EntityName == Proto.GameModel.EntityName.Equip)
            {
                Proto.GameModel.EquipTypeData sotd = Data.DataManager.FindEquipType(gnod.Type);
                if (sotd != null)
                {
                    objectName = sotd.Name;
                    objectQuality = sotd.Quality;
                }
            }
            else if (gnod.EntityName == Proto.GameModel.EntityName.Role)
            {
                Proto.GameModel.RoleTypeData sotd = Data.DataManager.FindRoleType(gnod.Type);
                if (sotd != null)
                {
                    objectName = sotd.Name;
                }
            }
            else if (gnod.EntityName == Proto.GameModel.EntityName.Item)
            {
                Proto.GameModel.ItemTypeData sotd = Data.DataManager.FindItemType(gnod.Type);
                if (sotd != null)
                {
                    objectName = sotd.Name;
                    objectQuality = sotd.Quality;
                }
            }
            // The text is the prefix literal, then the name, then "x" and the count; for example,
            // count 3 ends the text with "x3".
            SceneManager.CurrentScene.CurrentPlayer.hud.AddPrompMessage("获得" + objectName + "x" + gnod.Count, objectQuality);
        }

        /// <summary>
        /// If a scene socket is already open and the new redirect names the same SceneServiceID as
        /// the stored one, the existing connection is reused and the enter-scene request is sent at
        /// once. In every other case the method connects to the given Ip and Port and waits for the
        /// connect callback.
        /// </summary>
        public static void RedirectScene(Proto.GameModel.SceneRedirectData ssld)
        {
            if (GameApplication.Instance.SceneSocketClient != null && SceneRedirectData != null && ssld.SceneServiceID == SceneRedirectData.SceneServiceID)
            {
                // The field is replaced before RequestEnterScene, which reads the new SceneID and
                // EnterStatusData from it.
                SceneRedirectData = ssld;
                RequestEnterScene();
                return;
            }
            SceneRedirectData = ssld;
            // The callbacks are assigned before ConnectSceneService, so even a connection that
            // completes right away reaches OnSceneServiceConnected.
            GameApplication.Instance.OnSceneSocketConnected = OnSceneServiceConnected;
            GameApplication.Instance.OnSceneSocketDisconnected = OnSceneServiceDisconnected;
            GameApplication.Instance.ConnectSceneService(ssld.Ip, ssld.Port);

            // This mask is closed again by OnSceneServiceConnected or OnSceneServiceDisconnected.
            UI.PassingMask.Open("连接场景服务器...");
        }

        /// <summary>
        /// Logs in to the scene service with the character id, token, time and data service id from
        /// the stored redirect. Entering the scene waits for LoginSceneServiceSuccess rather than
        /// happening here.
        /// </summary>
        static void OnSceneServiceConnected()
        {
            Proto.GameModel.SSAccountData ssad = new Proto.GameModel.SSAccountData();
            ssad.CharacterID = SceneRedirectData.CharacterID;
            ssad.Token = SceneRedirectData.Token;
            ssad.Time = SceneRedirectData.Time;
            ssad.ServiceID = SceneRedirectData.DataServiceID;
            SendToSceneService(Proto.GameModel.SceneServiceMethod.Login, ssad);
            UI.PassingMask.Close();
        }
        /// <summary>
        /// Requests the stored SceneID. EnterStatusData is copied only when the redirect carries
        /// one, so the request omits it otherwise.
        /// </summary>
        static void RequestEnterScene()
        {
            Proto.GameModel.EnterSceneRequestData esrd = new Proto.GameModel.EnterSceneRequestData();
            esrd.Id = SceneRedirectData.SceneID;
            if (SceneRedirectData.EnterStatusData != null)
            {
                esrd.EnterStatusData = SceneRedirectData.EnterStatusData;
            }
            SendToSceneService(Proto.GameModel.SceneServiceMethod.EnterScene, esrd);
        }

        /// <summary>
        /// The scene login reply triggers the enter-scene request on the connection that just
        /// logged in.
        /// </summary>
        public static void LoginSceneServiceSuccess()
        {
            RequestEnterScene();
        }

        /// <summary>
        /// The list is stored and the panel rebuilt for every group. Only a list whose Group is 2
        /// also replaces FavoriteSceneList with its item ids; other groups leave the favorites
        /// unchanged.
        /// </summary>
        public static void ShowSceneList(Proto.GameModel.SceneListData sld)
        {
            Data.DataManager.SceneListData = sld;
            PanelManager.SceneListPanel.InitializeItems();
            if (sld.Group == 2)
            {
                Data.DataManager.FavoriteSceneList.Clear();
                foreach (Proto.GameModel.SceneSpecData item in sld.Items)
                {
                    Data.DataManager.FavoriteSceneList.Add(item.Id);
                }
            }

        }

        /// <summary>
        /// The dimension list is stored before InitializeItems1 rebuilds the panel from it.
        /// </summary>
        public static void ShowDimensionList(Proto.GameModel.DimensionListData dld)
        {
            Data.DataManager.DimensionListData = dld;
            PanelManager.SceneListPanel.InitializeItems1();
        }

        /// <summary>
        /// Clearing the field makes the next RedirectScene open a new connection even when it names
        /// the same service id.
        /// </summary>
        static void OnSceneServiceDisconnected()
        {
            SceneRedirectData = null;
            UnityEngine.Debug.Log("SceneServiceDisconnected");
            UI.PassingMask.Close();
        }

        /// <summary>
        /// All loaded resources are unloaded and the connection mask is closed before
        /// SceneManager.EnterScene builds the new scene from the data.
        /// </summary>
        public static void EnterScene(Proto.GameModel.EnterSceneData esd)
        {
            ResourceLoader.UnloadAll();
            UI.PassingMask.Close();
            SceneManager.EnterScene(esd);
        }

        public static void ActorEnterScene(Proto.GameModel.SceneActorData sa)
        {
            SceneManager.CurrentScene.AddActor(sa);
        }
        public static void ActorLeaveScene(Proto.GameModel.IDMessage im)
        {
            SceneManager.CurrentScene.RemoveActor(im.Id);
        }

        /// <summary>
        /// Movement, rotation, status and speed messages each look up the actor by id and skip the
        /// message when the actor is not in the scene.
        /// </summary>
        public static void MoveTo(Proto.GameModel.MoveToData md)
        {
            Control.ActorBase movingActor = SceneManager.CurrentScene.FindInAllActor(md.Id);
            if (movingActor != null)
            {
                movingActor.MoveTo(md);
            }
        }

        /// <summary>
        /// The rotation is converted from the message's quaternion with ProtoHelp before it is
        /// applied.
        /// </summary>
        public static void RotateTo(Proto.GameModel.IDQuaternionData iqd)
        {
            Control.ActorBase movingActor = SceneManager.CurrentScene.FindInAllActor(iqd.Id);
            if (movingActor != null)
            {
                movingActor.SetRotation(ProtoHelp.FromProtoData(iqd.Quaternion));
            }
        }

        /// <summary>
        /// Status changes go through the actor's Try methods, which receive the status data and
        /// apply it themselves.
        /// </summary>
        public static void ChangeActionStatus(Proto.GameModel.IDActionStatusData iasd)
        {
            Control.ActorBase movingActor = SceneManager.CurrentScene.FindInAllActor(iasd.Id);
            if (movingActor != null)
            {
                movingActor.TryChangeActionStatus(iasd.StatusData);
            }
        }

        public static void ChangeMoveStatus(Proto.GameModel.IDMoveStatusData iasd)
        {

            Control.ActorBase movingActor = SceneManager.CurrentScene.FindInAllActor(iasd.Id);
            if (movingActor != null)
            {
                movingActor.TryChangeMoveStatus(iasd.StatusData);
            }
        }

        public static void ChangeMoveSpeed(Proto.GameModel.IDFloatMessage ifm)
        {
         
            Control.ActorBase movingActor = SceneManager.CurrentScene.FindInAllActor(ifm.Id);
            if (movingActor != null)
            {
                movingActor.ChangeMoveSpeed(ifm.Value);
            }
        }

        /// <summary>
        /// The effect status is added to the actor's visible effects only when the actor exists.
        /// </summary>
        public static void BeginEffect(Proto.GameModel.IDEffectStatusData iesd)
        {

            Control.ActorBase actor = SceneManager.CurrentScene.FindInAllActor(iesd.Id);
            if (actor != null)
            {
                actor.AddVisibleEffect(iesd.StatusData);
            }
        }
        public static void EndEffect(Proto.GameModel.IDEffectStatusData iesd)
        {
            Control.ActorBase actor = SceneManager.CurrentScene.FindInAllActor(iesd.Id);
            if (actor != null)
            {
            }
        }

        public static void SceneBeginLoad()
        {
        }
        public static void SceneLoadProgress(Proto.GameModel.IDIntMessage iim)
        {
        }
        /// <summary>
        /// GameStart marks the current scene as ready.
        /// </summary>
        public static void GameStart()
        {
            SceneManager.CurrentScene.Ready();
        }

        /// <summary>
        /// Scene objects are placed in the current scene, unlike NewSceneObject, which stores them
        /// on the character.
        /// </summary>
        public static void PlaceSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            SceneManager.CurrentScene.AddSceneObject(sod);
        }
        public static void AddSceneObjects(Proto.GameModel.SceneObjectDataList sodl)
        {
            foreach (Proto.GameModel.SceneObjectData item in sodl.Datas)
            {

                SceneManager.CurrentScene.AddSceneObject(item);
            }
        }
        /// <summary>
        /// The object is looked up in the current scene and reset only when it is found.
        /// </summary>
        public static void ResetSceneObjectFunction(Proto.GameModel.SceneObjectData sod)
        {
            Data.SceneObject so = SceneManager.CurrentScene.FindObject(sod.Id);
            if (so != null)
            {
                so.ResetSceneObjectFunction(sod);
            }
        }
        public static void RemoveSceneObject(Proto.GameModel.IDMessage im)
        {
            SceneManager.CurrentScene.RemoveSceneObject(im.Id);
        }
        /// <summary>
        /// After the scene rotates the object, the optional SceneManager.RotateSceneObject callback
        /// is told with no arguments.
        /// </summary>
        public static void RotateSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            SceneManager.CurrentScene.RotateSceneObject(sod);
            if (SceneManager.RotateSceneObject != null)
            {
                SceneManager.RotateSceneObject();
            }
        }

        public static void ChangeSceneObjectStatus(Proto.GameModel.IDSceneObjectStatusData isosd)
        {
            SceneManager.CurrentScene.ChangeSceneObjectStatus(isosd);
        }

        public static void MoveSceneObject(Proto.GameModel.SceneObjectData sod)
        {
            SceneManager.CurrentScene.MoveSceneObject(sod);
        }


        /// <summary>
        /// Local and world speech are stored the same way, through DataManager.AddSpeakData.
        /// </summary>
        public static void Speak(Proto.GameModel.SpeakData data)
        {
            Data.DataManager.AddSpeakData(data);
        }
        public static void WorldSpeak(Proto.GameModel.SpeakData data)
        {
            Data.DataManager.AddSpeakData(data);
        }

        /// <summary>
        /// The component change is applied to the current scene with true as the second argument.
        /// </summary>
        public static void ChangeSceneComponent(Proto.GameModel.SceneComponentData scd)
        {
            SceneManager.CurrentScene.ChangeComponent(scd,true);
        }
        /// <summary>
        /// The structure change is applied only when the current scene's owner is not this
        /// character.
        /// </summary>
        public static void EditorSceneStructureSuccess(Proto.GameModel.SceneStructureData ssd)
        {
            if (SceneManager.CurrentScene.Data.OwnerID != GameMain.Character.ID)
            {
                SceneManager.CurrentScene.ChangeSceneStructure(ssd);
            }
        }

        public static void AddFavoriteScene(Proto.GameModel.IDMessage IM)
        {
        }

        /// <summary>
        /// The setting data is stored in DataManager before the settings panel is shown.
        /// </summary>
        public static void ShowSceneSettingData(Proto.GameModel.SceneSettingData ssd)
        {
            Data.DataManager.SceneSetting(ssd);
            PanelManager.SceneSetPanel.Show();
        }

        /// <summary>
        /// When flying is switched off, a player who is flying has DataManager.Fly set to false,
        /// and the fly button is hidden whether or not the player was flying. When signs are
        /// switched off, the sign button is hidden. A true flag leaves the buttons as they are.
        /// </summary>
        public static void EditorSceneSettingSuccess(Proto.GameModel.SceneSettingData ssd)
        {
            if (!ssd.CanFly)
            {
                //场景允许飞行改成 不允许了，先把自己影藏起来
                if (SceneManager.CurrentScene.CurrentPlayer.ActionStatusData.Status == Proto.GameModel.ActionStatus.Fly)
                {
                    Data.DataManager.Fly = false;
                }
                PanelManager.MainPanel.FlyBt.gameObject.SetActive(false);
            }
            if (!ssd.CanShowSign)
            {
                PanelManager.MainPanel.minichat.ShowSignPanelBT.gameObject.SetActive(false);
            }
                
        }

        //设置场景改变是PublicRule
        public static void ChangeScenePublicData(Proto.GameModel.ScenePublicData SPD)
        {
            // DataManager is updated even when no scene is loaded. The scene's PublicRule is
            // replaced only when a current scene exists.
            Data.DataManager.ChangeScenePublicData(SPD);
            if (SceneManager.CurrentScene != null)
            {
                SceneManager.CurrentScene.Data.PublicRule = SPD.PublicRule;
            }
        }


        /// <summary>
        /// Only the character's DefaultSceneID changes.
        /// </summary>
        public static void SetDefaultScene(Proto.GameModel.IDMessage id)
        {
            GameMain.Character.DefaultSceneID = id.Id;
        }


        /// <summary>
        /// The actor's hud is cast to PlayerTopHUD before its sign text is set.
        /// </summary>
        public static void ChangeSign(Proto.GameModel.IDStringMessage msg)
        {

            GameModel.Control.ActorBase actor = SceneManager.CurrentScene.FindInAllActor(msg.Id);
            if (actor != null)
            {
                
                UI.PlayerTopHUD hud = (UI.PlayerTopHUD)actor.hud;
                hud.SetSignText(msg.Value);
            }  
        }

        /// <summary>
        /// Converts each path point to a grid box. X and Z pick the cell and Y picks the box inside
        /// it, so point (4, 2, 7) becomes the box at height 2 in cell (4, 7). The resulting path is
        /// handed to the player's move control. Both casts require a TPSScene and a
        /// GridFindWayMove.
        /// </summary>
        public static void TestServiceFindWay(Proto.GameModel.PathData pd)
        {
            GameModel.Control.TPSScene tpsscene = (GameModel.Control.TPSScene) SceneManager.CurrentScene;
            GameModel.Control.GridFindWayMove gridFindWayMove = (GameModel.Control.GridFindWayMove)tpsscene.CurrentPlayer.MoveControl;

            List<GridMap.GridBox> gridBoxList = new List<GridMap.GridBox>();
            foreach (Proto.GameModel.IntVector3Data item in pd.Path)
            {
                GridMap.GridBox gb = tpsscene.Map.GetCell(item.X, item.Z).GetBox(item.Y, true);
                gridBoxList.Add(gb);
            }

            gridFindWayMove.SetPath(gridBoxList, null);

        }
        /// <summary>
        /// CanSpeak is written to the current scene's rule whatever the Id is. The speak button is
        /// hidden only when speaking is off and the Id matches the current scene. Every other case
        /// shows it, so Value false for another scene's Id still shows the button.
        /// </summary>
        public static void SetSceneSpeakable(Proto.GameModel.IDBoolMessage IBM)
        {
            SceneManager.CurrentScene.Data.PublicRule.CanSpeak = IBM.Value;
            if (!IBM.Value && IBM.Id == SceneManager.CurrentScene.Data.Id)
            {
                PanelManager.MainPanel.minichat.ShowSpeakPanelBT.gameObject.SetActive(false);
            }else
            {
                PanelManager.MainPanel.minichat.ShowSpeakPanelBT.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Mission add, delete, update and success are logged and then forwarded to the character.
        /// Delete passes only the id.
        /// </summary>
        public static void NewMission(Proto.GameModel.MissionData md)
        {
            UnityEngine.Debug.Log(" 1 add miss");
            GameMain.Character.NewMission(md);
        }
        public static void DeleteMission(Proto.GameModel.IDMessage im)
        {
            UnityEngine.Debug.Log("2 dele miss");
            GameMain.Character.DeleteMission(im.Id);
        }
        public static void UpdateMission(Proto.GameModel.MissionData md)
        {
            UnityEngine.Debug.Log("3 updat miss");
            GameMain.Character.UpdateMission(md);
        }
        public static void MissionSuccess(Proto.GameModel.MissionSuccessData msd)
        {
            UnityEngine.Debug.Log("4 Success miss");
            GameMain.Character.MissionSuccess(msd);
        }


        public static void GetRooms(Proto.GameModel.RoomGroupData rgd)
        {
        }

        public static void JoinRoom(Proto.GameModel.RoomWaitData wd)
        {
        }

        public static void EnterRoom(Proto.GameModel.RoomCharacterData rcd)
        {
            foreach (Proto.GameModel.RoomActorData item in rcd.Actors)
            {
            }
        }
        /// <summary>
        /// Builds an EnterSceneData around the room's SceneData, appends each room actor to that
        /// scene data's Players, and enters the scene the same way a normal EnterScene does. It
        /// skips the resource unloading and mask closing that EnterScene performs.
        /// </summary>
        public static void StartRoom(Proto.GameModel.RoomStartData rsd)
        {

            Proto.GameModel.EnterSceneData esd = new Proto.GameModel.EnterSceneData();



            Proto.GameModel.SceneData sd = rsd.SceneData;
            esd.SceneData = sd;
            foreach (Proto.GameModel.SceneActorData item
 in rsd.Actors)
            {
                esd.SceneData.Players.Add(item );
            }
            // CurrentRoom is set before EnterScene, so it already holds the room while the scene
            // is being entered.
            SceneManager.CurrentRoom = rsd.RoomData;
            SceneManager.EnterScene(esd);
        }
        /// <summary>
        /// Closing a room shows the main panel and changes no room state here.
        /// </summary>
        public static void CloseRoom(Proto.GameModel.IDMessage im)
        {
            PanelManager.MainPanel.Show();
        }
        public static void DeleteRoom(Proto.GameModel.IDMessage im)
        {

        }
        public static void NewRoom(Proto.GameModel.RoomData rd)
        {

        }
        public static void LeaveRoom(Proto.GameModel.IDMessage im)
        {

        }

        public static void RoomStartLeft(Proto.GameModel.IntMessage m)
        {

        }
        public static void GameEnd(Proto.GameModel.GameEndData ged)
        {
        }

        public static void RoomEndLeft(Proto.GameModel.IntMessage m)
        {

        }
        #endregion
    }
}
