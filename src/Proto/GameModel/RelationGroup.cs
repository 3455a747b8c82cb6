/*
 * Relationship groups between characters, with None at 0 and other values spaced at 1, 2, 10 and
 * 20.
 */
namespace Proto.GameModel
{
    public enum RelationGroup
    {
        None = 0,

        Attention = 1,

        Friend = 2,

        BlackList = 10,

        Recommend = 20,
    }
}
