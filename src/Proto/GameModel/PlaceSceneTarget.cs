/*
 * Selects which scenes a placement applies to: all (0, the default), indoor, or outside.
 */
namespace Proto.GameModel
{
    public enum PlaceSceneTarget
    {
        All = 0,
        Indoor = 1,
        Outside = 2,
    }
}
