/*
 * Builds the ground-plot editing scene on top of PlayerDefineScene. Once loading succeeds, it
 * creates the root, sets the block budget from config and places a starting 2x2 patch of ground
 * blocks. Adding a block spends one unit of CanLightNum and deleting one refunds it. After each
 * change it updates side walls and selection status, notifies ChangeLightNum listeners and
 * redraws. EditScenePanel.IsCreateScene is set to true in both TryInitialize and Ready, and it
 * gates the entries seeded into the component cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Proto.GameModel;
using GameModel.UI;
using IntVector2 = GridMap.IntVector2;

namespace GameModel.Control
{
    public class PlayerDefineEditScene : PlayerDefineScene
    {
        public PlayerDefineEditScene(SceneTypeData std)
            :base(std)
        {
        }

        public override void TryInitialize(EnterSceneData esd)
        {
            base.TryInitialize(esd);
            PanelManager.EditScenePanel.Show();
            if (PanelManager._newCharacterPanel != null)
                PanelManager.NewCharacterPanel.Hide();
            EditScenePanel.IsCreateScene = true;
        }

        public override void Ready()
        {
            base.Ready();
            EditScenePanel.IsCreateScene = true;
        }

        protected override void LoadSuccess()
        {
            CreateSceneRoot();
            AnalysisScene();
            // The starting blocks are added only after AnalysisScene has reset CanLightNum, so
            // their cost comes out of the configured budget; a budget of 20 leaves 16.
            Ready();
            AddFourGroundBlocks();
            camera.SetTatgetLocalPostion(Vector3.zero);
        }

        protected override void AnalysisScene()
        {
            base.AnalysisScene();
            PlayerDefineScene.AllCanLightNum = GameConfigData.Instance.CreateSceneBlockCount;
            // CanLightNum starts at the full budget. Each added block decrements it and each
            // deleted block increments it.
            PlayerDefineScene.CanLightNum = AllCanLightNum;
        }

        public override void InitializesceneComponentDataCache()
        {
            if (EditScenePanel.IsCreateScene)
            {
                // Three entries with Id and Index of -1 and different Type values are added only
                // while IsCreateScene is true.
                SceneComponentData scd = new SceneComponentData();
                scd.Id = -1;
                scd.Type = 10014L;
                scd.Index = -1;
                SceneComponentData scd2 = new SceneComponentData();
                scd2.Id = -1;
                scd2.Type = 10007L;
                scd2.Index = -1;
                SceneComponentData scd3 = new SceneComponentData();
                scd3.Id = -1;
                scd3.Type = 10019L;
                scd3.Index = -1;
                sceneComponentDataCache.Add(scd);
                sceneComponentDataCache.Add(scd2);
                sceneComponentDataCache.Add(scd3);
            }
        }

        private void AddFourGroundBlocks()
        {
            // These four cells form a 2x2 square; IntVector2's y field carries the z coordinate.
            List<IntVector2> blocks = new List<IntVector2>(){
            new IntVector2(4,4),new IntVector2(4,5)
            ,new IntVector2(5,4),new IntVector2(5,5)};
            AddNewGroundBlocks(blocks);
        }

        public override void AddNewGroundBlocks(int x, int z)
        {
            GroundBlock groundBlock = new GroundBlock(x, z);
            // Dictionary.Add throws if a block already exists at (x, z), so this cell must be
            // free.
            groundBlockDict.Add(new IntVector2(x, z), groundBlock);
            AddGroundBlockRelations(groundBlock);
            groundBlockDict[new IntVector2(x, z)].CreateColiderAndMesh(Root);
            ChangeGroundBlockSideWalls();
            CheckSelectGroundBlockStatus();
            PlayerDefineScene.CanLightNum--;
            if (ChangeLightNum != null)
                ChangeLightNum(PlayerDefineScene.CanLightNum);
            ShowGroundBlock();
            SetWallTranspencyAndBoxColiderAvaiable(true);
            camera.SetTatgetLocalPostion(GetCenterPosition());
        }

        /// <summary>
        /// The side walls, selection status and display are refreshed once after the loop rather
        /// than per block, and this overload neither raises ChangeLightNum nor moves the camera.
        /// </summary>
        public void AddNewGroundBlocks(List<IntVector2> blocks)
        {
            foreach (IntVector2 block in blocks)
            {
                GroundBlock groundBlock = new GroundBlock(block.x, block.y);
                groundBlockDict.Add(block, groundBlock);
                AddGroundBlockRelations(groundBlock);
                groundBlockDict[block].CreateColiderAndMesh(Root);
                PlayerDefineScene.CanLightNum--;
            }
            ChangeGroundBlockSideWalls();
            CheckSelectGroundBlockStatus();
            ShowGroundBlock();            
        }

        protected override void DeleteGroundBlock(IntVector3Data vector)
        {
            DeleteGroundBlockRelations(vector);
            groundBlocksCache.RemoveAt(groundBlocksCache.Count - 1);
            groundBlockDict.Remove(new IntVector2(vector.X, vector.Z));
            UnityEngine.Object.DestroyImmediate(
                Root.FindChild("GroundBlock_" + vector.X.ToString() + "_" + vector.Z.ToString()).gameObject);
            // Collider keys pack the coordinates as X*100+Z, so (4,5) maps to 405.
            groundColiderDict.Remove(vector.X * 100 + vector.Z);
            ChangeGroundBlockSideWalls();
            ResetAllSelectGroundBlocksStatus();
            CheckSelectGroundBlockStatus();
            PlayerDefineScene.CanLightNum++;
            if (ChangeLightNum != null)
                ChangeLightNum(PlayerDefineScene.CanLightNum);
            ShowGroundBlock();
        }       
    }
}
