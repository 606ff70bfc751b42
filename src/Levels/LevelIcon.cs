/*
 * Builds level icons. TokenColor maps a token's kind and number to a colour. GenerateIconTexture
 * reads a level's token layout JSON and paints one square per token onto an 8x8 grid texture. Icon
 * turns that texture into a sprite when SpriteManager has no sprite under the level's Id.
 * IconByLeaderboardId looks a level up in the campaign builder and defers to Icon, and both colour
 * tables are static, created on first read and then shared by every call.
 */
using BRIREVAN.Campaigns;
using BRIREVAN.Products;
using BRIREVAN.Sprites;
using BRIREVAN.Tokens;
using BRIREVAN.Tokens.Jugo;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Linq;
using UnityEngine;

namespace BRIREVAN.Levels
{
    // 
    // LevelIcon
    //
    public static class LevelIcon
    {
        private static TokenProtoColors tokenProtoColors;
        private static TokenNumberColors tokenNumberColors = null;
        /// <summary>
        /// Created on first read and reused afterwards, so all icons share one colour table;
        /// TokenProtoColors below works the same way.
        /// </summary>
        public static TokenNumberColors TokenNumberColors
        {
            get
            {
                if (tokenNumberColors == null)
                {
                    tokenNumberColors = new TokenNumberColors();
                }
                return tokenNumberColors;
            }
        }
        public static TokenProtoColors TokenProtoColors
        {
            get
            {
                if (tokenProtoColors == null)
                {
                    tokenProtoColors = new TokenProtoColors();
                }
                return tokenProtoColors;
            }
        }

        /// <summary>
        /// Picks the block colour for one token. Particle tokens use Number 1 to 14 to choose from
        /// TokenNumberColors, Proto tokens compare Number against TokenName values, and Void is
        /// black. Unknown numbers are logged and fall back to the first colour of their table, and
        /// an unhandled Kind is logged and returns the initial black.
        /// </summary>
        public static Color TokenColor(TokenSerializer serializer)
        {
            Color c = Color.black;
            switch (serializer.Kind)
            {
                case TokenKind.Particle:
                    switch (serializer.Number)
                    {
                        case 1: { c = TokenNumberColors.number1; } break;
                        case 2: { c = TokenNumberColors.number2; } break;
                        case 3: { c = TokenNumberColors.number3; } break;
                        case 4: { c = TokenNumberColors.number4; } break;
                        case 5: { c = TokenNumberColors.number5; } break;
                        case 6: { c = TokenNumberColors.number6; } break;
                        case 7: { c = TokenNumberColors.number7; } break;
                        case 8: { c = TokenNumberColors.number8; } break;
                        case 9: { c = TokenNumberColors.number9; } break;
                        case 10: { c = TokenNumberColors.number10; } break;
                        case 11: { c = TokenNumberColors.number11; } break;
                        case 12: { c = TokenNumberColors.number12; } break;
                        case 13: { c = TokenNumberColors.number13; } break;
                        case 14: { c = TokenNumberColors.number14; } break;
                        // Any Number outside 1..14, such as 0 or 15, is logged as an error and
                        // drawn in the number1 colour, so the icon still renders.
                        default:
                            {
                                Log.Error(string.Format("LevelIcon.TokenColor() unexpected Number={0}", serializer.Number));
                                c = TokenNumberColors.number1;
                            } break;
                    }
                    break;
                case TokenKind.Proto:
                    switch (serializer.Number)
                    {
                        case (int)TokenName.PipLower: { c = TokenProtoColors.PiCherry; } break;
                        case (int)TokenName.PipMiddle: { c = TokenProtoColors.PiLemon; } break;
                        case (int)TokenName.PipHigher: { c = TokenProtoColors.PiBlueberry; } break;
                        case (int)TokenName.OmegaLower: { c = TokenProtoColors.OmPlus; } break;
                        case (int)TokenName.OmegaHigher: { c = TokenProtoColors.OmMinus; } break;
                        // Unlisted proto numbers only log a warning, unlike the particle case, and
                        // draw as PiCherry.
                        default:
                            {
                                Log.Warning(string.Format("LevelIcon.TokenColor() unexpected Proto Number={0}", serializer.Number));
                                c = TokenProtoColors.PiCherry;
                            } break;
                    }
                    break;
                case TokenKind.Void:
                    {
                        c = Color.black;
                    }
                    break;
                default:
                    {
                        Log.Error(string.Format("LevelIcon.TokenColor() Kind={0} not handled", serializer.Kind));
                    }
                    break;
            }
            return c;
        }

        //
        // blockSize  = 22 // 16 28
        // padding    =  4 //  2 4
        // colorDepth = Color32 size is 4 bytes/pixel
        //
        // create a icon from the level layout tokens
        // Currently the puzzle grids are 8x8 tokens
        // there are ~64 tokens per layout
        //
        public static Texture2D GenerateIconTexture(LevelMetadata metadata, int blockSize = 22, int padding = 4, bool transparent = true)
        {
            // Returns null when no JSON text can be found. Otherwise it returns a texture of side
            // padding + 8 * (blockSize + padding) pixels; with the defaults 22 and 4 that is 4 + 8
            // * 26 = 212 pixels square. Any exception is logged and whatever texture exists at
            // that point is returned, which is null if the exception came before the texture was
            // created.
            string contents = null;
            string assetPath = metadata.Icon;
            Texture2D texture = null;
            Dictionary<string, TokenSerializer> tokens = new Dictionary<string, TokenSerializer>();
            try
            {
                // metadata.Icon is first tried as a file path on disk; otherwise it is treated as
                // a Resources path under the product code and the fixed C1 campaign folder.
                if (File.Exists(assetPath))
                {
                    contents = File.ReadAllText(assetPath);
                }
                else
                {
                    string sProduct = Product.ProductCode.ToString();
                    assetPath = string.Join("/", new List<string> { sProduct, "Campaigns", "C1", metadata.Icon }.ToArray());

                    TextAsset asset = (TextAsset)Resources.Load(assetPath, typeof(TextAsset));
                    if (asset != null)
                    {
                        contents = asset.text;
                    }
                    // An empty or missing icon asset falls through to the level's Layout, which is
                    // read from the same folder and parsed the same way.
                    if (string.IsNullOrEmpty(contents))
                    {
                        // try the layout
                        assetPath = string.Join("/", new List<string> { sProduct, "Campaigns", "C1", metadata.Layout }.ToArray());
                        asset = (TextAsset)Resources.Load(assetPath, typeof(TextAsset));
                        if (asset != null)
                        {
                            contents = asset.text;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(contents))
                {
                    JsonData jason = JsonMapper.ToObject(contents);
                    // Each key of the tokens object is a grid position written as column:row, and
                    // each value is handed to TokenSerializer as JSON. Without a tokens key the
                    // dictionary stays empty and the icon is plain background.
                    if (jason.Keys.Contains("tokens"))
                    {
                        JsonData jTokens = jason["tokens"];
                        tokens.Clear();
                        foreach (string key in jTokens.Keys)
                        {
                            tokens[key] = new TokenSerializer(jTokens[key].ToJson());
                        }
                    }
                }
                else
                {
                    // Returning here skips texture creation entirely, so callers must handle null.
                    return null;
                }

                // all icons are 8x8
                int tokenRows = 8;
                int tokenColumns = 8;

                // figure out how big to make the icon
                int w = (padding + (blockSize * tokenColumns) + (padding * tokenColumns));
                int h = w;

                // figure out where in the bitmask to start
                int destX = 0;
                int destY = 0;

                //
                // the expected pixels needed to write
                //
                int blockCount = (blockSize * blockSize);
                var block = new Color[blockCount];

                // creates a blank texture
                texture = new Texture2D(w, h, TextureFormat.ARGB32, false);

                // clear the icon
                var backgroundColor = transparent ? Color.clear : (Color)new Color32(236, 230, 208, 255);
                for (int y = 0; y < h; ++y)
                {
                    for (int x = 0; x < w; ++x)
                    {
                        texture.SetPixel(x, y, backgroundColor);
                    }
                }
                texture.Apply(false, false);

                // write the puzzle buffer into the texture
                // icon coordinate system starts at bottom left
                // puzzle coordinate system starts at top left
                for (int r = tokenRows - 1; r >= 0; --r)
                {
                    for (int c = 0; c < tokenColumns; ++c)
                    {
                        // the key into the layout is backwards
                        string key = string.Format("{0}:{1}", c, r);
                        // Each cell steps by blockSize + padding. For column 7 with the defaults,
                        // destX = 4 + 7 * 26 = 186, so the block spans 186..207 and leaves 4
                        // padding pixels at the right edge of the 212 pixel texture. destY uses r
                        // the same way from the bottom edge, so the direction of the row loop does
                        // not change where a block lands.
                        destX = padding + (c * blockSize) + (padding * c);
                        destY = padding + (r * blockSize) + (padding * r);
                        // Grid cells with no token keep the background colour.
                        if (tokens.ContainsKey(key))
                        {
                            // set the texture
                            TokenSerializer serializer = tokens[key];
                            Color color = TokenColor(serializer);
                            // Alpha is forced to 1 so that a token colour with transparency still
                            // draws opaque over a clear background.
                            color = new Color(color.r, color.g, color.b, 1);
                            for (int j = 0; j < blockCount; ++j)
                            {
                                block[j] = color;
                            }
                            texture.SetPixels(destX, destY, blockSize, blockSize, block);
                            // Apply pushes the pixels set so far to the texture used for
                            // rendering, block by block.
                            texture.Apply(false, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("LevelIcon.GenerateIconTexture(" +
                                                               "metadata: {0}" +
                                                               ", blockSize: {1}" +
                                                               ", padding: {2}" +
                                                               ", transparent: {3}" +
                                                               ") failed {4}",
                                                                metadata,
                                                                blockSize,
                                                                padding,
                                                                transparent,
                                                                ex));
            }
            return texture;
        }

        /// <summary>
        /// Resolution order is a sprite registered under metadata.Id, then a newly generated icon
        /// texture, then the sprite named Default. Called with no metadata it goes straight to the
        /// default, and it returns null if that is missing too. A generated sprite is not stored
        /// here, so each call regenerates it.
        /// </summary>
        public static Sprite Icon(LevelMetadata metadata = null)
        {
            Sprite sprite = null;
            const string defaultSpriteName = "Default";
            if (metadata != null)
            {
                string id = metadata.Id;
                // first look for the serialized metadata icon
                if (SpriteManager.Instance.HasSprite(id))
                {
                    sprite = SpriteManager.Instance.Sprite(id);
                }
                else
                {
                    // otherwise attempt to generate one from the level layout
                    Texture2D texture = LevelIcon.GenerateIconTexture(metadata);
                    if (texture != null)
                    {
                        sprite = SpriteIO.TextureToSprite(texture, 200f);
                    }
                }
            }

            if (sprite == null)
            {
                // attempt to return the default underbelly
                if (SpriteManager.Instance.HasSprite(defaultSpriteName))
                {
                    sprite = SpriteManager.Instance.Sprite(defaultSpriteName);
                }
            }
            return sprite;
        }

        /// <summary>
        /// Finds the first campaign level whose LeaderboardId equals the argument; with no match,
        /// Find gives null and Icon returns the default sprite.
        /// </summary>
        public static Sprite IconByLeaderboardId(string leaderboardId)
        {
            List<LevelMetadata> levels = CampaignFactory.Builder.Levels;
            LevelMetadata metadata = levels.Find((l) => { return l.LeaderboardId == leaderboardId; });
            return Icon(metadata);
        }
    }
}
