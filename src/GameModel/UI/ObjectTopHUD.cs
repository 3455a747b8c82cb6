/*
 * Concrete scene-object HUD loaded from the "ObjectTopHUD" prefab that turns each frame to match
 * the current player's HUDRotation.
 */
using GameModel.Control;

namespace GameModel.UI
{
    /// <summary>
    /// 场景物体上面只有名字
    /// </summary>
    public class ObjectTopHUD : ObjectHUDBase
    {

        public override string PrefabName
        {
            get
            {
                return "ObjectTopHUD";
            }
        }

        public ObjectTopHUD()
        {
        }

        public override void Update()
        {
            base.Update();

            // The base Update may just have disposed this HUD, so the transform is checked before
            // it is rotated.
            if (Transform != null)
            {
                Transform.rotation = SceneManager.CurrentScene.CurrentPlayer.HUDRotation;
            }
        }
    }
}
