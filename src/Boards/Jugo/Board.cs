using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AutoMotion;
using LitJson;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Events.Jugo;
using BRIREVAN.Players.Jugo;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Jugo
{
    /// <summary>
    /// The Jugo puzzle. The level's layout places its tokens: particles numbered 1 to 14, the
    /// protos (the pies 16 to 18, the white omega 19 and the black omega 20) and voids. A move puts
    /// a token onto a neighbour; both tiles must hold a token and one of them must not have been
    /// visited yet. Both are then visited (highlighted) and the first is left empty:
    /// - two tokens that join make a new one on the second tile (TokenAddEvent): equal particles or
    ///   pies make the next number (after 14 comes the first pie, after the last pie the white
    ///   omega), particles adding up to 15 make the first pie, two different pies the black omega,
    ///   and the two omegas a void;
    /// - a token put into a void is sacrificed to it (TokenSacrificeEvent);
    /// - a void put onto a token grabs it with the claw (TokenGrabEvent).
    /// When every tile has been visited, the level bonus is scored and the level is up.
    /// </summary>
    public class Board : BRIREVAN.Boards.Board
    {
        public BoardAnimations clawAnimations = new BoardAnimations();

        Coordinate moveFrom;
        Coordinate moveTo;
        bool bonusDone;

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<BoardScoreBonusDoneEvent>(OnBoardScoreBonusDone);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<BoardScoreBonusDoneEvent>(OnBoardScoreBonusDone);
        }

        void OnBoardScoreBonusDone(BoardScoreBonusDoneEvent e)
        {
            bonusDone = true;
        }

        /// <summary>
        /// The token the two make when the first is put onto the second, or null when they do not
        /// join.
        /// </summary>
        static TokenSerializer Made(Token from, Token to)
        {
            if (from.Kind == TokenKind.Particle && to.Kind == TokenKind.Particle && (from.Number == to.Number || from.Number + to.Number == 15))
            {
                int number = from.Number == to.Number ? from.Number + 1 : 15;
                return number < 15 ? new TokenSerializer { Kind = TokenKind.Particle, Number = number, Flavor = to.Flavor } : Proto(TokenName.PipLower);
            }
            if (IsPie(from) && IsPie(to))
            {
                return Proto(from.Number != to.Number ? TokenName.OmegaHigher : from.Number < (int)TokenName.PipHigher ? (TokenName)(from.Number + 1) : TokenName.OmegaLower);
            }
            if (IsOmega(from) && IsOmega(to) && from.Flavor != to.Flavor)
            {
                return new TokenSerializer { Kind = TokenKind.Void };
            }
            return null;
        }

        static TokenSerializer Proto(TokenName name)
        {
            TokenFlavor flavor = name == TokenName.OmegaLower ? TokenFlavor.OmegaWhite : name == TokenName.OmegaHigher ? TokenFlavor.OmegaBlack : TokenFlavor.None;
            return new TokenSerializer { Kind = TokenKind.Proto, Number = (int)name, Flavor = flavor };
        }

        static bool IsPie(Token token)
        {
            return token.Kind == TokenKind.Proto && token.Number >= (int)TokenName.PipLower && token.Number <= (int)TokenName.PipHigher;
        }

        static bool IsOmega(Token token)
        {
            return token.Flavor == TokenFlavor.OmegaBlack || token.Flavor == TokenFlavor.OmegaWhite;
        }

        /// <summary>
        /// A neighbour in the move region, with a tile not visited yet, that joins, takes the
        /// token into a void or grabs it with a void.
        /// </summary>
        public override BoardMove ValidMove(Coordinate from, Coordinate to)
        {
            if (base.ValidMove(from, to) == BoardMove.None || (!MatchRegion.Contains(from.Key) && !MatchRegion.Contains(to.Key)))
            {
                return BoardMove.None;
            }
            Token fromToken = TokenAt(from);
            Token toToken = TokenAt(to);
            bool voids = (fromToken.Kind == TokenKind.Void) != (toToken.Kind == TokenKind.Void);
            return voids || Made(fromToken, toToken) != null ? BoardMove.Swap : BoardMove.None;
        }

        public override void SelectedCoordinate(Coordinate coordinate)
        {
            Events.Raise(new BoardTokenSoundEvent() { Board = this, Coordinate = coordinate, SoundOn = true });
            base.SelectedCoordinate(coordinate);
        }

        public override void Swap(Coordinate from, Coordinate to)
        {
            moveFrom = from;
            moveTo = to;
            base.Swap(from, to);
        }

        /// <summary>
        /// The move slid the token onto its neighbour's tile: the grab, sacrifice or join leaves
        /// one token there, and the tile it came from empty; both tiles are visited. The last
        /// tile visited scores the level bonus.
        /// </summary>
        protected override IEnumerator DoResolveMove()
        {
            Coordinate from = moveFrom;
            Coordinate to = moveTo;
            Token moved = TokenAt(to);
            Token target = TokenAt(from);
            Token left;
            var player = Player as Player;
            if (moved.Kind == TokenKind.Void || target.Kind == TokenKind.Void)
            {
                bool grab = moved.Kind == TokenKind.Void;
                left = grab ? moved : target;
                Token taken = grab ? target : moved;
                if (player != null)
                {
                    player.PlayerStats |= grab ? PlayerStats.Grab : PlayerStats.Sacrifice;
                }
                if (grab)
                {
                    Events.Raise(new TokenGrabEvent() { Board = this, Campaign = Campaign, Token = taken });
                }
                else
                {
                    Events.Raise(new TokenSacrificeEvent() { Board = this, Campaign = Campaign, FromCoord = from, ToCoord = to });
                }
                yield return StartCoroutine(Auto.ScaleTo(taken.transform, Vector3.zero, grab ? clawAnimations.clawGrabDuration : clawAnimations.clawSacrificeDuration));
                Destroy(taken.gameObject);
            }
            else
            {
                left = CreateToken(to);
                left.Serializer = Made(moved, target);
                Events.Raise(new TokenAddEvent() { Board = this, Campaign = Campaign, FromCoord = from, ToCoord = to, TokenFrom = moved, TokenTo = target, TokenNew = left });
                yield return StartCoroutine(AnimateDisappear(new List<List<string>>() { new List<string>() { from.Key, to.Key } }));
                Destroy(moved.gameObject);
                Destroy(target.gameObject);
            }
            Tokens[from.Key] = null;
            Tokens[to.Key] = left;
            left.Location = LocationAt(to);
            HighlightRegion(new List<List<string>>() { new List<string>() { from.Key, to.Key } });
            UpdateRegions();
            Events.Raise(new BoardTokenSoundEvent() { Board = this, Coordinate = to, SoundOn = false });
            if (MatchRegion.Count == 0)
            {
                bonusDone = false;
                State = BoardState.LevelBonus;
                while (!bonusDone)
                {
                    yield return null;
                }
                State = BoardState.LevelBonusDone;
            }
            else
            {
                State = BoardState.Resolved;
            }
        }

        /// <summary>
        /// A Jugo level has one goal, its magic square: every tile visited.
        /// </summary>
        protected override void CountMagicSquares()
        {
            Level.MagicSquares = MatchRegion.Count == 0 ? 1 : 0;
        }

        protected override void CreateInitialLayout()
        {
            base.CreateInitialLayout();
            UpdateRegions();
        }

        public override bool Deserialize(JsonData data)
        {
            bool restored = base.Deserialize(data);
            UpdateRegions();
            return restored;
        }

        /// <summary>
        /// The tiles are the layout's (those with a token or visited), the move region those with
        /// a token, where the cursor stays, and the match region those not visited yet.
        /// </summary>
        void UpdateRegions()
        {
            MoveRegion = Tokens.Where(pair => pair.Value != null).Select(pair => pair.Key).ToList();
            ActiveTiles = MoveRegion.Union(HighlightedTiles).ToList();
            MatchRegion = ActiveTiles.Except(HighlightedTiles).ToList();
            KeepCursorInMoveRegion();
        }
    }
}
