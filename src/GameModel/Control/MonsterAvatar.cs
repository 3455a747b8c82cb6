/*
 * Avatar variant that loads its animator controller asynchronously as a ready override controller,
 * reading type data through actor.AvatarData, then starts part loading the same way the base does
 * for 换装 avatars.
 */
using UnityEngine;
using Proto.GameModel;

namespace GameModel.Control
{
    public class MonsterAvatar:AvatarBase
    {
        public MonsterAvatar(GameObject go)
            : base(go)
        { }

        protected override void LoadAnimatorController()
        {
            ResourceLoader.Instance.LoadAssetAsyn<AnimatorOverrideController>(actor.AvatarData.TypeData.AnimatorBundle, actor.AvatarData.TypeData.AnimatorController, delegate(AnimatorOverrideController anicpll)
            {     
                // Assigned as loaded, with no wrapping, so overrideController is never set by this
                // class.
                animator.runtimeAnimatorController = anicpll;
                if (actor.AvatarData.TypeData.Group == AvatarGroup.换装)
                {
                    animator.enabled = false;
                    LoadAvatarBaseSuccess();
                }
                else
                {
                    animator.enabled = true;
                }
                animator.gameObject.SetActive(false);
                animator.gameObject.SetActive(true);
            }, 0, UnloadLevel.UnloadScene, true);
        }
    }
}
