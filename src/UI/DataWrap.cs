/*
 * Component that links a GameObject back to the ID and data it shows.
 */
using UnityEngine;

/// <summary>
/// 挂在物体上, 由物体找回它所表示的数据对象
/// </summary>
public class DataWrap : MonoBehaviour
{
    public long ID;

    /// <summary>
    /// Alias that reads and writes the same ID field.
    /// </summary>
    public long id { get { return ID; } set { ID = value; } }

    public object Data;
}
