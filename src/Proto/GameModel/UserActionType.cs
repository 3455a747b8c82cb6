/*
 * Codes for user actions that progress is counted against, grouped by tens: level and prestige,
 * gear and roles, payments, decoration, scenes, combat, follows, and crafting.
 */
namespace Proto.GameModel
{
    public enum UserActionType
    {
        白给 = 0,

        玩家等级 = 1,

        累计声望 = 5,

        获得装备 = 10,

        获得角色 = 11,

        累计充值 = 20,
        
        买体力 = 26,

        开宝箱 = 27, 

        布置 = 30, 

        换装 = 31, 

        换职业 = 35, 

        进入场景 = 40, 

        收藏场景 = 41, 

        进入次元 = 45,

        杀怪 = 46,

        关注 = 50,

        定向合成 = 60, 

        分组合成 = 61, 

        合成游戏 = 62, 

        分解 = 65, 
    }
}
