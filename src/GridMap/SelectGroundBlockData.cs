using System.Collections.Generic;
using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// A tile offered for building the ground: its block and whether it is lit.
    /// </summary>
    public class SelectGroundBlockData : MonoBehaviour
    {
        public enum SelectGroundStatus { None, Lighten, Used }

        public int X;
        public int Z;
        public GameObject Go;
        public SelectGroundStatus Status;
    }

    /// <summary>
    /// Cells of a wall's grid where nothing may be hung, as (along, up).
    /// </summary>
    public class WallParamsData : MonoBehaviour
    {
        public List<Vector2> forbidBoxs = new List<Vector2>();
    }
}
