/*
 * Shows a prefab effect on an actor. Start takes an instance from the temporary object pool, or
 * loads one asynchronously when the pool is empty. Both paths end the same way: the instance is
 * parented to a named bone or to the actor's transform, and its audio starts. Dispose runs End,
 * which puts the instance back in the pool under EffectManager.PoolRoot so a later Start can reuse
 * it.
 */
using UnityEngine;
using Proto.GameModel;

namespace GameModel.Control.Effects
{
    /// <summary>
    /// 可视特效
    /// </summary>
    public class VisibleEffect : ActorEffectBase
    {
        /// <summary>
        /// Null until a pooled or loaded instance arrives; End only returns it to the pool when it
        /// is set.
        /// </summary>
        protected GameObject effectObject;

        public override void Start()
        {
            base.Start();
            // Uses Data.Prefab as the pool key, the same key End caches under, so instances cycle
            // between effects of the same prefab.
            object o = ObjectPool.Temp.GetItem(Data.Prefab);
            if (o != null)
            {
                effectObject = (GameObject)o;
                SetEffectParent();
                TryPlayAudio();
            }
            else
            {
                // The effect then appears later, when the load callback runs the same parenting
                // and audio steps.
                Load();
            }
        }

        private void SetEffectParent()
        {
            // With no actor transform or no instance there is nothing to attach to, so the effect
            // disposes itself; End skips pooling when effectObject is null.
            if (Transform == null || effectObject == null)
            {
                Dispose();
                return;
            }

            if (!string.IsNullOrEmpty(Data.Bone))
            {
                // A bone name that no child matches falls back to the actor's root transform
                // instead of leaving the effect unparented.
                GameObject o = Transform.gameObject.FindChildByName(Data.Bone, false);
                if (o != null)
                {
                    effectObject.transform.SetParent(o.transform, false);
                }
                else
                {
                    effectObject.transform.SetParent(Transform, false);
                }
                effectObject.SetActive(true);
            }
            else
            {
                effectObject.transform.SetParent(Transform, false);
                effectObject.SetActive(true);
            }
            effectObject.transform.Reset();
        }

        public override void ResetTime(float value)
        {
            base.ResetTime(value);
            TryPlayAudio();
        }

        /// <summary>
        /// 加载特效资源
        /// </summary>
        public void Load()
        {
            ResourceLoader.Instance.LoadCloneAsyn(Data.PrefabBundle, Data.Prefab, go =>
            {
                effectObject = go;
                SetEffectParent();
                TryPlayAudio();
            }, 0, UnloadLevel.OnExitApplication, true);
        }

        public virtual void TryPlayAudio()
        {
            if (effectObject != null)
            {
                AudioSource source = effectObject.GetComponent<AudioSource>();
                if (source != null)
                {
                    source.enabled = true;
                    // The source is enabled before EffectManager plays it, because a pooled
                    // instance may come back with it disabled.
                    EffectManager.PlayerAudio(source, Transform);
                }
            }
        }

        public virtual void End()
        {
            if (effectObject != null)
            {
                // Cached first, then hidden and moved under the shared pool root, so it no longer
                // follows the actor.
                ObjectPool.Temp.CacheItem(Data.Prefab, effectObject);
                effectObject.SetActive(false);
                effectObject.transform.SetParent(EffectManager.PoolRoot, false);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            End();
        }
    }
}
