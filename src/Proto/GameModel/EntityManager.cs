using System;
using Proto.GameModel;
using GameModel.Data;

namespace Proto.GameModel
{
    /// <summary>
    /// 数据库表名
    /// </summary>
    public enum EntityName
    {
        Role = 1,
        Item,
        Equip,
        SceneObject,
    }
    /// <summary>
    /// Negative values are protocol or session errors. Positive values are game logic errors, and
    /// the E_ codes count up from 1 to 10.
    /// </summary>
    public enum GameErrorCode
    {
        InvalidProtocol = -1,
        LoginFailed = -2,
        AnotherUserLogin = -3,
        ActorNotExist = -4,
        LogicError = -5,
        InvalidParam = -6,
        ServerBusy = -7,

        ForbidLogin = -10,

        E_ID = 1,
        E_Type,
        E_CE,
        E_NE,
        E_SF,
        E_LD,
        E_CNC,
        E_AN,
        E_P,
        E_Un,

        /// <summary>
        /// Numbering starts again at 11 right after E_Un (10), so the values do not overlap.
        /// </summary>
        InvalidAction = 11,
        LackResource,
        ScenePasswordError = 20,
    }

    /// <summary>
    /// 操作状态
    /// </summary>
    public enum ActionStatus
    {
        /// <summary>
        /// 移动
        /// </summary>
        Move = 1,
        /// <summary>
        /// 飞行
        /// </summary>
        Fly,
        /// <summary>
        /// 坐骑
        /// </summary>
        DoMotion = 5,
        /// <summary>
        /// 攻击
        /// </summary>
        Attack = 11,
    }

    /// <summary>
    /// 目标类型
    /// </summary>
    public enum ActionTargetCategory
    {
        None = 0,
        Object = 1,
        Player = 2,
    }

    /// <summary>
    /// 运行状态
    /// </summary>
    public enum EffectStatus
    {
        /// <summary>
        /// 加速
        /// </summary>
        Sprint = 1,
        /// <summary>
        /// 无视障碍物
        /// </summary>
        IgnoreObstacle = 2,
        /// <summary>
        /// 失控
        /// </summary>
        LostControl = 3,
        /// <summary>
        /// 阻挡视线
        /// </summary>
        SightBlock = 4,
        /// <summary>
        /// 击晕
        /// </summary>
        Shock = 5,
    }
}
