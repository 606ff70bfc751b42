/*
 * Shows hints and tips for the board. A BoardHintRequestEvent first tries to show the next
 * unviewed auto-tip for the level; if none is shown, it animates one available swap by pulsing,
 * sliding and fading the source token. Tip lists are reloaded when the game state is Ready or
 * NewLevel. Tips are shown, cleared and announced by raising TipDisplayCommandEvent and
 * AnimateTipButtonCommandEvent. nextMove steps through the board's moves on each hint and goes
 * back to 0 when a move resolves or the game resets. Ids of viewed general tips are saved through
 * JsonIO, while ids of viewed auto-tips are kept only in memory.
 */
namespace BRIREVAN.Boards
{
    using UnityEngine;

    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BRIREVAN.Animations;
    using BRIREVAN.Events;
    using BRIREVAN.Extensions;
    using BRIREVAN.Serializers;
    using BRIREVAN.Tips;
    using BRIREVAN.Tokens;

    /// <summary>
    /// Parent class for token hint animations.
    /// BoardHint also manages showing tips.
    /// </summary>
    public class BoardHint : AnimationHandler
    {
        /// <summary>
        /// Index into e.Board.Moves of the swap to show next. Stop increments it, so repeated hints
        /// show different moves. AnimateShowHint wraps it to 0 once it reaches Moves.Count.
        /// </summary>
        protected int nextMove;
        /// <summary>
        /// Tokens of the most recently animated swap. Stop restores their transforms and logs an
        /// error for either one that is still null, which happens before any hint has played.
        /// </summary>
        protected Token fromToken;
        protected Token toToken;

        /// <summary>
        /// AnimateShowHint overwrites this with fromToken's scale before pulsing, so Stop can
        /// restore the scale the token had before the hint; scaleTo is the 1.3x peak of the pulse.
        /// </summary>
        protected Vector3 scaleOriginal = Vector3.one;
        protected Vector3 scaleTo = new Vector3(1.3f, 1.3f, 1.3f);

        /// <summary>
        /// Sprite alpha captured at animation start, so the fade-out can be undone both at the end
        /// of the animation and in Stop.
        /// </summary>
        protected float originalAlpha = 1;

        /// <summary>
        /// Tips is the general list that ShowTip and ShowTipWarning search by id; AutoTips and
        /// TutorialTips are loaded for the current level id.
        /// </summary>
        protected List<Tip> AutoTips { get; set; }
        protected List<Tip> TutorialTips { get; set; }
        protected List<Tip> Tips { get; set; }

        /// <summary>
        /// ViewedTipIds is loaded from and saved to a settings file. Only the count of
        /// ViewedTutorialTipIds is used here, and ViewedAutoTipIds lives only in memory.
        /// </summary>
        protected List<string> ViewedAutoTipIds { get; set; }
        protected List<string> ViewedTipIds { get; set; }
        protected List<string> ViewedTutorialTipIds { get; set; }

        /// <summary>
        /// AutoTipIndex is the position of the next auto-tip ShowAutoTip will try. TutorialTipIndex
        /// is set to the number of viewed tutorial tips.
        /// </summary>
        protected int AutoTipIndex { get; set; }
        protected int TutorialTipIndex { get; set; }

        /// <summary>
        /// True when any auto-tip id is missing from ViewedAutoTipIds, whatever AutoTipIndex is;
        /// false when either list is null.
        /// </summary>
        public bool HasAutoTip
        {
            get
            {
                bool hasAutoTip = false;
                if ((AutoTips != null) && (ViewedAutoTipIds != null))
                {
                    foreach (var tip in AutoTips)
                    {
                        if (!ViewedAutoTipIds.Contains(tip.Id))
                        {
                            hasAutoTip = true;
                            break;
                        }
                    }
                }
                return hasAutoTip;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Tips = new List<Tip>();
            AutoTips = new List<Tip>();
            TutorialTips = new List<Tip>();

            // Both viewed-id lists are read from files named from settings keys; ShowTip later
            // appends to ViewedTipIds and rewrites the same file.
            ViewedTipIds = JsonIO.Load<List<string>>(Settings.FilenameFromKey(SettingsKey.ViewedTips, ".txt"), true);
            ViewedTutorialTipIds = JsonIO.Load<List<string>>(Settings.FilenameFromKey(SettingsKey.ViewedTutorialTips, ".txt"), true);
            // Auto-tip views are not persisted, so every enable starts with none viewed.
            ViewedAutoTipIds = new List<string>();

            AutoTipIndex = 0;
            TutorialTipIndex = 0;

            // Tutorial tips continue after the ones already seen; for example, 2 stored ids give
            // index 2.
            if (ViewedTutorialTipIds != null) { TutorialTipIndex = ViewedTutorialTipIds.Count(); }
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<GameResetEvent>(OnGameResetEvent);
            Events.AddListener<BoardHintRequestEvent>(OnBoardHintRequest);
            Events.AddListener<MoveResolvedEvent>(OnMoveResolved);
            Events.AddListener<GameStateEvent>(OnGameState);
            Events.AddListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
            Events.AddListener<BoardMoveCommandEvent>(OnBoardMoveCommand);
            Events.AddListener<BoardStateEvent>(OnBoardState);
            Events.AddListener<TipResetCommandEvent>(OnTipResetCommand);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameResetEvent>(OnGameResetEvent);
            Events.RemoveListener<BoardHintRequestEvent>(OnBoardHintRequest);
            Events.RemoveListener<MoveResolvedEvent>(OnMoveResolved);
            Events.RemoveListener<GameStateEvent>(OnGameState);
            Events.RemoveListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
            Events.RemoveListener<BoardMoveCommandEvent>(OnBoardMoveCommand);
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
            Events.RemoveListener<TipResetCommandEvent>(OnTipResetCommand);
        }

        protected virtual void OnTipResetCommand(TipResetCommandEvent e)
        {
            // Only handled reset commands clear the list. The file keeps its old contents until
            // ShowTip next saves.
            if (e.Handled) { ViewedTipIds.Clear(); }
        }

        protected virtual void OnGameControllerInitialized(GameControllerInitializedEvent e)
        {
            // Show the first available auto-tip.
            ShowAutoTip();
        }

        /// <summary>
        /// Animate the tip button when the board is ready and an auto-tip has not been viewed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBoardState(BoardStateEvent e)
        {
            // With tips turned off the button never animates, even if unviewed auto-tips exist.
            if (!Game.ShowTips) { return; }

            if (e.State != BoardState.Ready) { return; }

            // Animate the button only for auto-tips.
            if (HasAutoTip)
            {
                // Raised unhandled as a command; the button handler starts its animation and
                // re-raises a handled copy as acknowledgement.
                Events.Raise(new AnimateTipButtonCommandEvent() { Handled = false });
            }
        }

        /// <summary>
        /// Load tutorial level tips.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGameState(GameStateEvent e)
        {
            // Ready and NewLevel reload identically from Game.Campaign.Level.Id, so the campaign
            // level must be set before either state is raised; other states leave the lists as
            // they are.
            switch (e.State)
            {
                case GameState.Ready:
                    Tips = TipIO.Load(TipKind.None);
                    // AutoTipIndex restarts but ViewedAutoTipIds is not cleared, so an id already
                    // shown since OnEnable makes ShowAutoTip return false at that index.
                    AutoTips = TipIO.Load(TipKind.Tip, Game.Campaign.Level.Id);
                    AutoTipIndex = 0;
                    TutorialTips = TipIO.Load(TipKind.Tutorial, Game.Campaign.Level.Id);
                    TutorialTipIndex = 0;
                    if (ViewedTutorialTipIds != null) { TutorialTipIndex = ViewedTutorialTipIds.Count(); }
                    break;

                case GameState.NewLevel:
                    Tips = TipIO.Load(TipKind.None);
                    AutoTips = TipIO.Load(TipKind.Tip, Game.Campaign.Level.Id);
                    AutoTipIndex = 0;
                    TutorialTips = TipIO.Load(TipKind.Tutorial, Game.Campaign.Level.Id);
                    TutorialTipIndex = 0;
                    if (ViewedTutorialTipIds != null) { TutorialTipIndex = ViewedTutorialTipIds.Count(); }
                    break;
            }
        }

        /// <summary>
        /// Show the board hint animation or next available tutorial tip.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBoardHintRequest(BoardHintRequestEvent e)
        {
            // Handled requests are the completion notices AnimateShowHint raises itself; reacting
            // to them would start a new hint after every finished one.
            if (e.Handled) { return; }
            // A pending auto-tip takes priority, so one request shows either a tip or the move
            // animation, never both.
            if ( !ShowAutoTip() ) { Play(e); }
        }

        /// <summary>
        /// Returns true only when it raised a TipDisplayCommandEvent carrying a tip. When tips are
        /// off or every index has been used, it raises an empty handled event that clears the tip
        /// display; for example, with 2 auto-tips and AutoTipIndex 2 it clears the display and
        /// returns false.
        /// </summary>
        protected bool ShowAutoTip()
        {
            if (!Game.ShowTips)
            {
                var clearTips = new TipDisplayCommandEvent();
                clearTips.Handled = true;
                Events.Raise(clearTips);
                return false;
            }

            // An empty auto-tip list returns false without clearing the display.
            var count = AutoTips.Count();
            if (count > 0)
            {
                if (AutoTipIndex >= count)
                {
                    var clearTips = new TipDisplayCommandEvent();
                    clearTips.Handled = true;
                    Events.Raise(clearTips);
                    return false;
                }

                var tipId = AutoTips[AutoTipIndex].Id;
                // A viewed id returns false and leaves the index unchanged.
                if (ViewedAutoTipIds.Contains(tipId))
                {
                    return false;
                }

                var e = new TipDisplayCommandEvent();
                e.Handled = true;
                e.Tips = AutoTips;
                e.Index = AutoTipIndex;

                Events.Raise(e);
                // Marked viewed and advanced only after raising, so the event carries the index of
                // the tip being shown.
                ViewedAutoTipIds.Add(AutoTips[AutoTipIndex].Id);
                AutoTipIndex++;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the warning tip only when tips are off and the mode is Normal, found by id in Tips
        /// (default "TipsPreference"). It is never recorded as viewed, so it can appear again.
        /// </summary>
        protected bool ShowTipWarning(string WarningId = "TipsPreference")
        {
            if (Game.ShowTips) { return false; }
            if (ApplicationManager<GameManager>.Mode != ApplicationMode.Normal) { return false; }

            var index = -1;
            for (int i = 0; i < this.Tips.Count; i++)
            {
                if (this.Tips[i].Id == WarningId) { index = i; break; }
            }

            if (index >= 0)
            {
                var e = new TipDisplayCommandEvent();
                e.Handled = true;
                e.Tips = this.Tips;
                e.Index = index;
                Events.Raise(e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the first id not yet in ViewedTipIds; for ("a","b") with "a" viewed, it shows "b".
        /// EventRepeat and Tutorial tips are shown without being recorded, so they can repeat.
        /// Other kinds are appended and the whole list is saved before the display event. An id
        /// missing from Tips is logged, left unrecorded and returns false.
        /// </summary>
        protected bool ShowTip(params string[] ids)
        {
            if (!Game.ShowTips) { return false; }

            string tipId = null;
            foreach (var id in ids)
            {
                if (!ViewedTipIds.Contains(id))
                {
                    tipId = id;
                    break;
                }
            }

            // Also covers an empty ids array or one whose ids have all been viewed.
            if (string.IsNullOrEmpty(tipId)) { return false; }

            bool recordAsViewed = true;

            int index = -1;

            for (int i = 0; i < this.Tips.Count; i++)
            {
                if (this.Tips[i].Id == tipId)
                {
                    index = i;

                    if (this.Tips[i].Kind == TipKind.EventRepeat || this.Tips[i].Kind == TipKind.Tutorial)
                    {
                        recordAsViewed = false;
                    }
                    break;
                }
            }

            if (index >= 0)
            {
                if (recordAsViewed)
                {
                    ViewedTipIds.Add(tipId);
                    JsonIO.Save(ViewedTipIds, Settings.FilenameFromKey(SettingsKey.ViewedTips, ".txt"), true);
                }

                var e = new TipDisplayCommandEvent();
                e.Handled = true;
                e.Tips = this.Tips;
                e.Index = index;
                Events.Raise(e);
                return true;
            }
            else
            {
                Log.Error(string.Format("BoardHint.ShowTip() tip id {0} not found in Tips. Tips.Count {1}", tipId, this.Tips.Count));
            }

            return false;
        }

        /// <summary>
        /// The hint needs a board and animation settings, so this overload only logs; callers must
        /// use Play(BoardHintRequestEvent).
        /// </summary>
        public override void Play()
        {
            Log.Error(System.String.Format("BoardHint.Play() cannot be called without a BoardHintRequestEvent"));
        }
        public virtual void Play(BoardHintRequestEvent e)
        {
            base.Play();
            StartCoroutine(AnimateShowHint(e));
        }

        /// <summary>
        /// Only marks the handler as playing and starts no coroutine.
        /// </summary>
        public virtual void PlayTutorial(BoardHintRequestEvent e)
        {
            base.Play();
        }

        /// <summary>
        /// Called as Stop(false) at the end of AnimateShowHint and possibly mid-animation from
        /// outside. Advancing nextMove makes the next hint show a different swap. Tokens are reset
        /// to their board Location and original scale, and the alpha is restored with zero
        /// duration.
        /// </summary>
        public override void Stop(bool force = true)
        {
            base.Stop(force);
            nextMove++;
            if (fromToken != null)
            {
                fromToken.transform.localScale = scaleOriginal;
                fromToken.transform.localPosition = fromToken.Location;
                fromToken.Lower();
                StartCoroutine(fromToken.sprite.FadeTo(originalAlpha, 0));
            }
            else
            {
                Log.Error(System.String.Format("BoardHint.Stop() called with null fromToken"));
            }

            if (toToken != null)
            {
                toToken.transform.localScale = scaleOriginal;
                toToken.transform.localPosition = toToken.Location;
            }
            else
            {
                Log.Error(System.String.Format("BoardHint.Stop() called with null toToken"));
            }
        }

        protected virtual IEnumerator AnimateShowHint(BoardHintRequestEvent e)
        {
            var state = e.Board.State;
            // Hints run only while the board is Ready or mid-Move; otherwise the coroutine ends
            // without animating.
            if ((state != BoardState.Ready) && (state != BoardState.Move))
            {
                yield break;
            }

            var moves = e.Board.Moves;
            if (moves.Count > 0)
            {
                // Wraps once past the end; for example, with 2 moves and nextMove 2 it shows
                // moves[0].
                if (moves.Count <= nextMove) { nextMove = 0; }
                var swap = moves[nextMove];

                // Only the first and last coordinates of the swap are used, and the tokens are
                // looked up by each coordinate's string form.
                var fromCoordinate = swap.First();
                var toCoordinate = swap.Last();

                fromToken = e.Board.Tokens[fromCoordinate.ToString()];
                toToken = e.Board.Tokens[toCoordinate.ToString()];

                // Captured before scaling so Stop restores the pre-hint values, not the 1.3x peak.
                scaleOriginal = fromToken.transform.localScale;
                originalAlpha = fromToken.sprite.color.a;

                var toVector = toToken.transform.localPosition;
                var fromVector = fromToken.transform.localPosition;

                // Order: pulse up and back, raise above neighbours, slide onto toToken's position,
                // fade out, snap back with zero duration, fade in, then lower. Each step waits for
                // the previous one.
                yield return StartCoroutine(AutoMotion.Auto.ScaleTo(fromToken.transform, scaleTo, e.Animations.hintDuration, e.Animations.hintEaseType));
                yield return StartCoroutine(AutoMotion.Auto.ScaleTo(fromToken.transform, scaleOriginal, e.Animations.hintDuration, e.Animations.hintEaseType));
                fromToken.Raise();
                yield return StartCoroutine(AutoMotion.Auto.MoveTo(fromToken.transform, toVector, e.Animations.hintDuration));
                yield return StartCoroutine(fromToken.sprite.FadeTo(0, e.Animations.hintDuration, e.Animations.hintEaseType));
                yield return StartCoroutine(AutoMotion.Auto.MoveTo(fromToken.transform, fromVector, 0));
                yield return StartCoroutine(fromToken.sprite.FadeTo(originalAlpha, e.Animations.hintDuration, e.Animations.hintEaseType));
                fromToken.Lower();
                // Resets the transforms and advances nextMove for the next request.
                Stop(false);

                // Handled notice with the same board and settings; OnBoardHintRequest ignores it.
                Events.Raise(new BoardHintRequestEvent() { Handled = true, Board = e.Board, Animations = e.Animations });
            }
            else
            {
                Log.Error(System.String.Format("BoardHint.Play() called without any available moves on the board"));
            }
        }

        protected virtual void OnBoardMoveCommand(BoardMoveCommandEvent e)
        {
            // A handled move command clears any shown tip by raising an empty handled display
            // event.
            if (Game.ShowTips && e.Handled)
            {
                Events.Raise(new TipDisplayCommandEvent() { Handled = true });
            }
        }

        protected virtual void OnMoveResolved(MoveResolvedEvent e)
        {
            // The list of available moves changes after a move, so cycling starts again from the
            // first one.
            nextMove = 0;
        }

        protected virtual void OnGameResetEvent(GameResetEvent e)
        {
            nextMove = 0;
        }
    }
}
