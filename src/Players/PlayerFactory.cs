/*
 * Creates the player class for a product code. Core, Puz and Booby get the base Player, while Zen,
 * Jugo and Poker get their own subclasses.
 */
using UnityEngine;

namespace BRIREVAN.Players {
    public class PlayerFactory: IPlayerFactory {
        public PlayerFactory() {
        }

        /// <summary>
        /// Uses the code read from BRIREVAN.Products.Product.ProductCode.
        /// </summary>
        public IPlayer Create() {
            return Create(BRIREVAN.Products.Product.ProductCode);
        }

        public IPlayer Create(ProductCode code) {
            switch (code) {
                case ProductCode.Core:
                case ProductCode.Puz:
                case ProductCode.Booby: {
                        return new BRIREVAN.Players.Player();
                    }
                case ProductCode.Zen: {
                        return new BRIREVAN.Players.Zen.Player();
                    }
                case ProductCode.Jugo: {
                        return new BRIREVAN.Players.Jugo.Player();
                    }
                case ProductCode.Poker: {
                        return new BRIREVAN.Players.Poker.Player();
                    }
            }
            // An unlisted code is logged and still gets a base Player, so callers never receive
            // null.
            Log.Error("PlayerFactory.Factory(code: {0}) unhandled ProductCode", code);
            return new BRIREVAN.Players.Player();
        }
    }
}
