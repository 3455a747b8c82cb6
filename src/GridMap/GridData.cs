using System.Collections.Generic;
using UnityEngine;

namespace GridMap
{
    /// <summary>
    /// One column of an object to mark on the map: Height boxes from level Y up, at cell X, Z.
    /// </summary>
    public class GridData
    {
        public object Data;
        public int X;
        public int Y;
        public int Z;
        public int Height;
        public Color Color;
        public bool Walkable;
        public bool Placeable;
        /// <summary>
        /// Levels of the column on which nothing may be placed.
        /// </summary>
        public List<int> ForbidBoxs;
    }

    /// <summary>
    /// The walking and placing map of a scene.
    /// </summary>
    public interface ISceneMap
    {
        float Size { get; }
        GridCell GetCell(int x, int z);
        void Fill(List<GridData> datas);
        void Reset();
        void SetWalkable(int x, int y, int z, bool walkable);
        void InitializePathNodes();
    }
}
