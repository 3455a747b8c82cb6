/*
 * Classifies scenes as indoor, outside or fight, numbered 1 to 3 with no zero member.
 */
namespace Proto.GameModel
{
    public enum SceneLocation
    {
        Indoor = 1,
        Outside = 2,
        Fight = 3,
    }
}
