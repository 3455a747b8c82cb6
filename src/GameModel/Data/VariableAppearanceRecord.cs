/*
 * Transformation record that reads asset names from JSON and attaches a loaded prefab under the
 * owner's root, optionally with an icon plane that faces the player's camera.
 */
using System.Json;
using GameModel.Control;
using UnityEngine;

namespace GameModel.Data
{
    /// <summary>
    /// 变形记录
    /// </summary>
    public class VariableAppearanceRecord : FunctionRecord
    {
        public override string FunctionName
        {
            get
            {
                return "VariableAppearance";
            }
        }

        public string Bundle { get; set; }

        public string Prefab { get; set; }

        public string IconBundle { get; set; }

        public string Icon { get; set; }

        public override void DeserializeObject(JsonObject jo)
        {
            base.DeserializeObject(jo);
            // Missing keys leave the previous values in place.
            if (jo.ContainsKey("Bundle"))
                Bundle = (string)(jo["Bundle"] as JsonPrimitive);
            if (jo.ContainsKey("Prefab"))
                Prefab = (string)(jo["Prefab"] as JsonPrimitive);
            if (jo.ContainsKey("IconBundle"))
                IconBundle = (string)(jo["IconBundle"] as JsonPrimitive);
            if (jo.ContainsKey("Icon"))
                Icon = (string)(jo["Icon"] as JsonPrimitive);
        }
        public override void Initialize()
        {
            // An empty Prefab means no appearance, so any existing renderer object is destroyed.
            if (string.IsNullOrEmpty(Prefab))
            {
                if (Owner.RendererObject != null)
                {
                    GameObject.Destroy(Owner.RendererObject);
                }
            }
            else
                ResourceLoader.Instance.LoadCloneAsyn(Bundle, Prefab, (go) =>
                {
                    if (Owner.Root == null)
                    {
                        GameObject.Destroy(go);
                        return;
                    }
                    // Colliders are stripped so the appearance adds no collision or hit areas of
                    // its own.
                    var cols = go.GetComponentsInChildren<Collider>();
                    foreach (var item in cols)
                    {
                        GameObject.Destroy(item);
                    }
                    // The clone is kept in Root's local space and is not set as the renderer
                    // object.
                    go.transform.SetParent(Owner.Root, false);
                    if (!string.IsNullOrEmpty(IconBundle))
                    {
                        // Expects an IconPlan child with a Renderer when IconBundle is set.
                        var t = go.FindChildByName("IconPlan");
                        var iconplan = t.GetComponent<Renderer>();
                        var lookat = iconplan.gameObject.AddComponent<LookAtTransform>();

                        // Assumes the current scene is a FreeScene whose player is a FreeActor
                        // with a FreeCamera.
                        lookat.target = ((FreeCamera)((FreeActor)((FreeScene)SceneManager.CurrentScene).CurrentPlayer).camera).Transform;

                        ResourceLoader.Instance.LoadAssetAsyn<Sprite>(IconBundle, Icon, (icon) =>
                        {
                            // The icon loads later, so the renderer and its material are checked
                            // again before the texture is set.
                            if (iconplan != null && iconplan.material != null)
                                iconplan.material.mainTexture = icon.texture;

                        });
                    }
                });
        }
    }
}
