/*
 * Zen level with one auto-refilling shuffle bag, filled with stones numbered 0 and 1, that every
 * spawn point and the level share. It defaults to four magic squares per level. Its id is always
 * "L" followed by the number, and setting an id only logs an error.
 */
using BRIREVAN.Tokens;
using BRIREVAN.Random;

namespace BRIREVAN.Levels.Zen
{
	public class RandomLevel
		: Level
	{
        #region Constructors
        public RandomLevel(int number)
            : base(number)
        {
        }
		
		public RandomLevel(LevelMetadata metadata)
            : base(metadata)
        {
		}

        protected override void Initialize()
        {
            base.Initialize();
            // NOTE: default value for the ZenLevel
            this.MagicSquaresPerLevel = 4;
        }

        protected override Level Build()
        {
			base.Build();
            ShuffleBag shuffleBag = new ShuffleBag(Prng);
            // 16 * 4 gives 64 stones of each number, so the bag holds 128 stones in all.
            shuffleBag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 0 }, 16 * 4);   // for a 4x4 board
            shuffleBag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 1 }, 16 * 4);   // for a 4x4 board
            shuffleBag.mode = ShuffleBagMode.AutoRefill;
            foreach (ISpawnPoint spawnPoint in SpawnPoints)
			{
				spawnPoint.ShuffleBag = shuffleBag;
			}
			ShuffleBag = shuffleBag;

			return this;
		}
        #endregion

        #region LevelBase
        protected override void SetNumber(int value)
        {
            number = value;
        }

        protected override string GetId()
        {
            // For example, level number 7 gives the id "L7".
            return string.Format("L{0}", Number);
        }

        protected override void SetId(string value)
        {
            Log.Error("Zen.RandomLevel.SetId() NOT SUPPORTED IN ZEN PRODUCT");
        }
        #endregion
	}
}
