using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using AutoMotion;
using BRIREVAN.Extensions;
using BRIREVAN.Serializers;
using BRIREVAN.Tips;
using BRIREVAN.Events;
using BRIREVAN.Events.Jugo;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards.Jugo
{
	/// <summary>
	/// Jugo hint.
	/// </summary>
	public class BoardHint : BRIREVAN.Boards.BoardHint
	{
		/// <summary>
		/// Color of the claw hint.
		/// </summary>
		public Color ClawHintColor = new Color(0.0627451f, 0.92156863f, 0.0627451f, 1);
		
		/// <summary>
		/// Original color of the claw.
		/// </summary>
		protected Color originalClawColor = new Color(0.0627451f, 0.92156863f, 0.0627451f, 1);
		
		/// <summary>
		/// Subscribe to events
		/// </summary>
		public override void SubscribeEvents()
		{
			base.SubscribeEvents();
			Events.AddListener<TokenAddEvent>(OnTokenAdd);
			Events.AddListener<BoardInvalidMoveEvent>(OnBoardInvalidMove);
			Events.AddListener<TokenSacrificeEvent>(OnTokenSacrifice);
			Events.AddListener<TokenGrabEvent>(OnTokenGrab);
			Events.AddListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
			Events.AddListener<BoardHintRequestEvent>(OnBoardHintRequest);
		}
		/// <summary>
		/// Unsubscribe from events
		/// </summary>
		public override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			Events.RemoveListener<TokenAddEvent>(OnTokenAdd);
			Events.RemoveListener<BoardInvalidMoveEvent>(OnBoardInvalidMove);
			Events.RemoveListener<TokenSacrificeEvent>(OnTokenSacrifice);
			Events.RemoveListener<TokenGrabEvent>(OnTokenGrab);
			Events.RemoveListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
			Events.RemoveListener<BoardHintRequestEvent>(OnBoardHintRequest);
		}
		protected bool ShowTutorialTipInitialize()
		{
			if (!Game.ShowTips) {
				if (IsTutorialActive ()) {
					QuitTutorial ();
					ShowTipWarning ("TipsPreference");
					return true;
				} else {
					Events.Raise (new TipDisplayCommandEvent { 
						Handled = true
					});
					return false;
				}
			}
				
			if (IsTutorialActive ()) {
				if (TutorialTips.Count > 0) {
					if (TutorialTipIndex > 0) {
						// The index was set to the number of viewed ids, so stepping back one
						// shows the last viewed tip again without marking it twice. The increment
						// further down restores the index.
						TutorialTipIndex--;
					} else if (ViewedTutorialTipIds != null && !ViewedTutorialTipIds.Contains (TutorialTips [TutorialTipIndex].Id)) {
						// level started, new tip, so remember
						ViewedTutorialTipIds.Add (TutorialTips [TutorialTipIndex].Id);
						JsonIO.Save<List<string>> (ViewedTutorialTipIds, Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
					}

					Events.Raise (new TipDisplayCommandEvent { 
						Handled = true,
						Tips = TutorialTips,
						Index = TutorialTipIndex
					});
					// The index always points at the next tip to show. Every path that displays a
					// tip increments it afterwards.
					TutorialTipIndex++;
					return true;
				} else {
					QuitTutorial ();
					return false;
				}
			}
			// Else for old saved games continue through regular initialization
			return false;
		}

		protected bool ShowTutorialTipHintButton(BoardHintRequestEvent e)
		{
			if (!Game.ShowTips) {
				if (IsTutorialActive ()) {
					QuitTutorial ();
					ShowTipWarning ("TipsPreference");
					return true;
				} else {
					Events.Raise (new TipDisplayCommandEvent { 
						Handled = true
					});
					return false;
				}
			}

			if (!IsTutorialActive())
				return false;

			if (TutorialTipIndex >= TutorialTips.Count) {
				QuitTutorial ();
				return false; // Past the last tip, so abandon the tutorial.
			}

			bool goingBack = false;
			string checkFrom = TutorialTips [TutorialTipIndex].CheckFrom;
			string checkTo = TutorialTips [TutorialTipIndex].CheckTo;
			bool ignoreMoveCoordinateCheck = false;
			// Both check coordinates set to "0:0" mark a tip that is shown without any turn or
			// move check.
			if (checkFrom == "0:0" && checkTo == "0:0") {
				ignoreMoveCoordinateCheck = true;
			}
			if (!ignoreMoveCoordinateCheck) {
				int turn = Game.Campaign.Level.Turn;
				string tipTurn = null;
				if (TutorialTipIndex < TutorialTips.Count ()) {
					tipTurn = TutorialTips [TutorialTipIndex].Turn;
					if (tipTurn == null || tipTurn == string.Empty) {
						Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipHintButton TutorialTips.id={0}, index={1} has no turn value, abandoning tutorial", TutorialTips [TutorialTipIndex].Id, TutorialTipIndex));
						QuitTutorial ();
						return false; // Config error, don't tell player, just eat it on live and abandon tutorial
					}
				}
				// The hint button reads the turn as it stands, with no +1, because no move is in
				// progress. For example, tip turn "3" with turn 3 means the player is on the
				// expected step.
				if (turn.ToString () != tipTurn) {
					if (TutorialTipIndex > 0) {
						Tip lastTip = TutorialTips [TutorialTipIndex - 1];
						string lastTipTurn = lastTip.Turn;
						// If the player is still on the previous tip's turn and that tip had a
						// move, step back to replay its move animation. goingBack keeps the tip
						// from being re-recorded as viewed.
						if (turn.ToString () == lastTipTurn && lastTip.MoveFrom != null && lastTip.MoveTo != null) {
							TutorialTipIndex--;
							goingBack = true;
						} else {
							// An empty handled display clears any tip on screen before the
							// tutorial is abandoned.
							Events.Raise (new TipDisplayCommandEvent { Handled = true});
							QuitTutorial ();
							return false;
						}
					} else {
						QuitTutorial ();
						return false; // Turn doesn't match the first tip, so abandon the tutorial.
					}
				}
			}
			// Re-checked here because the end-of-tips marker path can be reached with the index
			// equal to the tip count.
			if (TutorialTipIndex >= TutorialTips.Count ()) {
				QuitTutorial ();
				// Special case coordinates for the last tip, issue empty TipDisplayCommandEvent 
				// to pop up an empty tip display.
				// Player interaction: close it to exit learning mode.
				Events.Raise (new TipDisplayCommandEvent { Handled = true});
				return false; // done with the learn level, abandon the tutorial.
			}
			string tipId = TutorialTips [TutorialTipIndex].Id;
			// A tip the player has already viewed means the index is out of step with the saved
			// list. Replaying the previous tip is exempt, since that tip is always already viewed.
			if (!goingBack && ViewedTutorialTipIds != null && ViewedTutorialTipIds.Contains (tipId)) {
				Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipHintButton(id: {0}) already viewed (index is wrong!) , abandoning tutorial", tipId));
				QuitTutorial ();
				return false;
			}
			
			Events.Raise (new TipDisplayCommandEvent { 
				Handled = true, 
				Tips = TutorialTips, 
				Index = TutorialTipIndex
			});
			if (!goingBack) {
				// Each newly shown tip id is saved at once, so a restart resumes from the count of
				// viewed ids.
				ViewedTutorialTipIds.Add (TutorialTips [TutorialTipIndex].Id);
				JsonIO.Save<List<string>> (ViewedTutorialTipIds, Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
			}
			string moveFrom = TutorialTips [TutorialTipIndex].MoveFrom;
			string moveTo = TutorialTips [TutorialTipIndex].MoveTo;
			// Only tips that carry both move coordinates animate a suggested move. Other tips just
			// display text.
			if (moveFrom != null && moveTo != null) {
				Coordinate from = new Coordinate (moveFrom);
				Coordinate to = new Coordinate (moveTo);
				PlaySpecificHintButton (e, from, to);
			}
			TutorialTipIndex++;
			return true;
		}

		protected bool ShowTutorialTipSacrificeToken(TokenSacrificeEvent e)
		{
			if (!Game.ShowTips) {
				if (IsTutorialActive ()) {
					QuitTutorial ();
					ShowTipWarning ("TipsPreference");
					return true;
				} else {
					Events.Raise (new TipDisplayCommandEvent { 
						Handled = true
					});
					return false;
				}
			}

			/* Check for sac 14 on the last tip  */
			if (TutorialTipIndex >= TutorialTips.Count ()) {
				QuitTutorial ();
				Events.Raise (new TipDisplayCommandEvent { Handled = true });
				return false; // done with the learn level, abandon the tutorial.
			}

			// Get the next tip to check against to display, if its movefrom is wrong don't display and abandon the tutorial
			string tipId = TutorialTips [TutorialTipIndex].Id;
			string checkFrom = TutorialTips [TutorialTipIndex].CheckFrom;
			string checkTo = TutorialTips [TutorialTipIndex].CheckTo;
			bool ignoreMoveCoordinateCheck = false;
			if (checkFrom == "0:0" && checkTo == "0:0") {
				ignoreMoveCoordinateCheck = true;
			}
			if (!ignoreMoveCoordinateCheck) {
				string tipTurn = TutorialTips [TutorialTipIndex].Turn;
				if (tipTurn == null || tipTurn == string.Empty) {
					QuitTutorial ();
					Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipSacrificeToken() TutorialTips.id={0}, index={1} has no turn value, abandoning tutorial", TutorialTips [TutorialTipIndex].Id, TutorialTipIndex));
					return false; // Config error, don't tell player, just eat it on live and abandon tutorial
				}
				// For example, if the board is on turn 4, the sacrifice belongs to turn 5, so a
				// tip with Turn "5" matches.
				int turn = Game.Campaign.Level.Turn + 1; // +1 because happens before completing move
				if (turn.ToString () != tipTurn) {
					if (TutorialTipIndex > 0) {
						// Mid-tutorial, notify shows the abandon tip so the player knows guidance
						// has stopped. Returning true keeps the generic sacrifice tips from also
						// showing.
						QuitTutorial (true); // player did out of order, abandon the tutorial (and tell player we are abandoning with the animations)
						return true;
					} else {
						// At index 0, a mismatched turn means the player undid past the start, so
						// the tutorial quits silently.
						QuitTutorial (); // player undid, abandon the tutorial
						return false;
					}
				}
				// Check here if a sacrifice tip was forced out of sequence, for example by the game undo then redo
				if (ViewedTutorialTipIds != null && ViewedTutorialTipIds.Contains (tipId)) {
					Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipSacrificeToken(id: {0}) already viewed (index is wrong!) , abandoning tutorial", tipId));
					QuitTutorial ();
					return false;
				}
				if (checkFrom != null && checkTo != null) {
					// Both the source and target keys must equal the tip's check coordinates. Any
					// other sacrifice ends the tutorial.
					if (e.FromCoord.Key != checkFrom || e.ToCoord.Key != checkTo) {
						QuitTutorial (true);
						// player tried to move right but not the exact sac we were expecting, so when sacrificing and not the next tip move coordinates then just quit showing tips
						return true;
					}
				}
			}
			// Otherwise we pass level and sac match and can show the tip
			Events.Raise (new TipDisplayCommandEvent { 
				Handled = true, 
				Tips = TutorialTips, 
				Index = TutorialTipIndex
			});
			// The guard keeps duplicate ids out of the saved list when the coordinate checks were
			// skipped.
			if ((ViewedTutorialTipIds != null && !ViewedTutorialTipIds.Contains (tipId))) {
				ViewedTutorialTipIds.Add (TutorialTips [TutorialTipIndex].Id);
				JsonIO.Save<List<string>> (ViewedTutorialTipIds, Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
			}
			TutorialTipIndex++; // Don't increment the index until after we check the sacrifice coordinates to not mess up undo
			return true;
		}

		protected bool ShowTutorialTipAddToken(TokenAddEvent e)
		{
			// remember tips that are viewed and don't show them again!
			if (!Game.ShowTips) {
				if (IsTutorialActive ()) {
					QuitTutorial ();
					ShowTipWarning ("TipsPreference");
					return true;
				} else {
					Events.Raise (new TipDisplayCommandEvent { 
						Handled = true
					});
					return false;
				}
			}

			if (TutorialTipIndex >= TutorialTips.Count ()) {
				QuitTutorial();
				Events.Raise (new TipDisplayCommandEvent { Handled = true});
				return false; // done with the learn level, abandon the tutorial.
			}

			string tipId = TutorialTips [TutorialTipIndex].Id;
			string checkFrom = TutorialTips [TutorialTipIndex].CheckFrom;
			string checkTo = TutorialTips [TutorialTipIndex].CheckTo;
			bool ignoreMoveCoordinateCheck = false;
			if (checkFrom == "0:0" && checkTo == "0:0") {
				ignoreMoveCoordinateCheck = true;
			}
			if (!ignoreMoveCoordinateCheck) {
				// Get the next tip to check against to display, if its movefrom is wrong don't display and abandon the tutorial
				string tipTurn = TutorialTips [TutorialTipIndex].Turn;
				if (tipTurn == null || tipTurn == string.Empty) {
					QuitTutorial ();
					Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipAddToken() TutorialTips.id={0}, index={1} has no turn value, abandoning tutorial", TutorialTips [TutorialTipIndex].Id, TutorialTipIndex));
					return false; // Config error, don't tell player, just eat it on live and abandon tutorial
				}
				// The same +1 applies as for sacrifice, because the add event fires before the
				// turn counter advances.
				int turn = Game.Campaign.Level.Turn + 1; // +1 because happens before completing move
				if (turn.ToString () != tipTurn) {
					if (TutorialTipIndex > 0) {
						QuitTutorial (true); // player did out of order, abandon the tutorial (and tell player we are abandoning with the animations)
						return true;
					} else {
						QuitTutorial (); // player undid, abandon the tutorial
						return false;
					}
				}
				// Check here if a tip was forced out of sequence, for example by the game undo then redo
				if (ViewedTutorialTipIds != null && ViewedTutorialTipIds.Contains (tipId)) {
					Log.Warning (string.Format ("Jugo.BoardHint.ShowTutorialTipAddToken tip id: {0}) already viewed (index is wrong!) , abandoning tutorial", tipId));
					QuitTutorial ();
					return false;
				}
				if (checkFrom != null && checkTo != null) {
					// A different move than the one expected ends the tutorial with the abandon
					// notice.
					if (e.FromCoord.Key != checkFrom || e.ToCoord.Key != checkTo) {
						QuitTutorial (true);
						// player tried to move right but not the exact move we were expecting, so just quit showing tips and drop through
						return true;
					}
				}
			}
			// Show the tip
			Events.Raise (new TipDisplayCommandEvent { 
				Handled = true, 
				Tips = TutorialTips, 
				Index = TutorialTipIndex
			});
			if (ViewedTutorialTipIds != null && !ViewedTutorialTipIds.Contains (tipId)) {
				// level started, or new tip, so remember, because these current games don't keep move history.
				ViewedTutorialTipIds.Add (TutorialTips [TutorialTipIndex].Id);
				JsonIO.Save<List<string>> (ViewedTutorialTipIds, Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
			}
			TutorialTipIndex++; // Don't increment the index until after we check the move coordinates to not mess up undo
			return true;
		}

		/// <summary>
		/// Determine if Tutorial is Active
		/// </summary>
		/// <returns>true=in the middle, false=at end or never started</returns>
		protected virtual bool IsTutorialActive ()
		{
			const string tutorialCompleted = "AbandonLearning"; // Tip id that indicates the end of the tutorial
			// Every call reloads the viewed list from disk and replaces ViewedTutorialTipIds.
			// Callers rely on this refresh. A missing or empty file counts as active.
			ViewedTutorialTipIds = JsonIO.Load<List<string>> (Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
			if (ViewedTutorialTipIds != null && ViewedTutorialTipIds.Contains (tutorialCompleted)) {
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Quit Tutorial
		/// </summary>
		protected virtual void QuitTutorial(bool notify = false)
		{
			const string tutorialCompleted = "AbandonLearning"; // Tip id that indicates the end of the tutorial
			// Once the completion id is saved, IsTutorialActive returns false, so repeated calls
			// add the id only once.
			if (IsTutorialActive ()) {
				if (notify) { // Only show the abandon tip when abandoning the tutorial mid way, not on errors
					// The abandon tip is shown before the completion id is stored.
					ShowTip(new string[] { tutorialCompleted });
				}
				ViewedTutorialTipIds.Add (tutorialCompleted);
				JsonIO.Save<List<string>> (ViewedTutorialTipIds, Settings.FilenameFromKey (SettingsKey.ViewedTutorialTips, ".txt"), true);
			}
		}

		protected override void OnGameControllerInitialized (GameControllerInitializedEvent e)
		{
			// Don't take the base class impl. the first hint could be a specific tip like dropped peptide or lightning
			if (Game.Campaign.Level.LevelDifficulty == LevelDifficulty.Learning) {
				if (IsTutorialActive ()) {
					// The index is rebuilt from the number of viewed ids. For example, 3 viewed
					// ids resume at tip index 3 (index 2 is re-shown by the initializer). This
					// assumes tips were viewed in order with no extra ids.
					TutorialTipIndex = 0;
					// If levels are ever saved mid-way, need to set the index by how many have been viewed
					if (ViewedTutorialTipIds != null) {
						TutorialTipIndex = ViewedTutorialTipIds.Count ();
					}
					ShowTutorialTipInitialize ();
				}
			} else {
				ShowAutoTip ();
			}
		}

		protected override void OnBoardHintRequest (BoardHintRequestEvent e)
		{
			if (!e.Handled) {
				if (Game.Campaign.Level.LevelDifficulty != LevelDifficulty.Learning) {
					// ShowAutoTip returns true when it displayed something, and the random move
					// hint is suppressed in that case.
					if (!ShowAutoTip ()) { // Don't show random hint over top of auto tip
						base.Play (e);
					}
				} else if (!ShowTutorialTipHintButton(e) && !ShowAutoTip()) {
					base.Play (e);
				}
			}
		}

		protected virtual void OnBoardInvalidMove (BoardInvalidMoveEvent e)
		{	
			// Checks run in order and the first failing rule picks the tip. A null target means
			// the move left the board or hit nothing.
			if (e.ToToken == null) {
				ShowTip (new string[] {"InvalidMove"});
				return;
			}
			if (!e.Board.MoveRegion.Contains (e.From.Key) || !e.Board.MoveRegion.Contains (e.To.Key)) {
				ShowTip (new string[] {"InvalidMoveMoveRegion"});
				return;
			}
			if (!e.Board.MatchRegion.Contains (e.From.Key) && !e.Board.MatchRegion.Contains (e.To.Key)) {
				ShowTip (new string[] {"InvalidMoveMatchRegion"});
				return;
			}
			// The move is diagonal only when both x and y differ.
			if (e.From.Position.x != e.To.Position.x && e.From.Position.y != e.To.Position.y) {
				ShowTip (new string[] {"InvalidMoveDiagonal"});
				return;
			}
			switch (e.FromToken.Kind) { 
			case TokenKind.Particle:
				if (e.ToToken.Kind != TokenKind.Particle && e.ToToken.Kind != TokenKind.Void) {
					ShowTip (new string[] {"InvalidMoveKindParticle"});
				} else if (e.FromToken.Number == e.ToToken.Number || e.FromToken.Number + e.ToToken.Number == 15 || e.ToToken.Kind == TokenKind.Void) {
					ShowTip (new string[] {"InvalidMoveAdjacentVoid"});
				} else {
					ShowTip (new string[] {"InvalidMoveParticle"});
				}
				break;
			case TokenKind.Proto:
				bool fromTokenOm = e.FromToken.Flavor == TokenFlavor.OmegaBlack || e.FromToken.Flavor == TokenFlavor.OmegaWhite;
				bool toTokenOm = e.ToToken.Flavor == TokenFlavor.OmegaBlack || e.ToToken.Flavor == TokenFlavor.OmegaWhite;
				if (fromTokenOm) {
					if (toTokenOm || e.ToToken.Kind == TokenKind.Void) {
						// Two omegas of different flavors, or an omega against a void, get the
						// AdjacentVoid tip. The same flavor gets the Om tip.
						if (e.FromToken.Flavor != e.ToToken.Flavor) {
							ShowTip (new string[] {"InvalidMoveAdjacentVoid"});
						} else {
							ShowTip (new string[] {"InvalidMoveOm"});
						}
					} else {
						ShowTip (new string[] {"InvalidMoveOm"});
					}
				} else {
					if (e.ToToken.Flavor == TokenFlavor.OmegaWhite || e.ToToken.Flavor == TokenFlavor.OmegaBlack || e.ToToken.Kind == TokenKind.Particle) {
						ShowTip (new string[] {"InvalidMovePie"});
					} else {
						ShowTip (new string[] {"InvalidMoveAdjacentVoid"});
					}
				}
				break;
			}
		}

		protected virtual void OnTokenAdd (TokenAddEvent e)
		{
			// build the Tips display condition table, be sure to sort by all the display condition cases
			if (Game.Campaign.Level.LevelDifficulty != LevelDifficulty.Learning || !IsTutorialActive()) {
				switch (e.TokenNew.Kind) { 
					case TokenKind.Particle:
						if (e.TokenFrom.Flavor != e.TokenTo.Flavor) {
							ShowTip(new string[] {"ShapeAndColor", "ParticleCreated", "ResetTips"});
						} else {
							ShowTip(new string[] {"ParticleCreated", "ResetTips"});
						}
						break;
					case TokenKind.Proto:
						switch (e.TokenNew.Number) {
							// Proto numbers 16 to 18 and 19 to 20 pick separate tips. Any other
							// number shows nothing.
							case (int) TokenName.PipLower:
							case (int) TokenName.PipMiddle:
							case (int) TokenName.PipHigher:
								ShowTip(new string[] {"PieCreated"});
								break;
							case (int) TokenName.OmegaLower:
							case (int) TokenName.OmegaHigher:
								ShowTip(new string[] {"OmCreated"});
								break;
						}
						break;
					case TokenKind.Void:
						ShowTip (new string[] {"VoidCreated1", "VoidCreated2"});
						break;
				}
			} else if (IsTutorialActive()) {
				ShowTutorialTipAddToken(e);
			}
		}

		protected virtual void OnTokenSacrifice (TokenSacrificeEvent e)
		{
			// The tutorial runs on the learning level only, as for added tokens.
			if (Game.Campaign.Level.LevelDifficulty != LevelDifficulty.Learning || !ShowTutorialTipSacrificeToken (e)) {
				ShowTip(new string[] {"Sacrifice1", "Sacrifice2"});
			}
		}

		protected virtual void OnTokenGrab (TokenGrabEvent e)
		{
			// very confusing for learner if not told when you grab one to sacrifice
			ShowTip(new string[] {"Grab1", "Grab2"});
		}
		public override void Stop (bool force = true)
		{
			base.Stop(force);
			if (toToken != null) {
				if (toToken.Kind == TokenKind.Void) {
					// Only a void target was tinted, so only a void gets its color restored.
					toToken.sprite.color = originalClawColor;
				}
			} else {
				Log.Error (string.Format ("Jugo.BoardHint.Stop() called with null toToken"));
			}
			if (fromToken != null) {
				StartCoroutine (fromToken.spriteShadow.FadeTo (originalAlpha, 0f));
			} else {
				Log.Error (string.Format ("Jugo.BoardHint.Stop() called with null fromToken"));
			}
		}

		protected override IEnumerator AnimateShowHint (BoardHintRequestEvent e)
		{
			if (e.Board.State == BoardState.Ready || e.Board.State == BoardState.Move) {
				List<List<Coordinate>> moves = e.Board.Moves;
				if (moves.Count > 0) {
					// nextMove wraps to 0 when it runs past the move list. For example, with 3
					// moves and nextMove 3, the first move is shown.
					if (moves.Count <= nextMove) {
						nextMove = 0;
					}
					List<Coordinate> swap = moves [nextMove];
					Coordinate fromCoordinate = swap.First ();
					Coordinate toCoordinate = swap.Last ();
					fromToken = e.Board.Tokens [fromCoordinate.ToString ()];
					toToken = e.Board.Tokens [toCoordinate.ToString ()];
					// The color is saved before tinting so that Stop can put it back if the
					// animation is cut short.
					originalClawColor = toToken.sprite.color;
					if (toToken.Kind == TokenKind.Void) {
						toToken.sprite.color = ClawHintColor;
					}
					// The scale and alpha are saved so the token returns to its exact look after
					// the hint.
					scaleOriginal = fromToken.transform.localScale;
					originalAlpha = fromToken.sprite.color.a;
					Vector3 toVector = toToken.transform.localPosition;
					Vector3 fromVector = fromToken.transform.localPosition;
					yield return StartCoroutine (fromToken.transform.ScaleTo (scaleTo, e.Animations.hintDuration, e.Animations.hintEaseType));
					yield return StartCoroutine (fromToken.transform.ScaleTo (scaleOriginal, e.Animations.hintDuration, e.Animations.hintEaseType));
					fromToken.Raise ();
					yield return StartCoroutine (fromToken.transform.MoveTo (toVector, e.Animations.hintDuration));
					// The shadow fade is not awaited, so it runs alongside the sprite fade.
					StartCoroutine (fromToken.spriteShadow.FadeTo (0f, e.Animations.hintDuration, e.Animations.hintEaseType));
					yield return StartCoroutine (fromToken.sprite.FadeTo (0f, e.Animations.hintDuration, e.Animations.hintEaseType));
					StartCoroutine (fromToken.sprite.FadeTo (originalAlpha, e.Animations.hintDuration, e.Animations.hintEaseType));
					yield return StartCoroutine (fromToken.transform.MoveTo (fromVector, e.Animations.hintDuration));
					fromToken.Lower ();
					yield return StartCoroutine (fromToken.spriteShadow.FadeTo (originalAlpha, e.Animations.hintDuration, e.Animations.hintEaseType));
					if (toToken.Kind == TokenKind.Void) {
						toToken.sprite.color = originalClawColor;
					}
					// Stop(false) resets the state before the follow-up request is raised. That
					// request is marked Handled, so OnBoardHintRequest ignores it.
					Stop (false);
					Events.Raise (new BoardHintRequestEvent { 
						Handled = true,
						Board = e.Board,
						Animations = e.Animations
					});
				} else {
					Log.Error (string.Format ("Jugo.BoardHint.AnimateShowHint() called without any available moves on the board"));
				}
			}
		}

		public override void Play (BoardHintRequestEvent e)
		{
			// Use the hint button to play the next tip
			PlayTutorial(e);
		}

		public virtual void PlaySpecificHintButton(BoardHintRequestEvent e, Coordinate From, Coordinate To)
		{
			// Only the current available moves display is queued (not spam), this displays the next tutorial animation, skipping over any pending display moves
			Play (e);

			// After Stop is called set the desired animation to play (since it starts at the next token pending display
			StartCoroutine (AnimateShowMoveHintButton (e, From, To));
		}

		protected virtual IEnumerator AnimateShowMoveHintButton (BoardHintRequestEvent e, Coordinate From, Coordinate To)
		{
			if (e.Board.State == BoardState.Ready || e.Board.State == BoardState.Move) {
				// Just display the move requested
				if (e.Board.ValidMove (From, To) != BoardMove.None) {
					List<Coordinate> moveRequested = new List<Coordinate>();
					moveRequested.Add (From);
					moveRequested.Add (To);
					Coordinate fromCoordinate = moveRequested.First ();
					Coordinate toCoordinate = moveRequested.Last ();
					fromToken = e.Board.Tokens [fromCoordinate.ToString ()];
					toToken = e.Board.Tokens [toCoordinate.ToString ()];
					originalClawColor = toToken.sprite.color;
					if (toToken.Kind == TokenKind.Void) {
						toToken.sprite.color = ClawHintColor;
					}
					scaleOriginal = fromToken.transform.localScale;
					originalAlpha = fromToken.sprite.color.a;
					Vector3 toVector = toToken.transform.localPosition;
					Vector3 fromVector = fromToken.transform.localPosition;
					yield return StartCoroutine (fromToken.transform.ScaleTo (scaleTo, e.Animations.hintDuration, e.Animations.hintEaseType));
					yield return StartCoroutine (fromToken.transform.ScaleTo (scaleOriginal, e.Animations.hintDuration, e.Animations.hintEaseType));
					fromToken.Raise ();
					yield return StartCoroutine (fromToken.transform.MoveTo (toVector, e.Animations.hintDuration));
					yield return StartCoroutine (fromToken.sprite.FadeTo (0f, e.Animations.hintDuration, e.Animations.hintEaseType));
					// Snapping back with zero duration happens while the sprite is fully faded, so
					// the jump is not visible.
					yield return StartCoroutine (fromToken.transform.MoveTo (fromVector, 0f));
					yield return StartCoroutine (fromToken.sprite.FadeTo (originalAlpha, e.Animations.hintDuration, e.Animations.hintEaseType));
					fromToken.Lower ();
					if (toToken.Kind == TokenKind.Void) {
						toToken.sprite.color = originalClawColor;
					}
					Stop (false);
				} else {
					Log.Error (string.Format ("BoardHint.AnimateShowMoveHintButton() called with an invalid move {0} to {1}", From, To));
				}
			}
		}
	}
}
