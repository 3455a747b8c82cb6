/*
 * Exercises PathGridMesh on small grounds with cell size 0.4 and one-cell blocks. The first test
 * checks that filling cells records the object and blocks a 2x2 selection over it; the second
 * checks that a path goes around an occupied cell and that none is found once the target is walled
 * in. Each ground comes from NewGround, and cells are taken through Place, which fills and then
 * rebuilds the path nodes.
 */
using System.Collections.Generic;
using GridMap;
using UnityEngine;
using Xunit;

namespace GameModel.Tests
{
    public class GridMapTests
    {
        static PathGridMesh NewGround(int length, int width)
        {
            PathGridMesh map = new GameObject("ground").AddComponent<PathGridMesh>();
            map.size = 0.4f;
            map.length = length;
            map.width = width;
            map.blockLengthSize = 1;
            map.blockWidthSize = 1;
            map.Initialize(1);
            return map;
        }

        // Marks a two-level, unwalkable object on the cells (x, z pairs), as GroundPlaceObject.FillMap does.
        static void Place(PathGridMesh map, object so, params int[] cells)
        {
            List<GridData> datas = new List<GridData>();
            for (int i = 0; i < cells.Length; i += 2)
            {
                // The same object reference goes into every listed cell, which lets the tests
                // check each cell with Assert.Same.
                datas.Add(new GridData { Data = so, X = cells[i], Y = 0, Z = cells[i + 1], Height = 2, Placeable = true });
            }
            map.Fill(datas);
            // Path nodes are rebuilt after each fill so FindWay sees new obstacles; the second
            // test relies on this when it adds the walls.
            map.InitializePathNodes();
        }

        [Fact]
        public void PlacedObjectOccupiesItsCellsAndASecondCannotTakeThem()
        {
            PathGridMesh map = NewGround(10, 10);
            object table = new object();
            Place(map, table, 2, 2, 3, 2, 2, 3, 3, 3);
            Assert.Same(table, map.GetCell(3, 3).GetBox(0, true).Data);
            Assert.Same(table, map.GetCell(2, 2).TopData);

            map.SetSelectSize(2, 2);
            // The table holds x and z from 2 to 3, so a selection at (3, 3) overlaps it, while one
            // at (5, 5) is clear of it.
            map.SetSelectedCoordinate(new IntVector3(3, -1, 3));
            Assert.False(map.SelectedAvailable);
            map.SetSelectedCoordinate(new IntVector3(5, -1, 5));
            Assert.True(map.SelectedAvailable);
        }

        [Fact]
        public void PathGoesRoundAnOccupiedCellAndNoneReachesAWalledInTarget()
        {
            PathGridMesh map = NewGround(5, 3);
            Place(map, "box", 2, 1);
            GridBox start = map.GetCell(0, 1).GetBox(-1, true);
            GridBox end = map.GetCell(4, 1).GetBox(-1, true);

            List<GridBox> way = map.FindWay(start, end);
            // From (0,1) to (4,1) with (2,1) taken, the four straight steps become six: one aside,
            // three along, one back. The start is not in the list, but the end is.
            Assert.Equal(6, way.Count);
            Assert.Same(end, way[way.Count - 1]);
            GridBox last = start;
            foreach (GridBox b in way)
            {
                Assert.False(b.x == 2 && b.z == 1);
                Assert.Equal(1, Mathf.Abs(b.x - last.x) + Mathf.Abs(b.z - last.z));
                last = b;
            }

            // On a ground 5 long, (4,1) has only the neighbours (4,0), (3,1) and (4,2); taking all
            // three leaves the target unreachable.
            Place(map, "wall", 4, 0, 3, 1, 4, 2);
            Assert.Empty(map.FindWay(start, end));
        }
    }
}
