/*
 * Appearance record under its own function name that swaps the owner's renderer object for a
 * loaded prefab and rebuilds it whenever it is reset.
 */
using System.Json;
using UnityEngine;

namespace GameModel.Data
{
    public class GrowthAwardRecord:VariableAppearanceRecord
    {
        public override string FunctionName
        {
            get
            {
                return "GrowthAwardRecord";
            }
        }
        public override void Initialize()
        {
            if (string.IsNullOrEmpty(Prefab))
            {
                if (Owner.RendererObject != null)
                {
                    GameObject.Destroy(Owner.RendererObject);
                }
            }
            else
                ResourceLoader.Instance.LoadCloneAsyn(Bundle, Prefab, delegate(GameObject go)
                {
                    // The owner may have been torn down while the prefab loaded; in that case the
                    // clone is destroyed instead of attached.
                    if (Owner.Root == null)
                    {
                        GameObject.Destroy(go);
                        return;
                    }
                    Owner.SetRendererObject(go);
                });
        }
        public override void Reset(JsonObject jo)
        {
            base.Reset(jo);
            // The fields are reread before Initialize because it uses Prefab and Bundle.
            DeserializeObject(jo);
            Initialize();
        }
    }
}
