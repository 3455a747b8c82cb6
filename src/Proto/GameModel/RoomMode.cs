namespace Proto.GameModel
{
    /// <summary>
    /// Values start at 1; a default of 0 matches no room mode.
    /// </summary>
    public enum RoomMode
    {
        // 对战模式
        Practice = 1, // 练习模式
        Local1V1 = 2, // 本地1v1
        Net1V1 = 3, // 在线 1v1
        Net2V2 = 4, // 在线 2v2
    }
}
