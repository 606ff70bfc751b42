/*
 * Poker level that sets NumberOfDecks to 2 before calling the base build, which reads it when
 * filling the shuffle bag.
 */
using BRIREVAN.Tokens;
using BRIREVAN.Random;

namespace BRIREVAN.Levels.Poker
{
    public class TwoDeckLevel :BaseLevel
    {
        public TwoDeckLevel(int number) : base(number)
        {
        }

        public TwoDeckLevel(LevelMetadata metadata) : base(metadata)
        {
        }

        protected override Level Build()
        {
            NumberOfDecks = 2;
            return base.Build();
        }
    }
}
