namespace Proto.GameModel
{
    /// <summary>
    /// Backed by short, so new codes must stay at or below 32767.
    /// </summary>
    public enum ServiceMethod : short
    {
        // 数据刷新
        Flush = 10,
        OpenPanel = 20,
        ClosePanel = 21,

        // 登录
        Login = 100,

        // 创建角色
        CreateCharacter = 101,

        // 选角色
        SelectCharacter = 102,

        // 提交任务
        SubmitMission = 150,

        // 使用礼盒
        UseLottery = 160,

        // 召奖励
        GetAwardsKeys = 161,

        UseItemFunction = 170,

        // 进入场景
        TryEnterScene = 200,

        // 踢出场景
        KickFromScene = 201,

        // 取场景列表
        GetSceneList = 202,

        // 取我的场景
        GetMySceneList = 203,

        // 搜索场景
        SearchScene = 204,

        // 改场景组件开关
        ChangeSceneComponent = 205,

        // 获取场景收藏列表
        GetFavoriteSceneList = 206,

        // 最近进入的场景
        GetRecentSceneList = 207,

        // 场景加为收藏
        AddFavoriteScene = 210,

        // 删除收藏场景
        DeleteFavoriteScene = 211,

        // 放置物件
        PlaceSceneObject = 250,

        // 收起物件
        PickUpSceneObject = 251,

        // 删除物件
        DeleteObject = 252,

        // 旋转物件
        RotateSceneObject = 253,

        // 移动物件
        MoveSceneObject = 254,

        // 创建房间
        CreateRoom = 310,

        // 加入房间
        JoinRoom = 311,

        // 取房间列表
        GetRooms = 312,

        // 开始
        StartRoom = 313,

        // 离开房间
        LeaveRoom = 314,

        // 加入或创建房间
        JoinOrCreateRoom = 315,

        // 创建场景
        CreateScene = 316,

        // 设为默认场景
        SetDefaultScene = 317,

        /// <summary>
        /// Codes are not in order everywhere; Decompose is 521 although it sits after Synthetic at
        /// 530.
        /// </summary>
        DeleteScene = 318,

        // 编辑场景数据
        GetSceneSettingData = 320,

        // 保存场景结构
        EditorSceneStructure = 321,

        // 保存场景设置
        EditorSceneSetting = 322,
        // 设置场景是否可说话
        SetSceneSpeakable =323,

        // 换角色
        ChangeRole = 401,

        // 换形体
        ChangeAvatar = 402,

        // 换形象
        ChangeInteractionRole = 403,

        // 换签名
        ChangeSign = 405,

        // 换染料
        ChangeEquipColor = 410,

        // 买道具
        BuyProp = 500,

        // 买多个道具
        BuyProps = 501,

        // 世界喊话
        WorldSpeak = 520,

        // 定向合成
        Synthetic = 530,

        // 分解
        Decompose = 521,

        // 取得合成游戏数据
        GetSyntheticGameData = 535,

        // 开始合成游戏
        StartSyntheticGame = 536,

        // 召合成游戏奖励
        GetSyntheticGameAwards = 537,

        // 发邮件
        SendMail = 610,

        // 删除邮件
        DeleteMail = 611,

        // 取邮件奖励
        GetMailAward = 612,

        // 读邮件
        ReadMail = 613,

        // 一键提取邮件附件
        GetAllMailAward = 614,

        // 一键删除邮件
        DeleteAllMail = 615,

        // 取关系玩家列表
        GetRelationDatas = 620,

        // 取关注 / 有关注玩家列表
        GetFollowerDatas = 621,

        // 刷新推荐角色
        ResetRecommendCharacter = 622,

        // 关注角色
        AttentionCharacter = 625,

        // 按角色删除关系
        DeleteRelation = 626,

        // 更换关系分组
        ChangeRelation = 627,

        // 删除关注者
        DeleteFollower = 628,
        // 搜索角色
        SearchCharacter = 650,

        // 拜访角色
        VisitCharacter = 651,

        // 次元列表
        GetDimensionList = 700,

        // 进入次元
        EnterDimension = 701,

        // 取次元地图
        GetDimensionMap = 702,

        // 取活动分组
        GetActivityGroup = 800,

        // 碰撞
        Collision = 1321,

        // 通知角色改变动作状态
        ChangeActionStatus = 1322,

        // 通知角色动作方向
        ChangeMoveStatus = 1323,

        // 通知角色移动速度
        ChangeMoveSpeed = 1324,

        // 使用物件功能
        UseSceneObjectFunction = 1325,

        // 改变游戏物件状态
        ChangeSceneObjectStatus = 1326,

        // 开始一个表现效果
        BeginEffect = 1331,

        // 结束一个表现效果
        EndEffect = 1332,
        
        /// <summary>
        /// 1340 and 1500 follow the 13xx scene action block.
        /// </summary>
        ReachEnd = 1340,

        BuyRevive = 1500,

        // 发放系统邮件
        SendSystemMail = 2000,
        
        // 全服滚动广播
        SendRollMessage = 2001,
        
    }
}
