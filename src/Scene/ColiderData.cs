using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene collider (platform, wall) as grid data: the cells it covers from its start cell, its
/// height in levels, and the side it faces.
/// </summary>
public class ColiderData : MonoBehaviour
{
    public long ID;
    public ConstDefine.wallTranslation translation;
    public int SaveStartPositionX;
    public int SaveStartPositionY;
    public int SaveStartPositionZ;
    public int SaveLength;
    public int SaveWidth;
    public int SaveHeight;
    public bool SaveWalkable;
    public bool Placeable;
    /// <summary>
    /// Cells on which nothing may be placed, as (offset along the wall, level above the start).
    /// </summary>
    public List<Vector2> forbidBoxs = new List<Vector2>();
    /// <summary>
    /// How far objects hung on this wall stand out from it.
    /// </summary>
    public float wallObjectOffset;
}

/// <summary>
/// Passes trigger hits of its GameObject on.
/// </summary>
public class ColliderHandle : MonoBehaviour
{
    public Action<Collider> OnColliderStart;

    void OnTriggerEnter(Collider other)
    {
        if (OnColliderStart != null) OnColliderStart(other);
    }
}
