namespace Proto.GameModel
{
    /// <summary>
    /// Zero is passive, so an unset category reads as a passive skill.
    /// </summary>
    public enum SkillCategory
    {
        被动 = 0,

        // 输出类
        输出类 = 1,

        // 强化类
        强化类 = 2,

        // 控制类
        控制类 = 3,

        // 回复类
        回复类 = 4,

        // 复活类
        复活类 = 5,
    }
}
