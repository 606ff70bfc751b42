using UnityEngine;

namespace BRIREVAN.Sprites
{
    /// <summary>
    /// Sprite conversions.
    /// </summary>
    public static class SpriteIO
    {
        /// <summary>
        /// A sprite showing the whole texture, pivot at its centre.
        /// </summary>
        public static Sprite TextureToSprite(Texture2D texture, float pixelsPerUnit)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
        }
    }
}
