/*
 * Material group codes run from 1 to 5 with no zero member, so a default-initialized value names
 * no group.
 */
namespace Proto.GameModel
{
    public enum MaterialGroup
    {
        木材 = 1,
        金属 = 2,
        玻璃 = 3,
        石头 = 4,
        陶瓷 = 5,
    }
}
