/*
 * Role category codes 0 to 3, with the player category as the zero default.
 */
namespace Proto.GameModel
{
    public enum RoleGroup
    {
        玩家 = 0,
        战斗角色 = 1,
        怪物 = 2,
        交互 = 3,
    }
}
