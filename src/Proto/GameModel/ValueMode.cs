/*
 * Tells whether a value is a plain number (0, the default) or a percentage (1).
 */
namespace Proto.GameModel
{
    public enum ValueMode
    {
        Number = 0,
        Percent = 1,
    }
}
