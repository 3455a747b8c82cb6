using UnityEngine;

/// <summary>
/// Bakes coloured textures by drawing the source through a colouring shader.
/// </summary>
public static class CombinTextureWithShader
{
    /// <summary>
    /// The avatar part's texture with its cloth colours and skin colour applied.
    /// </summary>
    public static Texture CombinAvatar(Shader shader, Material source, Color clothColor, Color clothColor1, Color32 skinColor, Vector2 offset)
    {
        Material m = new Material(shader);
        m.CopyPropertiesFromMaterial(source);
        m.SetColor("_ClothColor", clothColor);
        m.SetColor("_ClothColor1", clothColor1);
        m.SetColor("_SkinColor", skinColor);
        m.SetTextureOffset("_MainTex", offset);
        return Render(source.mainTexture, m);
    }

    /// <summary>
    /// An item icon: main tinted by the two colours where the two masks are set.
    /// </summary>
    public static Texture2D CombinItem(Shader shader, Texture main, Texture mask, Texture mask1, Color clothColor, Color clothColor1)
    {
        Material m = new Material(shader);
        m.SetTexture("_MainTex", main);
        m.SetTexture("_ClothMask", mask);
        m.SetTexture("_ClothMask1", mask1);
        m.SetColor("_ClothColor", clothColor);
        m.SetColor("_ClothColor1", clothColor1);
        return Render(main, m);
    }

    private static Texture2D Render(Texture source, Material material)
    {
        RenderTexture rt = RenderTexture.GetTemporary(source.width, source.height);
        Graphics.Blit(source, rt, material);
        RenderTexture active = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D result = new Texture2D(source.width, source.height);
        result.ReadPixels(new Rect(0, 0, source.width, source.height), 0, 0);
        result.Apply();
        RenderTexture.active = active;
        RenderTexture.ReleaseTemporary(rt);
        Object.Destroy(material);
        return result;
    }
}
