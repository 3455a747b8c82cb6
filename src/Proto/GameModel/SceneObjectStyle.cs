namespace Proto.GameModel
{
    /// <summary>
    /// Object style categories numbered 1 to 4 with no zero member, so a default value matches
    /// none.
    /// </summary>
    public enum SceneObjectStyle
    {
        // 物件风格
        古典 = 1,

        宫廷 = 2,

        现代 = 3,

        异域 = 4,
    }
}
