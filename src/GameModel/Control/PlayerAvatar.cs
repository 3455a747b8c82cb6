/*
 * Player avatar whose StartFly and StopFly toggle the animator's isFlying bool; everything else
 * comes from AvatarBase.
 */
using UnityEngine;

namespace GameModel.Control
{
    public class PlayerAvatar:AvatarBase
    {
        public PlayerAvatar(GameObject go)
            : base(go)
        { }

        public override void StartFly()
        {
                animator.SetBool("isFlying", true);
        }

        public override void StopFly()
        {
                animator.SetBool("isFlying", false);
        }
    }
}
