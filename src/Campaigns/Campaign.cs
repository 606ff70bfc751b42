/*
 * Holds a campaign's players and levels and moves play between them through EventManager events.
 * The constructor subscribes handlers and calls the virtual Build, which loads metadata by Id,
 * creates players and levels and selects the first of each. MoveResolvedEvent leads to
 * MoveEndEvent, which advances the current player and counts turns, and then to MoveStartEvent.
 * Level navigation resets the level and all players. Serialize and Deserialize round-trip the
 * current level, the players and the current player as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using BRIREVAN.Events;

using BRIREVAN.Boards;
using BRIREVAN.Extensions;
using BRIREVAN.Levels;
using BRIREVAN.Players;
using BRIREVAN.Products;
using LitJson;

namespace BRIREVAN.Campaigns
{

    public abstract class Campaign : IDisposable, IJsonSerializable, IResetable, ICampaign, IEventHandler
    {

        #region Protected fields

        protected string id;
        protected CampaignKind kind;

        #endregion

        #region Private fields

        List<ILevel> levels;
        /// <summary>
        /// The current level, set by Build and by the two Goto methods and exposed through Level.
        /// </summary>
        ILevel level;

        /// <summary>
        /// The current player. Assignment through Player goes via SetPlayer, so a change raises
        /// CampaignChangePlayerEvent.
        /// </summary>
        IPlayer player;

        #endregion

        public Campaign()
        {

            Scene = "Board";
            Path = String.Empty;

            levels = new List<ILevel>();

            PlayerFactory = new PlayerFactory();
            Players = new List<IPlayer>();

            // Build is virtual and runs inside the base constructor, so a subclass override
            // executes before that subclass's constructor body. An override must not depend on
            // fields that body sets.
            SubscribeEvents();
            Build();
        }

        public string Id
        {
            get { return GetId(); }
        }

        public CampaignKind Kind
        {
            get { return GetKind(); }
        }

        public string Scene { get; set; }

        public string Path { get; set; }

        public List<ILevel> Levels
        {
            get { return levels; }
        }

        public ILevel Level
        {
            get { return level; }
            set { level = value;}
        }

        public List<IPlayer> Players { get; set; }

        public List<IPlayer> ActivePlayers
        {
            get {
                // NPC players and players of kind None are skipped. This is the turn-order list
                // used by NextActivePlayer and OnBoardTurnEnd.
                return Players.Where(p => p.Kind != PlayerKind.None && p.Kind != PlayerKind.NPC).ToList();
            }
        }

        public List<IPlayer> ParticipantPlayers
        {
            get
            {
                // Only Local and Remote players count as participants.
                return Players.Where(p => p.Kind == PlayerKind.Local || p.Kind == PlayerKind.Remote).ToList();
            }
        }

        public IPlayer Player
        {
            get { return GetPlayer();  }
            set { SetPlayer(value);  }
        }

        public IPlayerFactory PlayerFactory {
            get;
            set;
        }

        public GameRules Rules { get; set; }

        /// <summary>
        /// CampaignButton reads this to hide buttons whose campaign number is above it.
        /// </summary>
        public int CampaignCount { get; set; }

        public EventManager Events {
            get {
                return EventManager.Instance;
            }
        }

        /// <summary>
        /// The finalizer calls Dispose, which unsubscribes from EventManager.Instance, unless
        /// Dispose already ran.
        /// </summary>
        ~Campaign()
        {
            Dispose();
        }


        /// <summary>
        /// Returns the active player after the current one, wrapping around. With three active
        /// players and the current one at index 2, it returns index 0. It logs and returns null
        /// when there is no current player, no active player, or the current player is not active.
        /// </summary>
        public IPlayer NextActivePlayer()
        {

            if (Player == null)
            {
                Log.Error($"Campaign.NextActivePlayer() called with null Player, returning null");
                return null;
            }

            List<IPlayer> activePlayers = ActivePlayers;
            int count = activePlayers.Count;

            if (count < 1)
            {
                Log.Error($"Campaign.NextActivePlayer() called on empty ActivePlayers list, returning null");
                return null;
            }

            int index = activePlayers.IndexOf(Player);
            if (index < 0)
            {
                Log.Error($"Campaign.NextActivePlayer() Player not found in ActivePlayers, returning null");
                return null;
            }

            int newIndex = index == count - 1 ? 0 : index + 1;
            return activePlayers[newIndex];
        }

        public virtual void Reset()
        {

            foreach (IPlayer player in Players)
            {
                player.Reset();
            }

            // Enumerable.First throws on an empty Players list. Build below selects the first
            // player again.
            Player = Players.First();

            Build();
        }

        protected virtual ICampaign Build()
        {

            // With no metadata for Id only an error is logged, and the existing players and levels
            // stay as they are.
            CampaignMetadata campaignMetadata = CampaignFactory.CampaignMetadata(Id);

            if (campaignMetadata != null)
            {

                kind = campaignMetadata.Kind;

                // build players
                Players.Clear();
                foreach (PlayerMetadata playerMetadata in campaignMetadata.Players)
                {

                    // Players are created for the current product code and initialized in metadata
                    // order, so the first listed player becomes current.
                    IPlayer player = PlayerFactory.Create(Product.ProductCode);
                    player.Initialize(playerMetadata);

                    Players.Add(player);
                }
                Player = Players.First();

                // build levels
                Levels.Clear();
                foreach (LevelMetadata levelMetadata in campaignMetadata.Levels)
                {

                    // Level classes are resolved by name and constructed with the LevelMetadata as
                    // the single constructor argument. A name that does not resolve is logged and
                    // skipped, so Levels can be shorter than the metadata list.
                    Type type = Type.GetType(levelMetadata.ClassName);
                    if (type != null)
                    {

                        ILevel level = (ILevel)Activator.CreateInstance(type, new object[] { levelMetadata });
                        levels.Add(level);
                    } else {
                        Log.Error($"Campaign.Build() failed to GetType for ClassName={levelMetadata.ClassName}");
                    }
                }
                // Throws if no level could be built, since First needs at least one element.
                Level = Levels.First();

            } else {
                Log.Error($"Campaign.Build() failed to load metadata");
            }

            return this;
        }

        public void Dispose()
        {

            // Unsubscribing first stops EventManager from calling into this campaign after
            // disposal. SuppressFinalize then keeps the finalizer from running Dispose a second
            // time.
            UnsubscribeEvents();

            foreach (IPlayer player in Players)
            {
                player.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #region Event handling methods

        public virtual void SubscribeEvents()
        {
            // These four subscriptions must mirror UnsubscribeEvents; otherwise handlers stay
            // registered after Dispose.
            Events.AddListener<MoveResolvedEvent>(OnMoveResolved);
            Events.AddListener<MoveEndEvent>(OnBoardTurnEnd);
            Events.AddListener<BoardStateEvent>(OnBoardState);
            Events.AddListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
        }

        public virtual void UnsubscribeEvents()
        {
            Events.RemoveListener<MoveResolvedEvent>(OnMoveResolved);
            Events.RemoveListener<MoveEndEvent>(OnBoardTurnEnd);
            Events.RemoveListener<BoardStateEvent>(OnBoardState);
            Events.RemoveListener<GameControllerInitializedEvent>(OnGameControllerInitialized);
        }

        protected virtual void OnGameControllerInitialized(GameControllerInitializedEvent e)
        {

            // start the game
            Events.Raise(new MoveStartEvent()
            {
                Campaign = this
            });
        }

        /// <summary>
        /// MoveEndEvent is raised before MoveStartEvent. This class handles MoveEndEvent in
        /// OnBoardTurnEnd, which advances Player and the level turn.
        /// </summary>
        protected virtual void OnMoveResolved(MoveResolvedEvent e)
        {

            // next player
            Events.Raise(new MoveEndEvent()
            {
                Campaign = this
            });

            // next move
            Events.Raise(new MoveStartEvent()
            {
                Campaign = this
            });
        }

        protected virtual void OnBoardState(BoardStateEvent e)
        {

            switch (e.State)
            {
                
                // On a new level every player is reset, and one BoardScoreEvent per player carries
                // the reset score.
                case BoardState.NewLevel:

                    foreach (IPlayer player in Players)
                    {
                        player.Reset();

                        Events.Raise(new BoardScoreEvent()
                        {
                            Board = e.Board,
                            Campaign = e.Campaign,
                            Player = player,
                            Score = player.Score
                        });
                    }

                    break;
            }
        }

        protected virtual void OnBoardTurnEnd(MoveEndEvent e)
        {

            IPlayer nextPlayer = NextActivePlayer();
            if (nextPlayer != null)
            {

                Player = nextPlayer;

                // advance level turn
                if (nextPlayer == ActivePlayers.Last())
                {
                    Level.Turn++;
                }

            } else {
                Log.Error($"Campaign.OnBoardTurnEndEvent() unable to find next player");
            }
        }

        #endregion

        #region ICampaign members 

        public List<ILevel> LevelsByKind(LevelKind kind)
        {
            return Levels.Where(l => l.Kind == kind).ToList();
        }

        public string GotoLevelId(string id)
        {

            // On an unknown id the previous level stays current and its id is returned, as
            // GotoLevelIndex does with an unknown index.
            ILevel found = Levels.Find(l => l.Id == id);

            if (found != null)
            {
                Level = found;
            } else {
                Log.Error($"Campaign.GotoLevelId({id}) called with invalid id");
            }

            // set default values
            Level.Reset();

            // set default values in players
            foreach (IPlayer player in Players)
            {
                player.Reset();
            }

            // back first player
            Player = Players.First();

            return Level.Id;
        }

        public virtual int GotoLevelIndex(int index, LevelKind kind = LevelKind.Campaign)
        {

            List<ILevel> levelsOfKind = LevelsByKind(kind);

            // index is 1-based within the levels of the given kind, so 1 selects the first. An
            // out-of-range value is logged and keeps the current level, whose number is returned;
            // callers can compare that with the index they asked for.
            if (index > 0 && index <= levelsOfKind.Count)
            {
                Level = levelsOfKind[index - 1];
            } else {
                Log.Error($"Campaign.GotoLevelIndex({index}) called with invalid index");
            }

            // set default values
            Level.Reset();

            // set default values in players
            foreach (IPlayer player in Players)
            {
                player.Reset();
            }

            // back to first player
            Player = Players.First();

            return Level.Number;
        }

        #endregion

        #region ISerializable members 

        /// <summary>
        /// Writes into an object the caller has already opened: id, levelNumber, the current level
        /// as a nested object, the current player's id and an array of player objects. Deserialize
        /// reads id, level.id, players and playerId back.
        /// </summary>
        public JsonWriter Writer(JsonWriter writer)
        {
            writer.WritePropertyName("id");
            writer.Write(Id);

            writer.WritePropertyName("levelNumber");
            writer.Write(Level.Number);
            writer.WritePropertyName("level");
            writer.WriteObjectStart();
            {
                writer = level.Writer(writer);
            }
            writer.WriteObjectEnd();

            writer.WritePropertyName("playerId");
            writer.Write(Player.Id);
            writer.WritePropertyName("players");
            writer.WriteArrayStart();
            {
                foreach (IPlayer player in Players)
                {
                    writer.WriteObjectStart();
                    {
                        writer = player.Writer(writer);
                    }
                    writer.WriteObjectEnd();
                }
            }
            writer.WriteArrayEnd();

            return writer;
        }

        public string Serialize(bool prettyPrint = true)
        {

            JsonWriter jsonWriter = new JsonWriter();
            jsonWriter.PrettyPrint = prettyPrint;

            jsonWriter.WriteObjectStart();
            {
                jsonWriter = Writer(jsonWriter);
            }
            jsonWriter.WriteObjectEnd();

            return jsonWriter.ToString();
        }

        /// <summary>
        /// Returns true only when the level and every player deserialize successfully. Any
        /// exception, including a campaign id mismatch or a player count mismatch, is logged and
        /// makes the result false.
        /// </summary>
        public virtual bool Deserialize(string json)
        {

            bool result = false;

            try
            {
                JsonData jsonData = JsonMapper.ToObject(json);

                // goto
                if (jsonData.Keys.Contains("level")
                    && jsonData["level"].Keys.Contains("id"))
                {

                    string id = (string)jsonData["level"]["id"];
                    // The campaign id is checked before navigating, so a save of another campaign
                    // leaves the current level and players as they are.
                    if (jsonData.Keys.Contains("id"))
                    {
                        if (Id != (string)jsonData["id"])
                        {
                            throw new InvalidOperationException($"Campaign.Deserialize() Id mismatch");

                        }
                    } else {
                        throw new InvalidOperationException($"Campaign.Deserialize() id not found");
                    }

                    // GotoLevelId returns the previous level's id when the saved id is unknown, so
                    // level state is loaded only onto the matching level.
                    if (GotoLevelId(id) == id)
                    {
                        result = Level.Deserialize(jsonData["level"].ToJson());
                    }

                } else {
                    // Without level data the result stays false, but the players are still
                    // restored below.
                    Log.Error($"Campaign.Deserialize() failed to find Level.Number or Level.Id");
                }

                // players count
                JsonData jsonPlayers = jsonData["players"];
                if (jsonPlayers.Count != Players.Count)
                {
                    throw new InvalidOperationException($"Campaign.Deserialize() player count mismatch");
                }

                for (int i = 0; i < jsonPlayers.Count; i++)
                {

                    // Each saved player is first read into a temporary instance to get its Id. The
                    // existing player with that Id then loads the temporary's re-serialized data.
                    // An Id with no match leaves player null, and the resulting exception ends in
                    // false. The AND keeps an earlier level failure from being hidden.
                    IPlayer savedPlayer = PlayerFactory.Create();
                    result = result && savedPlayer.Deserialize(JsonMapper.ToJson(jsonPlayers[i]));
                    IPlayer player = Players.Find(p => p.Id == savedPlayer.Id);
                    player.Deserialize(savedPlayer.Serialize());
                    // The saved playerId picks the current player. If none matches, the first
                    // player chosen by GotoLevelId stays current.
                    string playerId = (string)jsonData["playerId"];

                    if (player.Id == playerId)
                    {
                        Player = player;
                    }
                }

                if (Player == null)
                {
                    throw new InvalidOperationException($"Campaign.Deserialize() failed to set current player");
                }

            } catch (Exception e) {
                Log.Error($"Campaign.Deserialize() failed with {e.ToString()}");
                result = false;
            }

            return result;
        }

        #endregion

        #region Protected virtual properties 

        protected virtual IPlayer GetPlayer()
        {
            return player;
        }

        protected virtual void SetPlayer(IPlayer value)
        {

            // Assigning the player who is already current raises nothing.
            if (player != value)
            {
                player = value;

                Events.Raise(new CampaignChangePlayerEvent()
                {
                    Campaign = this,
                    Player = value
                });
            }
        }

        protected virtual string GetId()
        {
            return id;
        }

        protected virtual CampaignKind GetKind()
        {
            return kind;
        }

        #endregion

        #region Base class overrides 

        public override string ToString()
        {
            return string.Format("{0}, Id {1}, Campaign Count {2}, Current Level {3}", base.ToString(), Id, CampaignCount, Level);
        }

        #endregion
    }


}
