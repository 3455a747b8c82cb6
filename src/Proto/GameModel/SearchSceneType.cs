namespace Proto.GameModel
{
    /// <summary>
    /// Search modes for scenes: by ID, by room name, or by owner name.
    /// </summary>
    public enum SearchSceneType
    {
        ID = 1,

        房间名 = 2,

        房主名 = 3,
    }
}
