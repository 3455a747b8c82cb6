namespace Proto.GameModel
{
    /// <summary>
    /// Terrain kinds: ordinary floor at 1 and water at 2, with no zero member.
    /// </summary>
    public enum TerrainType
    {
        普通地板 = 1,
        水地 = 2,
    }
}
