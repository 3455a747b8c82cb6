/*
 * Base for HUDs that are loaded from a prefab and attached to a behaviour. Load clones PrefabName
 * from BundleName asynchronously, parents the clone under this HUD's Transform and then calls the
 * subclass's Initialize. If the HUD was disposed before the clone arrives, the clone is destroyed.
 * SetPreWidth is a coroutine that sizes a label to its text after layout.
 */
using GameModel.Control;
using Proto.GameModel;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameModel.UI
{
    /// <summary>
    /// 挂接于角色身上的HUD组件
    /// </summary>
    public abstract class HUDBase : BehaviourBase
    {
        public abstract string PrefabName { get; }
        public virtual string BundleName
        {
            get
            {
                return "ui/commonpanel";
            }
        }
        public abstract void Initialize();

        public virtual void Load()
        {
            ResourceLoader.Instance.LoadCloneAsyn(BundleName, PrefabName, (go) =>
            {
                if (Transform != null && !IsDisposed)
                {
                    go.transform.SetParent(Transform, false);
                    Initialize();
                }
                else
                {
                    GameObject.Destroy(go);
                }
            }, level: UnloadLevel.NoUnload, keep: true);
        }

        public override void Dispose()
        {
            // Destroys the HUD's GameObject together with its loaded children before the base
            // cleanup runs.
            GameObject.Destroy(GameObject);
            base.Dispose();
        }

        public IEnumerator SetPreWidth(TMPro.TextMeshProUGUI text)
        {
            // preferredWidth is only correct once UGUI has measured the new text.
            yield return new WaitForEndOfFrame();//必须等到UGUI的Text计算完尺寸
            // Adds 4 units of padding per side and fixes the height at 20. For example, text 92
            // wide becomes 100×20.
            float prewidth = text.preferredWidth + 8;
            text.rectTransform.sizeDelta = new Vector2(prewidth, 20);
        }
    }
}
