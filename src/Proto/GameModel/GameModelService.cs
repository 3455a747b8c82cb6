namespace Proto.GameModel
{
    /// <summary>
    /// Codes the server sends to the client, stored as short values, so every code must fit in the
    /// 16-bit signed range. Gaps between groups are kept free so that new codes can be added to a
    /// group.
    /// </summary>
    public enum ClientMethod : short
    {
        /// <summary>
        /// 服务器系统时间
        /// </summary>
        SystemTime = 8,
        /// <summary>
        /// 请求客户端重新连接服务器
        /// </summary>
        Reconnect = 9,
        /// <summary>
        /// 命令执行结果
        /// </summary>
        CommandResult = 10,
        /// <summary>
        /// 刷新服务器
        /// 10101是客户端再次登陆
        /// </summary>
        Flush = 11,
        /// <summary>
        /// 用于报错
        /// </summary>
        GameError = 12,
        /// <summary>
        /// 断开连接
        /// </summary>
        ShowDisconnect = 13,
        /// <summary>
        /// 显示滚动消息
        /// </summary>
        ShowRollMessage = 14,
        /// <summary>
        /// 刷新时间Tick.cs
        /// </summary>
        Goday = 20,
        /// <summary>
        /// 显示消息-1飘字，0单弹窗，1多弹窗-message类型
        /// </summary>
        ShowMessage = 50,
        /// <summary>
        /// 修改引导位置-1刷新，
        /// </summary>
        SetGuideIndex = 51,
        /// <summary>
        /// 登录成功
        /// </summary>
        Login = 100,
        /// <summary>
        /// 登录场景服务器成功
        /// </summary>
        EnterGame = 101,
        /// <summary>
        /// 游戏数据原型
        /// </summary>
        TypeDatas = 102,
        /// <summary>
        /// 游戏数据原型的MD5
        /// </summary>
        TypeDatasMD5 = 103,
        /// <summary>
        /// 创建角色成功
        /// </summary>
        CreateCharacterOK = 110,
        /// <summary>
        /// 创建角色需要的数据
        /// </summary>
        UpdateCharacter = 120,
        /// <summary>
        /// 消费的钱
        /// </summary>
        UpdatePayData = 121,
        /// <summary>
        /// 物品改变的类型
        /// </summary>
        DeleteObject = 200,
        /// <summary>
        /// Belongs to the object-change group that starts at 200.
        /// </summary>
        SellObject = 201,
        /// <summary>
        /// 物品
        /// </summary>
        UseFunction = 202,
        /// <summary>
        /// Values 200 to 204 cover the lifecycle of owned objects; codes for single objects and for
        /// batches are kept next to each other.
        /// </summary>
        GetNewObject = 203,
        DeleteObjects = 204,
        /// <summary>
        /// Item codes start at 250; the plural forms at 252 and 253 are the batch versions of 250
        /// and 251.
        /// </summary>
        NewItem = 250,
        /// <summary>
        /// 道具改变
        /// </summary>
        UpdateItem = 251,
        NewItems = 252,
        UpdateItems = 253,
        /// <summary>
        /// Mission and mail-award codes share the 300 block.
        /// </summary>
        NewMission = 300,
        UpdateMission = 301,
        DeleteMission = 302,
        MissionSuccess = 303,
        GetMailAward = 304,
        GetAllMailAward = 305,
        /// <summary>
        /// 物品
        /// </summary>
        NewEquip = 350,
        /// <summary>
        /// 物品改变
        /// </summary>
        UpdateEquip = 351,
        /// <summary>
        /// 物品
        /// </summary>
        NewSceneObject = 400,
        /// <summary>
        /// In the 400 block, 402 and 403 are the batch versions of 400 and 401.
        /// </summary>
        UpdateSceneObject = 401,
        NewSceneObjects = 402,
        UpdateSceneObjects = 403,
        /// <summary>
        /// 物品
        /// </summary>
        NewRole = 450,
        /// <summary>
        /// Role codes are in the 450 block.
        /// </summary>
        UpdateRole = 451,
        /// <summary>
        /// Mail codes are 500 to 504; the delete-all code comes after the single-mail codes.
        /// </summary>
        NewMail = 500,
        DeleteMail = 501,
        ReadMail = 502,
        /// <summary>
        /// 道具改变
        /// </summary>
        UpdateMail = 503,
        DeleteAllMail = 504,
        /// <summary>
        /// Follower and relation codes are in the 600 block; 604 is not used.
        /// </summary>
        ShowFollowerDatas = 601,
        ShowRelationDatas = 602,
        UpdateRelationSummary = 603,
        NewRelation = 605,
        UpdateRelation = 606,
        DeleteRelation = 607,
        NewFollower = 608,
        DeleteFollower = 609,
        ShowCharacterSpecList = 620,
        /// <summary>
        /// Scene entry, scene listing, transform and actor presence codes are in the 700 block.
        /// </summary>
        EnterScene = 700,
        /// <summary>
        /// 转入其他服务器
        /// </summary>
        RedirectScene = 701,
        LoginSceneServiceSuccess = 702,
        ShowSceneList = 703,
        ChangeSceneComponent = 704,
        /// <summary>
        /// 设置默认场景ID
        /// </summary>
        SetDefaultScene = 705,
        /// <summary>
        /// 收藏场景
        /// </summary>
        AddFavoriteScene = 706,
        DeleteFavoriteScene = 707,
        KickFromScene = 708,
        /// <summary>
        /// Codes 709 to 711 are not assigned; transform updates start at 712.
        /// </summary>
        UpdatePosition = 712,
        UpdateRotation = 713,
        UpdateScale = 714,
        /// <summary>
        /// 设置角色的坐标
        /// </summary>
        UpdateCharacterTransform = 715,
        /// <summary>
        /// 移动到网格上
        /// </summary>
        MoveTo = 716,
        RotateTo = 717,
        ActorEnterScene = 718,
        ActorLeaveScene = 719,
        /// <summary>
        /// 移动到网格上
        /// </summary>
        MoveToGrid = 720,
        /// <summary>
        /// Placement edits for scene objects (730 to 735) match the SceneBase methods that place,
        /// remove, rotate and move objects.
        /// </summary>
        PlaceSceneObject = 730,
        RemoveSceneObject = 731,
        RotateSceneObject = 732,
        MoveSceneObject = 733,
        AddSceneObjects = 734,
        ResetSceneObjectFunction = 735,
        /// <summary>
        /// Room lifecycle codes are 750 to 759.
        /// </summary>
        GetRooms = 750,
        NewRoom = 751,
        DeleteRoom = 752,
        CloseRoom = 753,
        /// <summary>
        /// 请求加入房间
        /// </summary>
        JoinRoom = 754,
        StartRoom = 755,
        /// <summary>
        /// 请求离开房间
        /// </summary>
        LeaveRoom = 756,
        /// <summary>
        /// 进房
        /// </summary>
        EnterRoom = 757,
        RoomStartLeft = 758,
        RoomEndLeft = 759,
        /// <summary>
        /// Scene settings and editing codes are 770 to 774.
        /// </summary>
        ShowSceneSettingData = 770,
        EditorSceneStructureSuccess = 771,
        EditorSceneSettingSuccess = 772,
        /// <summary>
        /// 修改场景的偏移量和颜色--仅用于未入驻数据库的统计
        /// </summary>
        ChangeScenePublicData = 773,
        /// <summary>
        /// 设置场景是否可以说话
        /// </summary>
        SetSceneSpeakable = 774,
        /// <summary>
        /// Combat and shop codes start here and are spread out, leaving large gaps between them.
        /// </summary>
        AddBullet = 800,
        BuyProp = 1000,
        /// <summary>
        /// 合成结果
        /// </summary>
        SyntheticResult = 1010,
        /// <summary>
        /// 收到合成小游戏数据
        /// </summary>
        ShowSyntheticGameData = 1011,
        /// <summary>
        /// 开始合成小游戏
        /// </summary>
        StartSyntheticGame = 1015,
        /// <summary>
        /// 合成结果
        /// </summary>
        AddSyntheticGameEnergy = 1016,
        /// <summary>
        /// 合成小游戏结果
        /// </summary>
        SyntheticGameResult = 1017,
        /// <summary>
        /// 说话
        /// </summary>
        Speak = 1100,
        /// <summary>
        /// 说话
        /// </summary>
        WorldSpeak = 1101,
        /// <summary>
        /// Status-change codes; 1150 to 1152 are action states and 1202 and 1203 are speed changes.
        /// </summary>
        ChangeActionStatus = 1150,
        ChangeMoveStatus = 1151,
        ChangeSceneActorActionStatus = 1152,
        ChangeMoveSpeed = 1202,
        ChangeExtraSpeed = 1203,
        /// <summary>
        /// Scene object status changes and effect start/end use the 1205 to 1212 range.
        /// </summary>
        ChangeSceneObjectStatus = 1205,
        UseSceneObject = 1210,
        BeginEffect = 1211,
        EndEffect = 1212,
        /// <summary>
        /// 场景开始加载的时候，晕和锁定技能消失
        /// </summary>
        SceneBeginLoad = 1220,
        /// <summary>
        /// 场景加载进度，大于等于100的时候，不会再广播
        ///     进度如果是负数，场景服务器报错
        /// </summary>
        SceneLoadProgress = 1221,
        /// <summary>
        /// 游戏开始，0表示场景准备好
        /// </summary>
        GameStart = 1222,
        /// <summary>
        /// 游戏结束
        /// </summary>
        GameEnd = 1223,
        /// <summary>
        /// Avatar and appearance codes are in the 1300 block.
        /// </summary>
        ChangeRole = 1300,
        /// <summary>
        /// 换服装
        /// </summary>
        ChangeAvatar = 1302,
        /// <summary>
        /// 换眼睛等实时数据
        /// </summary>
        UpdateActorData = 1303,
        /// <summary>
        /// 交互时暂时显示某件套装
        /// </summary>
        ChangeInteractionAvatar = 1304,
        /// <summary>
        /// 交互时暂时显示某件套装
        /// </summary>
        ChangeSign = 1305,
        /// <summary>
        /// 去哪里
        /// </summary>
        ShowDimensionList = 1400,
        /// <summary>
        /// Dimension map codes follow ShowDimensionList in the 1400 block.
        /// </summary>
        ShowDimensionMap = 1401,
        UpdateDimensionMap = 1402,
        /// <summary>
        /// Award and activity codes run from 1500 to 2010.
        /// </summary>
        UpdateOnlineAward = 1500,
        AwardResult = 2000,
        ShowAwardsKeys = 2001,
        ShowActivityGroup = 2010,
        /// <summary>
        /// 开始使用技能
        /// </summary>
        SkillBegin = 2100,
        /// <summary>
        /// 使用技能的结果
        /// </summary>
        SkillResult = 2105,
        /// <summary>
        /// Combat codes are in the 2100 block, after SkillBegin and SkillResult.
        /// </summary>
        FireAttack = 2106,
        /// <summary>
        /// 公聊
        /// </summary>
        PublicChat = 3000,
        /// <summary>
        /// 公聊
        /// </summary>
        TestServiceFindWay = 3001,
        /// <summary>
        /// Test code at 5001, well above the range used by the game codes.
        /// </summary>
        Test = 5001,
    }
    /// <summary>
    /// Codes for requests to the data service. They use a separate numbering from ClientMethod, so
    /// equal numbers in the two enums mean different things.
    /// </summary>
    public enum DataServiceMethod : short
    {
        Login = 1000,
        GetSceneData = 1001,
        GetSceneServiceCharacterData = 1002,
        GetSceneActorDataByOwner = 1003,
    }
    /// <summary>
    /// The numbering has a gap between 1 and 11.
    /// </summary>
    public enum DimensionType
    {
        /// <summary>
        /// 登陆默认场景，新手村
        /// </summary>
        MainWorld = 0,
        /// <summary>
        /// 场景培养游戏中的物件
        /// </summary>
        StorySpace = 1,
        /// <summary>
        /// Dimension value 11 is not next to the earlier values.
        /// </summary>
        MonsterForest = 11,
    }
    /// <summary>
    /// 性别
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Zero stands for "not set", so a default-initialised field reads as none.
        /// </summary>
        无 = 0,
        男,
        女
    }
    /// <summary>
    /// Zero means not set; the signs count up from 1 in declaration order.
    /// </summary>
    public enum Constellation
    {
        无 = 0,
        魔羯座,
        水瓶座,
        双鱼座,
        牡羊座,
        金牛座,
        双子座,
        巨蟹座,
        狮子座,
        处女座,
        天秤座,
        天蝎座,
        射手座,
    }
    /// <summary>
    /// 货币类型
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// 等价于free
        /// </summary>
        None = 0,
        /// <summary>
        /// 金币
        /// </summary>
        Coin = 1,
        /// <summary>
        /// 游戏币
        /// </summary>
        Dollar = 2,
        /// <summary>
        /// 钻石
        /// </summary>
        Diamond = 3,
        /// <summary>
        /// 水晶
        /// </summary>
        Crystal = 4,
        /// <summary>
        /// 人民币
        /// </summary>
        Money = 10
    }
}
