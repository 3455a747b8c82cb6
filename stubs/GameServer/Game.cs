// Stand-in for the game's server: state kept in memory, request dispatch, log-in and characters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Proto.GameModel;

namespace GameServer
{
    public class Account
    {
        public string Name, Password;
        public long CharacterID;
    }

    /// <summary>
    /// A character with everything it owns. Its actor in a scene has the character's id.
    /// </summary>
    public class Player
    {
        public Account Account;
        public CharacterData Data;
        public long BaseRole;
        public AvatarData Avatar = new AvatarData();
        public AvatarData InteractionAvatar;
        public string Sign = "";
        public long DefaultScene;
        public Dictionary<long, ItemData> Items = new Dictionary<long, ItemData>();
        public Dictionary<long, EquipData> Equips = new Dictionary<long, EquipData>();
        public Dictionary<long, SceneObjectData> SceneObjects = new Dictionary<long, SceneObjectData>();
        public Dictionary<long, RoleData> Roles = new Dictionary<long, RoleData>();
        public Dictionary<long, MailData> Mails = new Dictionary<long, MailData>();
        public Dictionary<long, MissionData> Missions = new Dictionary<long, MissionData>();
        public List<LotteryRecordData> Lottery = new List<LotteryRecordData>();
        public List<long> Favorites = new List<long>(), Recent = new List<long>();
        public Session Main, SceneSession;
        public Scene Scene;
        public SceneRedirectData Redirect;
        public SceneActorData Actor;
        public int[] Keys = new int[4];
        public DateTime[] KeyFreeTime = new DateTime[4];
        public int Energy, GameTimes;
        public DateTime GameTimeAt;
        public bool Online { get { return Main != null; } }
    }

    public partial class Game
    {
        const string ServerSignKey = "YOUR_SERVER_SIGN_KEY";
        const int StartCoin = 1000, StartDollar = 100;

        readonly Server server;
        readonly TypeData types;
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<long, Player> players = new Dictionary<long, Player>();
        readonly Dictionary<int, Action<Session, byte[]>> main = new Dictionary<int, Action<Session, byte[]>>();
        readonly Dictionary<int, Action<Session, byte[]>> scene = new Dictionary<int, Action<Session, byte[]>>();
        readonly Random random = new Random();
        long lastId = 100000;

        public Game(Server server, TypeData types)
        {
            this.server = server;
            this.types = types;
            On<AccountData>(ServiceMethod.Login, Login);
            On<CreateCharacter>(ServiceMethod.CreateCharacter, CreateCharacter);
            On<IDMessage>(ServiceMethod.SelectCharacter, SelectCharacter);
            InitializeScenes();
            InitializePanels();
        }

        /// <summary>Every character, for a look at the state from outside.</summary>
        public IEnumerable<Player> Players { get { return players.Values; } }

        long NextId()
        {
            return ++lastId;
        }

        #region Dispatch

        void On<T>(ServiceMethod op, Action<Session, T> handler) where T : ProtoObject, new()
        {
            main[(int)op] = (s, body) => handler(s, Read<T>(s, op.ToString(), body));
        }

        void On(ServiceMethod op, Action<Session> handler)
        {
            main[(int)op] = (s, body) => { Log(s, op.ToString(), ""); handler(s); };
        }

        void OnScene<T>(SceneServiceMethod op, Action<Session, T> handler) where T : ProtoObject, new()
        {
            scene[(int)op] = (s, body) => handler(s, Read<T>(s, op.ToString(), body));
        }

        T Read<T>(Session s, string op, byte[] body) where T : ProtoObject, new()
        {
            var m = new T();
            m.ReadFrom(body, 0, body.Length);
            Log(s, op, m.ToString());
            return m;
        }

        static void Log(Session s, string op, string message)
        {
            if (message.Length > 160)
                message = message.Substring(0, 160) + "...";
            Server.Log((s.IsScene ? "scene " : "main ") + (s.Player != null ? s.Player.Data.Name : "-") + " <- " + op + " " + message);
        }

        /// <summary>
        /// Opcode 0 is a GM text line; any other request needs a character, except Login, the scene
        /// Login, and CreateCharacter and SelectCharacter after Login.
        /// </summary>
        public void Handle(Session s, short op, byte[] body)
        {
            if (op == 0)
            {
                string line = Encoding.UTF8.GetString(body);
                Log(s, "GM", line);
                if (s.Player != null)
                    Command(s.Player, line);
                return;
            }
            var table = s.IsScene ? scene : main;
            string name = s.IsScene ? ((SceneServiceMethod)op).ToString() : ((ServiceMethod)op).ToString();
            bool open = s.IsScene ? op == (short)SceneServiceMethod.Login : op == (short)ServiceMethod.Login
                || (s.Account != null && (op == (short)ServiceMethod.CreateCharacter || op == (short)ServiceMethod.SelectCharacter));
            if (!table.ContainsKey(op))
                Log(s, name, "(no handler, ignored)");
            else if (s.Player == null && !open)
                Log(s, name, "(not logged in, ignored)");
            else
                table[op](s, body);
        }

        public void Disconnected(Session s)
        {
            var p = s.Player;
            if (p == null)
                return;
            if (s.IsScene && p.SceneSession == s)
            {
                LeaveScene(p);
                p.SceneSession = null;
            }
            else if (!s.IsScene && p.Main == s)
            {
                LeaveScene(p);
                p.Main = null;
                if (p.SceneSession != null)
                    p.SceneSession.Close();
            }
            Server.Log((s.IsScene ? "scene " : "main ") + p.Data.Name + " disconnected");
        }

        static void Error(Session s, GameErrorCode code, string msg)
        {
            Server.Log("  error to " + (s.Player != null ? s.Player.Data.Name : "-") + ": " + msg);
            s.Send(ClientMethod.GameError, new GameErrorData { ErrorCode = code, Msg = msg });
        }

        static void Send(Player p, ClientMethod op, ProtoObject po)
        {
            if (p.Main != null)
                p.Main.Send(op, po);
        }

        #endregion

        #region Log in and characters

        /// <summary>
        /// An unknown account is created on its first log-in with the password given. A platform
        /// log-in (LoginType 1) carries MD5(account + timestamp + server sign key) as its password.
        /// </summary>
        void Login(Session s, AccountData a)
        {
            if (string.IsNullOrEmpty(a.Name))
            {
                Error(s, GameErrorCode.LoginFailed, "账号不能为空");
                return;
            }
            if (a.LoginType == 1 && !string.Equals(a.Password, MD5(a.Name + a.Timestamp + ServerSignKey), StringComparison.OrdinalIgnoreCase))
            {
                Error(s, GameErrorCode.LoginFailed, "平台验证失败");
                return;
            }
            Account acc;
            if (!accounts.TryGetValue(a.Name, out acc))
            {
                acc = new Account { Name = a.Name, Password = a.Password };
                accounts.Add(a.Name, acc);
            }
            else if (a.LoginType != 1 && acc.Password != a.Password)
            {
                Error(s, GameErrorCode.LoginFailed, "密码错误");
                return;
            }
            Player old;
            if (players.TryGetValue(acc.CharacterID, out old) && old.Main != null && old.Main != s)
            {
                var kicked = old.Main;
                kicked.Send(ClientMethod.ShowDisconnect, new StringMessage { Msg = "账号在别处登录" });
                Disconnected(kicked);
                kicked.Player = null;
                kicked.Close();
            }
            s.Account = acc;
            // The tables go out unless the client's cached copy is of this version.
            if (a.TypeVersion != types.Version)
                s.Send(ClientMethod.TypeDatas, types.Group);
            s.Send(ClientMethod.Login, new LoginData { CharacterID = acc.CharacterID });
        }

        void CreateCharacter(Session s, CreateCharacter c)
        {
            var role = types.Role(c.Type);
            if (s.Account.CharacterID != 0)
                Error(s, GameErrorCode.InvalidAction, "已经有角色了");
            else if (string.IsNullOrEmpty(c.NickName))
                Error(s, GameErrorCode.InvalidParam, "请输入昵称");
            else if (players.Values.Any(x => x.Data.Name == c.NickName))
                Error(s, GameErrorCode.InvalidParam, "昵称已被使用");
            else if (role == null)
                Error(s, GameErrorCode.E_Type, "角色类型不存在");
            else
            {
                var p = new Player { Account = s.Account };
                p.Data = new CharacterData
                {
                    Id = NextId(), Name = c.NickName, Gender = (int)c.Gender, Constellation = c.Constellation,
                    // The stand-in's characters may use the GM console (TestPanel needs AdminType 5).
                    AdminType = 5, VipLv = 0, Lv = 1, Exp = 0, MaxExp = 100,
                    Coin = StartCoin, Dollar = StartDollar, Diamond = 0, Crystal = 0, Ep = 100, MaxEp = 100
                };
                p.Avatar.Type = c.Gender == Gender.女 ? role.FemaleAvatar : role.MaleAvatar;
                p.Avatar.SkinColor = c.SkinColor;
                p.Avatar.TempEquips.AddRange(c.TempEquips);
                p.BaseRole = role.Id;
                foreach (var mt in types.Group.MissionTypes)
                    if (mt.Trigger == MissionTrigger.自动)
                        AddMission(p, mt);
                for (int i = 0; i < p.Keys.Length; i++)
                    p.KeyFreeTime[i] = DateTime.Now;
                p.GameTimes = MaxGameTimes;
                // One lottery card whose free draw is ready now.
                p.Lottery.Add(new LotteryRecordData { Id = NextId(), NextFreeTime = DateTimeOffset.Now.ToUnixTimeSeconds() });
                s.Account.CharacterID = p.Data.Id;
                players.Add(p.Data.Id, p);
                s.Send(ClientMethod.CreateCharacterOK, new CreateCharacterOK());
                EnterGame(s, p);
            }
        }

        RoleData NewRole(RoleTypeData rt)
        {
            int hp = (int)rt.BaseHP;
            return new RoleData
            {
                Id = NextId(), Type = rt.Id, Name = rt.Name, Lv = 1, Exp = 0, MaxExp = 100, Count = 1,
                MaxHP = hp, HP = hp, Attack = (int)rt.BaseAttack, Defense = (int)rt.BaseDefense, Position = 0
            };
        }

        void SelectCharacter(Session s, IDMessage m)
        {
            Player p;
            if (m.Id != s.Account.CharacterID || !players.TryGetValue(m.Id, out p))
                Error(s, GameErrorCode.E_ID, "角色不存在");
            else
                EnterGame(s, p);
        }

        void EnterGame(Session s, Player p)
        {
            s.Player = p;
            p.Main = s;
            var eg = new EnterGameData { Character = p.Data, DefaultScene = p.DefaultScene };
            eg.Roles.AddRange(p.Roles.Values);
            eg.Mails.AddRange(p.Mails.Values);
            eg.Items.AddRange(p.Items.Values);
            eg.Equips.AddRange(p.Equips.Values);
            eg.Missions.AddRange(p.Missions.Values);
            eg.SceneObjects.AddRange(p.SceneObjects.Values);
            eg.LotteryRecords.AddRange(p.Lottery);
            eg.FavoriteSceneIDList.AddRange(p.Favorites);
            s.Send(ClientMethod.EnterGame, eg);
        }

        static string MD5(string s)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
        }

        #endregion
    }
}
