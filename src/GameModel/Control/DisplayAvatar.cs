/*
 * Preview avatar that builds a model from a prefab name, an animator controller name and a ready
 * part map rather than from actor data. Load chains two asynchronous loads, controller first and
 * prefab second, then hands the clone and the parts to AvatarExtension.
 */
using GameModel.Data;
using Proto.GameModel;
using System.Collections.Generic;
using UnityEngine;

namespace GameModel.Control
{
    public class DisplayAvatar : AvatarBase
    {        
        public DisplayAvatar(GameObject go)
            : base(go)
        {
            this.Data = new AvatarData();
        }
        private GameObject newObj;
        private Animator ani;
        
        public void Load(AvatarLoadStatus loadStatus, string prefab, string animator, Dictionary<EquipPart, EquipPartData> _partDataCache, string animationName = "", bool unTest = true)
        {
            // Keeps the caller's dictionary itself, not a copy, so changes made during loading
            // show in the caller's map too.
            _equipPartDatas = _partDataCache;
            // Quaternion (0, 1, 0, 0) turns the model 180 degrees about the y axis.
            Transform.localRotation = new Quaternion(0, 1, 0, 0);
            AnimatorOverrideController newani = new AnimatorOverrideController();
            ResourceLoader.Instance.LoadAssetAsyn<RuntimeAnimatorController>
                        ("avatar/animatorcontroller/" + animator,
                        animator,
                        delegate(RuntimeAnimatorController anicpll)
                        {
                            ResourceLoader.Instance.LoadCloneAsyn("avatar/role/" + prefab, prefab, delegate(GameObject g)
                            {
                                g.transform.SetParent(Transform, false);
                                ani = g.GetComponent<Animator>();
                                newani.runtimeAnimatorController = anicpll;
                                // The loaded controller is wrapped in an override controller on
                                // the clone's animator, which is left disabled here.
                                ani.runtimeAnimatorController = newani;
                                ani.enabled = false;
                                if (unTest)
                                {
                                    newObj = g;
                                }
                                g.name = "001";
                                // The clone gets its own DisplayAvatar in loadStatus, using the
                                // animator found on the clone.
                                loadStatus.Avatar = new DisplayAvatar(g);
                                loadStatus.Avatar.Animator = ani;
                                AvatarExtension.InitializeAavtar(loadStatus, EquipPartDatas, Transform, delegate()
                                {
                                    // After setup the given state plays if one was named, then
                                    // unused assets are freed.
                                    if (!string.IsNullOrEmpty(animationName))
                                    {
                                        ani.Play(animationName);
                                    }
                                    UnityEngine.Resources.UnloadUnusedAssets();
                                }, unTest);
                            }, 0, UnloadLevel.UnloadScene, true);
                        },
                        0, UnloadLevel.UnloadScene, true);
        }		
    }
}
