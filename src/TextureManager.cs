using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The textures of cards by group, each group a folder of the built-in textures; a texture once
/// loaded is kept until ClearCache.
/// </summary>
public class TextureManager
{
    public static readonly TextureManager Instance = new TextureManager();

    /// <summary>Card portraits, "C" + card id + stars (+ "Gold").</summary>
    public readonly TextureGroup card = new TextureGroup("Texture/Card/");
    /// <summary>Card frames.</summary>
    public readonly TextureGroup cardBg = new TextureGroup("Texture/CardBg/");
    /// <summary>Large card portraits of the hero selection.</summary>
    public readonly TextureGroup cardHD = new TextureGroup("Texture/CardHD/");
    /// <summary>Hero pictures by card id.</summary>
    public readonly TextureGroup cardHero = new TextureGroup("Texture/CardHero/");

    public void ClearCache()
    {
        card.ClearCache();
        cardBg.ClearCache();
        cardHD.ClearCache();
        cardHero.ClearCache();
    }

    public class TextureGroup
    {
        private readonly string folder;
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public TextureGroup(string folder)
        {
            this.folder = folder;
        }

        /// <summary>Shows the texture of the name on the widget, then calls back.</summary>
        public void SetTexture(string name, UITexture tex, VoidDelegate callBack = null)
        {
            Texture texture;
            if (!textures.TryGetValue(name, out texture))
            {
                texture = Resources.Load<Texture2D>(folder + name);
                textures[name] = texture;
            }
            tex.mainTexture = texture;
            if (callBack != null)
            {
                callBack();
            }
        }

        public void ClearCache()
        {
            textures.Clear();
        }
    }
}
