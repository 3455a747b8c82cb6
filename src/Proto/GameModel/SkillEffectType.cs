namespace Proto.GameModel
{
    /// <summary>
    /// Kinds of skill effect results, damage, visual effect, death or revival, numbered 1 to 4.
    /// </summary>
    public enum SkillEffectType
    {
        Damage = 1,
        ShowEffect = 2,
        Dead = 3,
        Revive = 4,
    }
}
