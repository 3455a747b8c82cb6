using UnityEngine;

/// <summary>
/// Marks a floor or wall mesh: index is its block or wall id, group the finish it takes.
/// </summary>
public class CustomLayer : MonoBehaviour
{
    public int index;
    public string group;
}

/// <summary>
/// Keeps its GameObject turned to the target.
/// </summary>
public class LookAtTransform : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null) transform.LookAt(target);
    }
}

/// <summary>
/// PartGroup values of equipment types.
/// </summary>
public static class EquipPartGroup
{
    public const int SUIT = 1;
    public const int HALF = 2;
}

/// <summary>
/// Position of a player in a two-player scene; the screen is split left (DOWN) and right (UP).
/// </summary>
public enum PlayerPositionType
{
    DOWN = 1,
    UP = 2,
}

/// <summary>
/// Position of a role; 0 is a role not in use.
/// </summary>
public enum HeroPositionType
{
    HERO1 = 1,
}
