/*
 * Spins its object about its local up axis by speed degrees per second, scaled by frame time.
 */
using UnityEngine;

namespace GameModel.Control
{
    public class RotateBehaviour : BehaviourBase
    {
        public int speed;

        public override void Update()
        {
            base.Update();
            Transform.Rotate(Vector3.up,speed*Time.deltaTime);
        }
    }
}
