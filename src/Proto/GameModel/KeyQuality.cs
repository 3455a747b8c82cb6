namespace Proto.GameModel
{
    /// <summary>
    /// Key qualities run from 1 to Max, so Max is also the number of key kinds.
    /// </summary>
    public enum KeyQuality
    {
        Max = 4,
    }
}
