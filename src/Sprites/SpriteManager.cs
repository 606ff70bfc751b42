using System.Collections.Generic;
using BRIREVAN.Products;
using UnityEngine;

namespace BRIREVAN.Sprites
{
    /// <summary>
    /// Sprites by name, e.g. "Stones-3" or a level id. Each is loaded once from Resources
    /// "&lt;ProductCode&gt;/Sprites/&lt;name&gt;", else "Base/Sprites/&lt;name&gt;", and kept.
    /// </summary>
    public class SpriteManager
    {
        private static SpriteManager instance;

        /// <summary>
        /// Lookups already made, including misses (null).
        /// </summary>
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static SpriteManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpriteManager();
                }
                return instance;
            }
        }

        public bool HasSprite(string name)
        {
            return Sprite(name) != null;
        }

        /// <summary>
        /// The sprite with this name, or null when there is none.
        /// </summary>
        public Sprite Sprite(string name)
        {
            Sprite sprite;
            if (!sprites.TryGetValue(name, out sprite))
            {
                sprite = Resources.Load(string.Format("{0}/Sprites/{1}", Product.ProductCode, name), typeof(Sprite)) as Sprite;
                if (sprite == null)
                {
                    sprite = Resources.Load(string.Format("Base/Sprites/{0}", name), typeof(Sprite)) as Sprite;
                }
                sprites[name] = sprite;
            }
            return sprite;
        }
    }
}
