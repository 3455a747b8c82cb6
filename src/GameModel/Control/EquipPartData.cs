/*
 * Per-part equipment state for an avatar: the part, its type data, the owned equip data or null, a
 * temporary type id and the default type id. GetColor answers from owned data when present and
 * from the type's default colors otherwise. LoadOver recolors a loaded part model by baking those
 * colors and a skin tone into a new texture through one shared shader.
 */
using System;
using System.Linq;
using UnityEngine;
using Proto.GameModel;
using GameModel.Data;

namespace GameModel.Control
{
    public class EquipPartData
    {
        static Shader _combinShader;
        static Shader CombinShader
        {
            get
            {
                // Looked up once and kept in a static field shared by all parts.
                if (_combinShader == null)
                {
                    _combinShader = Shader.Find("Custom/CombinAvatarTexture");
                }
                return _combinShader;
            }
        }

        private EquipPart part;
        private long tempType;
        private EquipData data;
        private long defaultType;
        private EquipTypeData typeData;
        private long interactionequips;

        public long InteractionEquips
        {
            get { return interactionequips; }
            set { interactionequips = value; }
        }

        public EquipTypeData TypeData
        {
            get { return typeData; }
            set { typeData = value; }
        }

        public long DefaultType
        {
            get { return defaultType; }
            set { defaultType = value; }
        }

        public EquipData Data
        {
            get { return data; }
            set { data = value; }
        }

        public long TempType
        {
            get { return tempType; }
            set { tempType = value; }
        }

        public EquipPart Part
        {
            get { return part; }
            set { part = value; }
        }

        public UnityEngine.Color GetColor(int index)
        {
            if (this.Data == null)
            {
                // Without owned data a color comes from the type's defaults only when the type has
                // changeable colors and index lies inside DefaultColors; example: with two default
                // colors, index 2 gives white.
                if (TypeData.ChangeableColorCount > 0 && TypeData.DefaultColors!=null && index<TypeData.DefaultColors.Count )
                {
                    return (Color)ProtoHelp.FromProtoData(TypeData.DefaultColors[index]);
                }
                else
                    return Color.white;
            }
            else
            {
                return this.Data.GetColor(index);
            }
        }

        public int ColorCount
        {
            get
            {
                // 0 when no type data is set yet.
                if (TypeData == null) return 0;
                else return TypeData.ChangeableColorCount;
            }
        }

        /// <summary>
        /// The part's loaded model, assigned by AvatarBase once the clone arrives.
        /// </summary>
        public GameObject gameObject;

        public void LoadOver(GameObject go,int skinColor)
        {
            bool isEquip = true;//是否来自equip表
            CombinTexture(go, skinColor);
        }

        private void CombinTexture(GameObject go, int skinColor)
        {
            Renderer[] rds = go.GetComponentsInChildren<Renderer>();
            foreach (var r in rds)
            {
                if (r != null && r.sharedMaterial != null)
                {
                    // Only renderers whose shader name is a key of AvatarExtension.ShaderName are
                    // changed; others keep their material.
                    if (AvatarExtension.ShaderName.ContainsKey(r.sharedMaterial.shader.name))
                    {
                        Material newmat = new Material(Shader.Find(AvatarExtension.ShaderName[r.sharedMaterial.shader.name]));
                        // _SV is set on the shared material before baking, so the bake reads the
                        // skin brightness; being shared, the value also reaches other renderers
                        // using that material asset.
                        r.sharedMaterial.SetFloat("_SV",AvatarExtension.GetColor(this.TypeData.Gender,skinColor).Brightness);
                        Color32 skin = AvatarExtension.GetColor(this.TypeData.Gender, skinColor).Color;
                        // Bakes the first two part colors and the skin color into one texture,
                        // which the new material then carries along with the cutout value read
                        // from _MainCutOut.
                        Texture combinedTex = CombinTextureWithShader.CombinAvatar(CombinShader, r.sharedMaterial, GetColor(0), GetColor(1), skin, Vector2.zero); ;
                        newmat.mainTexture = combinedTex;
                        newmat.SetFloat("_CutOut", r.sharedMaterial.GetFloat("_MainCutOut"));
                        // Only this renderer switches to the new material, and its object moves to
                        // the player layer.
                        r.sharedMaterial = newmat;
                        r.gameObject.layer = SceneManager.PlayerLayer;
                    }
                }
            }
        }

        private void SetColor(GameObject go,int skinColor)
        {
            // Repeats the recoloring on the renderers under the gameObject field, without the
            // layer change.
            Renderer[] rds = gameObject.GetComponentsInChildren<Renderer>();
            foreach (var r in rds)
            {
                if (r != null && r.sharedMaterial != null)
                {
                    if (AvatarExtension.ShaderName.ContainsKey(r.sharedMaterial.shader.name))
                    {
                        Material newmat = new Material(Shader.Find(AvatarExtension.ShaderName[r.sharedMaterial.shader.name]));
                        r.sharedMaterial.SetFloat("_SV", AvatarExtension.GetColor(this.TypeData.Gender, skinColor).Brightness);
                        Color32 skin = AvatarExtension.GetColor(this.TypeData.Gender, skinColor).Color;
                        Texture combinedTex = CombinTextureWithShader.CombinAvatar(CombinShader, r.sharedMaterial, GetColor(0), GetColor(1), skin, Vector2.zero); ;
                        newmat.mainTexture = combinedTex;
                        newmat.SetFloat("_CutOut", r.sharedMaterial.GetFloat("_MainCutOut"));
                        r.sharedMaterial = newmat;
                    }
                }
            }
        }
    }
}
