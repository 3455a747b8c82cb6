/*
 * Quality codes where the numeric value equals the star count, 1 through 10, with no zero member.
 */
namespace Proto.GameModel
{
    public enum Quality
    {
        一星 = 1,
        二星 = 2,
        三星 = 3,
        四星 = 4,
        五星 = 5,
        六星 = 6,
        七星 = 7,
        八星 = 8,
        九星 = 9,
        十星 = 10,
    }
}
