namespace Proto.GameModel
{
    /// <summary>
    /// Numeric values are the codes sent between client and server, so existing members must keep
    /// their numbers.
    /// </summary>
    public enum MailType
    {
        Common = 0,	// 常规
        Notice = 10,	// 通知
        Award = 11,	// 奖励
        Card1 = 20,	// 模板1
        Card2 = 21,	// 模板2
    }
}
