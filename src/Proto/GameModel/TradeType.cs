namespace Proto.GameModel
{
    /// <summary>
    /// 绑定属性
    /// </summary>
    public enum TradeType
    {
        不限 = 0,
        绑定 = 1,
    }
}
