namespace Proto.GameModel
{
    /// <summary>
    /// Search modes for characters: by ID, by name, or recommendations at 10.
    /// </summary>
    public enum SearchCharacterType
    {
        ID = 1,

        名字 = 2,

        推荐 = 10,
    }
}
