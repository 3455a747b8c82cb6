// Stand-in for the game's server: scenes, homes, the scene service and what happens inside a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using Proto.GameModel;

namespace GameServer
{
    /// <summary>
    /// A scene: a public one made from its type at start-up, or a home a player created.
    /// </summary>
    public class Scene
    {
        public SceneTypeData Type;
        public long Id, OwnerID;
        public string Name, OwnerName;
        public List<IntVector3Data> Blocks = new List<IntVector3Data>();
        public List<SceneComponentData> Components = new List<SceneComponentData>();
        public int AvailableBlockCount, Favorite;
        public IntTransformData Entrance;
        public ScenePublicRuleData Rule = new ScenePublicRuleData { CanSpeak = true, CanShowSign = true, CanFly = true };
        public SceneSettingData Setting = new SceneSettingData { EnterRule = SceneEnterRule.None, Password = "", MinLv = 0, MaxLv = 100, MinVIP = 0, MaxVIP = 10, RelationGroup = RelationGroup.None, MaxPlayer = 50 };
        public Dictionary<long, SceneObjectData> Objects = new Dictionary<long, SceneObjectData>();
        public Dictionary<long, SceneActorData> Monsters = new Dictionary<long, SceneActorData>();
        public List<Player> Players = new List<Player>();

        /// <summary>
        /// Homes are main-world scenes of dimension level 0; type 10000 is the client's own editor.
        /// </summary>
        public bool IsHome { get { return Type.DimensionType == DimensionType.MainWorld && Type.DimensionLevel == 0; } }

        public void Broadcast(ClientMethod op, ProtoObject po, Player except = null)
        {
            foreach (var p in Players)
                if (p != except && p.SceneSession != null)
                    p.SceneSession.Send(op, po);
        }
    }

    public partial class Game
    {
        const long SceneServiceID = 1, DataServiceID = 1;
        readonly Dictionary<long, Scene> scenes = new Dictionary<long, Scene>();

        /// <summary>Every scene, for a look at the state from outside.</summary>
        public IEnumerable<Scene> Scenes { get { return scenes.Values; } }

        /// <summary>
        /// One public scene per scene type that is not a home; fight scenes get one monster of each
        /// monster role.
        /// </summary>
        void InitializeScenes()
        {
            foreach (var st in types.Group.SceneTypes)
            {
                var sc = new Scene { Type = st, Id = NextId(), Name = st.Name, OwnerName = "", Entrance = st.EntranceSettings };
                if (sc.IsHome)
                    continue;
                scenes.Add(sc.Id, sc);
                if (st.Location != SceneLocation.Fight)
                    continue;
                foreach (var rt in types.Group.RoleTypes.Where(x => x.Group == RoleGroup.怪物))
                {
                    var m = new SceneActorData
                    {
                        Id = NextId(), Name = rt.Name, OwnerID = 0, RoleType = rt.Id, Lv = 1,
                        HP = (int)rt.BaseHP, MaxHP = (int)rt.BaseHP, AvatarData = new AvatarData { Type = rt.MaleAvatar },
                        Transform = Transform(EntrancePosition(sc, 2 + sc.Monsters.Count)),
                        ActionStatusData = new ActionStatusData { Status = ActionStatus.Move },
                        MoveStatusData = new MoveStatusData { Status = MoveStatus.Idle }
                    };
                    sc.Monsters.Add(m.Id, m);
                }
            }
            On<SceneListRequestData>(ServiceMethod.GetSceneList, (s, r) => SceneList(s, r, x => x.Type.DimensionType == DimensionType.MainWorld));
            On<SceneListRequestData>(ServiceMethod.GetRecentSceneList, (s, r) => SceneList(s, r, x => s.Player.Recent.Contains(x.Id)));
            On<SceneListRequestData>(ServiceMethod.GetFavoriteSceneList, (s, r) => SceneList(s, r, x => s.Player.Favorites.Contains(x.Id)));
            On<SceneListRequestData>(ServiceMethod.GetMySceneList, (s, r) => SceneList(s, r, x => x.OwnerID == s.Player.Data.Id));
            On<SearchSceneRequestData>(ServiceMethod.SearchScene, SearchScene);
            On<DimensionListRequest>(ServiceMethod.GetDimensionList, GetDimensionList);
            On<EnterSceneRequestData>(ServiceMethod.TryEnterScene, (s, r) => TryEnterScene(s, Find(r.Id), r.Password, r.EnterStatusData));
            On<EnterDimensionRequest>(ServiceMethod.EnterDimension, (s, r) => TryEnterScene(s, Find(r.Id), null, null));
            On<VisitCharacterRequest>(ServiceMethod.VisitCharacter, VisitCharacter);
            On<CreateSceneRequest>(ServiceMethod.CreateScene, CreateScene);
            On<EditorSceneStructureRequest>(ServiceMethod.EditorSceneStructure, EditorSceneStructure);
            On<ChangeSceneComponentRequest>(ServiceMethod.ChangeSceneComponent, ChangeSceneComponent);
            On<IDMessage>(ServiceMethod.GetSceneSettingData, GetSceneSettingData);
            On<EditorSceneSettingRequest>(ServiceMethod.EditorSceneSetting, EditorSceneSetting);
            On<IDBoolMessage>(ServiceMethod.SetSceneSpeakable, SetSceneSpeakable);
            On<IDMessage>(ServiceMethod.SetDefaultScene, SetDefaultScene);
            On<IDMessage>(ServiceMethod.AddFavoriteScene, AddFavoriteScene);
            On<EffectStatusData>(ServiceMethod.BeginEffect, (s, e) => Relay(s.Player, ClientMethod.BeginEffect, new IDEffectStatusData { Id = s.Player.Data.Id, StatusData = e }));
            On<StringMessage>(ServiceMethod.ChangeSign, ChangeSign);
            On<SpeakRequest>(ServiceMethod.WorldSpeak, WorldSpeak);

            OnScene<SSAccountData>(SceneServiceMethod.Login, SceneLogin);
            OnScene<EnterSceneRequestData>(SceneServiceMethod.EnterScene, SceneEnter);
            OnScene<MoveToData>(SceneServiceMethod.MoveTo, MoveTo);
            OnScene<IDQuaternionData>(SceneServiceMethod.RotateTo, RotateTo);
            OnScene<IDMoveStatusData>(SceneServiceMethod.ChangeMoveStatus, (s, m) =>
            {
                s.Player.Actor.MoveStatusData = m.StatusData;
                Relay(s.Player, ClientMethod.ChangeMoveStatus, new IDMoveStatusData { Id = s.Player.Data.Id, StatusData = m.StatusData });
            });
            OnScene<IDActionStatusData>(SceneServiceMethod.ChangeActionStatus, (s, m) =>
            {
                s.Player.Actor.ActionStatusData = m.StatusData;
                Relay(s.Player, ClientMethod.ChangeActionStatus, new IDActionStatusData { Id = s.Player.Data.Id, StatusData = m.StatusData });
            });
            OnScene<SpeakRequest>(SceneServiceMethod.Speak, Speak);
        }

        Scene Find(long id)
        {
            Scene sc;
            scenes.TryGetValue(id, out sc);
            return sc;
        }

        #region Lists

        SceneSpecData Spec(Scene sc)
        {
            return new SceneSpecData
            {
                Id = sc.Id, Name = sc.Name, OwnerName = sc.OwnerName, OwnerID = sc.OwnerID, PlayerCount = sc.Players.Count,
                Group = 0, Favorite = sc.Favorite, EnterRule = sc.Setting.EnterRule
            };
        }

        /// <summary>
        /// Group 1 recent, 2 favourites, 3 my scenes, 0 or 4 all; HideLock leaves out scenes that
        /// need a password or are locked. Paged by StartIndex and Count.
        /// </summary>
        void SceneList(Session s, SceneListRequestData r, Func<Scene, bool> filter)
        {
            var all = scenes.Values.Where(filter).Where(x => !r.HideLock || x.Setting.EnterRule == SceneEnterRule.None).ToList();
            if (r.Group == 1)
                all = s.Player.Recent.Select(Find).Where(x => x != null && all.Contains(x)).ToList();
            var sld = new SceneListData { Total = all.Count, StartIndex = r.StartIndex, Group = r.Group };
            sld.Items.AddRange(all.Skip(r.StartIndex).Take(r.Count > 0 ? r.Count : all.Count).Select(Spec));
            s.Send(ClientMethod.ShowSceneList, sld);
        }

        void SearchScene(Session s, SearchSceneRequestData r)
        {
            string key = r.KeyWords ?? "";
            var found = scenes.Values.Where(x => r.Type == SearchSceneType.ID ? x.Id.ToString() == key
                : r.Type == SearchSceneType.房主名 ? (x.OwnerName ?? "").Contains(key) : (x.Name ?? "").Contains(key)).ToList();
            var sld = new SceneListData { Total = found.Count, StartIndex = 0, Group = 0 };
            sld.Items.AddRange(found.Take(r.Count > 0 ? r.Count : found.Count).Select(Spec));
            s.Send(ClientMethod.ShowSceneList, sld);
        }

        void GetDimensionList(Session s, DimensionListRequest r)
        {
            var dld = new DimensionListData();
            foreach (var sc in scenes.Values.Where(x => x.Type.DimensionType == r.Type))
                dld.Datas.Add(new DimensionData { Id = sc.Id, Name = sc.Name });
            s.Send(ClientMethod.ShowDimensionList, dld);
        }

        #endregion

        #region Entering a scene

        /// <summary>
        /// The owner always enters; others need the password of a Password scene, cannot enter a
        /// locked or full one, and must meet its level, VIP and friend rules. The reply sends the
        /// client to the scene service with a token.
        /// </summary>
        void TryEnterScene(Session s, Scene sc, string password, ActionStatusData status)
        {
            var p = s.Player;
            var st = sc == null ? null : sc.Setting;
            bool guest = sc != null && sc.OwnerID != p.Data.Id;
            if (sc == null)
                Error(s, GameErrorCode.E_ID, "场景不存在");
            else if (guest && st.EnterRule == SceneEnterRule.Password && password != st.Password)
                Error(s, GameErrorCode.ScenePasswordError, "密码错误");
            else if (guest && st.EnterRule == SceneEnterRule.Lock)
                Error(s, GameErrorCode.InvalidAction, "房间已上锁");
            else if (guest && st.MaxPlayer > 0 && sc.Players.Count >= st.MaxPlayer)
                Error(s, GameErrorCode.InvalidAction, "房间人数已满");
            else if (guest && (p.Data.Lv < st.MinLv || st.MaxLv > 0 && p.Data.Lv > st.MaxLv || p.Data.VipLv < st.MinVIP || st.MaxVIP > 0 && p.Data.VipLv > st.MaxVIP))
                Error(s, GameErrorCode.InvalidAction, "等级或VIP不符合房间要求");
            else if (guest && st.RelationGroup == RelationGroup.Friend && (Follows(sc.OwnerID, p.Data.Id) == null || Follows(p.Data.Id, sc.OwnerID) == null))
                Error(s, GameErrorCode.InvalidAction, "只有好友可以进入");
            else
            {
                p.Redirect = new SceneRedirectData
                {
                    SceneID = sc.Id, SceneServiceID = SceneServiceID, Ip = "127.0.0.1", Port = server.ScenePort, CharacterID = p.Data.Id,
                    Token = Guid.NewGuid().ToString("N"), Time = DateTimeOffset.Now.ToUnixTimeSeconds(), DataServiceID = DataServiceID
                };
                if (status != null)
                    p.Redirect.EnterStatusData = status;
                s.Send(ClientMethod.RedirectScene, p.Redirect);
            }
        }

        void VisitCharacter(Session s, VisitCharacterRequest r)
        {
            Player target;
            if (!players.TryGetValue(r.Id, out target))
            {
                Error(s, GameErrorCode.ActorNotExist, "角色不存在");
                return;
            }
            var sc = Find(target.DefaultScene) ?? scenes.Values.FirstOrDefault(x => x.OwnerID == target.Data.Id);
            if (sc == null)
                Error(s, GameErrorCode.E_ID, "对方还没有房间");
            else
                TryEnterScene(s, sc, null, null);
        }

        void SceneLogin(Session s, SSAccountData a)
        {
            Player p;
            if (!players.TryGetValue(a.CharacterID, out p) || p.Redirect == null || p.Redirect.Token != a.Token)
            {
                Error(s, GameErrorCode.LoginFailed, "场景服务器验证失败");
                return;
            }
            if (p.SceneSession != null && p.SceneSession != s)
            {
                LeaveScene(p);
                p.SceneSession.Player = null;
                p.SceneSession.Close();
            }
            s.Player = p;
            s.Account = p.Account;
            p.SceneSession = s;
            s.Send(ClientMethod.LoginSceneServiceSuccess, null);
        }

        void SceneEnter(Session s, EnterSceneRequestData r)
        {
            var p = s.Player;
            var sc = Find(r.Id);
            if (sc == null || p.Redirect == null || p.Redirect.SceneID != r.Id)
            {
                Error(s, GameErrorCode.E_ID, "没有进入该场景的许可");
                return;
            }
            LeaveScene(p);
            if (sc.Players.Count == 0)
                foreach (var m in sc.Monsters.Values)
                    m.HP = m.MaxHP;
            p.Scene = sc;
            p.Actor = Actor(p, sc);
            if (r.EnterStatusData != null)
                p.Actor.ActionStatusData = r.EnterStatusData;
            sc.Players.Add(p);
            p.Recent.Remove(sc.Id);
            p.Recent.Insert(0, sc.Id);
            s.Send(ClientMethod.EnterScene, new EnterSceneData { SceneData = SceneData(sc) });
            sc.Broadcast(ClientMethod.ActorEnterScene, p.Actor, p);
            Progress(p, sc.Type.Location == SceneLocation.Fight ? UserActionType.进入次元 : UserActionType.进入场景, sc.Type.Id, 1);
        }

        void LeaveScene(Player p)
        {
            var sc = p.Scene;
            if (sc == null)
                return;
            sc.Players.Remove(p);
            p.Scene = null;
            sc.Broadcast(ClientMethod.ActorLeaveScene, new IDMessage { Id = p.Data.Id });
        }

        /// <summary>
        /// The player's actor: the combat role on the field, or the character's own role.
        /// </summary>
        SceneActorData Actor(Player p, Scene sc)
        {
            var role = p.Roles.Values.FirstOrDefault(x => x.Position == 1);
            var rt = types.Role(role != null ? role.Type : p.BaseRole);
            var a = new SceneActorData
            {
                Id = p.Data.Id, Name = p.Data.Name, OwnerID = p.Data.Id, RoleType = rt.Id, Lv = p.Data.Lv, Sign = p.Sign,
                AvatarData = role != null ? new AvatarData { Type = p.Data.Gender == (int)Gender.女 ? rt.FemaleAvatar : rt.MaleAvatar } : p.Avatar,
                HP = role != null ? role.HP : (int)rt.BaseHP, MaxHP = role != null ? role.MaxHP : (int)rt.BaseHP,
                Transform = Transform(EntrancePosition(sc, 0)),
                ActionStatusData = new ActionStatusData { Status = ActionStatus.Move },
                MoveStatusData = new MoveStatusData { Status = MoveStatus.Idle }
            };
            if (p.InteractionAvatar != null)
                a.InteractionAvatarData = p.InteractionAvatar;
            return a;
        }

        static Vector3Data EntrancePosition(Scene sc, int offset)
        {
            if (sc.Type.EntranceTransformData != null && sc.Type.EntranceTransformData.Position != null)
            {
                var v = sc.Type.EntranceTransformData.Position;
                return new Vector3Data { X = v.X + offset, Y = v.Y, Z = v.Z };
            }
            // A home's entrance is a cell of its ground grid, which is centred on the scene.
            var e = sc.Entrance != null && sc.Entrance.Position != null ? sc.Entrance.Position : new IntVector3Data { X = 0, Y = 0, Z = 0 };
            const float size = GameModel.Control.SceneBase.cellSize;
            return new Vector3Data { X = (e.X + 0.5f - sc.Type.Length / 2f) * size + offset, Y = e.Y * size, Z = (e.Z + 0.5f - sc.Type.Width / 2f) * size };
        }

        static TransformData Transform(Vector3Data position)
        {
            return new TransformData
            {
                Position = position, Rotation = new QuaternionData { X = 0, Y = 0, Z = 0, W = 1 }, Scale = new Vector3Data { X = 1, Y = 1, Z = 1 }
            };
        }

        SceneData SceneData(Scene sc)
        {
            var sd = new SceneData
            {
                Id = sc.Id, Type = sc.Type.Id, OwnerID = sc.OwnerID, Name = sc.Name, OwnerName = sc.OwnerName, DataServiceID = DataServiceID,
                AvailableBlockCount = sc.AvailableBlockCount, Favorite = sc.Favorite, PublicRule = sc.Rule
            };
            if (sc.Entrance != null)
                sd.EntranceSettings = sc.Entrance;
            sd.Blocks.AddRange(sc.Blocks);
            sd.Components.AddRange(sc.Components);
            sd.Objects.AddRange(sc.Objects.Values);
            sd.Players.AddRange(sc.Players.Select(x => x.Actor));
            sd.Monsters.AddRange(sc.Monsters.Values);
            return sd;
        }

        #endregion

        #region Homes and their settings

        /// <summary>
        /// A new home gets the requested layout; new components get ids. The first home becomes
        /// the default scene, and the player is sent into it.
        /// </summary>
        void CreateScene(Session s, CreateSceneRequest r)
        {
            var p = s.Player;
            var st = types.Scene(r.Type);
            if (st == null)
            {
                Error(s, GameErrorCode.E_Type, "场景类型不存在");
                return;
            }
            var sc = new Scene { Type = st, Id = NextId(), OwnerID = p.Data.Id, OwnerName = p.Data.Name, Name = string.IsNullOrEmpty(r.Name) ? p.Data.Name + "的房间" : r.Name };
            sc.Entrance = r.EntranceSettings ?? st.EntranceSettings;
            sc.Blocks.AddRange(r.Blocks);
            sc.AvailableBlockCount = Math.Max(0, types.Group.GameConfig.CreateSceneBlockCount - r.Blocks.Count);
            foreach (var c in r.Components)
                SetComponent(sc, c);
            scenes.Add(sc.Id, sc);
            if (p.DefaultScene == 0)
            {
                p.DefaultScene = sc.Id;
                s.Send(ClientMethod.SetDefaultScene, new IDMessage { Id = sc.Id });
            }
            TryEnterScene(s, sc, null, null);
        }

        Scene OwnScene(Session s, long id)
        {
            var sc = Find(id);
            if (sc == null || sc.OwnerID != s.Player.Data.Id)
            {
                Error(s, GameErrorCode.InvalidAction, "只有房主可以修改房间");
                return null;
            }
            return sc;
        }

        /// <summary>
        /// A component replaces the one at the same place (its type's PlaceTarget) and Index; Index
        /// -1 covers every wall or floor, so it replaces all of that place.
        /// </summary>
        void SetComponent(Scene sc, SceneComponentData c)
        {
            var ct = types.Group.SceneComponentTypes.FirstOrDefault(x => x.Id == c.Type);
            var target = ct != null ? ct.PlaceTarget : PlaceTarget.Ground;
            sc.Components.RemoveAll(x =>
            {
                var xt = types.Group.SceneComponentTypes.FirstOrDefault(t => t.Id == x.Type);
                return (xt != null ? xt.PlaceTarget : PlaceTarget.Ground) == target && (c.Index == -1 || x.Index == c.Index);
            });
            if (c.Id <= 0)
                c.Id = NextId();
            sc.Components.Add(c);
        }

        /// <summary>
        /// Blocks in the request are new floor blocks, each taking one from AvailableBlockCount; an
        /// entrance replaces the old one; components are applied as in ChangeSceneComponent.
        /// </summary>
        void EditorSceneStructure(Session s, EditorSceneStructureRequest r)
        {
            var sc = OwnScene(s, r.Id);
            if (sc == null)
                return;
            var added = r.Blocks.Where(b => !sc.Blocks.Any(x => x.X == b.X && x.Z == b.Z)).ToList();
            if (added.Count > sc.AvailableBlockCount)
            {
                Error(s, GameErrorCode.LackResource, "可点亮的地块不足");
                return;
            }
            sc.Blocks.AddRange(added);
            sc.AvailableBlockCount -= added.Count;
            if (r.EntranceSettings != null)
                sc.Entrance = r.EntranceSettings;
            foreach (var c in r.Components)
                SetComponent(sc, c);
            var ssd = new SceneStructureData { Id = sc.Id, AvailableBlockCount = sc.AvailableBlockCount };
            ssd.Blocks.AddRange(sc.Blocks);
            if (sc.Entrance != null)
                ssd.EntranceSettings = sc.Entrance;
            s.Send(ClientMethod.EditorSceneStructureSuccess, ssd);
            sc.Broadcast(ClientMethod.EditorSceneStructureSuccess, ssd, s.Player);
        }

        void ChangeSceneComponent(Session s, ChangeSceneComponentRequest r)
        {
            var sc = s.Player.Scene == null ? null : OwnScene(s, s.Player.Scene.Id);
            if (sc == null)
                return;
            var c = new SceneComponentData { Id = 0, Type = r.Type, Index = r.Index };
            SetComponent(sc, c);
            sc.Broadcast(ClientMethod.ChangeSceneComponent, c);
        }

        void GetSceneSettingData(Session s, IDMessage m)
        {
            var sc = OwnScene(s, m.Id);
            if (sc == null)
                return;
            sc.Setting.Name = sc.Name;
            sc.Setting.CanShowSign = sc.Rule.CanShowSign;
            sc.Setting.CanFly = sc.Rule.CanFly;
            s.Send(ClientMethod.ShowSceneSettingData, sc.Setting);
        }

        void EditorSceneSetting(Session s, EditorSceneSettingRequest r)
        {
            var sc = OwnScene(s, r.Id);
            if (sc == null)
                return;
            if (r.EnterRule == SceneEnterRule.Password && string.IsNullOrEmpty(r.Password))
            {
                Error(s, GameErrorCode.InvalidParam, "请设置房间密码");
                return;
            }
            if (!string.IsNullOrEmpty(r.Name))
                sc.Name = r.Name;
            sc.Setting = new SceneSettingData
            {
                Name = sc.Name, EnterRule = r.EnterRule, Password = r.Password ?? "", MinLv = r.MinLv, MaxLv = r.MaxLv, MinVIP = r.MinVIP, MaxVIP = r.MaxVIP,
                RelationGroup = r.RelationGroup, MaxPlayer = r.MaxPlayer, CanShowSign = r.CanShowSign, CanFly = r.CanFly
            };
            sc.Rule.CanShowSign = r.CanShowSign;
            sc.Rule.CanFly = r.CanFly;
            sc.Broadcast(ClientMethod.EditorSceneSettingSuccess, sc.Setting);
            sc.Broadcast(ClientMethod.ChangeScenePublicData, new ScenePublicData { Name = sc.Name, PublicRule = sc.Rule });
        }

        void SetSceneSpeakable(Session s, IDBoolMessage m)
        {
            var sc = OwnScene(s, m.Id);
            if (sc == null)
                return;
            sc.Rule.CanSpeak = m.Value;
            sc.Broadcast(ClientMethod.SetSceneSpeakable, new IDBoolMessage { Id = sc.Id, Value = m.Value });
        }

        void SetDefaultScene(Session s, IDMessage m)
        {
            var sc = OwnScene(s, m.Id);
            if (sc == null)
                return;
            s.Player.DefaultScene = sc.Id;
            s.Send(ClientMethod.SetDefaultScene, new IDMessage { Id = sc.Id });
        }

        void AddFavoriteScene(Session s, IDMessage m)
        {
            var sc = Find(m.Id);
            if (sc == null)
                Error(s, GameErrorCode.E_ID, "场景不存在");
            else if (s.Player.Favorites.Contains(sc.Id))
                Error(s, GameErrorCode.InvalidAction, "已经收藏过了");
            else
            {
                s.Player.Favorites.Add(sc.Id);
                sc.Favorite++;
                s.Send(ClientMethod.AddFavoriteScene, new IDMessage { Id = sc.Id });
                Progress(s.Player, UserActionType.收藏场景, 0, 1);
            }
        }

        #endregion

        #region In the scene

        /// <summary>
        /// Sends to the other players in the sender's scene.
        /// </summary>
        static void Relay(Player p, ClientMethod op, ProtoObject po)
        {
            if (p.Scene != null)
                p.Scene.Broadcast(op, po, p);
        }

        void MoveTo(Session s, MoveToData m)
        {
            var p = s.Player;
            if (p.Actor == null)
                return;
            m.Id = p.Data.Id;
            p.Actor.Transform.Position = m.Vector3;
            Relay(p, ClientMethod.MoveTo, m);
        }

        /// <summary>
        /// The client sends either a quaternion or, after turning to a tapped point, Euler angles in
        /// degrees (an IDVector3Data, which has no W); the latter is turned into a quaternion the way
        /// Unity's Quaternion.Euler does (Z, then X, then Y).
        /// </summary>
        void RotateTo(Session s, IDQuaternionData m)
        {
            var p = s.Player;
            if (p.Actor == null || m.Quaternion == null)
                return;
            var q = m.Quaternion;
            if (!q.MemberSets.ContainsKey(4))
            {
                double x = q.X * Math.PI / 360, y = q.Y * Math.PI / 360, z = q.Z * Math.PI / 360;
                double cx = Math.Cos(x), sx = Math.Sin(x), cy = Math.Cos(y), sy = Math.Sin(y), cz = Math.Cos(z), sz = Math.Sin(z);
                q = new QuaternionData
                {
                    X = (float)(cy * sx * cz + sy * cx * sz), Y = (float)(sy * cx * cz - cy * sx * sz),
                    Z = (float)(cy * cx * sz - sy * sx * cz), W = (float)(cy * cx * cz + sy * sx * sz)
                };
            }
            p.Actor.Transform.Rotation = q;
            Relay(p, ClientMethod.RotateTo, new IDQuaternionData { Id = p.Data.Id, Quaternion = q });
        }

        CharacterSpecData CharacterSpec(Player p)
        {
            return new CharacterSpecData
            {
                Id = p.Data.Id, Name = p.Data.Name, Gender = (Gender)p.Data.Gender, Constellation = p.Data.Constellation, Lv = p.Data.Lv,
                VIPLv = p.Data.VipLv, IsOnline = p.Online, LastLogoutTime = 0
            };
        }

        void Speak(Session s, SpeakRequest r)
        {
            var p = s.Player;
            if (p.Scene == null)
                return;
            if (!p.Scene.Rule.CanSpeak && p.Scene.OwnerID != p.Data.Id)
            {
                Error(s, GameErrorCode.InvalidAction, "该场景禁止发言");
                return;
            }
            p.Scene.Broadcast(ClientMethod.Speak, new SpeakData { Character = CharacterSpec(p), Type = r.Type, Message = r.Message });
        }

        void WorldSpeak(Session s, SpeakRequest r)
        {
            var sd = new SpeakData { Character = CharacterSpec(s.Player), Type = r.Type, Message = r.Message };
            foreach (var p in players.Values)
                Send(p, ClientMethod.WorldSpeak, sd);
        }

        void ChangeSign(Session s, StringMessage m)
        {
            var p = s.Player;
            if (p.Scene != null && !p.Scene.Rule.CanShowSign)
            {
                Error(s, GameErrorCode.InvalidAction, "该场景不能显示签名");
                return;
            }
            p.Sign = m.Msg ?? "";
            if (p.Actor != null)
                p.Actor.Sign = p.Sign;
            var msg = new IDStringMessage { Id = p.Data.Id, Value = p.Sign };
            if (p.Scene != null)
                p.Scene.Broadcast(ClientMethod.ChangeSign, msg);
        }

        #endregion
    }
}
