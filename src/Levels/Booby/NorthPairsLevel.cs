using BRIREVAN.Random;
using BRIREVAN.Tokens;

namespace BRIREVAN.Levels.Booby {
	/// <summary>
	/// Feeds the north spawn points with the stones the Booby board pairs: circles and triangles,
	/// each with its Booby variant.
	/// </summary>
	public class NorthPairsLevel : Zen.RandomLevel {
		public NorthPairsLevel(int number) : base(number) {
		}

		public NorthPairsLevel(LevelMetadata metadata) : base(metadata) {
		}

		override protected Level Build() {
			base.Build();
			ShuffleBag tokensBag = new ShuffleBag(Prng);
			foreach(TokenFlavor flavor in new[] { TokenFlavor.Circle, TokenFlavor.BoobyCircle, TokenFlavor.Triangle, TokenFlavor.BoobyTriangle }) {
				tokensBag.Add(new TokenSerializer() { Kind = TokenKind.Stone, Flavor = flavor, Number = 0 }, 4);
			}
			tokensBag.mode = ShuffleBagMode.AutoRefill;
			foreach(string id in NorthDeckIds) {
				SpawnPoints.Find(sp => sp.Id == id).ShuffleBag = tokensBag;
			}
			return this;
		}
	}
}
