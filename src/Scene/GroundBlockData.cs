using UnityEngine;

/// <summary>
/// Side of a ground block a wall stands on. Forward is another name for Front.
/// </summary>
public enum WallTranslate
{
    Front,
    Back,
    Left,
    Right,
    Forward = Front,
}

/// <summary>
/// Block coordinates of a built ground block's collider object.
/// </summary>
public class GroundBlockData : MonoBehaviour
{
    public int X;
    public int Z;
}

/// <summary>
/// End blocks and side of a wall run, kept on the wall's collider object.
/// </summary>
public class GroundBlockWallData : MonoBehaviour
{
    public WallTranslate Translate;
    public int StartGroundBlockX;
    public int StartGroundBlockZ;
    public int OverGroundBlockX;
    public int OverGroundBlockZ;
}
