/*
 * Holds only the values 1 and 2, so a default-initialized value of 0 matches no join mode.
 */
namespace Proto.GameModel
{
    public enum RoomJoinMode
    {
        Single = 1, // 单人模式
        Double = 2, // 组队模式
    }
}
