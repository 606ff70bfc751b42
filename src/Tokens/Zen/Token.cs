/*
 * Whenever a token's number is set, swaps its sprite for a "Stones-" sprite chosen by the current
 * campaign level and the stored number.
 */
using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Tokens.Zen
{
    public class Token : BRIREVAN.Tokens.Token
    {
        public Token()
        { }

        protected override void SetNumber(int value)
        {
            base.SetNumber(value);

            var spriteId = TokenSprites.SpriteId(levelNumber: Game.Campaign.Level.Number, value: Number);
            string spriteName = string.Format("Stones-{0}", spriteId.ToString());
            sprite.sprite = SpriteManager.Sprite(spriteName);
        }
    }
}
