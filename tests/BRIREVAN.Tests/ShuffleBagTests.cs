using System.Collections.Generic;
using BRIREVAN.Random;
using BRIREVAN.Tokens;
using Xunit;

namespace BRIREVAN.Tests
{
    public class ShuffleBagTests
    {
        private static List<int> Deal(ShuffleBag bag, int count)
        {
            var numbers = new List<int>();
            for (int i = 0; i < count; i++)
            {
                numbers.Add(bag.Next().Number);
            }
            return numbers;
        }

        private static ShuffleBag ZenBag(IRandom prng)
        {
            // As Levels/Zen/RandomLevel builds it: 64 stones of each of two kinds.
            var bag = new ShuffleBag(prng);
            bag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 0 }, 64);
            bag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 1 }, 64);
            return bag;
        }

        [Fact]
        public void TheSameSeedDealsTheSameTokensAgain()
        {
            var prng = new ParkerMiller("1A2B3C");
            ShuffleBag bag = ZenBag(prng);
            List<int> first = Deal(bag, 150);

            Assert.Equal(first, Deal(ZenBag(new ParkerMiller("1A2B3C")), 150));
            Assert.NotEqual(first, Deal(ZenBag(new ParkerMiller("5D5D5D")), 150));

            // A level restart reseeds and resets its bag, and deals the same tokens again.
            prng.Seed("1A2B3C");
            bag.Reset();
            Assert.Equal(first, Deal(bag, 150));
        }

        [Fact]
        public void ABagReadBackFromItsJsonWritesTheSameJson()
        {
            // A LAN peer checks its copy of the game against the host's by the JSON they write.
            ShuffleBag bag = ZenBag(new ParkerMiller("1A2B3C"));
            Deal(bag, 50);
            string json = bag.Serialize(false);

            Assert.Equal(json, new ShuffleBag(new ParkerMiller("1A2B3C"), json).Serialize(false));

            // One token added in two runs keeps each run's count.
            var stone = new TokenSerializer { Kind = TokenKind.Stone, Number = 0 };
            bag = new ShuffleBag(new ParkerMiller("1A2B3C"));
            bag.Add(stone, 3);
            bag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 1 });
            bag.Add(stone);
            Assert.Equal(5, new ShuffleBag(new ParkerMiller("1A2B3C"), bag.Serialize(false)).contents.Count);
        }

        [Fact]
        public void ASequenceThenAutoBagWithNoReserveRefillsFromItsOwnTokens()
        {
            var bag = new ShuffleBag(new ParkerMiller("1A2B3C")) { mode = ShuffleBagMode.SequenceThenAuto };
            bag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 0 });
            bag.Add(new TokenSerializer { Kind = TokenKind.Stone, Number = 1 });

            Assert.Equal(new List<int> { 0, 1, 0, 1 }, Deal(bag, 4));
        }
    }
}
