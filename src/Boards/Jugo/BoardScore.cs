/*
 * Keeps Jugo player scores in step with game, board and token events, raising a BoardScoreEvent
 * for each change so listeners can show it. Adding a token credits the campaign's current player,
 * while grabs and sacrifices move value between the first and last players in the campaign. When a
 * loser's score is too small, it is clamped at zero and the shortfall goes to the other player. On
 * LevelBonus, CalculateTotalScore commits bonuses for pip and omega tokens in the move region.
 * AnimateScoreBonus then pulses those tokens, sets the board Resolved and raises
 * BoardScoreBonusDoneEvent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Campaigns;
using BRIREVAN.Events;
using BRIREVAN.Events.Jugo;
using BRIREVAN.Players;
using BRIREVAN.Products;
using BRIREVAN.Tokens;
using UnityEngine;

namespace BRIREVAN.Boards.Jugo {

	public class BoardScore: BRIREVAN.Events.EventHandler {

		/// <summary>
		/// Points for each pip token, whether lower, middle or higher.
		/// </summary>
		public int pie_score = 1500;

		public int om_score = 15000;

		/// <summary>
		/// Points for a void token, and also the base amount moved by every grab and sacrifice.
		/// </summary>
		public int void_score = 150000;

		/// <summary>
		/// Flare settings passed to each token pulse in AnimateScoreBonus; the breathe settings are
		/// fixed locals there.
		/// </summary>
		public float flareScaleAmount = 1.25f;
		public float flareDuration = 0.15f;
		public float flareDelay = 0.1f;
		public AutoMotion.EaseType flareEaseType = AutoMotion.EaseType.Add;

		public string TokenAsset {
			get {
				// Appends "/Token" to the product code's string form.
				return Product.ProductCode.ToString() + "/Token";
			}
		}

		/// <summary>
		/// UnsubscribeEvents must remove this same set of handlers, or this component keeps
		/// reacting after it is torn down.
		/// </summary>
		public override void SubscribeEvents() {
			Events.AddListener<GameStateEvent>(OnGameState);
			Events.AddListener<BoardStateEvent>(OnBoardState);
			Events.AddListener<TokenAddEvent>(OnTokenAdd);
			Events.AddListener<TokenGrabEvent>(OnTokenGrab);
			Events.AddListener<TokenSacrificeEvent>(OnTokenSacrifice);
		}

		public override void UnsubscribeEvents() {
			Events.RemoveListener<GameStateEvent>(OnGameState);
			Events.RemoveListener<BoardStateEvent>(OnBoardState);
			Events.RemoveListener<TokenAddEvent>(OnTokenAdd);
			Events.RemoveListener<TokenGrabEvent>(OnTokenGrab);
			Events.RemoveListener<TokenSacrificeEvent>(OnTokenSacrifice);
		}

		protected virtual void OnGameReady() {
			// Called when board is set, and ready

			IBoard board = (IBoard) Game.Controller;

			IPlayer player = Game.Campaign.Player;
			// With no current player, no target score is announced.
			if (player != null) {
				// announce the score values to UI
				StartCoroutine(CalculateTotalScore(board, Game.Campaign, player));
			}

		}

		protected virtual void OnGameState(GameStateEvent e) {
			switch (e.State) {
			case GameState.Ready:
				OnGameReady();
				break;
			default:
				break;
			}

		}


		/// <summary>
		/// Only pip and omega tokens in board.MoveRegion count toward the bonus, and other numbers
		/// add nothing. For example, two pips and one omega give 2*1500+15000 = 18000 on top of
		/// player.Score.
		/// </summary>
		public IEnumerator CalculateTotalScore(IBoard board, ICampaign campaign, IPlayer player, bool setScore = false) {

			int currentScore = player.Score;

			int currentBonus = 0;

			// Filled only when setScore is true, because only then are the tokens animated.
			List<Token> bonusTokens = new List<Token>();

			foreach (string location in board.MoveRegion) {
				Token token = board.Tokens[location];
				switch (token.Number) {
				case (int) TokenName.PipLower:
				case (int) TokenName.PipMiddle:
				case (int) TokenName.PipHigher:
					currentBonus += pie_score;
					if (setScore) {
						bonusTokens.Add (token);
					}
					break;
				case (int) TokenName.OmegaLower:
				case (int) TokenName.OmegaHigher:
					currentBonus += om_score;
					if (setScore) {
						bonusTokens.Add (token);
					}
					break;
				}
			}

			// Raised in both modes, so the projected total is shown even when nothing is
			// committed.
			Events.Raise(
				new BoardTargetScoreEvent() {
					Board = board,
					Campaign = campaign,
					Player = player,
					Score = (currentScore + currentBonus)
				});

			if (setScore) {

				// The whole bonus is committed here. The per-token events raised later by
				// AnimateScoreBonus only report points and do not change player.Score.
				player.Score = currentScore + currentBonus;

				if (bonusTokens.Count > 0) {

					StartCoroutine(AnimateScoreBonus(bonusTokens, board, campaign, player));

					// Assign current score bonus to player
					Events.Raise(
						new BoardScoreEvent() {
							Board = board,
							Campaign = campaign,
							Player = player,
							Score = currentBonus,
							label = "Bonus: "
						});

				} else {

					// AnimateScoreBonus is not started on this path, so the done event is raised
					// here instead, and the board state is left unchanged.
					Events.Raise(new BoardScoreBonusDoneEvent());

				}

			}

			// All the work above runs before this first yield.
			yield return null;
		}


		public IEnumerator AnimateScoreBonus(
			List<Token> tokens, IBoard board,
			ICampaign campaign, IPlayer player
		) {

			// Create a coroutine to track when tokenEffects are running
			Coroutine flareCoroutine = null;

			// NOTE these control the animation pacing
			float breatheDuration = 0.01f;
			float breatheDelay = 0.1f;
			float breatheScaleAmount = 0.5f;

			// First pass: each token's FlarePulse runs to completion before the next token's pulse
			// starts.
			foreach (Token token in tokens) {
				flareCoroutine = token.FlarePulse(
					breatheDuration, breatheDelay, breatheScaleAmount,
					flareDuration, flareDelay, flareScaleAmount,
					flareEaseType);
				yield return flareCoroutine;
			}

			foreach (Token token in tokens) {

				// Second pass: the callback is given a scoring token and raises that token's
				// points, tagged with both the source token and the token being pulsed.
				flareCoroutine = token.FlarePulseNext(token,
					breatheDuration, breatheDelay, breatheScaleAmount,
			    	flareDuration, flareDelay, flareScaleAmount,
			    	flareEaseType,
					tokens,
					onScoreSource:
					(scoreSource) => {
						// A source whose number is neither pip nor omega is reported with a score
						// of 0.
						int tokenScore = 0;
						if (
							scoreSource.Number == (int) TokenName.PipLower ||
							scoreSource.Number == (int) TokenName.PipMiddle ||
							scoreSource.Number == (int) TokenName.PipHigher
						) {
							tokenScore = pie_score;
						} else if (
							scoreSource.Number == (int) TokenName.OmegaLower ||
							scoreSource.Number == (int) TokenName.OmegaHigher
						) {
							tokenScore = om_score;
						}
    					Events.Raise(
							new BoardScoreEvent() {
								Board = board,
								Campaign = campaign,
								Player = player,
								Score = tokenScore,
								ScoreSourceBonus = true,
								TokenSource = scoreSource,
								Token = token
							});
						return null;
					});
				yield return flareCoroutine;
			}

			// The board is marked Resolved only after every pulse has finished.
			board.State = BoardState.Resolved;
			Events.Raise(new BoardScoreBonusDoneEvent());

			yield break;

		}

		private void OnBoardState(BoardStateEvent e) {
			switch (e.State) {

			case BoardState.GameOver:

				// On game over, the first player's entire score is moved to the last player. For
				// example, scores of 20000 and 5000 become 0 and 25000, with events of -20000 and
				// +20000.
				IPlayer playerSender = e.Campaign.Players.First(); // NOTE first since it's a two player campaign
				int currentScoreSender = playerSender.Score;

				playerSender.Score = 0;

				Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = playerSender,
					Score = -currentScoreSender
				});

				IPlayer playerReceiver = e.Campaign.Players.Last(); // NOTE last since it's a two player campaign
				playerReceiver.Score += currentScoreSender;

				Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = playerReceiver,
					Score = currentScoreSender
				});

				break;

			case BoardState.LevelBonus:

				// LevelBonus commits the bonus, while Resolved only re-announces the target total.
				StartCoroutine(CalculateTotalScore(e.Board, e.Campaign, e.Campaign.Player, true));

				break;

			case BoardState.Resolved:

				StartCoroutine(CalculateTotalScore(e.Board, e.Campaign, e.Campaign.Player, false));

				break;

			}

		}

		private void OnTokenAdd(TokenAddEvent e) {
			 
			Token token = e.TokenNew;

			int score = 0;
			// A particle scores ten times its number, so number 7 gives 70. An unlisted number
			// gives 0, and then no event is raised.
			if (token.Kind == TokenKind.Particle) {
				score = token.Number * 10;
			} else if (token.Kind == TokenKind.Void) {
				score = void_score;
			} else {
				switch (token.Number) {
				case (int) TokenName.PipLower:
				case (int) TokenName.PipMiddle:
				case (int) TokenName.PipHigher:
					score = pie_score;
					break;
				case (int) TokenName.OmegaLower:
				case (int) TokenName.OmegaHigher:
					score = om_score;
					break;
				default:
					Log.Warning(
						string.Format("Jugo.BoardScore.OnTokenAdd({0}) unhandled score for token number: {1}", e, token.Number));
					break;
				}
			}

			if (score != 0) {
				IPlayer player = e.Campaign.Player;
				player.Score += score;

				Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = player, Score = score
				});
			}
		}

		private void OnTokenGrab(TokenGrabEvent e) {
			Token token = e.Token;

			// Every grab is worth void_score; a Proto token also adds its pip or omega bonus.
			int score = void_score;

			if (token.Kind == TokenKind.Proto) {
				switch (token.Number) {
				case (int) TokenName.PipLower:
				case (int) TokenName.PipMiddle:
				case (int) TokenName.PipHigher:
					score += pie_score;
					break;
				case (int) TokenName.OmegaLower:
				case (int) TokenName.OmegaHigher:
					score += om_score;
					break;
				default:
					Log.Warning(string.Format(
						"Jugo.BoardScore.OnTokenGrab({0}) unhandled score for token number: {1}", e, token.Number));
					break;
				}
			}

			// The last player takes the points and the first player pays them.
			IPlayer otherPlayer = e.Campaign.Players.First();
			IPlayer player = e.Campaign.Players.Last();
			player.Score += score;

			Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = player, Score = score
				});

			// For example, if the score is 151500 and the other player has 100000, the other drops
			// to 0 and the event reports -151500. The player then gains a further 51500, making
			// 203000 in total.
			if (otherPlayer.Score < score) {
				int uncovered = score - otherPlayer.Score;

				otherPlayer.Score = 0;
				Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = otherPlayer,
					Score = -score
				});

				player.Score += uncovered;
				Events.Raise(new BoardScoreEvent() {
						Board = e.Board, Campaign = e.Campaign, Player = player, Score = uncovered
					});
			} else {
				otherPlayer.Score -= score;
				Events.Raise(new BoardScoreEvent() {
						Board = e.Board, Campaign = e.Campaign, Player = otherPlayer, Score = -score
					});
			}
		}

		private void OnTokenSacrifice(TokenSacrificeEvent e) {

			// A sacrifice charges the first player void_score. For example, if that player has
			// 40000, they drop to 0, the event reports -150000, and the last player gains the
			// uncovered 110000.
			int score = void_score;

			IPlayer player = e.Campaign.Players.First();

			if (player.Score < score) {
				int uncovered = score - player.Score;

				player.Score = 0;
				Events.Raise(new BoardScoreEvent() {
						Board = e.Board, Campaign = e.Campaign, Player = player, Score = -score
					});

				player = e.Campaign.Players.Last();
				player.Score += uncovered;
				Events.Raise(new BoardScoreEvent() {
					Board = e.Board, Campaign = e.Campaign, Player = player, Score = uncovered
					});
			} else {
				player.Score -= score;
				Events.Raise(new BoardScoreEvent() {
						Board = e.Board, Campaign = e.Campaign, Player = player, Score = -score
					});
			}
		}
	}
}
