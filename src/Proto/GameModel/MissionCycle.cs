/*
 * Mission repeat-cycle codes run from 0 to 6, so the zero member 永远 is the default value.
 */
namespace Proto.GameModel
{
    public enum MissionCycle
    {
        永远 = 0,
        每日 = 1,
        每周 = 2,
        每月 = 3,
        限时 = 4,
        开服 = 5,
        每日定时 = 6,
    }
}
