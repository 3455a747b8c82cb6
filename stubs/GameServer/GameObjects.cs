// Stand-in for the game's server: furniture in homes, boxes and keys, crafting, the synthesis game and fights.
using System;
using System.Collections.Generic;
using System.Linq;
using Proto.GameModel;

namespace GameServer
{
    public partial class Game
    {
        const int MaxGameTimes = 10;

        void InitializeObjects()
        {
            On<PlaceSceneObjectRequest>(ServiceMethod.PlaceSceneObject, PlaceSceneObject);
            On<IDMessage>(ServiceMethod.PickUpSceneObject, PickUpSceneObject);
            On<RotateSceneObjectRequest>(ServiceMethod.RotateSceneObject, (s, r) => EditObject(s, r.Id, ClientMethod.RotateSceneObject, o => o.Direction = r.Direction));
            On<MoveSceneObjectRequest>(ServiceMethod.MoveSceneObject, (s, r) => EditObject(s, r.Id, ClientMethod.MoveSceneObject, o =>
            {
                o.PosX = r.PosX; o.PosZ = r.PosZ; o.Direction = r.Direction; o.ParentGroup = r.ParentGroup; o.ParentID = r.ParentID;
            }));
            On<IDSceneObjectStatusData>(ServiceMethod.ChangeSceneObjectStatus, ChangeSceneObjectStatus);
            On<UseFunctionRequestData>(ServiceMethod.UseSceneObjectFunction, UseSceneObjectFunction);
            On(ServiceMethod.GetAwardsKeys, s => s.Send(ClientMethod.ShowAwardsKeys, Keys(s.Player)));

            On<IDCountMessage>(ServiceMethod.Synthetic, Synthetic);
            On<IDCountListMessage>(ServiceMethod.Decompose, Decompose);
            On(ServiceMethod.GetSyntheticGameData, s => s.Send(ClientMethod.ShowSyntheticGameData, GameData(s.Player)));
            On<StartSyntheticGameRequest>(ServiceMethod.StartSyntheticGame, StartSyntheticGame);
            On(ServiceMethod.GetSyntheticGameAwards, GetSyntheticGameAwards);

            OnScene<SkillBeginRequest>(SceneServiceMethod.SkillBegin, (s, r) => Relay(s.Player, ClientMethod.SkillBegin, new SkillBeginData { Id = s.Player.Data.Id, SkillType = r.SkillType }));
            OnScene<FireAttackRequest>(SceneServiceMethod.FireAttack, (s, r) =>
            {
                var fad = new FireAttackData { UserID = s.Player.Data.Id };
                fad.Bullets.AddRange(r.Bullets);
                Relay(s.Player, ClientMethod.FireAttack, fad);
            });
            OnScene<SkillHitData>(SceneServiceMethod.SkillHit, SkillHit);
            On(ServiceMethod.BuyRevive, BuyRevive);
        }

        #region Furniture

        /// <summary>
        /// One piece of the bag stack goes into the owner's home as a new scene object.
        /// </summary>
        void PlaceSceneObject(Session s, PlaceSceneObjectRequest r)
        {
            var p = s.Player;
            var sc = p.Scene == null ? null : OwnScene(s, p.Scene.Id);
            SceneObjectData so;
            if (sc == null)
                return;
            if (!p.SceneObjects.TryGetValue(r.Id, out so) || so.Count < 1)
            {
                Error(s, GameErrorCode.E_NE, "没有这件家具");
                return;
            }
            var placed = new SceneObjectData
            {
                Id = NextId(), Type = so.Type, Count = 1, SceneID = sc.Id, OwnerID = p.Data.Id, ParentGroup = r.ParentGroup, ParentID = r.ParentID,
                PosX = r.PosX, PosZ = r.PosZ, Direction = r.Direction, LastChangeDate = DateTimeOffset.Now.ToUnixTimeSeconds()
            };
            sc.Objects.Add(placed.Id, placed);
            TakeSceneObject(p, so, 1);
            sc.Broadcast(ClientMethod.PlaceSceneObject, placed);
            Progress(p, UserActionType.布置, so.Type, 1);
        }

        SceneObjectData PlacedObject(Session s, long id, bool ownerOnly)
        {
            var sc = s.Player.Scene;
            SceneObjectData o = null;
            if (sc == null || !sc.Objects.TryGetValue(id, out o))
                Error(s, GameErrorCode.E_ID, "物件不存在");
            else if (ownerOnly && sc.OwnerID != s.Player.Data.Id)
            {
                Error(s, GameErrorCode.InvalidAction, "只有房主可以修改房间");
                o = null;
            }
            return o;
        }

        /// <summary>
        /// Back into the bag; objects standing on it come back too.
        /// </summary>
        void PickUpSceneObject(Session s, IDMessage m)
        {
            var o = PlacedObject(s, m.Id, true);
            if (o == null)
                return;
            var p = s.Player;
            foreach (var child in p.Scene.Objects.Values.Where(x => x.ParentID == o.Id && x.ParentGroup != 0).ToList())
                PickUpSceneObject(s, new IDMessage { Id = child.Id });
            p.Scene.Objects.Remove(o.Id);
            p.Scene.Broadcast(ClientMethod.RemoveSceneObject, new IDMessage { Id = o.Id });
            var so = p.SceneObjects.Values.FirstOrDefault(x => x.Type == o.Type);
            if (so != null)
            {
                so.Count++;
                Send(p, ClientMethod.UpdateSceneObject, so);
            }
            else
            {
                so = new SceneObjectData { Id = NextId(), Type = o.Type, Count = 1, OwnerID = p.Data.Id };
                p.SceneObjects.Add(so.Id, so);
                Send(p, ClientMethod.NewSceneObject, so);
            }
        }

        void EditObject(Session s, long id, ClientMethod reply, Action<SceneObjectData> edit)
        {
            var o = PlacedObject(s, id, true);
            if (o == null)
                return;
            edit(o);
            o.LastChangeDate = DateTimeOffset.Now.ToUnixTimeSeconds();
            s.Player.Scene.Broadcast(reply, o);
        }

        /// <summary>
        /// Anyone in the scene may switch an object (lamps, doors).
        /// </summary>
        void ChangeSceneObjectStatus(Session s, IDSceneObjectStatusData m)
        {
            var o = PlacedObject(s, m.Id, false);
            if (o == null)
                return;
            o.StatusData = m.StatusData;
            s.Player.Scene.Broadcast(ClientMethod.ChangeSceneObjectStatus, new IDSceneObjectStatusData { Id = o.Id, StatusData = m.StatusData });
        }

        /// <summary>
        /// A function with "Awards" in the object's type gives one of them at random; a box (宝箱类)
        /// takes a key of its quality first.
        /// </summary>
        void UseSceneObjectFunction(Session s, UseFunctionRequestData r)
        {
            var o = PlacedObject(s, r.Id, false);
            if (o == null)
                return;
            var p = s.Player;
            var ot = types.SceneObject(o.Type);
            var f = TypeData.Function(ot.FunctionStrings, r.Name);
            System.Text.Json.JsonElement awards;
            if (f == null || !f.Value.TryGetProperty("Awards", out awards))
            {
                Error(s, GameErrorCode.InvalidAction, "该功能不能使用");
                return;
            }
            RefreshKeys(p);
            int key = (int)ot.Quality - 1;
            bool box = ot.Category == SceneObjectCategory.宝箱类;
            if (box && (key < 0 || key >= p.Keys.Length || p.Keys[key] <= 0))
            {
                Error(s, GameErrorCode.LackResource, "钥匙不足");
                return;
            }
            if (box)
                p.Keys[key]--;
            var list = awards.EnumerateArray().ToList();
            var a = list[random.Next(list.Count)];
            var result = new AwardResultData();
            result.Datas.Add(Give(p, a.TryGetProperty("Type", out var t) ? t.GetInt64() : 0, a.TryGetProperty("Name", out var n) ? n.GetString() : null, a.GetProperty("Value").GetInt32()));
            s.Send(ClientMethod.AwardResult, result);
            if (box)
                Progress(p, UserActionType.开宝箱, o.Type, 1);
        }

        List<AwardsKeyTypeData> KeyTypes()
        {
            return types.Group.AwardsKeyTypeDatas.OrderBy(x => x.Quality).Take(4).ToList();
        }

        /// <summary>
        /// Each key kind comes back free, one every FreeHours, up to MaxFreeCount.
        /// </summary>
        void RefreshKeys(Player p)
        {
            var kinds = KeyTypes();
            for (int i = 0; i < kinds.Count; i++)
            {
                var step = TimeSpan.FromHours(Math.Max(1, kinds[i].FreeHours));
                while (p.Keys[i] < kinds[i].MaxFreeCount && DateTime.Now >= p.KeyFreeTime[i])
                {
                    p.Keys[i]++;
                    p.KeyFreeTime[i] += step;
                }
                if (p.Keys[i] >= kinds[i].MaxFreeCount)
                    p.KeyFreeTime[i] = DateTime.Now + step;
            }
        }

        /// <summary>
        /// NextFreeTime is the seconds left to the next free key; the client shows it as a clock
        /// time counting down.
        /// </summary>
        AwardsKeyListData Keys(Player p)
        {
            RefreshKeys(p);
            var akd = new AwardsKeyListData();
            var kinds = KeyTypes();
            for (int i = 0; i < kinds.Count; i++)
                akd.Datas.Add(new AwardsKeyData { Type = kinds[i].Id, Count = p.Keys[i], NextFreeTime = (long)Math.Max(0, (p.KeyFreeTime[i] - DateTime.Now).TotalSeconds) });
            return akd;
        }

        #endregion

        #region Crafting

        int Owned(Player p, long type)
        {
            return p.Items.Values.Where(x => x.Type == type).Sum(x => x.Count) + p.SceneObjects.Values.Where(x => x.Type == type).Sum(x => x.Count)
                + p.Equips.Values.Count(x => x.Type == type);
        }

        /// <summary>
        /// Count times the recipe: each condition is a material type (Type) or a money (Property)
        /// with its amount; all are taken, then the products given.
        /// </summary>
        void Synthetic(Session s, IDCountMessage m)
        {
            var p = s.Player;
            var st = types.Synthetic(m.Id);
            int count = Math.Max(1, m.Count);
            if (st == null)
            {
                Error(s, GameErrorCode.E_Type, "配方不存在");
                return;
            }
            var result = new SyntheticResultData { Id = st.Id, Group = st.Group };
            if (st.Conditions.Any(c => c.Type != 0 ? Owned(p, c.Type) < c.Value * count : Money(p, c.Property) < (long)c.Value * count))
            {
                result.Result = SyntheticResultData.SyntheticResult.LackCondition;
                s.Send(ClientMethod.SyntheticResult, result);
                return;
            }
            foreach (var c in st.Conditions)
                if (c.Type != 0)
                    Take(p, c.Type, c.Value * count);
                else
                    AddMoney(p, c.Property, -(long)c.Value * count);
            UpdateCharacter(p);
            result.Result = SyntheticResultData.SyntheticResult.Success;
            result.Awards.Add(Give(p, st.Products, null, count));
            s.Send(ClientMethod.SyntheticResult, result);
            Progress(p, st.Group == SyntheticGroup.图纸 ? UserActionType.分组合成 : UserActionType.定向合成, st.Id, count);
        }

        /// <summary>
        /// Furniture from the bag is smelted into its type's Crystal per piece.
        /// </summary>
        void Decompose(Session s, IDCountListMessage m)
        {
            var p = s.Player;
            SceneObjectData so;
            if (m.Items.Count == 0 || m.Items.Any(x => !p.SceneObjects.TryGetValue(x.Id, out so) || so.Count < x.Count || x.Count <= 0 || types.SceneObject(so.Type).Crystal == 0))
            {
                Error(s, GameErrorCode.InvalidParam, "请选择可以分解的家具");
                return;
            }
            foreach (var x in m.Items)
            {
                so = p.SceneObjects[x.Id];
                p.Data.Crystal += (long)types.SceneObject(so.Type).Crystal * x.Count;
                TakeSceneObject(p, so, x.Count);
                Progress(p, UserActionType.分解, so.Type, x.Count);
            }
            UpdateCharacter(p);
        }

        /// <summary>
        /// Up to MaxGameTimes plays, one coming back each minute.
        /// </summary>
        SyntheticGameData GameData(Player p)
        {
            while (p.GameTimes < MaxGameTimes && DateTime.Now >= p.GameTimeAt.AddMinutes(1))
            {
                p.GameTimes++;
                p.GameTimeAt = p.GameTimeAt.AddMinutes(1);
            }
            if (p.GameTimes >= MaxGameTimes)
                p.GameTimeAt = DateTime.Now;
            int left = p.GameTimes >= MaxGameTimes ? 0 : (int)Math.Ceiling((p.GameTimeAt.AddMinutes(1) - DateTime.Now).TotalSeconds);
            return new SyntheticGameData { Energy = p.Energy, NextLeftSeconds = left, LeftTodayGameTimes = p.GameTimes, MaxGameTimes = MaxGameTimes };
        }

        /// <summary>
        /// A play adds 10 to 30 energy times Rate, up to 100.
        /// </summary>
        void StartSyntheticGame(Session s, StartSyntheticGameRequest r)
        {
            var p = s.Player;
            GameData(p);
            if (p.GameTimes <= 0)
            {
                Error(s, GameErrorCode.LackResource, "次数不足");
                return;
            }
            if (p.GameTimes == MaxGameTimes)
                p.GameTimeAt = DateTime.Now;
            p.GameTimes--;
            p.Energy = Math.Min(100, p.Energy + random.Next(10, 31) * Math.Max(1, r.Rate));
            s.Send(ClientMethod.StartSyntheticGame, GameData(p));
            Progress(p, UserActionType.合成游戏, 0, 1);
        }

        /// <summary>
        /// The energy turns into materials: one of a random 材料 item per 20 energy, at least one.
        /// </summary>
        void GetSyntheticGameAwards(Session s)
        {
            var p = s.Player;
            var materials = types.Group.ItemTypes.Where(x => x.SubType == ItemSubType.材料).ToList();
            if (p.Energy <= 0 || materials.Count == 0)
            {
                Error(s, GameErrorCode.LackResource, "能量不足");
                return;
            }
            Give(p, materials[random.Next(materials.Count)].Id, null, p.Energy / 20 + 1);
            p.Energy = 0;
            s.Send(ClientMethod.SyntheticGameResult, new SyntheticGameResultData());
        }

        #endregion

        #region Fights

        /// <summary>
        /// A skill with a "Revive" function revives its targets; any other hits them for the
        /// attacker's Attack less the target's Defense (at least 1), scaled by the element table.
        /// </summary>
        void SkillHit(Session s, SkillHitData m)
        {
            var p = s.Player;
            var sc = p.Scene;
            var skill = types.Skill(m.SkillType);
            if (sc == null || p.Actor == null || skill == null)
                return;
            var result = new SkillResultData { SkillType = skill.Id, UserID = p.Data.Id };
            bool revive = TypeData.Function(skill.FunctionStrings, "Revive") != null;
            var attacker = types.Role(p.Actor.RoleType);
            var role = p.Roles.Values.FirstOrDefault(x => x.Position == 1);
            int attack = role != null ? role.Attack : (int)attacker.BaseAttack;
            foreach (long id in m.TargetIDs)
            {
                SceneActorData target;
                if (!sc.Monsters.TryGetValue(id, out target))
                    target = sc.Players.Select(x => x.Actor).FirstOrDefault(x => x.Id == id);
                if (target == null || (revive ? target.HP > 0 : target.HP <= 0 || target.Id == p.Data.Id))
                    continue;
                if (revive)
                {
                    target.HP = target.MaxHP;
                    result.Results.Add(new SkillResultItem { Id = id, EffectType = SkillEffectType.Revive, Value = target.MaxHP, FinalValue = target.HP });
                    continue;
                }
                var tt = types.Role(target.RoleType);
                var er = types.Group.ElementRelationDatas.FirstOrDefault(x => x.Element == attacker.Element && x.TargetElement == tt.Element);
                int damage = Math.Max(1, attack - (int)tt.BaseDefense) * (er != null ? er.DamageRatio : 100) / 100;
                target.HP = Math.Max(0, target.HP - damage);
                result.Results.Add(new SkillResultItem { Id = id, EffectType = SkillEffectType.Damage, Value = damage, FinalValue = target.HP });
                if (target.HP == 0)
                {
                    result.Results.Add(new SkillResultItem { Id = id, EffectType = SkillEffectType.Dead, Value = 0, FinalValue = 0 });
                    if (sc.Monsters.ContainsKey(id))
                        Progress(p, UserActionType.杀怪, target.RoleType, 1);
                }
            }
            sc.Broadcast(ClientMethod.SkillResult, result);
        }

        void BuyRevive(Session s)
        {
            var p = s.Player;
            if (p.Actor == null || p.Scene == null || p.Actor.HP > 0)
            {
                Error(s, GameErrorCode.InvalidAction, "不需要复活");
                return;
            }
            // The client shows no price for reviving, so it is free. It brings a dead actor back
            // (HP bar, pose) through a revive result of the revive skill.
            p.Actor.HP = p.Actor.MaxHP;
            var skill = types.Group.SkillTypes.FirstOrDefault(x => TypeData.Function(x.FunctionStrings, "Revive") != null);
            var result = new SkillResultData { SkillType = skill != null ? skill.Id : 0, UserID = p.Data.Id };
            result.Results.Add(new SkillResultItem { Id = p.Data.Id, EffectType = SkillEffectType.Revive, Value = p.Actor.MaxHP, FinalValue = p.Actor.HP });
            p.Scene.Broadcast(ClientMethod.SkillResult, result);
            p.Scene.Broadcast(ClientMethod.UpdateActorData, p.Actor);
        }

        #endregion
    }
}
