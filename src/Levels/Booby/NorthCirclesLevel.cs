using System;
using BRIREVAN.Random;
using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Levels.Booby {
	public class NorthCirclesLevel : Zen.RandomLevel {
		public NorthCirclesLevel(int number) : base(number) {
		}
		public NorthCirclesLevel(LevelMetadata metadata) : base(metadata) {
		}

		override protected Level Build() {
			base.Build(); //Board will be created by base

			//Create shuffle bag of token ids
			ShuffleBag tokensBag = new ShuffleBag(Prng);
			//Add a single circle stone token to the shuffle bag
			tokensBag.Add(new TokenSerializer() { Kind = TokenKind.Stone, Flavor = TokenFlavor.Circle, Number = 0, }, 1);
			// AutoRefill makes the one-token bag refill every time, so the North spawn points
			// always produce circle stones.
			tokensBag.mode = ShuffleBagMode.AutoRefill;
			//Assign the shuffle bag to the North deck spawn points
			foreach(string id in NorthDeckIds) {
				// Find returns null for an id with no spawn point, and the next line would then
				// throw.
				Random.ISpawnPoint spawnPoint = SpawnPoints.Find(sp => sp.Id == id);
				spawnPoint.ShuffleBag = tokensBag;
			}
			return this;
		}
	}
}
