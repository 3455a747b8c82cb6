/*
 * Builds one wall along the edge of a straight run of floor tiles from StartGroundBlock to
 * OverGroundBlock, on the side named by Translate. CreateColiderAndMesh makes a GameObject tagged
 * wall that carries a GroundBlockWallData copy of both end indices and the side. It turns the
 * object to face that side and sizes a box collider in the rotated frame. A child Mesh object gets
 * a counter-rotation so GenerateWallMeshParms can write vertices on world-aligned axes.
 * CreateFlagTexture then makes a transparent per-cell texture that is bound to that mesh's
 * material, and the created object is kept in go for IsObjectsOnWall.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameModel.Control
{
    /// <summary>
    /// 地板块墙挡
    /// </summary>
    public class GroundBlockWall
    {
        /// <summary>
        /// This is set by CreateColiderAndMesh and is null before that, so IsObjectsOnWall depends
        /// on that call having run.
        /// </summary>
        public GameObject go { get; set; }
        /// <summary>
        /// Used for the flag texture's row count. The mesh spans this height as y -0.06 to 3.94,
        /// with its base level with the top face of the floor tiles.
        /// </summary>
        public const float Height = 4;

        /// <summary>
        /// This drops GroundBlock.Offset's + 0.4 * (groundBlockCellNum / 2) term, so when that
        /// division is exact it sits half a Length lower. Offset + n * Length is then the low edge
        /// of tile n rather than its centre. With groundBlockLength 10 and 10 cells it is -20, the
        /// low edge of tile 0.
        /// </summary>
        public static float Offset
        {
            get{
                return -0.4f * (PlayerDefineScene.groundBlockLength / 2f * PlayerDefineScene.groundBlockCellNum);
            }
        }

        /// <summary>
        /// Every branch below handles any value other than Front, Back or Left as Right.
        /// </summary>
        public WallTranslate Translate { get; set; }
        /// <summary>
        /// The wall length is Over minus Start plus one along the run's axis, so Over is expected
        /// not to lie below Start; equal ends give a one-tile wall.
        /// </summary>
        public GroundBlock StartGroundBlock { get; set; }
        public GroundBlock OverGroundBlock { get; set; }
        /// <summary>
        /// Each CreateFlagTexture call replaces this with a new texture.
        /// </summary>
        public Texture2D flagTexture { get; set; }


        /// <summary>
        /// Must be called with both end tiles set. cellSize and groundBlockCellNum are used only to
        /// size the flag texture. The object starts at the world origin and parenting keeps its
        /// world pose, so its rotation alone decides how the local box.center maps onto world axes.
        /// </summary>
        public void CreateColiderAndMesh(Transform groundWallsRoot, float cellSize, int groundBlockCellNum)
        {
            GameObject colliderGo = new GameObject();
            colliderGo.name = "GroundBlockWall_" + StartGroundBlock.X + "_" + StartGroundBlock.Z + "_" + OverGroundBlock.X + "_" + OverGroundBlock.Z;
            colliderGo.transform.parent = groundWallsRoot;
            GroundBlockWallData groundBlockWallData = colliderGo.AddComponent<GroundBlockWallData>();
            groundBlockWallData.StartGroundBlockX = StartGroundBlock.X;
            groundBlockWallData.StartGroundBlockZ = StartGroundBlock.Z;
            groundBlockWallData.OverGroundBlockX = OverGroundBlock.X;
            groundBlockWallData.OverGroundBlockZ = OverGroundBlock.Z;
            // The Euler y angles are: Front 180, Back 0, Left 90, Right 270.
            if (Translate == WallTranslate.Front)
            {
                colliderGo.name += "_Front";
                colliderGo.transform.localEulerAngles = new Vector3(0, 180, 0);

                groundBlockWallData.Translate = WallTranslate.Front;
            }
            else if (Translate == WallTranslate.Back)
            {
                colliderGo.name += "_Back";
                colliderGo.transform.localEulerAngles = new Vector3(0, 0, 0);
                
                groundBlockWallData.Translate = WallTranslate.Back;
            }
            else if (Translate == WallTranslate.Left)
            {
                colliderGo.name += "_Left";
                colliderGo.transform.localEulerAngles = new Vector3(0, 90, 0);

                groundBlockWallData.Translate = WallTranslate.Left;
            }
            else
            {
                colliderGo.name += "_Right";
                colliderGo.transform.localEulerAngles = new Vector3(0, 270, 0);

                groundBlockWallData.Translate = WallTranslate.Right;
            }
            colliderGo.tag = "wall";
            colliderGo.layer = (int)SceneManager.WallLayer;
            // Kept so IsObjectsOnWall can walk this object's children.
            this.go = colliderGo;
            //添加碰撞
            BoxCollider box = colliderGo.AddComponent<BoxCollider>();
            // Number of tiles the wall spans, counted along X for Front/Back and along Z for
            // Left/Right; for example, Start.X 2 and Over.X 4 give 3.
            int length = 0;
            if (Translate == WallTranslate.Front)
            {
                length = OverGroundBlock.X - StartGroundBlock.X + 1;
                // After a 180° turn, local x and z are world -x and -z, hence the negations. In
                // world terms the centre is at the run's middle, GroundBlock.Offset + (Start.X +
                // (length - 1) / 2) * Length, and 0.1 past the tile's +z edge. The 0.2-thick box
                // therefore spans from that edge to 0.2 outside it, and y 1.94 is the middle of
                // the mesh's -0.06..3.94 height.
                box.center = new Vector3(-GroundBlock.Offset - ((length - 1) * 0.5f + StartGroundBlock.X) * GroundBlock.Length, 1.94f, -GroundBlock.Offset - (StartGroundBlock.Z + 0.5f) * GroundBlock.Length - 0.1f);
                box.size = new Vector3(GroundBlock.Length * (length), GroundBlock.Length, 0.2f);
            }
            else if (Translate == WallTranslate.Back)
            {
                length = OverGroundBlock.X - StartGroundBlock.X + 1;
                // There is no rotation, so these are world offsets: x is the run's middle and z is
                // 0.1 below the tile's -z edge.
                box.center = new Vector3(GroundBlock.Offset + ((length - 1) * 0.5f + StartGroundBlock.X) * GroundBlock.Length, 1.94f, GroundBlock.Offset + (StartGroundBlock.Z - 0.5f) * GroundBlock.Length - 0.1f);
                box.size = new Vector3(GroundBlock.Length * (length), GroundBlock.Length, 0.2f);
            }
            else if (Translate == WallTranslate.Left)
            {
                length = OverGroundBlock.Z - StartGroundBlock.Z + 1;
                // A 90° turn maps local x to world -z and local z to world +x. So the negated
                // first term is the run's middle along z, and the last term puts the box 0.1 below
                // the tile's -x edge.
                box.center = new Vector3(-GroundBlock.Offset - ((length - 1) * 0.5f + StartGroundBlock.Z) * GroundBlock.Length, 1.94f, GroundBlock.Offset + (StartGroundBlock.X - 0.5f) * GroundBlock.Length - 0.1f);
                box.size = new Vector3(GroundBlock.Length * (length), GroundBlock.Length, 0.2f);
            }
            else
            {
                length = OverGroundBlock.Z - StartGroundBlock.Z + 1;
                // At 270° local x is world +z and local z is world -x. So the first term is the
                // middle along z, and the negated last term is 0.1 past the tile's +x edge.
                box.center = new Vector3(GroundBlock.Offset + ((length - 1) * 0.5f + StartGroundBlock.Z) * GroundBlock.Length, 1.94f, -GroundBlock.Offset - (StartGroundBlock.X + 0.5f) * GroundBlock.Length - 0.1f);
                box.size = new Vector3(GroundBlock.Length * (length), GroundBlock.Length, 0.2f);
            }

            // SetParent keeps the new object's world position, so it stays at the same origin as
            // its parent.
            GameObject go = new GameObject();
            go.name = "Mesh";
            go.transform.SetParent(colliderGo.transform);

            CustomLayer custom = go.AddComponent<CustomLayer>();
            custom.group = "Wall";
            // Each local turn is the inverse of the parent's (180/180, 0/0, 90/270, 270/90), so
            // the mesh's world rotation is identity and the world-axis vertices below need no
            // rotation.
            if (Translate == WallTranslate.Front)
            {
                go.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else if (Translate == WallTranslate.Back)
            {
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (Translate == WallTranslate.Left)
            {
                go.transform.localEulerAngles = new Vector3(0, 270, 0);
            }
            else
            {
                go.transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            CreateWallMesh(go, length);
            CreateFlagTexture(length, cellSize, groundBlockCellNum);
            // This must follow CreateWallMesh, which adds the MeshRenderer. Reading .material
            // gives this renderer its own material instance, which then receives the flag texture
            // as _ParamsTex.
            go.GetComponent<MeshRenderer>().material.SetTexture("_ParamsTex", flagTexture);
        }

        private void CreateWallMesh(GameObject wall, int length)
        {
            MeshFilter meshFlt = wall.AddComponent<MeshFilter>();
            MeshRenderer meshRed = wall.AddComponent<MeshRenderer>();

            Shader shader = Shader.Find("DALBEZO/TextureShader");
            meshRed.material = new Material(shader);
            meshFlt.mesh = this.GenerateWallMeshParms(length);
        }

        /// <summary>
        /// Builds a 0.2-thick slab on tile-edge coordinates (GroundBlockWall.Offset + n * Length)
        /// from Start's low edge to Over's high edge, spanning y -0.06 to 3.94. Vertices 0–3 lie on
        /// the tile edge, and 4–7 are the same corners shifted 0.2 outward. Each side lists its
        /// corners in a different order but shares the triangle list below.
        /// </summary>
        private Mesh GenerateWallMeshParms(int length)
        {
            Mesh mesh = new Mesh();

            Vector3[] vertics = new Vector3[8];
            Vector2[] uvs = new Vector2[8];
            Vector2[] uv2s = new Vector2[8];
            List<int> triangles = new List<int>();

            if (Translate == WallTranslate.Front)
            {
                // The Front wall lies on the +z edge, z = (Z + 1) * Length, with the outer corners
                // 0.2 higher in z.
                vertics[0] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[1] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[2] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (StartGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[3] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (StartGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[4] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length + 0.2f);
                vertics[5] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length + 0.2f);
                vertics[6] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (StartGroundBlock.Z + 1) * GroundBlock.Length + 0.2f);
                vertics[7] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (StartGroundBlock.Z + 1) * GroundBlock.Length + 0.2f);

                // u runs 0 to length, one unit per tile, so a repeating main texture tiles once
                // per tile; v runs 0 to 1 up the height.
                uvs[0] = new Vector2(0, 1);
                uvs[1] = new Vector2(0, 0);
                uvs[2] = new Vector2(length, 0);
                uvs[3] = new Vector2(length, 1);
                uvs[4] = new Vector2(0, 1);
                uvs[5] = new Vector2(0, 0);
                uvs[6] = new Vector2(length, 0);
                uvs[7] = new Vector2(length, 1);

                // uv2 spans 0 to 1 across the whole wall, so the flag texture maps over the full
                // run whatever its length.
                uv2s[0] = new Vector2(0, 1);
                uv2s[1] = new Vector2(0, 0);
                uv2s[2] = new Vector2(1, 0);
                uv2s[3] = new Vector2(1, 1);
                uv2s[4] = new Vector2(0, 1);
                uv2s[5] = new Vector2(0, 0);
                uv2s[6] = new Vector2(1, 0);
                uv2s[7] = new Vector2(1, 1);
            }
            else if (Translate == WallTranslate.Back)
            {
                // The Back wall lies on the -z edge, z = Z * Length, with the outer corners 0.2
                // lower in z.
                vertics[0] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + OverGroundBlock.Z * GroundBlock.Length);
                vertics[1] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + OverGroundBlock.Z * GroundBlock.Length);
                vertics[2] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[3] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[4] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + OverGroundBlock.Z * GroundBlock.Length - 0.2f);
                vertics[5] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + OverGroundBlock.Z * GroundBlock.Length - 0.2f);
                vertics[6] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length - 0.2f);
                vertics[7] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length - 0.2f);

                uvs[0] = new Vector2(length, 0);
                uvs[1] = new Vector2(length, 1);
                uvs[2] = new Vector2(0, 1);
                uvs[3] = new Vector2(0, 0);
                uvs[4] = new Vector2(length, 0);
                uvs[5] = new Vector2(length, 1);
                uvs[6] = new Vector2(0, 1);
                uvs[7] = new Vector2(0, 0);

                uv2s[0] = new Vector2(1, 0);
                uv2s[1] = new Vector2(1, 1);
                uv2s[2] = new Vector2(0, 1);
                uv2s[3] = new Vector2(0, 0);
                uv2s[4] = new Vector2(1, 0);
                uv2s[5] = new Vector2(1, 1);
                uv2s[6] = new Vector2(0, 1);
                uv2s[7] = new Vector2(0, 0);
            }
            else if (Translate == WallTranslate.Left)
            {
                // The Left wall lies on the -x edge, x = X * Length, with the outer corners 0.2
                // lower in x. Corners 0–1 take X from OverGroundBlock and 2–3 from
                // StartGroundBlock, which are the same on a single-column run.
                vertics[0] = new Vector3(GroundBlockWall.Offset + OverGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[1] = new Vector3(GroundBlockWall.Offset + OverGroundBlock.X * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[2] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[3] = new Vector3(GroundBlockWall.Offset + StartGroundBlock.X * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[4] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X * GroundBlock.Length - 0.2f), -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[5] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X * GroundBlock.Length - 0.2f), -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[6] = new Vector3(GroundBlockWall.Offset + (StartGroundBlock.X * GroundBlock.Length - 0.2f), 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[7] = new Vector3(GroundBlockWall.Offset + (StartGroundBlock.X * GroundBlock.Length - 0.2f), 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);

                uvs[0] = new Vector2(0, 0);
                uvs[1] = new Vector2(length, 0);
                uvs[2] = new Vector2(length, 1);
                uvs[3] = new Vector2(0, 1);
                uvs[4] = new Vector2(0, 0);
                uvs[5] = new Vector2(length, 0);
                uvs[6] = new Vector2(length, 1);
                uvs[7] = new Vector2(0, 1);

                uv2s[0] = new Vector2(0, 0);
                uv2s[1] = new Vector2(1, 0);
                uv2s[2] = new Vector2(1, 1);
                uv2s[3] = new Vector2(0, 1);
                uv2s[4] = new Vector2(0, 0);
                uv2s[5] = new Vector2(1, 0);
                uv2s[6] = new Vector2(1, 1);
                uv2s[7] = new Vector2(0, 1);
            }
            else
            {
                // The Right wall lies on the +x edge, x = (X + 1) * Length, with the outer corners
                // 0.2 higher in x.
                vertics[0] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[1] = new Vector3(GroundBlockWall.Offset + (OverGroundBlock.X + 1) * GroundBlock.Length, 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[2] = new Vector3(GroundBlockWall.Offset + (StartGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[3] = new Vector3(GroundBlockWall.Offset + (StartGroundBlock.X + 1) * GroundBlock.Length, -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[4] = new Vector3(GroundBlockWall.Offset + ((OverGroundBlock.X + 1) * GroundBlock.Length + 0.2f), 3.94f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);
                vertics[5] = new Vector3(GroundBlockWall.Offset + ((OverGroundBlock.X + 1) * GroundBlock.Length + 0.2f), 3.94f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[6] = new Vector3(GroundBlockWall.Offset + ((StartGroundBlock.X + 1) * GroundBlock.Length + 0.2f), -0.06f, GroundBlockWall.Offset + StartGroundBlock.Z * GroundBlock.Length);
                vertics[7] = new Vector3(GroundBlockWall.Offset + ((StartGroundBlock.X + 1) * GroundBlock.Length + 0.2f), -0.06f, GroundBlockWall.Offset + (OverGroundBlock.Z + 1) * GroundBlock.Length);

                uvs[0] = new Vector2(length, 1);
                uvs[1] = new Vector2(0, 1);
                uvs[2] = new Vector2(0, 0);
                uvs[3] = new Vector2(length, 0);
                uvs[4] = new Vector2(length, 1);
                uvs[5] = new Vector2(0, 1);
                uvs[6] = new Vector2(0, 0);
                uvs[7] = new Vector2(length, 0);

                uv2s[0] = new Vector2(1, 1);
                uv2s[1] = new Vector2(0, 1);
                uv2s[2] = new Vector2(0, 0);
                uv2s[3] = new Vector2(1, 0);
                uv2s[4] = new Vector2(1, 1);
                uv2s[5] = new Vector2(0, 1);
                uv2s[6] = new Vector2(0, 0);
                uv2s[7] = new Vector2(1, 0);
            }

            // These are the same five quads as the floor tile: the edge face 0-1-2-3 plus four rim
            // faces joining it to 4–7. The outer face 4-5-6-7 is not built.
            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);
            triangles.Add(2);
            triangles.Add(3);
            triangles.Add(0);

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
            mesh.uv2 = uv2s;
            mesh.triangles = triangles.ToArray();

            return mesh;
        }

        /// <summary>
        /// One pixel per grid cell: width is tiles times groundBlockCellNum, and height is Height /
        /// cellSize truncated by the int cast. For example, length 3, 10 cells and cellSize 0.5
        /// give 30 × 8. Every pixel starts fully transparent.
        /// </summary>
        private void CreateFlagTexture(int length,float cellSize,int groundBlockCellNum)
        {
            int TerturedWidth = length * groundBlockCellNum;
            int TerturedHeight = (int)(GroundBlockWall.Height / cellSize);
            Texture2D tt = new Texture2D(TerturedWidth,TerturedHeight);
            for (int i = 0; i < TerturedWidth; i++)
            {
                for (int j = 0; j < TerturedHeight; j++)
                {
                    tt.SetPixel(i, j, new Color32(0, 0, 0, 0));
                }
            }
            // Point filtering and Clamp keep each pixel a sharp cell that neither blends with its
            // neighbours nor wraps at the wall ends. Apply uploads the SetPixel changes, which
            // otherwise stay in the CPU copy only.
            tt.filterMode = FilterMode.Point;
            tt.wrapMode = TextureWrapMode.Clamp;
            tt.Apply();
            flagTexture = tt;
        }

        /// <summary>
        /// Returns false as soon as a direct child of go has a name starting with "so". It returns
        /// true otherwise, including when the only child is the Mesh object.
        /// </summary>
        public bool IsObjectsOnWall()
        {
            for(int i = 0;i < go.transform.childCount;i++)
            {
                // Logs go's own name once per child checked, not the child's name.
                Debug.Log("go.transform: " + go.transform.name);
                if(go.transform.GetChild(i).name.StartsWith("so"))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
