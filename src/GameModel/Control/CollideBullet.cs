/*
 * Fires a bullet in a straight line. Intialize reuses a pooled object or builds a new one, and
 * Update advances it each frame until it has travelled Range from its start.
 */
using GameModel.Data;
using Proto.GameModel;
using UnityEngine;

namespace GameModel.Control
{
    public class CollideBullet : BulletBase
    {
        public Vector3 Direction;

        public virtual CollideBullet Intialize(long type, Vector3 position, Vector3 forward, float range)
        {
            BulletTypeData td = DataManager.FindBulletType(type);
            bool isTemp = true;
            var go = (GameObject) ObjectPool.Temp.GetItem(td.Prefab);
            // On a pool miss, a fresh object gets a kinematic, gravity-free rigidbody and later
            // its visual through Load. Pooled objects already carry their visual child.
            if (go == null)
            {
                go = new GameObject(td.Name);
                isTemp = false;
                Rigidbody rigid = go.AddComponent<Rigidbody>();
                rigid.useGravity = false;
                rigid.isKinematic = true;
            }
            else
            {
                go.transform.SetParent(EffectManager.effctRoot, false);
                go.SetActive(true);
            }

            BehaviourManager.AddGameCompoent(go, this);
            Range = range;
            TypeData = td;
            StartPosition = position;
            Direction = forward;
            if (!isTemp)
            {
                Load();
            }

            return this;
        }

        public override void Update()
        {
            base.Update();
            Transform.position += Direction * Speed * Time.deltaTime;
            // Example: a speed of 20 and a range of 10 dispose the bullet after about half a
            // second.
            if (Vector3.Distance(Transform.position, StartPosition) >= Range)
            {
                Dispose();
            }
        }
    }
}
