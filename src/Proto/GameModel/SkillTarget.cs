namespace Proto.GameModel
{
    /// <summary>
    /// Which side a skill targets, coded 0 to 2, with 0 as the default value.
    /// </summary>
    public enum SkillTarget
    {
        地方 = 0,
        己方 = 1,
        自己 = 2,
    }
}
