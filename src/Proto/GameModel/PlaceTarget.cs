/*
 * Surface or layer an object is placed on, from Ground at 0 through Environment at 3.
 */
namespace Proto.GameModel
{
    public enum PlaceTarget
    {
        Ground = 0,
        Wall = 1,
        Sky = 2,
        Environment = 3,
    }
}
