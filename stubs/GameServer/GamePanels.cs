// Stand-in for the game's server: awards and money, bag, shops, mail, relations, roles, missions and GM commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Proto.GameModel;

namespace GameServer
{
    /// <summary>
    /// Owner follows Target. Group is Attention or BlackList; two players following each other
    /// are shown as friends.
    /// </summary>
    public class Relation
    {
        public long Id, Owner, Target;
        public RelationGroup Group;
    }

    public partial class Game
    {
        const int MaxAttentionCount = 100;
        readonly List<Relation> relations = new List<Relation>();

        void InitializePanels()
        {
            On<UseFunctionRequestData>(ServiceMethod.UseItemFunction, UseItemFunction);
            On<BuyPropsRequest>(ServiceMethod.BuyProps, BuyProps);
            On<ChangeAvatarRequestData>(ServiceMethod.ChangeAvatar, ChangeAvatar);
            On<ChangeInteractionRoleRequestData>(ServiceMethod.ChangeInteractionRole, ChangeInteractionRole);
            On<IDIntMessage>(ServiceMethod.ChangeRole, ChangeRole);
            On<IDMessage>(ServiceMethod.SubmitMission, SubmitMission);
            On(ServiceMethod.GetActivityGroup, GetActivityGroup);

            On<SendMailRequestData>(ServiceMethod.SendMail, SendMail);
            On<MailData>(ServiceMethod.SendSystemMail, SendSystemMail);
            On<IDMessage>(ServiceMethod.ReadMail, ReadMail);
            On<IDMessage>(ServiceMethod.GetMailAward, GetMailAward);
            On<IDMessage>(ServiceMethod.DeleteMail, DeleteMail);
            On(ServiceMethod.DeleteAllMail, DeleteAllMail);
            On<RollMessageData>(ServiceMethod.SendRollMessage, SendRollMessage);

            On<GetRelationDatasRequest>(ServiceMethod.GetRelationDatas, GetRelationDatas);
            On<GetRelationDatasRequest>(ServiceMethod.GetFollowerDatas, GetFollowerDatas);
            On<IDRelationGroupMessage>(ServiceMethod.AttentionCharacter, AttentionCharacter);
            On<IDRelationGroupMessage>(ServiceMethod.DeleteRelation, DeleteRelation);
            On<IDRelationGroupMessage>(ServiceMethod.ChangeRelation, ChangeRelation);
            On<DeleteFollowerRequest>(ServiceMethod.DeleteFollower, DeleteFollower);
            On<SearchCharacterRequest>(ServiceMethod.SearchCharacter, SearchCharacter);
            On<SearchCharacterRequest>(ServiceMethod.ResetRecommendCharacter, (s, r) => SearchCharacter(s, new SearchCharacterRequest { Type = SearchCharacterType.推荐 }));

            InitializeObjects();
        }

        #region Awards and money

        static void UpdateCharacter(Player p)
        {
            Send(p, ClientMethod.UpdateCharacter, p.Data);
        }

        long Money(Player p, string name)
        {
            switch (name)
            {
                case "Coin": return p.Data.Coin;
                case "Dollar": return p.Data.Dollar;
                case "Diamond": return p.Data.Diamond;
                case "Crystal": return p.Data.Crystal;
                case "Exp": return p.Data.Exp;
            }
            return -1;
        }

        /// <summary>
        /// Adds (or with a negative amount takes) Coin, Dollar, Diamond, Crystal or Exp; false for
        /// another name.
        /// </summary>
        bool AddMoney(Player p, string name, long amount)
        {
            switch (name)
            {
                case "Coin": p.Data.Coin += amount; break;
                case "Dollar": p.Data.Dollar += (int)amount; break;
                case "Diamond": p.Data.Diamond += (int)amount; break;
                case "Crystal": p.Data.Crystal += amount; break;
                case "Exp": p.Data.Exp += amount; break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// Gives count of a type: an equip, item, scene object or role type id, or by name a money.
        /// The player gets the new or updated object and, in a scene, the prompt.
        /// </summary>
        AwardSpecData Give(Player p, long type, string name, int count)
        {
            var award = new AwardSpecData { Type = type, Name = name ?? "", Value = count };
            EntityName entity;
            if (types.Equip(type) != null)
            {
                entity = EntityName.Equip;
                award.Name = types.Equip(type).Name;
                for (int i = 0; i < count; i++)
                {
                    var ed = new EquipData { Id = NextId(), Type = type, Host = p.Data.Id };
                    p.Equips.Add(ed.Id, ed);
                    Send(p, ClientMethod.NewEquip, ed);
                }
                Progress(p, UserActionType.获得装备, type, count);
            }
            else if (types.Item(type) != null)
            {
                entity = EntityName.Item;
                award.Name = types.Item(type).Name;
                var item = p.Items.Values.FirstOrDefault(x => x.Type == type);
                if (item != null)
                {
                    item.Count += count;
                    Send(p, ClientMethod.UpdateItem, item);
                }
                else
                {
                    item = new ItemData { Id = NextId(), Type = type, Count = count };
                    p.Items.Add(item.Id, item);
                    Send(p, ClientMethod.NewItem, item);
                }
            }
            else if (types.SceneObject(type) != null)
            {
                entity = EntityName.SceneObject;
                award.Name = types.SceneObject(type).Name;
                var so = p.SceneObjects.Values.FirstOrDefault(x => x.Type == type);
                if (so != null)
                {
                    so.Count += count;
                    Send(p, ClientMethod.UpdateSceneObject, so);
                }
                else
                {
                    so = new SceneObjectData { Id = NextId(), Type = type, Count = count, OwnerID = p.Data.Id };
                    p.SceneObjects.Add(so.Id, so);
                    Send(p, ClientMethod.NewSceneObject, so);
                }
            }
            else if (types.Role(type) != null)
            {
                entity = EntityName.Role;
                award.Name = types.Role(type).Name;
                // Cards of a role stack in its Count (the client makes a card usable at 30).
                var rd = p.Roles.Values.FirstOrDefault(x => x.Type == type);
                if (rd != null)
                {
                    rd.Count += count;
                    Send(p, ClientMethod.UpdateRole, rd);
                }
                else
                {
                    rd = NewRole(types.Role(type));
                    rd.Count = count;
                    p.Roles.Add(rd.Id, rd);
                    Send(p, ClientMethod.NewRole, rd);
                }
                Progress(p, UserActionType.获得角色, type, count);
            }
            else
            {
                if (AddMoney(p, name, count))
                    UpdateCharacter(p);
                return award;
            }
            if (p.Scene != null)
                Send(p, ClientMethod.GetNewObject, new GetNewObjectData { EntityName = entity, Type = type, Count = count, Source = "" });
            return award;
        }

        AwardResultData GiveAll(Player p, IEnumerable<AwardSpecData> awards, int times = 1)
        {
            var result = new AwardResultData();
            foreach (var a in awards.ToList())
                result.Datas.Add(Give(p, a.Type, a.Name, a.Value * times));
            return result;
        }

        /// <summary>
        /// Takes count of a type the player owns (item, scene object in the bag or equip); false,
        /// taking nothing, when there are fewer.
        /// </summary>
        bool Take(Player p, long type, int count)
        {
            var item = p.Items.Values.FirstOrDefault(x => x.Type == type);
            var so = p.SceneObjects.Values.FirstOrDefault(x => x.Type == type);
            var equips = p.Equips.Values.Where(x => x.Type == type).Take(count).ToList();
            if (item != null && item.Count >= count)
                TakeItem(p, item, count);
            else if (so != null && so.Count >= count)
                TakeSceneObject(p, so, count);
            else if (equips.Count == count && count > 0)
                foreach (var ed in equips)
                {
                    p.Equips.Remove(ed.Id);
                    p.Avatar.Equips.RemoveAll(x => x.Id == ed.Id);
                    Send(p, ClientMethod.DeleteObject, new DeleteData { EntityName = EntityName.Equip, Id = ed.Id });
                }
            else
                return false;
            return true;
        }

        static void TakeItem(Player p, ItemData item, int count)
        {
            item.Count -= count;
            if (item.Count > 0)
                Send(p, ClientMethod.UpdateItem, item);
            else
            {
                p.Items.Remove(item.Id);
                Send(p, ClientMethod.DeleteObject, new DeleteData { EntityName = EntityName.Item, Id = item.Id });
            }
        }

        static void TakeSceneObject(Player p, SceneObjectData so, int count)
        {
            so.Count -= count;
            if (so.Count > 0)
                Send(p, ClientMethod.UpdateSceneObject, so);
            else
            {
                p.SceneObjects.Remove(so.Id);
                Send(p, ClientMethod.DeleteObject, new DeleteData { EntityName = EntityName.SceneObject, Id = so.Id });
            }
        }

        #endregion

        #region Bag and shops

        /// <summary>
        /// Uses Count of an item through the function of its type named in the request; the items
        /// are used up.
        /// </summary>
        void UseItemFunction(Session s, UseFunctionRequestData r)
        {
            var p = s.Player;
            ItemData item;
            int count = Math.Max(1, r.Count);
            if (!p.Items.TryGetValue(r.Id, out item) || item.Count < count)
            {
                Error(s, GameErrorCode.E_NE, "物品数量不足");
                return;
            }
            var f = TypeData.Function(types.Item(item.Type).FunctionStrings, r.Name);
            if (f == null || r.Name == "SyntheticMap")
            {
                Error(s, GameErrorCode.InvalidAction, "该物品不能使用");
                return;
            }
            var fe = f.Value;
            if (r.Name == "GetObjectByGender")
            {
                var list = fe.GetProperty(p.Data.Gender == (int)Gender.女 ? "FemaleObject" : "MaleObject");
                foreach (var o in list.EnumerateArray())
                    Give(p, o.GetInt64(), null, count);
            }
            else if (r.Name == "SyntheticEnergy")
            {
                for (int i = 0; i < count; i++)
                    p.Energy = Math.Min(100, p.Energy + random.Next(fe.GetProperty("Min").GetInt32(), fe.GetProperty("Max").GetInt32() + 1));
                s.Send(ClientMethod.AddSyntheticGameEnergy, new SyntheticGameEnergyData { FinalEnergy = p.Energy });
            }
            else if (r.Name == "CreateScene")
                CreateScene(s, new CreateSceneRequest { Type = fe.GetProperty("Type").GetInt64(), Name = p.Data.Name + "的" + types.Item(item.Type).Name });
            TakeItem(p, item, count);
        }

        /// <summary>
        /// Each prop is a shop item id and a count; the price (Price x Count) is taken in the
        /// shop item's currency, all or nothing. The awards go to DonateID when it is set.
        /// </summary>
        void BuyProps(Session s, BuyPropsRequest r)
        {
            var p = s.Player;
            Player to = p;
            if (r.DonateID != 0 && !players.TryGetValue(r.DonateID, out to))
            {
                Error(s, GameErrorCode.ActorNotExist, "赠送的角色不存在");
                return;
            }
            var bought = r.Props.Select(x => new { Type = types.ShopItem(x.Id), x.Count }).ToList();
            if (bought.Count == 0 || bought.Any(x => x.Type == null || x.Count <= 0))
            {
                Error(s, GameErrorCode.E_Type, "商品不存在");
                return;
            }
            foreach (var g in bought.GroupBy(x => x.Type.Currency))
                if (g.Key != Currency.None && Money(p, g.Key.ToString()) < g.Sum(x => (long)x.Type.Price * x.Count))
                {
                    Error(s, GameErrorCode.LackResource, (g.Key == Currency.Coin ? "金币" : g.Key == Currency.Dollar ? "游戏币" : g.Key == Currency.Diamond ? "钻石" : "水晶") + "不足");
                    return;
                }
            foreach (var b in bought)
                if (b.Type.Currency != Currency.None)
                    AddMoney(p, b.Type.Currency.ToString(), -(long)b.Type.Price * b.Count);
            UpdateCharacter(p);
            var result = new AwardResultData();
            foreach (var b in bought)
                result.Datas.AddRange(GiveAll(to, b.Type.Awards, b.Count).Datas);
            s.Send(ClientMethod.BuyProp, result);
        }

        #endregion

        #region Avatar and roles

        void ChangeAvatar(Session s, ChangeAvatarRequestData r)
        {
            var p = s.Player;
            if (p.Roles.Values.Any(x => x.Position == 1))
            {
                Error(s, GameErrorCode.InvalidAction, "战斗角色不能换装");
                return;
            }
            if (r.Equips.Any(id => !p.Equips.ContainsKey(id)))
            {
                Error(s, GameErrorCode.E_ID, "没有这件装备");
                return;
            }
            if (r.Type != 0)
                p.Avatar.Type = r.Type;
            p.Avatar.Equips.Clear();
            p.Avatar.Equips.AddRange(r.Equips.Select(id => p.Equips[id]));
            p.Avatar.TempEquips.Clear();
            p.Avatar.TempEquips.AddRange(r.TempEquips);
            if (p.Scene != null)
                p.Scene.Broadcast(ClientMethod.ChangeAvatar, new IDAvatarData { Id = p.Data.Id, Data = p.Avatar });
            Progress(p, UserActionType.换装, 0, 1);
        }

        /// <summary>
        /// Type is an interaction role (or directly an avatar type); 0 ends the interaction look.
        /// The parts asked to be kept carry over the player's own equips.
        /// </summary>
        void ChangeInteractionRole(Session s, ChangeInteractionRoleRequestData r)
        {
            var p = s.Player;
            var rt = types.Role(r.Type);
            long avatar = rt != null ? (p.Data.Gender == (int)Gender.女 ? rt.FemaleAvatar : rt.MaleAvatar) : r.Type;
            if (r.Type != 0 && types.Avatar(avatar) == null)
            {
                Error(s, GameErrorCode.E_Type, "形象不存在");
                return;
            }
            var ad = new AvatarData { Type = avatar };
            if (r.Type != 0)
            {
                ad.Equips.AddRange(p.Avatar.Equips.Where(x => r.KeepEquipParts.Contains(types.Equip(x.Type).Part)));
                ad.TempEquips.AddRange(p.Avatar.TempEquips.Where(x => types.Equip(x) != null && r.KeepEquipParts.Contains(types.Equip(x).Part)));
            }
            p.InteractionAvatar = r.Type != 0 ? ad : null;
            var msg = new IDAvatarData { Id = p.Data.Id };
            if (p.InteractionAvatar != null)
                msg.Data = ad;
            if (p.Scene != null)
            {
                RefreshActor(p);
                p.Scene.Broadcast(ClientMethod.ChangeInteractionAvatar, msg);
            }
        }

        /// <summary>
        /// Value 1 puts the role card on the field (the one there goes back), 0 puts it to rest;
        /// the actor takes the role's look and HP.
        /// </summary>
        void ChangeRole(Session s, IDIntMessage m)
        {
            var p = s.Player;
            RoleData rd;
            if (!p.Roles.TryGetValue(m.Id, out rd))
            {
                Error(s, GameErrorCode.E_ID, "角色卡不存在");
                return;
            }
            var old = p.Roles.Values.FirstOrDefault(x => x.Position == 1 && x != rd);
            if (m.Value == 1 && old != null)
                old.Position = 0;
            rd.Position = m.Value == 1 ? 1 : 0;
            s.Send(ClientMethod.ChangeRole, new ChangeRoleMessage { Id = rd.Id, OldID = m.Value == 1 && old != null ? old.Id : 0, Value = rd.Position });
            if (m.Value == 1)
                Progress(p, UserActionType.换职业, rd.Type, 1);
            if (p.Scene != null)
            {
                RefreshActor(p);
                p.Scene.Broadcast(ClientMethod.UpdateActorData, p.Actor);
            }
        }

        /// <summary>
        /// Rebuilds the actor after a role or look change, keeping where it is and what it does.
        /// </summary>
        void RefreshActor(Player p)
        {
            var actor = Actor(p, p.Scene);
            actor.Transform = p.Actor.Transform;
            actor.ActionStatusData = p.Actor.ActionStatusData;
            actor.MoveStatusData = p.Actor.MoveStatusData;
            p.Actor = actor;
        }

        #endregion

        #region Missions and activity

        MissionData AddMission(Player p, MissionTypeData mt)
        {
            var md = new MissionData { Id = NextId(), Type = mt.Id, NeedValue = Math.Max(1, mt.TargetValue), CompleteValue = 0 };
            if (mt.Target == UserActionType.白给)
                md.CompleteValue = md.NeedValue;
            else if (mt.Target == UserActionType.玩家等级)
                md.CompleteValue = Math.Min(md.NeedValue, p.Data.Lv);
            p.Missions.Add(md.Id, md);
            return md;
        }

        /// <summary>
        /// Counts an action for the missions waiting on it (TargetID 0 means any target).
        /// </summary>
        void Progress(Player p, UserActionType action, long target, int count)
        {
            foreach (var md in p.Missions.Values)
            {
                var mt = types.Mission(md.Type);
                if (mt != null && mt.Target == action && (mt.TargetID == 0 || mt.TargetID == target) && md.CompleteValue < md.NeedValue)
                {
                    md.CompleteValue = Math.Min(md.NeedValue, md.CompleteValue + count);
                    Send(p, ClientMethod.UpdateMission, md);
                }
            }
        }

        /// <summary>
        /// A finished mission gives its awards and is removed; missions triggered by finishing it
        /// (Trigger 完成任务, TriggerValue its type) follow.
        /// </summary>
        void SubmitMission(Session s, IDMessage m)
        {
            var p = s.Player;
            MissionData md;
            if (!p.Missions.TryGetValue(m.Id, out md))
            {
                Error(s, GameErrorCode.E_ID, "任务不存在");
                return;
            }
            if (md.CompleteValue < md.NeedValue)
            {
                Error(s, GameErrorCode.InvalidAction, "任务还没有完成");
                return;
            }
            var mt = types.Mission(md.Type);
            p.Missions.Remove(md.Id);
            var result = GiveAll(p, mt.Awards);
            s.Send(ClientMethod.MissionSuccess, new MissionSuccessData { Result = result });
            s.Send(ClientMethod.DeleteMission, new IDMessage { Id = md.Id });
            foreach (var next in types.Group.MissionTypes.Where(x => x.Trigger == MissionTrigger.完成任务 && x.TriggerValue == mt.Id))
            {
                s.Send(ClientMethod.NewMission, AddMission(p, next));
            }
        }

        /// <summary>
        /// The online lucky draw runs on the hour; no draw has been made yet in this run.
        /// </summary>
        void GetActivityGroup(Session s)
        {
            var now = DateTime.Now;
            var agd = new ActivityGroupData
            {
                OnlineRandomAwardsActivityData = new OnlineRandomAwardsActivityData { NextLeftSeconds = 3600 - now.Minute * 60 - now.Second, LastNames = "" }
            };
            s.Send(ClientMethod.ShowActivityGroup, agd);
        }

        #endregion

        #region Mail

        void Deliver(Player to, MailData md)
        {
            to.Mails.Add(md.Id, md);
            Send(to, ClientMethod.NewMail, md);
        }

        void SendMail(Session s, SendMailRequestData r)
        {
            Player to;
            if (!players.TryGetValue(r.TargetID, out to))
            {
                Error(s, GameErrorCode.ActorNotExist, "收件人不存在");
                return;
            }
            Deliver(to, new MailData
            {
                Id = NextId(), Type = MailType.Common, Status = MailStatus.NEW, SenderName = s.Player.Data.Name,
                Title = r.Title ?? "", Content = r.Content ?? "", SendTime = DateTimeOffset.Now.ToUnixTimeSeconds()
            });
        }

        /// <summary>
        /// A GM's mail to every character, with its awards.
        /// </summary>
        void SendSystemMail(Session s, MailData m)
        {
            if (s.Player.Data.AdminType < 5)
            {
                Error(s, GameErrorCode.InvalidAction, "没有权限");
                return;
            }
            foreach (var p in players.Values)
            {
                var md = new MailData
                {
                    Id = NextId(), Type = m.Type, Status = MailStatus.NEW, SenderName = "系统", Title = m.Title ?? "", Content = m.Content ?? "",
                    SendTime = DateTimeOffset.Now.ToUnixTimeSeconds()
                };
                md.Award.AddRange(m.Award);
                Deliver(p, md);
            }
        }

        MailData Mail(Session s, long id)
        {
            MailData md;
            if (!s.Player.Mails.TryGetValue(id, out md))
                Error(s, GameErrorCode.E_ID, "邮件不存在");
            return md;
        }

        void ReadMail(Session s, IDMessage m)
        {
            var md = Mail(s, m.Id);
            if (md == null)
                return;
            md.Status = MailStatus.READ;
            s.Send(ClientMethod.ReadMail, md);
        }

        void GetMailAward(Session s, IDMessage m)
        {
            var md = Mail(s, m.Id);
            if (md == null)
                return;
            if (md.Award.Count == 0)
            {
                Error(s, GameErrorCode.InvalidAction, "没有附件");
                return;
            }
            GiveAll(s.Player, md.Award);
            s.Send(ClientMethod.GetMailAward, md);
            md.Award.Clear();
        }

        void DeleteMail(Session s, IDMessage m)
        {
            if (Mail(s, m.Id) == null)
                return;
            s.Player.Mails.Remove(m.Id);
            s.Send(ClientMethod.DeleteMail, new IDMessage { Id = m.Id });
        }

        /// <summary>
        /// Deletes every mail that has no award left to take.
        /// </summary>
        void DeleteAllMail(Session s)
        {
            var ids = new IDListMessage();
            ids.Items.AddRange(s.Player.Mails.Values.Where(x => x.Award.Count == 0).Select(x => x.Id));
            foreach (var id in ids.Items)
                s.Player.Mails.Remove(id);
            s.Send(ClientMethod.DeleteAllMail, ids);
        }

        void SendRollMessage(Session s, RollMessageData r)
        {
            if (s.Player.Data.AdminType < 5)
            {
                Error(s, GameErrorCode.InvalidAction, "没有权限");
                return;
            }
            foreach (var p in players.Values)
                Send(p, ClientMethod.ShowRollMessage, r);
        }

        #endregion

        #region Relations

        RelationData RelationData(Relation r, bool ofFollower)
        {
            var other = players[ofFollower ? r.Owner : r.Target];
            bool friend = !ofFollower && r.Group == RelationGroup.Attention && Follows(r.Target, r.Owner) != null;
            return new RelationData
            {
                Id = r.Id, Group = friend ? RelationGroup.Friend : r.Group, TargetID = other.Data.Id, TargetName = other.Data.Name,
                TargetLv = other.Data.Lv, Gender = (Gender)other.Data.Gender
            };
        }

        Relation Follows(long owner, long target)
        {
            return relations.FirstOrDefault(x => x.Owner == owner && x.Target == target && x.Group == RelationGroup.Attention);
        }

        RelationSummaryData Summary(Player p)
        {
            long id = p.Data.Id;
            var mine = relations.Where(x => x.Owner == id && x.Group == RelationGroup.Attention).ToList();
            int friends = mine.Count(x => Follows(x.Target, id) != null);
            return new RelationSummaryData
            {
                AttentionCount = mine.Count - friends, FriendCount = friends,
                FollowerCount = relations.Count(x => x.Target == id && x.Group == RelationGroup.Attention), MaxAttentionCount = MaxAttentionCount
            };
        }

        /// <summary>
        /// The summary goes to the one who acted: the client writes it into its friend panel, which
        /// only that player has open.
        /// </summary>
        void SendSummary(Session s)
        {
            s.Send(ClientMethod.UpdateRelationSummary, Summary(s.Player));
        }

        /// <summary>
        /// Attention lists whom the player follows and who do not follow back, Friend those who
        /// do (the client's attention tab shows both and counts AttentionCount + FriendCount),
        /// BlackList whom the player blocked.
        /// </summary>
        void GetRelationDatas(Session s, GetRelationDatasRequest r)
        {
            long id = s.Player.Data.Id;
            var group = r.Group == RelationGroup.Friend ? RelationGroup.Attention : r.Group;
            var list = relations.Where(x => x.Owner == id && x.Group == group && (group != RelationGroup.Attention || (Follows(x.Target, id) != null) == (r.Group == RelationGroup.Friend)));
            var rds = new RelationDatas { Group = r.Group, Summary = Summary(s.Player) };
            rds.Datas.AddRange(list.Skip(r.StartIndex).Take(r.Count > 0 ? r.Count : int.MaxValue).Select(x => RelationData(x, false)));
            s.Send(ClientMethod.ShowRelationDatas, rds);
        }

        void GetFollowerDatas(Session s, GetRelationDatasRequest r)
        {
            long id = s.Player.Data.Id;
            var rds = new RelationDatas { Group = RelationGroup.Attention, Summary = Summary(s.Player) };
            rds.Datas.AddRange(relations.Where(x => x.Target == id && x.Group == RelationGroup.Attention)
                .Skip(r.StartIndex).Take(r.Count > 0 ? r.Count : int.MaxValue).Select(x => RelationData(x, true)));
            s.Send(ClientMethod.ShowFollowerDatas, rds);
        }

        void AttentionCharacter(Session s, IDRelationGroupMessage m)
        {
            long id = s.Player.Data.Id;
            if (!players.ContainsKey(m.Id) || m.Id == id)
                Error(s, GameErrorCode.ActorNotExist, "不能关注该角色");
            else if (Follows(id, m.Id) != null)
                Error(s, GameErrorCode.InvalidAction, "已经关注了");
            else if (relations.Any(x => x.Owner == m.Id && x.Target == id && x.Group == RelationGroup.BlackList))
                Error(s, GameErrorCode.InvalidAction, "对方已将你拉黑");
            else if (Summary(s.Player).AttentionCount + Summary(s.Player).FriendCount >= MaxAttentionCount)
                Error(s, GameErrorCode.InvalidAction, "关注人数已满");
            else
            {
                relations.RemoveAll(x => x.Owner == id && x.Target == m.Id);
                var r = new Relation { Id = NextId(), Owner = id, Target = m.Id, Group = RelationGroup.Attention };
                relations.Add(r);
                s.Send(ClientMethod.NewRelation, RelationData(r, false));
                Send(players[m.Id], ClientMethod.NewFollower, RelationData(r, true));
                SendSummary(s);
                Progress(s.Player, UserActionType.关注, 0, 1);
            }
        }

        Relation OwnRelation(Session s, long id, bool asTarget)
        {
            long me = s.Player.Data.Id;
            var r = relations.FirstOrDefault(x => x.Id == id && (asTarget ? x.Target : x.Owner) == me);
            if (r == null)
                Error(s, GameErrorCode.E_ID, "关系不存在");
            return r;
        }

        void RemoveRelation(Session s, Relation r)
        {
            relations.Remove(r);
            Send(players[r.Owner], ClientMethod.DeleteRelation, new IDMessage { Id = r.Id });
            if (r.Group == RelationGroup.Attention)
                Send(players[r.Target], ClientMethod.DeleteFollower, new IDMessage { Id = r.Id });
            SendSummary(s);
        }

        void DeleteRelation(Session s, IDRelationGroupMessage m)
        {
            var r = OwnRelation(s, m.Id, false);
            if (r != null)
                RemoveRelation(s, r);
        }

        /// <summary>
        /// Moves a relation to another group; one moved to the blacklist is no longer a follow.
        /// </summary>
        void ChangeRelation(Session s, IDRelationGroupMessage m)
        {
            var r = OwnRelation(s, m.Id, false);
            if (r == null || r.Group == m.Group)
                return;
            if (r.Group == RelationGroup.Attention)
                Send(players[r.Target], ClientMethod.DeleteFollower, new IDMessage { Id = r.Id });
            r.Group = m.Group;
            s.Send(ClientMethod.UpdateRelation, RelationData(r, false));
            SendSummary(s);
        }

        void DeleteFollower(Session s, DeleteFollowerRequest m)
        {
            var r = OwnRelation(s, m.Id, true);
            if (r == null)
                return;
            RemoveRelation(s, r);
            if (m.RemoveToBlackList)
            {
                var b = new Relation { Id = NextId(), Owner = s.Player.Data.Id, Target = r.Owner, Group = RelationGroup.BlackList };
                relations.Add(b);
                s.Send(ClientMethod.UpdateRelation, RelationData(b, false));
            }
        }

        /// <summary>
        /// By id, by part of the name (an empty one finds no one), or (推荐) up to five others the
        /// player does not follow yet.
        /// </summary>
        void SearchCharacter(Session s, SearchCharacterRequest r)
        {
            long me = s.Player.Data.Id;
            string key = r.KeyWords ?? "";
            var found = players.Values.Where(x => x.Data.Id != me && (r.Type == SearchCharacterType.ID ? x.Data.Id.ToString() == key
                : r.Type == SearchCharacterType.名字 ? key.Length > 0 && x.Data.Name.Contains(key) : Follows(me, x.Data.Id) == null)).ToList();
            if (r.Type == SearchCharacterType.推荐)
                found = found.OrderBy(x => random.Next()).Take(5).ToList();
            var list = new CharacterSpecDataList { Total = found.Count, StartIndex = 0, Group = (int)r.Type };
            list.Datas.AddRange(found.Select(CharacterSpec));
            s.Send(ClientMethod.ShowCharacterSpecList, list);
        }

        #endregion

        #region GM commands

        /// <summary>
        /// "AddProp TYPE COUNT" gives objects; "Add Coin|Dollar|Diamond|Crystal|Exp N" gives money.
        /// The result goes back as CommandResult (0 done, 1 refused).
        /// </summary>
        void Command(Player p, string line)
        {
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            long type;
            int n;
            bool done = false;
            if (p.Data.AdminType >= 5 && w.Length == 3 && int.TryParse(w[2], out n))
            {
                if (w[0] == "AddProp" && long.TryParse(w[1], out type) && (types.Equip(type) ?? types.Item(type) ?? types.SceneObject(type) ?? (object)types.Role(type)) != null)
                {
                    Give(p, type, null, n);
                    done = true;
                }
                else if (w[0] == "Add" && Money(p, w[1]) >= 0)
                {
                    AddMoney(p, w[1], n);
                    UpdateCharacter(p);
                    done = true;
                }
            }
            Send(p, ClientMethod.CommandResult, new CommandResult { Id = 0, Result = done ? 0 : 1, Tag = line });
        }

        #endregion
    }
}
