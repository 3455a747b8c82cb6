namespace Proto.GameModel
{
    /// <summary>
    /// Backed by short; codes must fit in 16 bits.
    /// </summary>
    public enum SceneServiceMethod : short
    {
        // 登录
        Login = 1001,

        // 进入场景
        EnterScene = 1002,

        // 进入新手剧情场景
        EnterStoryScene = 1003,

        // 说话
        Speak = 1100,

        // 移动
        MoveTo = 1501,

        // 寻路
        FindWayTo = 1502,

        // 改变当前角色方向
        RotateTo = 1503,

        // 移动到格子
        MoveToGrid = 1504,

        // 改角色移动动作
        ChangeMoveStatus = 1510,

        // 改角色动作状态
        ChangeActionStatus = 1511,

        // 技能
        SkillBegin = 2100,

        // 技能命中
        SkillHit = 2105,

        //射击
        FireAttack = 2106,

        TestServiceFindWay = 3000,
    }
}
