/*
 * Marks a placement point list as a blacklist (0, the default) or a whitelist (1).
 */
namespace Proto.GameModel
{
    public enum PlacePointType
    {
        黑名单 = 0,
        白名单 = 1,
    }
}
