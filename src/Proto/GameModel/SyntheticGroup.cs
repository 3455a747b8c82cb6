/*
 * Crafting group codes: 0 for none (the default), 1 directed, 2 blueprint-based.
 */
namespace Proto.GameModel
{
    public enum SyntheticGroup
    {
        无 = 0,
        定向 = 1,
        图纸 = 2,
    }
}
