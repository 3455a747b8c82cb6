/*
 * Base for pooled bullet behaviours. Type data supplies the speed, radius and prefab, and Start
 * places the object at StartPosition. Load attaches the visual clone, and Dispose parks the object
 * in the temporary pool, keyed by prefab, for later reuse.
 */
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control
{
    public abstract class BulletBase : BehaviourBase
    {
        public Vector3 StartPosition { get; set; }

        public BulletTypeData TypeData { get; set; }

        public float Speed
        {
            get { return TypeData.Speed; }
        }

        public float Range { get; set; }

        public float Radius
        {
            get { return TypeData.Radius; }
        }

        public override void Start()
        {
            base.Start();
            Transform.position = StartPosition;
        }

        public void Load()
        {
            ResourceLoader.Instance.LoadCloneAsyn(TypeData.PrefabBundle, TypeData.Prefab, LoadSuccess,
                loadAssetLevel: UnloadLevel.Never);
        }

        /// <summary>
        /// Runs when the asynchronous clone finishes. If the bullet has lost its Transform by then,
        /// the clone is destroyed rather than left without a parent.
        /// </summary>
        private void LoadSuccess(GameObject go)
        {
            if (Transform == null)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            go.transform.SetParent(Transform, false);
        }

        public override void Dispose()
        {
            if (GameObject != null)
            {
                GameObject.SetActive(false);
                GameObject.transform.SetParent(EffectManager.PoolRoot,false);
                ObjectPool.Temp.CacheItem(TypeData.Prefab, GameObject);
            }

            base.Dispose();
        }
    }
}
