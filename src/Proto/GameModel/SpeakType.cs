namespace Proto.GameModel
{
    /// <summary>
    /// Chat channel codes 0 to 5, with the scene channel as the zero default.
    /// </summary>
    public enum SpeakType
    {
        场景 = 0,

        综合 = 1,

        当前 = 2,

        世界 = 3,

        系统 = 4,

        家族 = 5,
    }
}
