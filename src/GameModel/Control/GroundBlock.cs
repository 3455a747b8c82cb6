/*
 * Models one square floor tile on an integer X/Z grid and builds its scene objects. Neighbour
 * tiles, side walls and per-side flags are plain properties that other code fills in.
 * CreateColiderAndMesh makes a GameObject tagged terrain that carries a GroundBlockData copy of
 * the index and a thin box collider. It then adds a child "Mesh" object whose geometry
 * GenerateMeshParms builds from the same Offset and Length grid math.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameModel.Control
{
    /// <summary>
    /// 地板块
    /// </summary>
    public class GroundBlock
    {
		public GroundBlock(){}
		
		public GroundBlock(int x, int z)
        {
			X = x;
			Z = z;
        }
		
        /// <summary>
        /// Centre of tile 0 on both axes, so tile n is centred at Offset + n * Length. The first
        /// term is minus half of groundBlockLength tiles; adding 0.4 * (groundBlockCellNum / 2)
        /// moves in by half a tile when that division is exact. Example: groundBlockLength 10 and
        /// 10 cells give Length 4 and Offset -0.4 * (50 - 5) = -18, so tile 0 spans -20..-16, tile
        /// 9 spans 16..20, and the grid is centred on the origin.
        /// </summary>
        public static float Offset {
            get {
                return -0.4f * (PlayerDefineScene.groundBlockLength / 2f * PlayerDefineScene.groundBlockCellNum - PlayerDefineScene.groundBlockCellNum / 2);
            }
        }
        /// <summary>
        /// Side of one tile in world units, 0.4 times groundBlockCellNum; for example, 10 cells
        /// give 4.
        /// </summary>
        public static float Length {
            get {
                return 0.4f * PlayerDefineScene.groundBlockCellNum;
            }
        }
        public int X { get; set; }
        public int Z { get; set; }

        public GroundBlock FrontBlock { get; set; }
        public GroundBlock BackBlock { get; set; }
        public GroundBlock LeftBlock { get; set; }
        public GroundBlock RightBlock { get; set; }

        public GroundBlockWall FrontWall { get; set; }
        public GroundBlockWall BackWall { get; set; }
        public GroundBlockWall LeftWall { get; set; }
        public GroundBlockWall RightWall { get; set; }

        public bool FrontFlag { get; set; }
        public bool BackFlag { get; set; }
        public bool LeftFlag { get; set; }
        public bool RightFlag { get; set; }
		
		
		/// <summary>
		/// Clears all four side flags; nothing else in this class reads them.
		/// </summary>
		public void ResetGroundBlocksFlags()
		{
			FrontFlag = false;
			BackFlag = false;
			LeftFlag = false;
			RightFlag = false;
		}
		
        /// <summary>
        /// Each call creates a new object under Root, so calling it twice duplicates the tile.
        /// </summary>
        public void CreateColiderAndMesh(Transform Root)
        {
            GameObject groundGo = new GameObject();
            groundGo.name = "GroundBlock_" + this.X + "_" + this.Z;
            groundGo.transform.parent = Root;
            groundGo.tag = "terrain";
            groundGo.layer = (int)SceneManager.TerrainLayer;
            GroundBlockData groundBlockData = groundGo.AddComponent<GroundBlockData>();
            groundBlockData.X = this.X;
            groundBlockData.Z = this.Z;


            //添加碰撞
            BoxCollider box = groundGo.AddComponent<BoxCollider>();
            // A collider has no transform of its own, so this moves groundGo to the tile centre
            // relative to Root. The box is centred at y -0.15 and 0.3 high, so it spans y -0.3 to
            // 0.
            box.transform.localPosition = new Vector3(GroundBlock.Offset + this.X * GroundBlock.Length, 0, GroundBlock.Offset + this.Z * GroundBlock.Length);
            box.center = new Vector3(0, -0.15f, 0);
            box.size = new Vector3(GroundBlock.Length, 0.3f, GroundBlock.Length);

            // The child is created at the world origin, and assigning parent keeps its world pose,
            // so it is not moved to the tile centre. Its vertices are built with the same
            // Offset/Length formula instead, which lines them up with the collider when Root sits
            // at the origin unrotated.
            GameObject go = new GameObject();
            go.name = "Mesh";
            go.transform.parent = groundGo.transform;
            go.AddComponent<CustomLayer>();
            go.layer = (int)SceneManager.TerrainLayer;
            CreateMesh(go);
        }

        private void CreateMesh(GameObject floor)
        {
            MeshFilter meshFlt = floor.AddComponent<MeshFilter>();
            MeshRenderer meshRed = floor.AddComponent<MeshRenderer>();

            Shader shader = Shader.Find("Unlit/Texture");
            meshRed.sharedMaterial = new Material(shader);
            meshFlt.sharedMesh = this.GenerateMeshParms(this.X, this.Z);
        }

        /// <summary>
        /// Builds an open-bottomed slab: vertices 0–3 are the top corners at y -0.06, and 4–7 are
        /// the same corners at -0.36.
        /// </summary>
        private Mesh GenerateMeshParms(int x, int z)
        {
            Mesh mesh = new Mesh();

            Vector3[] vertics = new Vector3[8];
            Vector2[] uvs = new Vector2[8];
            List<int> triangles = new List<int>();

            vertics[0] = new Vector3(GroundBlock.Offset + (x + 0.5f) * GroundBlock.Length, -0.06f, GroundBlock.Offset + (z + 0.5f) * GroundBlock.Length);
            vertics[1] = new Vector3(GroundBlock.Offset + (x + 0.5f) * GroundBlock.Length, -0.06f, GroundBlock.Offset + (z - 0.5f) * GroundBlock.Length);
            vertics[2] = new Vector3(GroundBlock.Offset + (x - 0.5f) * GroundBlock.Length, -0.06f, GroundBlock.Offset + (z - 0.5f) * GroundBlock.Length);
            vertics[3] = new Vector3(GroundBlock.Offset + (x - 0.5f) * GroundBlock.Length, -0.06f, GroundBlock.Offset + (z + 0.5f) * GroundBlock.Length);
            vertics[4] = new Vector3(GroundBlock.Offset + (x + 0.5f) * GroundBlock.Length, -0.36f, GroundBlock.Offset + (z + 0.5f) * GroundBlock.Length);
            vertics[5] = new Vector3(GroundBlock.Offset + (x + 0.5f) * GroundBlock.Length, -0.36f, GroundBlock.Offset + (z - 0.5f) * GroundBlock.Length);
            vertics[6] = new Vector3(GroundBlock.Offset + (x - 0.5f) * GroundBlock.Length, -0.36f, GroundBlock.Offset + (z - 0.5f) * GroundBlock.Length);
            vertics[7] = new Vector3(GroundBlock.Offset + (x - 0.5f) * GroundBlock.Length, -0.36f, GroundBlock.Offset + (z + 0.5f) * GroundBlock.Length);

            // Top corners get 0/1 UVs, so the texture covers the top face once. Bottom corners
            // repeat those UVs, so each side face samples only one edge row or column of the
            // texture.
            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(1, 0);
            uvs[2] = new Vector2(1, 1);
            uvs[3] = new Vector2(0, 1);
            uvs[4] = new Vector2(0, 0);
            uvs[5] = new Vector2(1, 0);
            uvs[6] = new Vector2(1, 1);
            uvs[7] = new Vector2(0, 1);

            // The top face is clockwise when seen from above, which is the front-facing winding in
            // Unity.
            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);
            triangles.Add(2);
            triangles.Add(3);
            triangles.Add(0);

            // The four side quads each join two top corners to the corners below them; no bottom
            // face is added.
            triangles.Add(0);
            triangles.Add(4);
            triangles.Add(5);
            triangles.Add(5);
            triangles.Add(1);
            triangles.Add(0);

            triangles.Add(1);
            triangles.Add(5);
            triangles.Add(6);
            triangles.Add(6);
            triangles.Add(2);
            triangles.Add(1);

            triangles.Add(2);
            triangles.Add(6);
            triangles.Add(7);
            triangles.Add(7);
            triangles.Add(3);
            triangles.Add(2);

            triangles.Add(3);
            triangles.Add(7);
            triangles.Add(4);
            triangles.Add(4);
            triangles.Add(0);
            triangles.Add(3);

            mesh.vertices = vertics;
            mesh.uv = uvs;
            mesh.triangles = triangles.ToArray();

            return mesh;
        }
    }
}
