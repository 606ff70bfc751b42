using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AutoMotion;
using LitJson;
using UnityEngine;
using BRIREVAN.Campaigns;
using BRIREVAN.Checkpoint;
using BRIREVAN.Commands;
using BRIREVAN.Controllers.Game;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Random;
using BRIREVAN.Tokens;

namespace BRIREVAN.Boards
{
    /// <summary>
    /// Base of the grid boards: a width x height grid of tiles keyed "x:y" (column:row, row 0 at
    /// the south edge), one token per active tile. Subclasses decide what a valid move and a match
    /// are; the base keeps the tokens and regions, runs moves and raises the board events.
    /// </summary>
    public abstract class Board : GameController, IBoard, IGameController
    {
        #region Fields

        /// <summary>
        /// The board of the running scene.
        /// </summary>
        public static Board Instance { get; private set; }

        public BoardAnimations animations = new BoardAnimations();

        /// <summary>
        /// Prefab of one token; Fill, layouts and saved boards place copies of it.
        /// </summary>
        public GameObject tokenPrefab;

        /// <summary>
        /// The marker shown on each highlighted tile (prefabs.marker; none when null).
        /// </summary>
        public BoardPrefabs prefabs = new BoardPrefabs();

        /// <summary>
        /// Distance between tile centres, in local units.
        /// </summary>
        public float tileSize = 1f;

        /// <summary>
        /// Shortest run of identical tokens in a match region that counts as a match.
        /// </summary>
        public int maxMatch = 3;

        /// <summary>
        /// Side, in tiles, of the squares the board is divided into for the magic-square rule.
        /// </summary>
        public int magicSquareSize = 4;

        [SerializeField]
        protected int width = 8;

        [SerializeField]
        protected int height = 8;

        /// <summary>
        /// Axis of the last swap.
        /// </summary>
        protected BoardAxis lastMove;

        /// <summary>
        /// Tokens selected this turn; turn-by-turn boards (ManualSelection) match only these.
        /// </summary>
        protected Dictionary<string, Token> tiles = new Dictionary<string, Token>();

        BoardState state;

        /// <summary>
        /// Set when a checkpoint reply has restored the tokens.
        /// </summary>
        bool restored;

        /// <summary>
        /// Where the swipe under way started (a token's tile), or null.
        /// </summary>
        Coordinate swipeFrom;

        /// <summary>
        /// Laid out to replay a recording (the game was not in Normal mode when the board started).
        /// </summary>
        bool playback;

        readonly Dictionary<string, GameObject> markers = new Dictionary<string, GameObject>();

        /// <summary>
        /// The tokens sliding to their tiles, with their slides.
        /// </summary>
        readonly Dictionary<Token, Coroutine> travelling = new Dictionary<Token, Coroutine>();

        #endregion

        #region Properties

        public Dictionary<string, Token> Tokens { get; protected set; } = new Dictionary<string, Token>();

        public List<string> ActiveTiles { get; set; } = new List<string>();

        /// <summary>
        /// Tiles whose tokens may be moved.
        /// </summary>
        public List<string> MoveRegion { get; set; } = new List<string>();

        /// <summary>
        /// Every tile of MatchRegions.
        /// </summary>
        public List<string> MatchRegion { get; set; } = new List<string>();

        public List<string> HighlightedTiles { get; set; } = new List<string>();

        /// <summary>
        /// The lines matches are looked for in: by default every file (column), then every rank
        /// (row).
        /// </summary>
        public List<List<string>> MatchRegions { get; set; } = new List<List<string>>();

        public IEnumerable<List<string>> Ranks
        {
            get { return MatchRegions.Where(region => MatchAxis(region) == BoardAxis.Rank); }
        }

        public IEnumerable<List<string>> Files
        {
            get { return MatchRegions.Where(region => MatchAxis(region) == BoardAxis.File); }
        }

        public List<List<Coordinate>> Moves
        {
            get { return GetMoves(); }
        }

        public BoardState State
        {
            get { return state; }
            set
            {
                state = value;
                Events.Raise(new BoardStateEvent() { Board = this, Campaign = Campaign, State = value });
            }
        }

        public BoardPhase Phase { get; protected set; }

        public bool Moved { get; protected set; }

        public SwipeAction SwipeAction { get; protected set; }

        /// <summary>
        /// Direction of the last swipe; a ManualFill board refills from it.
        /// </summary>
        public Compass SwipeDirection { get; protected set; }

        public CoordinateSelection CoordinateSelection { get; set; }

        public BoardCursor Cursor { get; protected set; } = new BoardCursor();

        public bool EditorMode
        {
            get { return Game.EditorMode; }
        }

        public ICampaign Campaign
        {
            get { return Game.Campaign; }
        }

        public ILevel Level
        {
            get { return Campaign.Level; }
        }

        /// <summary>
        /// The player whose turn it is.
        /// </summary>
        public IPlayer Player
        {
            get { return Campaign.Player; }
        }

        public GameRules Rules
        {
            get
            {
                var campaign = Campaign as Campaigns.Campaign;
                return campaign != null ? campaign.Rules : GameRules.None;
            }
        }

        #endregion

        #region Lifecycle

        protected virtual void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Builds the board, restoring the saved tokens when the checkpoint request is answered
        /// with them (else a new layout), then announces it as the game's controller; with no move
        /// on it the game is over.
        /// </summary>
        protected virtual void Start()
        {
            CreateTokens();
            CreateRegions();
            KeepCursorInMoveRegion();
            CreateCoordinateSelection();
            playback = !ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this);
            restored = false;
            Events.Raise(new CheckpointLoadControllerEvent() { Handled = false });
            if (!restored)
            {
                CreateInitialLayout();
            }
            Events.Raise(new GameControllerInitializeEvent() { Controller = this });
            Events.Raise(new GameControllerInitializedEvent() { Controller = this });
            State = BoardState.Ready;
            if (Moves.Count == 0)
            {
                StartCoroutine(GameOver());
            }
        }

        protected virtual void Update()
        {
            if (State == BoardState.Ready || State == BoardState.Select)
            {
                HandleInput();
            }
        }

        protected virtual void OnDestroy()
        {
            Events.Raise(new GameControllerDestroyEvent());
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.AddListener<BoardPickupEvent>(OnBoardPickup);
            Events.AddListener<BoardMoveCommandEvent>(OnBoardMoveCommandEvent);
            Events.AddListener<TokenSetOwnerEvent>(OnTokenSetOwner);
            Events.AddListener<CheckpointLoadControllerEvent>(OnCheckpointLoadController);
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<TokenTouchDownEvent>(OnTokenTouchDown);
            Events.RemoveListener<BoardPickupEvent>(OnBoardPickup);
            Events.RemoveListener<BoardMoveCommandEvent>(OnBoardMoveCommandEvent);
            Events.RemoveListener<TokenSetOwnerEvent>(OnTokenSetOwner);
            Events.RemoveListener<CheckpointLoadControllerEvent>(OnCheckpointLoadController);
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        /// <summary>
        /// A replay that is quit (its player unloaded) stops here too, so that nothing keeps
        /// playing behind the menu: the move it was resolving does not go on to score or save the
        /// game that is reloaded.
        /// </summary>
        void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (playback && e.Handled && e.State == CommandPlayerState.Unloaded)
            {
                StopAllCoroutines();
                enabled = false;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The keyboard cursor stays inside the move region, where BoardScene moves it.
        /// </summary>
        protected void KeepCursorInMoveRegion()
        {
            if (MoveRegion.Count > 0 && !MoveRegion.Contains(Cursor.Coordinate.Key))
            {
                Cursor.Coordinate = new Coordinate(MoveRegion.First());
            }
        }

        /// <summary>
        /// Makes every tile of the grid active and empty; the layout places the tokens.
        /// </summary>
        protected virtual void CreateTokens()
        {
            ActiveTiles = new List<string>();
            Tokens = new Dictionary<string, Token>();
            for (int row = 0; row < height; ++row)
            {
                for (int column = 0; column < width; ++column)
                {
                    var coordinate = new Coordinate(column, row);
                    ActiveTiles.Add(coordinate.Key);
                    Tokens[coordinate.Key] = null;
                }
            }
        }

        /// <summary>
        /// A copy of tokenPrefab at the coordinate, or null when there is no prefab.
        /// </summary>
        protected virtual Token CreateToken(Coordinate coordinate)
        {
            if (tokenPrefab == null)
            {
                Log.Error(string.Format("Board.CreateToken({0}) no tokenPrefab", coordinate));
                return null;
            }
            GameObject go = Instantiate(tokenPrefab);
            go.transform.parent = transform;
            Token token = go.GetComponent<Token>();
            token.Location = LocationAt(coordinate);
            return token;
        }

        /// <summary>
        /// Match regions are every file, then every rank; every active tile may move.
        /// </summary>
        protected virtual void CreateRegions()
        {
            MatchRegions = new List<List<string>>();
            for (int column = 0; column < width; ++column)
            {
                MatchRegions.Add(Enumerable.Range(0, height).Select(row => new Coordinate(column, row).Key).ToList());
            }
            for (int row = 0; row < height; ++row)
            {
                MatchRegions.Add(Enumerable.Range(0, width).Select(column => new Coordinate(column, row).Key).ToList());
            }
            MatchRegion = MatchRegions.SelectMany(region => region).Distinct().ToList();
            MoveRegion = ActiveTiles.ToList();
            HighlightedTiles = new List<string>();
        }

        /// <summary>
        /// A swap selects two coordinates.
        /// </summary>
        protected virtual void CreateCoordinateSelection()
        {
            CoordinateSelection = new CoordinateSelection(2);
        }

        /// <summary>
        /// Empties the board, places the tokens of the level's layout when it has one, then deals
        /// tokens from the level's bags onto the tiles left empty.
        /// </summary>
        protected virtual void CreateInitialLayout()
        {
            var all = new List<List<string>>() { ActiveTiles.ToList() };
            SetHighlightedTiles(new List<string>());
            Clear(all);
            string layout = LayoutText();
            if (layout != null)
            {
                JsonData data = JsonMapper.ToObject(layout);
                if (data.Keys.Contains("tokens"))
                {
                    PlaceTokens(data["tokens"]);
                }
            }
            Fill(all, false);
        }

        /// <summary>
        /// The text of Level.Layout: a file, else a resource of the campaign's folder (as level
        /// icons read it); null when the level has no layout.
        /// </summary>
        protected virtual string LayoutText()
        {
            string layout = Level.Layout;
            if (string.IsNullOrEmpty(layout))
            {
                return null;
            }
            if (File.Exists(layout))
            {
                return File.ReadAllText(layout);
            }
            var asset = Resources.Load(CampaignFactory.CampaignPath(Campaign.Id) + "/" + layout, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                Log.Error(string.Format("Board.LayoutText() layout {0} not found", layout));
                return null;
            }
            return asset.text;
        }

        /// <summary>
        /// Puts a token with the given data ({"x:y": token, ...}) on each active tile named.
        /// </summary>
        protected void PlaceTokens(JsonData tokens)
        {
            foreach (string key in tokens.Keys)
            {
                if (!Tokens.ContainsKey(key))
                {
                    continue;
                }
                Token token = Tokens[key];
                if (token == null)
                {
                    token = CreateToken(new Coordinate(key));
                }
                if (token != null)
                {
                    token.Serializer = new TokenSerializer(tokens[key].ToJson());
                }
                Tokens[key] = token;
            }
        }

        /// <summary>
        /// Local position of a tile's centre.
        /// </summary>
        protected virtual Vector3 LocationAt(Coordinate coordinate)
        {
            return new Vector3(coordinate.X * tileSize, coordinate.Y * tileSize, 0f);
        }

        #endregion

        #region Queries

        public Token TokenAt(Coordinate coordinate)
        {
            Token token;
            return coordinate != null && Tokens.TryGetValue(coordinate.Key, out token) ? token : null;
        }

        /// <summary>
        /// Where the token lies, or null when it is not on this board.
        /// </summary>
        public Coordinate CoordinateAt(Token token)
        {
            foreach (var pair in Tokens)
            {
                if (pair.Value != null && pair.Value == token)
                {
                    return new Coordinate(pair.Key);
                }
            }
            return null;
        }

        /// <summary>
        /// The tile distance steps away in the direction, or null off the active tiles.
        /// </summary>
        public Coordinate CoordinateAt(Coordinate coordinate, Compass direction, int distance = 1)
        {
            if (coordinate == null)
            {
                return null;
            }
            int x = coordinate.X;
            int y = coordinate.Y;
            switch (direction)
            {
                case Compass.North: y += distance; break;
                case Compass.South: y -= distance; break;
                case Compass.East: x += distance; break;
                case Compass.West: x -= distance; break;
            }
            var result = new Coordinate(x, y);
            return ActiveTiles.Contains(result.Key) ? result : null;
        }

        /// <summary>
        /// File when every key shares a column, otherwise Rank.
        /// </summary>
        public BoardAxis MatchAxis(List<string> keys)
        {
            var columns = keys.Select(key => new Coordinate(key).X).Distinct().Count();
            return columns == 1 ? BoardAxis.File : BoardAxis.Rank;
        }

        /// <summary>
        /// The latest selected coordinate, or null.
        /// </summary>
        public Coordinate SelectedCoordinate()
        {
            return CoordinateSelection != null ? CoordinateSelection.Last : null;
        }

        /// <summary>
        /// Selects a coordinate; selecting a neighbour of the previous selection plays the move
        /// between them.
        /// </summary>
        public virtual void SelectedCoordinate(Coordinate coordinate)
        {
            Coordinate previous = SelectedCoordinate();
            if (previous != null && AreNeighbors(previous, coordinate))
            {
                CoordinateSelection.Clear();
                Events.Raise(new BoardMoveCommandEvent() { Handled = false, Board = this, Campaign = Campaign, Player = Player, From = previous, To = coordinate });
                return;
            }
            CoordinateSelection.Add(coordinate);
        }

        /// <summary>
        /// Plays a short pulse on the token at the coordinate.
        /// </summary>
        public void PulseToken(Coordinate coordinate, TokenPulseKind kind)
        {
            Token token = TokenAt(coordinate);
            if (token != null)
            {
                StartCoroutine(Punch(token));
            }
        }

        IEnumerator Punch(Token token)
        {
            float duration = animations.cursorPositionDuration / 2;
            yield return StartCoroutine(AutoMotion.Auto.ScaleTo(token.transform, token.designScale * animations.cursorPositionScaleFactor, duration, animations.cursorPositionEaseType));
            yield return StartCoroutine(AutoMotion.Auto.ScaleTo(token.transform, token.designScale, duration, animations.cursorPositionEaseType));
        }

        /// <summary>
        /// True when no token is busy; with allowMoving, tokens still travelling count as ready.
        /// </summary>
        public bool AreTokensReady(bool allowMoving)
        {
            return Tokens.Values.All(token => token == null || token.State == TokenState.Ready || (allowMoving && token.State == TokenState.Moving));
        }

        /// <summary>
        /// True when the two coordinates are orthogonal neighbours.
        /// </summary>
        protected bool AreNeighbors(Coordinate from, Coordinate to)
        {
            return from != null && to != null && Math.Abs(from.X - to.X) + Math.Abs(from.Y - to.Y) == 1;
        }

        #endregion

        #region Moves

        /// <summary>
        /// A swap of two neighbouring tokens inside the move region (the match region with
        /// SwapInMatchAreaOnly); None otherwise, and for a null coordinate.
        /// </summary>
        public virtual BoardMove ValidMove(Coordinate from, Coordinate to)
        {
            if (!AreNeighbors(from, to))
            {
                return BoardMove.None;
            }
            List<string> region = Rules.HasFlag(GameRules.SwapInMatchAreaOnly) ? MatchRegion : MoveRegion;
            if (!region.Contains(from.Key) || !region.Contains(to.Key) || TokenAt(from) == null || TokenAt(to) == null)
            {
                return BoardMove.None;
            }
            return BoardMove.Swap;
        }

        /// <summary>
        /// Every valid move from each tile of the move region to its north and east neighbours,
        /// both ways.
        /// </summary>
        protected virtual List<List<Coordinate>> GetMoves()
        {
            var moves = new List<List<Coordinate>>();
            foreach (string key in MoveRegion)
            {
                var from = new Coordinate(key);
                foreach (var direction in new[] { Compass.North, Compass.East })
                {
                    var to = CoordinateAt(from, direction);
                    if (to == null)
                    {
                        continue;
                    }
                    if (ValidMove(from, to) != BoardMove.None)
                    {
                        moves.Add(new List<Coordinate>() { from, to });
                    }
                    if (ValidMove(to, from) != BoardMove.None)
                    {
                        moves.Add(new List<Coordinate>() { to, from });
                    }
                }
            }
            return moves;
        }

        /// <summary>
        /// Swaps the two tokens, announces the move as a handled BoardMoveCommandEvent, slides
        /// the tokens to their new tiles and resolves the move.
        /// </summary>
        public virtual void Swap(Coordinate from, Coordinate to)
        {
            Token fromToken = TokenAt(from);
            Token toToken = TokenAt(to);
            Tokens[from.Key] = toToken;
            Tokens[to.Key] = fromToken;
            tiles[from.Key] = toToken;
            tiles[to.Key] = fromToken;
            lastMove = from.X == to.X ? BoardAxis.File : BoardAxis.Rank;
            Moved = true;
            Phase = BoardPhase.Move;
            State = BoardState.Move;
            Events.Raise(new BoardMoveCommandEvent() { Handled = true, Board = this, Campaign = Campaign, Player = Player, From = from, To = to });
            StartCoroutine(AnimateSwap(from, to));
        }

        IEnumerator AnimateSwap(Coordinate from, Coordinate to)
        {
            foreach (Coordinate coordinate in new[] { from, to })
            {
                Token token = TokenAt(coordinate);
                if (token != null)
                {
                    Vector3 start = token.Location;
                    token.Location = LocationAt(coordinate);
                    Travel(token, start, animations.swapDuration, animations.swapEaseType);
                }
            }
            yield return StartCoroutine(WaitForTokens(false));
            yield return StartCoroutine(ResolveMove());
        }

        /// <summary>
        /// Slides the token from the position to its Location; it is Moving meanwhile.
        /// </summary>
        void Travel(Token token, Vector3 start, float duration, EaseType easeType)
        {
            travelling[token] = StartCoroutine(MoveToken(token, start, duration, easeType));
        }

        IEnumerator MoveToken(Token token, Vector3 start, float duration, EaseType easeType)
        {
            token.State = TokenState.Moving;
            token.transform.localPosition = start;
            yield return StartCoroutine(Auto.MoveTo(token.transform, token.Location, duration, easeType));
            token.State = TokenState.Ready;
            travelling.Remove(token);
        }

        /// <summary>
        /// Moves on to the next phase: resolve a move or selection, fill after a resolution, or
        /// go to the next level (after the campaign's last level the board stays LevelingUp).
        /// </summary>
        public virtual void AdvancePhase()
        {
            switch (Phase)
            {
                case BoardPhase.Move:
                case BoardPhase.Select:
                    StartCoroutine(ResolveMove());
                    break;
                case BoardPhase.Resolve:
                    State = BoardState.Filling;
                    break;
                case BoardPhase.LevelUp:
                    State = BoardState.LevelingUp;
                    if (Level.Number < Campaign.Levels.Count(l => l.Kind == LevelKind.Campaign))
                    {
                        StartCoroutine(GotoLevelIndex(Level.Number + 1));
                    }
                    break;
            }
        }

        /// <summary>
        /// Resolves the move just played, counts the magic squares it completed and announces the
        /// resolved move (which ends its turn, so the scores reported next come a turn after the
        /// recorded move), then levels up (the highlights clear, then AdvancePhase goes to the
        /// next level), ends the game when no move is left, or asks for a checkpoint save and
        /// waits for the next move.
        /// </summary>
        public IEnumerator ResolveMove()
        {
            Phase = BoardPhase.Resolve;
            yield return StartCoroutine(DoResolveMove());
            tiles.Clear();
            Phase = BoardPhase.None;
            CountMagicSquares();
            Events.Raise(new MoveResolvedEvent() { Board = this });
            if (Level.IsLevelUp)
            {
                Phase = BoardPhase.LevelUp;
                State = BoardState.LevelUp;
                Events.Raise(new BoardLevelUpEvent() { Campaign = Campaign, Level = Level });
                yield return StartCoroutine(AnimateHighlightClear());
                State = BoardState.LevelUpDone;
                AdvancePhase();
                yield break;
            }
            if (Moves.Count == 0)
            {
                yield return StartCoroutine(GameOver());
                yield break;
            }
            Events.Raise(new CheckpointSaveEvent() { Handled = false });
            State = BoardState.Ready;
        }

        /// <summary>
        /// The matching, clearing and refilling of one move.
        /// </summary>
        protected virtual IEnumerator DoResolveMove()
        {
            yield break;
        }

        /// <summary>
        /// The magic-square rule: the board is divided into squares of magicSquareSize tiles a
        /// side, and each square whose tiles are all highlighted counts once on the level
        /// (Level.MagicSquares, announced by BoardMagicSquareEvent). Highlights only grow during
        /// a level, so the complete squares beyond the count are the new ones.
        /// </summary>
        protected virtual void CountMagicSquares()
        {
            int complete = 0;
            for (int left = 0; left + magicSquareSize <= width; left += magicSquareSize)
            {
                for (int bottom = 0; bottom + magicSquareSize <= height; bottom += magicSquareSize)
                {
                    int x = left, y = bottom;
                    complete += Enumerable.Range(0, magicSquareSize * magicSquareSize)
                        .All(i => HighlightedTiles.Contains(new Coordinate(x + i % magicSquareSize, y + i / magicSquareSize).Key)) ? 1 : 0;
                }
            }
            while (Level.MagicSquares < complete)
            {
                Level.MagicSquares++;
                Events.Raise(new BoardMagicSquareEvent());
            }
        }

        public virtual IEnumerator GameOver()
        {
            State = BoardState.GameOver;
            Events.Raise(new BoardGameOverEvent() { Board = this, Campaign = Campaign });
            yield break;
        }

        #endregion

        #region Matching and filling

        /// <summary>
        /// Runs of at least maxMatch identical tokens (kind, flavor and number) along each match
        /// region; keys missing from the dictionary break a run.
        /// </summary>
        public virtual List<List<string>> Matches(Dictionary<string, TokenSerializer> tokenSerializers)
        {
            var results = new List<List<string>>();
            foreach (List<string> region in MatchRegions)
            {
                var run = new List<string>();
                TokenSerializer first = null;
                foreach (string key in region.Concat(new[] { string.Empty }))
                {
                    TokenSerializer current;
                    tokenSerializers.TryGetValue(key, out current);
                    if (current != null && first != null && current.Kind == first.Kind && current.Flavor == first.Flavor && current.Number == first.Number)
                    {
                        run.Add(key);
                        continue;
                    }
                    if (run.Count >= maxMatch)
                    {
                        results.Add(run);
                    }
                    run = new List<string>();
                    first = current;
                    if (current != null)
                    {
                        run.Add(key);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Matches among the tokens present; missing tokens are left out.
        /// </summary>
        public List<List<string>> Matches(Dictionary<string, Token> tokens)
        {
            var tokenSerializers = new Dictionary<string, TokenSerializer>();
            foreach (var pair in tokens)
            {
                if (pair.Value != null)
                {
                    tokenSerializers[pair.Key] = new TokenSerializer(pair.Value);
                }
            }
            return Matches(tokenSerializers);
        }

        public void HighlightRegion(List<List<string>> regions)
        {
            SetHighlightedTiles(HighlightedTiles.Union(regions.SelectMany(region => region)).ToList());
        }

        /// <summary>
        /// Sets the highlighted tiles and puts a marker (prefabs.marker) on each, removing the
        /// markers of the others.
        /// </summary>
        protected void SetHighlightedTiles(List<string> keys)
        {
            HighlightedTiles = keys;
            foreach (string key in markers.Keys.Except(keys).ToList())
            {
                Destroy(markers[key]);
                markers.Remove(key);
            }
            if (prefabs.marker == null)
            {
                return;
            }
            foreach (string key in keys.Where(key => !markers.ContainsKey(key)))
            {
                GameObject marker = Instantiate(prefabs.marker);
                marker.transform.parent = transform;
                marker.transform.localPosition = LocationAt(new Coordinate(key));
                markers[key] = marker;
            }
        }

        /// <summary>
        /// Shrinks the tokens of the regions away.
        /// </summary>
        public IEnumerator AnimateDisappear(List<List<string>> regions)
        {
            Coroutine last = null;
            foreach (string key in regions.SelectMany(region => region).Distinct())
            {
                Token token = Tokens[key];
                if (token != null)
                {
                    last = StartCoroutine(AutoMotion.Auto.ScaleTo(token.transform, Vector3.zero, animations.clearDuration, animations.clearEaseType));
                }
            }
            if (last != null)
            {
                yield return last;
            }
        }

        /// <summary>
        /// Removes the tokens of the regions, leaving their tiles empty.
        /// </summary>
        public void Clear(List<List<string>> regions)
        {
            foreach (string key in regions.SelectMany(region => region).Distinct())
            {
                if (Tokens[key] != null)
                {
                    Destroy(Tokens[key].gameObject);
                }
                Tokens[key] = null;
            }
        }

        /// <summary>
        /// Deals new tokens onto the empty tiles of the regions, in gravity order: the tiles
        /// nearest the edge tokens travel toward (the direction) first, each line west to east or
        /// south to north. Each token comes from the spawn point of the far edge nearest its line
        /// (else the level's bag); animated, it travels in from beyond that edge.
        /// </summary>
        public void Fill(List<List<string>> regions, bool animate, Compass direction = Compass.South)
        {
            bool files = direction == Compass.South || direction == Compass.North;
            int sign = direction == Compass.South || direction == Compass.West ? 1 : -1;
            var empty = regions.SelectMany(region => region).Distinct().Where(key => Tokens[key] == null)
                .Select(key => new Coordinate(key)).OrderBy(c => sign * (files ? c.Y : c.X)).ThenBy(c => files ? c.X : c.Y);
            foreach (Coordinate tile in empty)
            {
                ShuffleBag bag = SpawnBag(files ? tile.X : tile.Y, direction);
                TokenSerializer next = bag != null ? bag.Next() : null;
                Token token = next != null ? CreateToken(tile) : null;
                Tokens[tile.Key] = token;
                if (token == null)
                {
                    continue;
                }
                token.Serializer = new TokenSerializer(next);
                if (animate)
                {
                    Coordinate far = files ? new Coordinate(tile.X, sign > 0 ? height : -1) : new Coordinate(sign > 0 ? width : -1, tile.Y);
                    Travel(token, LocationAt(far), animations.moveDuration, animations.moveEaseType);
                }
            }
        }

        /// <summary>
        /// The bag of the spawn point nearest the line on the edge tokens enter from when they
        /// travel in the direction; the level's bag when that edge has none.
        /// </summary>
        protected virtual ShuffleBag SpawnBag(int line, Compass direction)
        {
            ISpawnPoint nearest = null;
            int distance = int.MaxValue;
            foreach (ISpawnPoint point in Level.SpawnPoints ?? new List<ISpawnPoint>())
            {
                var c = new Coordinate(point.Id);
                bool onEdge = direction == Compass.South ? c.Y == height - 1 : direction == Compass.North ? c.Y == 0
                    : direction == Compass.West ? c.X == width - 1 : c.X == 0;
                int along = direction == Compass.South || direction == Compass.North ? c.X : c.Y;
                if (onEdge && point.ShuffleBag != null && Math.Abs(along - line) < distance)
                {
                    nearest = point;
                    distance = Math.Abs(along - line);
                }
            }
            return nearest != null ? nearest.ShuffleBag : Level.ShuffleBag;
        }

        /// <summary>
        /// Fades the highlight markers out, then clears the highlighted tiles.
        /// </summary>
        public IEnumerator AnimateHighlightClear()
        {
            foreach (GameObject marker in markers.Values)
            {
                SpriteRenderer sprite = marker.GetComponent<SpriteRenderer>();
                if (sprite != null)
                {
                    StartCoroutine(sprite.FadeTo(0, animations.highlightClearDuration, animations.highlightClearEaseType));
                }
            }
            yield return new WaitForSeconds(animations.highlightClearDuration);
            SetHighlightedTiles(new List<string>());
        }

        /// <summary>
        /// Fades every token to animations.fadeToTarget.
        /// </summary>
        public IEnumerator FadeTo()
        {
            foreach (Token token in Tokens.Values)
            {
                if (token != null && token.sprite != null)
                {
                    StartCoroutine(token.sprite.FadeTo(animations.fadeToTarget, animations.fadeToDuration, animations.fadeToEaseType));
                }
            }
            yield return new WaitForSeconds(animations.fadeToDuration);
        }

        #endregion

        #region Waiting

        public IEnumerator WaitFor(BoardState boardState)
        {
            while (State != boardState)
            {
                yield return null;
            }
        }

        public IEnumerator WaitFor(List<BoardState> boardStates)
        {
            while (!boardStates.Contains(State))
            {
                yield return null;
            }
        }

        public virtual IEnumerator WaitForTokens(bool allowMoving = true)
        {
            while (!AreTokensReady(allowMoving))
            {
                yield return null;
            }
        }

        #endregion

        #region Input and events

        /// <summary>
        /// Reads the pointer each frame while the board takes moves: a click on a token touches it.
        /// </summary>
        protected virtual void HandleInput()
        {
            Coordinate touched = Input.GetMouseButtonDown(0) ? TokenCoordinateAt(Input.mousePosition) : null;
            if (touched != null)
            {
                Events.Raise(new TokenTouchDownEvent() { Token = TokenAt(touched), PointerLocation = Input.mousePosition, Drag = false });
            }
        }

        /// <summary>
        /// A swipe that starts on a token of the ready board plays the swap toward its direction.
        /// </summary>
        protected virtual void OnSwipeStart(Gesture gesture)
        {
            swipeFrom = State == BoardState.Ready ? TokenCoordinateAt(gesture.startPosition) : null;
        }

        protected virtual void OnSwipe(Gesture gesture)
        {
        }

        /// <summary>
        /// The swipe's direction (up, down, left, right) becomes SwipeDirection. A swipe made
        /// while a ManualFill board waits for its refill advances it to Filling from that
        /// direction; one that started on a token moves it that way.
        /// </summary>
        protected virtual void OnSwipeEnd(Gesture gesture)
        {
            Compass direction;
            switch (gesture.swipe)
            {
                case EasyTouch.SwipeDirection.Up: direction = Compass.North; break;
                case EasyTouch.SwipeDirection.Down: direction = Compass.South; break;
                case EasyTouch.SwipeDirection.Right: direction = Compass.East; break;
                case EasyTouch.SwipeDirection.Left: direction = Compass.West; break;
                default: return;
            }
            SwipeDirection = direction;
            if (State == BoardState.Fill)
            {
                SwipeAction = SwipeAction.AdvancePhase;
                State = BoardState.Filling;
            }
            else if (swipeFrom != null)
            {
                SwipeAction = SwipeAction.None;
                Coordinate to = CoordinateAt(swipeFrom, direction);
                if (to != null)
                {
                    Events.Raise(new BoardMoveCommandEvent() { Handled = false, Board = this, Campaign = Campaign, Player = Player, From = swipeFrom, To = to });
                }
            }
            swipeFrom = null;
        }

        /// <summary>
        /// The tile of the token under a screen point (a ray from the main camera onto the
        /// colliders of the "Tokens" layer), or null.
        /// </summary>
        protected Coordinate TokenCoordinateAt(Vector2 screenPoint)
        {
            Camera camera = Camera.main;
            RaycastHit hit;
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(screenPoint), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Tokens")))
            {
                Token token = hit.collider.GetComponent<Token>();
                return token != null ? CoordinateAt(token) : null;
            }
            return null;
        }

        protected virtual void OnSimpleTap2Fingers(Gesture gesture)
        {
        }

        /// <summary>
        /// Picks up a touched token of the move region while the board is ready.
        /// </summary>
        public virtual void OnTokenTouchDown(TokenTouchDownEvent e)
        {
            Coordinate coordinate = CoordinateAt(e.Token);
            if (State != BoardState.Ready || coordinate == null || !MoveRegion.Contains(coordinate.Key))
            {
                return;
            }
            Events.Raise(new BoardPickupEvent() { Board = this, Token = e.Token });
            e.Token.Pickup(e.PointerLocation, e.Drag);
            SelectedCoordinate(coordinate);
        }

        protected virtual void OnBoardPickup(BoardPickupEvent e)
        {
            TokensSetSelectable(e.Token);
        }

        /// <summary>
        /// An unhandled command (player, replay, AI, network) arriving while the board is Ready is
        /// played when valid, else refused with BoardInvalidMoveEvent; every command then goes to
        /// OnBoardMoveCommand.
        /// </summary>
        void OnBoardMoveCommandEvent(BoardMoveCommandEvent e)
        {
            if (!e.Handled && State == BoardState.Ready)
            {
                bool valid = Rules.HasFlag(GameRules.MoveValidation) ? ValidMove(e.From, e.To) != BoardMove.None : AreNeighbors(e.From, e.To);
                if (valid)
                {
                    Swap(e.From, e.To);
                }
                else
                {
                    Events.Raise(new BoardInvalidMoveEvent() { Board = this, From = e.From, To = e.To, FromToken = TokenAt(e.From), ToToken = TokenAt(e.To) });
                }
            }
            OnBoardMoveCommand(e);
        }

        protected virtual void OnBoardMoveCommand(BoardMoveCommandEvent e)
        {
        }

        protected virtual void OnTokenSetOwner(TokenSetOwnerEvent e)
        {
        }

        /// <summary>
        /// The handled reply to a checkpoint request (GameManager's saved controller data, or a
        /// recording's) restores the board it carries.
        /// </summary>
        void OnCheckpointLoadController(CheckpointLoadControllerEvent e)
        {
            if (e.Handled && e.Data != null && !string.IsNullOrEmpty(e.Data.ToString()))
            {
                restored = Deserialize(e.Data.ToString());
            }
        }

        /// <summary>
        /// Marks the tokens that may be moved.
        /// </summary>
        protected virtual void TokensSetMoveable()
        {
            // No visual cue yet (Zen overrides it as not used).
        }

        /// <summary>
        /// Marks the tokens the picked token may swap with.
        /// </summary>
        protected virtual void TokensSetSelectable(Token token)
        {
            // No visual cue yet (Zen overrides it as not used).
        }

        /// <summary>
        /// Removes the marks of TokensSetMoveable and TokensSetSelectable.
        /// </summary>
        protected virtual void TokensReset()
        {
            // No visual cues yet (Zen overrides it as not used).
        }

        /// <summary>
        /// Speeds up the tokens still travelling so the picked token's move is not held up.
        /// </summary>
        protected void SetHurryTokens(Token token)
        {
            foreach (var pair in travelling.Where(pair => pair.Key != token).ToList())
            {
                StopCoroutine(pair.Value);
                travelling.Remove(pair.Key);
                if (pair.Key != null)
                {
                    pair.Key.transform.localPosition = pair.Key.Location;
                    pair.Key.State = TokenState.Ready;
                }
            }
        }

        #endregion

        #region IGameController

        /// <summary>
        /// Deals a new layout from a new seed.
        /// </summary>
        public virtual void Randomize()
        {
            Level.Seed = string.Empty;
            CreateInitialLayout();
        }

        /// <summary>
        /// Lays out the level with that number, then asks for a checkpoint save of it.
        /// </summary>
        public virtual IEnumerator GotoLevelIndex(int index)
        {
            Campaign.GotoLevelIndex(index);
            yield return StartCoroutine(NewLevel());
            Events.Raise(new CheckpointSaveEvent() { Handled = false });
        }

        public virtual IEnumerator GotoLevelId(string id)
        {
            Campaign.GotoLevelId(id);
            yield return StartCoroutine(NewLevel());
        }

        /// <summary>
        /// Lays out the campaign's current level and makes the board ready; with no move on it the
        /// game is over.
        /// </summary>
        protected virtual IEnumerator NewLevel()
        {
            Reset();
            CreateInitialLayout();
            State = BoardState.NewLevel;
            State = BoardState.Ready;
            if (Moves.Count == 0)
            {
                yield return StartCoroutine(GameOver());
            }
        }

        public virtual void Reset()
        {
            if (CoordinateSelection != null)
            {
                CoordinateSelection.Clear();
            }
            SetHighlightedTiles(new List<string>());
            tiles.Clear();
            Phase = BoardPhase.None;
            Moved = false;
        }

        #endregion

        #region IJsonSerializable

        /// <summary>
        /// Writes "tokens": {"x:y": token, ...}, the form of level layouts, and
        /// "highlightedTiles": ["x:y", ...].
        /// </summary>
        public virtual JsonWriter Writer(JsonWriter writer)
        {
            writer.WritePropertyName("tokens");
            writer.WriteObjectStart();
            foreach (var pair in Tokens)
            {
                if (pair.Value != null)
                {
                    writer.WritePropertyName(pair.Key);
                    writer.WriteObjectStart();
                    writer = pair.Value.Serializer.Writer(writer);
                    writer.WriteObjectEnd();
                }
            }
            writer.WriteObjectEnd();
            writer.WritePropertyName("highlightedTiles");
            writer.WriteArrayStart();
            foreach (string key in HighlightedTiles)
            {
                writer.Write(key);
            }
            writer.WriteArrayEnd();
            return writer;
        }

        public string Serialize(bool prettyPrint = true)
        {
            var writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();
            writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        public bool Deserialize(string json)
        {
            try
            {
                return Deserialize(JsonMapper.ToObject(json));
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Board.Deserialize() failed with {0}", e));
                return false;
            }
        }

        /// <summary>
        /// Replaces the tokens with the saved ones and restores the highlighted tiles; false when
        /// the data holds no tokens.
        /// </summary>
        public virtual bool Deserialize(JsonData data)
        {
            if (!data.Keys.Contains("tokens"))
            {
                return false;
            }
            Clear(new List<List<string>>() { ActiveTiles.ToList() });
            PlaceTokens(data["tokens"]);
            var highlighted = new List<string>();
            if (data.Keys.Contains("highlightedTiles"))
            {
                for (int i = 0; i < data["highlightedTiles"].Count; i++)
                {
                    highlighted.Add((string)data["highlightedTiles"][i]);
                }
            }
            SetHighlightedTiles(highlighted);
            return true;
        }

        #endregion
    }
}
