/*
 * Builds the deck for a poker level. After the base build, one single-shot shuffle bag gets every
 * card of four suits with values 2 through 14, each added with a count of NumberOfDecks. That same
 * bag is then given to every spawn point and to the level. The level counts as levelled up once
 * fewer than five cards remain in the bag.
 */
using System.Collections.Generic;

using BRIREVAN.Tokens;
using BRIREVAN.Random;
using System;

namespace BRIREVAN.Levels.Poker
{
    public abstract class BaseLevel
        : Level
    {
        #region Fields
        /// <summary>
        /// Count used for each of the 52 suit/value cards added in Build, so it must be set before
        /// Build runs, as TwoDeckLevel does.
        /// </summary>
        public int NumberOfDecks { get; set; }
        #endregion
        public BaseLevel(int number)
            : base(number)
        {
        }

        public BaseLevel(LevelMetadata metadata)
            : base(metadata)
        {
        }

        protected override Level Build()
        {
            base.Build();

            List<TokenFlavor> flavors = new List<TokenFlavor> { TokenFlavor.Heart, TokenFlavor.Diamond, TokenFlavor.Club, TokenFlavor.Spade };
            ShuffleBag shuffleBag = new ShuffleBag(Prng);
            foreach (TokenFlavor flavor in flavors)
            {
                for (int value = 2; value <= 14; value++)
                {
                    shuffleBag.Add(new TokenSerializer { Kind = TokenKind.Card, Flavor = flavor, Number = value }, NumberOfDecks);
                }
            }
            shuffleBag.mode = ShuffleBagMode.SingleShot;

            foreach (ISpawnPoint spawnPoint in SpawnPoints)
            {
                spawnPoint.ShuffleBag = shuffleBag;
            }
            
            ShuffleBag = shuffleBag;

            return this;
        }

        protected override bool GetIsLevelUp()
        {
            // True once the bag's contents drop to 4 or fewer.
            return ShuffleBag.contents.Count < 5;
        }
    }
}
