namespace Proto.GameModel
{
    /// <summary>
    /// Higher values are better results, from 0 for a failed run up to 3.
    /// </summary>
    public enum SyntheticGameResult
    {
        // 未通关
        Fail = 0,

        // 合格
        Good = 1,

        // 良好
        Cool = 2,

        // 完美
        Perfect = 3,
    }
}
