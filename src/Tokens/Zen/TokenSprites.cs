/*
 * Maps a campaign level and a token value to a sprite id. SpriteId folds the level into a table of
 * 32 entries, each holding two ids, and the token value picks between them: zero takes the first,
 * anything else the second. The table repeats every 32 levels, except that levels past 32 swap one
 * id in the first two entries. The Zen Token builds its sprite name from the returned id.
 */
using BRIREVAN.Tokens;
using BRIREVAN.UI;
using UnityEngine;

namespace BRIREVAN.Tokens.Zen
{
    public class TokenSprites
    {
        public TokenSprites()
        { }

        /// <summary>
        /// Example: level 3 with value 0 returns 14 and with value 5 returns 27; level 35 folds to
        /// index 3 and returns the same pair.
        /// </summary>
        public static int SpriteId(int levelNumber, int value)
        {
            int prevLevelSpriteId = 0;
            int currLevelSpriteId = 0;
            
            int maxLevelNumber = 32;
            // True for every level above 32, so a second pass through the table can differ from
            // the first.
            bool isOverride = levelNumber > maxLevelNumber;
            // For positive levels this yields 1..31, and multiples of 32 give 0, which the next
            // step turns into 32; level 64 therefore uses case 32 and returns 38 or 39.
            int index = levelNumber % maxLevelNumber;
            // Level 0 also lands here and is treated as level 32.
            if (index == 0)
            {
                index = maxLevelNumber;
            }
            
            switch (index)
            {    
                // Only cases 1 and 2 look at isOverride: level 1 returns 1 or 2, while level 33
                // returns 1 or 40.
                case 1:
                    prevLevelSpriteId = 1;
                    currLevelSpriteId = isOverride ? 40 : 2;
                    break;
                
                // Its first id matches case 1's second id in both passes, so level 2 returns 2 or
                // 14 and level 34 returns 40 or 14.
                case 2:
                    prevLevelSpriteId = isOverride ? 40 : 2;
                    currLevelSpriteId = 14;
                    break;
                
                case 3:
                    prevLevelSpriteId = 14;
                    currLevelSpriteId = 27;
                    break;
                
                case 4:
                    prevLevelSpriteId = 27;
                    currLevelSpriteId = 19;
                    break;

                case 5:
                    prevLevelSpriteId = 19;
                    currLevelSpriteId = 28;
                    break;

                case 6:
                    prevLevelSpriteId = 28;
                    currLevelSpriteId = 15;
                    break;

                case 7:
                    prevLevelSpriteId = 15;
                    currLevelSpriteId = 21;
                    break;

                case 8:
                    prevLevelSpriteId = 21;
                    currLevelSpriteId = 38;
                    break;

                case 9:
                    prevLevelSpriteId = 12;
                    currLevelSpriteId = 23;
                    break;

                case 10:
                    prevLevelSpriteId = 23;
                    currLevelSpriteId = 18;
                    break;

                case 11:
                    prevLevelSpriteId = 18;
                    currLevelSpriteId = 10;
                    break;

                case 12:
                    prevLevelSpriteId = 10;
                    currLevelSpriteId = 24;
                    break;

                case 13:
                    prevLevelSpriteId = 24;
                    currLevelSpriteId = 17;
                    break;

                case 14:
                    prevLevelSpriteId = 17;
                    currLevelSpriteId = 6;
                    break;

                case 15:
                    prevLevelSpriteId = 6;
                    currLevelSpriteId = 25;
                    break;

                case 16:
                    prevLevelSpriteId = 25;
                    currLevelSpriteId = 38;
                    break;

                case 17:
                    prevLevelSpriteId = 11;
                    currLevelSpriteId = 30;
                    break;

                case 18:
                    prevLevelSpriteId = 30;
                    currLevelSpriteId = 3;
                    break;

                case 19:
                    prevLevelSpriteId = 3;
                    currLevelSpriteId = 29;
                    break;

                case 20:
                    prevLevelSpriteId = 29;
                    currLevelSpriteId = 16;
                    break;

                case 21:
                    prevLevelSpriteId = 16;
                    currLevelSpriteId = 27;
                    break;

                case 22:
                    prevLevelSpriteId = 27;
                    currLevelSpriteId = 14;
                    break;

                case 23:
                    prevLevelSpriteId = 14;
                    currLevelSpriteId = 8;
                    break;

                case 24:
                    prevLevelSpriteId = 8;
                    currLevelSpriteId = 38;
                    break;

                case 25:
                    prevLevelSpriteId = 22;
                    currLevelSpriteId = 9;
                    break;

                case 26:
                    prevLevelSpriteId = 9;
                    currLevelSpriteId = 20;
                    break;

                case 27:
                    prevLevelSpriteId = 20;
                    currLevelSpriteId = 26;
                    break;

                case 28:
                    prevLevelSpriteId = 26;
                    currLevelSpriteId = 15;
                    break;

                case 29:
                    prevLevelSpriteId = 15;
                    currLevelSpriteId = 28;
                    break;

                case 30:
                    prevLevelSpriteId = 28;
                    currLevelSpriteId = 12;
                    break;

                case 31:
                    prevLevelSpriteId = 12;
                    currLevelSpriteId = 1;
                    break;

                case 32:
                    prevLevelSpriteId = 38;
                    currLevelSpriteId = 39;
                    break;

                // Reached when the level is negative and not a multiple of 32, since the C#
                // remainder keeps the sign (level -1 gives index -1); the error is logged and the
                // ids of case 1 without override are returned.
                default:
                    Log.Error(string.Format("TokenSprites.SpriteId(levelNumber: {0}, value: {1}) unhandled levelNumber at index={2}", levelNumber, value, index));
                    prevLevelSpriteId = 1;
                    currLevelSpriteId = 2;
                    break;
            }
            
            // Only a value of exactly zero takes the first id; every other value, negative ones
            // included, takes the second.
            if (value == 0)
            {
                return prevLevelSpriteId;  
            }

            return currLevelSpriteId;
        }
    }
}
