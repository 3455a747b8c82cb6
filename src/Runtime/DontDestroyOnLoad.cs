using UnityEngine;

/// <summary>
/// Keeps its GameObject when a scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }
}
