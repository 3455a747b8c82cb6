/*
 * Sort-direction flag where 0 is ascending and 1 descending, so the default is ascending.
 */
namespace Proto.GameModel
{
    public enum OrderDescend
    {
        升序 = 0,
        降序 = 1,
    }
}
