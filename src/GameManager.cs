/*
 * Coordinates one game session: it holds the current campaign and game state, steps through the
 * menu choices from new game through campaign and level to launching a scene, and stores the game
 * as JSON in Settings, restoring it from saved data, cloud syncs or snapshots. Every State
 * assignment raises a GameStateEvent, and the New and LevelUp states copy the campaign id into
 * CampaignId, so a campaign must exist before either is entered. The static
 * CampaignFactory.Builder chosen in SelectCampaign is what SelectLevel and OnGamePlayCommand later
 * build from. Each focused frame it also reads input to track whether mouse, keyboard or
 * controller is in use.
 */
namespace BRIREVAN {
 using LitJson;
 using BRIREVAN.Campaigns;
 using BRIREVAN.Cloud;
 using BRIREVAN.Commands;
 using BRIREVAN.Controllers.Game;
 using BRIREVAN.Events;
 using BRIREVAN.Boards;
 using BRIREVAN.Events.GameEditor;
 using BRIREVAN.Events.UI;
 using BRIREVAN.Lib;
 using BRIREVAN.Levels;
 using BRIREVAN.Products;
 using System;
 using System.Collections;
 using System.Collections.Generic;
 using System.IO;
 using BRIREVAN.Checkpoint;
 using UnityEngine;
 using UnityEngine.SceneManagement;

 /// <summary>
 /// Main game manager
 /// </summary>
 public class GameManager : ApplicationManager<GameManager> {
  /// <summary>
  /// Backing value for State; only SetState writes it, and SetState also raises the change event.
  /// </summary>
  private GameState state;
  /// <summary>
  /// Owned campaign; replacing it through the Campaign setter disposes the previous one.
  /// </summary>
  private ICampaign campaign;
  /// <summary>
  /// Controller save as JSON text; null means there is no resumable board, which is what HasSave
  /// reports.
  /// </summary>
  private string controllerData;
  /// <summary>
  /// Rewired player 0; stays null until Rewired is ready, and Update fetches it then.
  /// </summary>
  private Rewired.Player input;
  /// <summary>
  /// One event instance is reused for every any-key raise, so listeners should not keep a reference
  /// to it.
  /// </summary>
  private InputAnyKeyDownEvent inputAnyKeyDownEvent = new InputAnyKeyDownEvent();

  public GameState State {
   get {
    return GetState();
   }

   set {
    SetState(value);
   }
  }

  public ICampaign Campaign {
   get {
    return GetCampaign();
   }

   set {
    SetCampaign(value);
   }
  }

  public string CampaignId {
   get;
   set;
  }

  public string Snapshot {
   get {
    return GetSnapshot();
   }

   set {
    SetSnapshot(value);
   }
  }

  public bool EditorMode {
   get;
   set;
  }

  public BRIREVAN.Controllers.Game.IGameController Controller {
   get;
   set;
  }

  public string ControllerData {
   get {
    return GetControllerData();
   }

   set {
    SetControllerData(value);
   }
  }

  /// <summary>
  /// CampaignId starts empty; Start reads it for the builder lookup only after Load has had the
  /// chance to restore it from the stored game.
  /// </summary>
  protected override void Initialize() {
   base.Initialize();
   EditorMode = false;
   CampaignProgressFactory.Create();
   CampaignId = string.Empty;
  }

  protected override void OnEnable() {
   base.OnEnable();
  }

  protected override void OnDisable() {
   base.OnDisable();
  }

  protected override void Start() {
   base.Start();
   
   if (Rewired.ReInput.isReady) {
    input = Rewired.ReInput.players.GetPlayer(0);
   }

   // Load must run before the builder lookup, because deserializing the stored game is what can
   // set CampaignId.
   Load();

   CloudManager.Instance.RequestKey(CloudKey.Game);
   BRIREVAN.Campaigns.CampaignFactory.Builder = BRIREVAN.Campaigns.CampaignFactory.CampaignMetadata(CampaignId);
   State = GameState.Started;
  }

  /// <summary>
  /// On every path Campaign is replaced. It comes from the stored JSON on success, or is built
  /// fresh from CampaignId when nothing is stored or deserializing fails; in the failure case Reset
  /// also clears the controller data.
  /// </summary>
  protected virtual void Load(string json) {
   State = GameState.Loading;
   if (json != string.Empty) {
    if (!Deserialize(json)) {
     Campaign = CampaignFactory.Create(CampaignId);
     Reset();
    }
   } else {
    Campaign = CampaignFactory.Create(CampaignId);
   }
  }

  protected virtual void Load() {
   var json = Settings.GetString(SettingsKey.Game);
   Load(json);
  }

  public void GotoLevelId(string id) {
   Reset();
   Campaign.GotoLevelId(id);
   State = GameState.NewLevel;
  }

  public void GotoLevelIndex(int index) {
   Reset();
   Campaign.GotoLevelIndex(index, LevelKind.Campaign);
   State = GameState.NewLevel;
  }

  /// <summary>
  /// Entering New copies Campaign.Id into CampaignId before Loading. The cast requires the campaign
  /// to implement IResetable or it throws. Clearing ControllerData makes HasSave report false until
  /// the next Save.
  /// </summary>
  public void Reset() {
   State = GameState.New;
   State = GameState.Loading;
   ((IResetable) Campaign).Reset();
   ControllerData = null;
   if (Controller != null) {
    Controller.Reset();
   }

   Events.Raise(new GameResetEvent {
    Game = this
   });
  }

  /// <summary>
  /// Time scale goes back to 1 and the game key is requested again from the cloud. Because
  /// Controller is now null, OnSync will no longer refuse a sync that arrives.
  /// </summary>
  public void OnGameControllerDestroy(GameControllerDestroyEvent e) {
   Controller = null;
   Time.timeScale = 1f;
   if (GameManager.Instance != null) {
    CloudManager.Instance.RequestKey(CloudKey.Game);
   }
  }

  /// <summary>
  /// With a single campaign the menu is skipped and the campaign with id "C1" is selected directly.
  /// </summary>
  public void SelectNewGame() {
   if (Campaign.CampaignCount > 1) {
    Events.Raise(new MenuOpenEvent {
     ScreenId = ScreenId.NewGame
    });
   } else {
    SelectCampaign("C1");
   }
  }

  /// <summary>
  /// The chosen metadata is kept in the static CampaignFactory.Builder, which later steps read.
  /// Local play with at most one player goes straight to level selection, while more players first
  /// open the player configuration screen.
  /// </summary>
  public void SelectCampaign(string campaignId) {
   BRIREVAN.Campaigns.CampaignFactory.Builder = BRIREVAN.Campaigns.CampaignFactory.CampaignMetadata(campaignId);
   if (BRIREVAN.Campaigns.CampaignFactory.Builder != null) {
    switch (BRIREVAN.Campaigns.CampaignFactory.Builder.Kind) {
    case CampaignKind.Solitaire:
     SelectLevel();
     break;
    case CampaignKind.LocalPlay:
     if (BRIREVAN.Campaigns.CampaignFactory.Builder.Players.Count <= 1) {
      SelectLevel();
     } else {
      Events.Raise(new MenuOpenEvent() {
       ScreenId = ScreenId.PlayerConfig
      });
     }

     break;
    case CampaignKind.LANPlay:
     Events.Raise(new MenuOpenEvent() {
      ScreenId = ScreenId.LANConfig
     });
     break;
    case CampaignKind.InternetPlay:
     Log.Error(String.Format("GameManager.SelectCampaign() CampaignKind.InternetPlay NOT IMPLEMENTED"));
     break;
    default:
     Log.Error(String.Format("GameManager.SelectCampaign() unhandled CampaignFactory.Builder.kind"));
     break;
    }
   } else {
    Log.Error(String.Format("GameManager.SelectCampaign() failed to load CampaignFactory.Builder"));
    return;
   }
  }

  /// <summary>
  /// Several levels open the level select screen. With one level or none, local and solitaire
  /// campaigns start at once and LAN campaigns go to the launcher screen.
  /// </summary>
  public void SelectLevel() {
   if (BRIREVAN.Campaigns.CampaignFactory.Builder == null) {
    Log.Error(String.Format("GameManager.SelectLevel() CampaignFactory.Builder null, returning"));
    return;
   }

            if (BRIREVAN.Campaigns.CampaignFactory.Builder.Levels.Count > 1) {
    Events.Raise(new MenuOpenEvent {
     ScreenId = ScreenId.LevelSelect
    });
   } else {
    switch (BRIREVAN.Campaigns.CampaignFactory.Builder.Kind) {
    case CampaignKind.LocalPlay:
     NewCampaign(BRIREVAN.Campaigns.CampaignFactory.Builder);
     break;
    case CampaignKind.Solitaire:
     NewCampaign(BRIREVAN.Campaigns.CampaignFactory.Builder);
     break;
    case CampaignKind.LANPlay:
     Events.Raise(new MenuOpenEvent() {
      ScreenId = ScreenId.LANLauncher
     });
     break;
    case CampaignKind.InternetPlay:
     Log.Error(String.Format("GameManager.SelectLevel() Internet Play launcher NOT IMPLEMENTED"));
     break;
    default:
     Log.Error(String.Format("GameManager.SelectLevel() unhandled CampaignMetadata.kind"));
     break;
    }
   }
  }

  /// <summary>
  /// Reset enters New, which records the new campaign's id, before NewLevel is set and Play
  /// launches the scene.
  /// </summary>
  public void NewCampaign(BRIREVAN.Campaigns.CampaignMetadata campaignMetadata) {
   Campaign = CampaignFactory.Create(campaignMetadata);
   Reset();
   State = GameState.NewLevel;
   Play();
  }

  /// <summary>
  /// The Campaign setter disposes this instance once Load rebuilds the campaign from the stored
  /// game or from CampaignId, so the stored data decides what resumes.
  /// </summary>
  public void ResumeCampaign(BRIREVAN.Campaigns.CampaignMetadata campaignMetadata) {
   Campaign = CampaignFactory.Create(campaignMetadata);
   Load();
   Play();
  }

  public bool ExpendPlayItemOrWatchAd() {
   return true;
  }

  /// <summary>
  /// Only events already marked handled are acted on. Returning to Unloaded switches back to normal
  /// mode and reloads the stored game.
  /// </summary>
  void OnCommandPlayerState(CommandPlayerStateEvent e) {
   if (e.Handled) {
    switch (e.State) {
    case CommandPlayerState.Unloaded:
     ApplicationManager<GameManager>.Mode = ApplicationMode.Normal;
     Load();
     break;
    case CommandPlayerState.Loading:
     ApplicationManager<GameManager>.Mode = ApplicationMode.Playback;
     break;
    }
   }
  }

  /// <summary>
  /// Play raises a handled event of this same type, so skipping handled events keeps this listener
  /// from re-entering itself. With a content id, the campaign is rebuilt from the current builder
  /// only when its id differs, and then that level is entered; without one, the current level is
  /// played again.
  /// </summary>
  public void OnGamePlayCommand(GamePlayCommandEvent e) {
   if (!e.Handled) {
    if (!String.IsNullOrEmpty(e.ContentId)) {
     if (Campaign.Id != CampaignFactory.Builder.Id) {
      Campaign = CampaignFactory.Create(CampaignFactory.Builder);
     }

     GotoLevelId(e.ContentId);
    }

    Play();
   }
  }

  /// <summary>
  /// The raised event announces which level is starting, and the campaign's scene is loaded with
  /// the animateTokens setting.
  /// </summary>
  public void Play() {
   var settings = new Dictionary<string, String> {
    {"animateTokens", "true"}
   };

   Events.Raise(new GamePlayCommandEvent {
    Handled = true,
    ContentId = Campaign.Level.Id
   });

   LoadScene(Campaign.Scene, settings);
  }

  #region inherited
  /// <summary>
  /// Rewired's static connection event must be detached again in UnsubscribeEvents, or the handler
  /// stays attached after this manager is disabled.
  /// </summary>
  protected override void SubscribeEvents() {
   base.SubscribeEvents();
   Rewired.ReInput.ControllerConnectedEvent += OnControllerConnected;
   Events.AddListener<GameControllerInitializeEvent>(OnGameControllerInitialize);
   Events.AddListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
   Events.AddListener<BoardStateEvent>(OnBoardState);
   Events.AddListener<BoardGameOverEvent>(OnBoardGameOver);
   Events.AddListener<GameSyncEvent>(OnSync);
   Events.AddListener<CheckpointLoadControllerEvent>(OnCheckpointLoadController);
   Events.AddListener<CheckpointLoadGameEvent>(OnCheckpointLoadGame);
   Events.AddListener<GamePlayCommandEvent>(OnGamePlayCommand);
   Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
  }

  protected override void UnsubscribeEvents() {
   base.UnsubscribeEvents();
   Rewired.ReInput.ControllerConnectedEvent -= OnControllerConnected;
   Events.RemoveListener<GameControllerInitializeEvent>(OnGameControllerInitialize);
   Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);
   Events.RemoveListener<BoardStateEvent>(OnBoardState);
   Events.RemoveListener<BoardGameOverEvent>(OnBoardGameOver);
   Events.RemoveListener<GameSyncEvent>(OnSync);
   Events.RemoveListener<CheckpointLoadControllerEvent>(OnCheckpointLoadController);
   Events.RemoveListener<CheckpointLoadGameEvent>(OnCheckpointLoadGame);
   Events.RemoveListener<GamePlayCommandEvent>(OnGamePlayCommand);
   Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
   Events.RemoveListener<ApplicationStatusEvent>(OnStatus);
   Events.RemoveListener<GameEditorDisplayEvent>(OnGameEditorDisplay);
  }

  /// <summary>
  /// Each display event toggles the editor. Entering it forces mouse input mode, while leaving it
  /// keeps the current mode.
  /// </summary>
  private void OnGameEditorDisplay(GameEditorDisplayEvent e) {
   EditorMode = !EditorMode;
   if (EditorMode) {
    InputMode = InputMode.Mouse;
   }
  }

  private void OnControllerConnected(Rewired.ControllerStatusChangedEventArgs args) {
  }

  /// <summary>
  /// Polling stops while the window is unfocused or Rewired is not ready. The first ready frame
  /// only fetches player 0, and input is handled from the next frame on.
  /// </summary>
  void Update() {
   if (!Focused) {
    return;
   }

   if (!Rewired.ReInput.isReady) {
    return;
   }

   if (input == null) {
    input = Rewired.ReInput.players.GetPlayer(0);
   } else {
    HandleInput();
   }
  }

  /// <summary>
  /// Mouse clicks are read through Unity's Input: they set Keyboard mode in the editor and Mouse
  /// mode otherwise, and they raise no any-key event. Other buttons take the type of Rewired's last
  /// active controller: keyboard or none gives Keyboard, mouse gives Mouse, and anything else gives
  /// Controller.
  /// </summary>
  void HandleInput() {
   if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
    if (EditorMode) {
     InputMode = InputMode.Keyboard;
    } else {
     InputMode = InputMode.Mouse;
    }
   } else if (input.GetAnyButtonDown() || input.GetAnyNegativeButtonDown()) {
    ActiveController = input.controllers.GetLastActiveController();
    if (ActiveController == null) {
     InputMode = InputMode.Keyboard;
    } else if (ActiveController.type == Rewired.ControllerType.Keyboard) {
     InputMode = InputMode.Keyboard;
    } else if (ActiveController.type == Rewired.ControllerType.Mouse) {
     InputMode = InputMode.Mouse;
    } else {
     InputMode = InputMode.Controller;
    }

    OnAnyKeyDown();
   }
  }

  void OnAnyKeyDown() {
   Events.Raise(inputAnyKeyDownEvent);
  }
  #endregion

  #region waits
  /// <summary>
  /// Coroutine to halt execution until game is in the specified state
  /// </summary>
  public IEnumerator WaitFor(GameState target) {
   // Checks once per frame and never ends if the state is never entered. A state passed through
   // within one frame, such as NewLevel before Ready in OnBoardState, can be missed.
   while (State != target) {
    yield return null;
   }
  }

  /// <summary>
  /// Coroutine to halt execution until game is in any of the specified states
  /// </summary>
  public IEnumerator WaitFor(List<GameState> states) {
   // Ends on the first frame in which State is in the list.
   while (!states.Contains(State)) {
    yield return null;
   }
  }
  #endregion

  #region snapshots

  /// <summary>
  /// Creates a snapshot of the game
  /// </summary>
  public string BuildSnapshot(bool prettyPrint = true) {
   // The game JSON is parsed back into JsonData so JsonWrapper can wrap it, then written out again
   // with the same pretty-print choice.
   var snapshot = new JsonWrapper<JsonData>(JsonMapper.ToObject(Serialize(prettyPrint)));
   var writer = new JsonWriter();
   writer.PrettyPrint = prettyPrint;
   JsonMapper.ToJson(snapshot, writer);

   return writer.ToString();
  }

  private string GetControllerData() {
   return controllerData;
  }

  private void SetControllerData(string value) {
   controllerData = value;
  }
  #endregion

  /// <summary>
  /// Gets a snapshot of the current game, controller, and board
  /// </summary>
  private string GetSnapshot() {
   // Without a controller there is no board to capture, so an empty string is returned.
   if (Controller == null) {
    Log.Warning(String.Format("GameManager.GetSnapshot() can't snapshot null board, returning empty string"));
    return string.Empty;
   }

   return BuildSnapshot();
  }

  /// <summary>
  /// Sets the current game from a snapshot
  /// </summary>
  private void SetSnapshot(string value) {
   // The level number before loading is kept so that the controller is reset only when the
   // snapshot moves to a different level.
   var prelevel = Campaign.Level.Number;

   State = GameState.Loading;

   // The snapshot must hold a "game" part and a "save" part. On any failure, including a missing
   // key or a null Controller, the error is logged and State stays at Loading, never reaching
   // Ready.
   try {
    var snapshot = JsonMapper.ToObject(value);
    if (!Deserialize(JsonMapper.ToJson(snapshot["game"]))) {
     throw new InvalidOperationException("GameManager.SetSnapshot() game failed to deserialize");
    }
    if (prelevel != Campaign.Level.Number) {
     Controller.Reset();
    }

    Controller.Deserialize(JsonMapper.ToJson(snapshot["save"]));

    State = GameState.Ready;
   } catch (Exception ex) {
    Log.Error(String.Format("GameManager.SetSnapshot() failed with {0}", ex.ToString()));
   }
  }

  #region serialization
  /// <summary>
  /// Builds a json string representing the game
  /// </summary>
  public string Serialize(bool prettyPrint = true) {
   var writer = new JsonWriter();
   writer.PrettyPrint = prettyPrint;
   writer.WriteObjectStart();
   writer = Writer(writer);
   writer.WriteObjectEnd();
   return writer.ToString();
  }

  /// <summary>
  /// Sets the this game from the specified json state
  /// </summary>
  /// <param name="json">Json string of the state</param>
  public bool Deserialize(string json) {
   // A product mismatch or malformed JSON is caught and returns false. A missing campaign also
   // returns false, but campaignId and controller are still read. For example, matching product
   // and campaign with no controller key returns true and leaves ControllerData null, so HasSave
   // reports false.
   var complete = true;

   try {
    var values = JsonMapper.ToObject(json);
    if ((string) values["product"] != Product.ProductCode.ToString()) {
     throw new InvalidOperationException(string.Format("Product mismatch. Found={0}, expecting={1}", (string) values["product"], Product.ProductCode.ToString()));
    }

    if (values.Keys.Contains("campaign")) {
     var id = (string) values["campaign"]["id"];
     Campaign = CampaignFactory.Create(id);
     complete = Campaign.Deserialize(values["campaign"].ToJson()) && complete;
    } else {
     complete = false;
     Log.Warning(String.Format("GameManager.Deserialize() campaign not found"));
    }

    if (values.Keys.Contains("campaignId") && values["campaignId"] != null) {
     CampaignId = (string) values["campaignId"];
    }

    if (values.Keys.Contains("controller") && values["controller"] != null) {
     ControllerData = values["controller"].ToJson();
    } else {
     ControllerData = null;
    }
   } catch (Exception ex) {
    Log.Error(String.Format("GameManger.Deserialize() failed with {0}", ex.ToString()));
    complete = false;
   }

   return complete;
  }
  #endregion

  /// <summary>
  /// Helper method to broadcast game over states
  /// </summary>
  void OnBoardGameOver(BoardGameOverEvent e) {
   State = GameState.GameOver;
  }

  void OnGameControllerInitialize(GameControllerInitializeEvent e) {
   Time.timeScale = 1f;
   Controller = e.Controller;
   State = GameState.Ready;
  }

  void OnBoardState(BoardStateEvent e) {
   switch (e.State) {
   case BoardState.LevelUp:
    State = GameState.LevelUp;
    break;
   // Listeners receive a NewLevel event and then a Ready event within this single call.
   case BoardState.NewLevel:
    State = GameState.NewLevel;
    // always return to ready after a new level
    State = GameState.Ready;
    break;
   case BoardState.GameOver:
    State = GameState.GameOver;
    break;
   }
  }

  GameState GetState() {
   return state;
  }

  /// <summary>
  /// The event is raised on every assignment, even when the value is unchanged. New and LevelUp
  /// read Campaign.Id, so Campaign must not be null when either is set.
  /// </summary>
  void SetState(GameState value) {
   state = value;
   switch (state) {
   case GameState.New:
    CampaignId = Campaign.Id;
    break;
   
   case GameState.Ready:
    break;
   
   case GameState.LevelUp:
    CampaignId = Campaign.Id;
    break;
   
   case GameState.NewLevel:
    break;
   
   case GameState.GameOver:
    break;
   }

   Events.Raise(new GameStateEvent {
    Game = this,
    State = state
   });
  }

  ICampaign GetCampaign() {
   return campaign;
  }

  /// <summary>
  /// Disposes the previous campaign before replacing it; each caller in this class passes a new
  /// instance from CampaignFactory.Create.
  /// </summary>
  void SetCampaign(ICampaign value) {
   if (campaign != null) {
    campaign.Dispose();
   }

   campaign = value;
  }

  /// <summary>
  /// Checks the game stored in Settings, whereas HasSave checks the controller data held in memory.
  /// </summary>
  public bool HasGame() {
   return Settings.GetString(SettingsKey.Game) != string.Empty;
  }

  public bool HasSave() {
   return !string.IsNullOrEmpty(ControllerData);
  }

  /// <summary>
  /// Data carried by the event is loaded in place of the stored game; handled events are ignored.
  /// </summary>
  protected virtual void OnCheckpointLoadGame(CheckpointLoadGameEvent e) {
   if (!e.Handled) {
    if (e.Data != null) {
     Load(e.Data.ToString());
    } else {
     Load();
    }
   }
  }

  /// <summary>
  /// Re-raises the request as handled, carrying the supplied data or ControllerData when none was
  /// given. The handled check keeps this listener from processing its own re-raise.
  /// </summary>
  protected virtual void OnCheckpointLoadController(CheckpointLoadControllerEvent e) {
   if (!e.Handled) {
    var evt = new CheckpointLoadControllerEvent { Handled = true };
    if (e.Data == null) {
     evt.Data = ControllerData;
    } else {
     evt.Data = e.Data;
    }

    Events.Raise(evt);
   }
  }

  /// <summary>
  /// A sync is applied only while no controller is active and only if it is newer. For example,
  /// with local level 3 turn 5, a remote level 4, or level 3 turn 6, is saved and loaded, while
  /// level 3 turn 5 is ignored.
  /// </summary>
  protected virtual void OnSync(GameSyncEvent e) {
   if (Controller != null) {
    Log.Warning(String.Format("GameManager.OnSync() unable to sync from CloudManager because Controller already active"));
    return;
   }

   int localLevel = Campaign.Level.Number;
   int localTurn = Campaign.Level.Turn;

   if (e.LevelNumber > localLevel || (e.LevelNumber == localLevel && e.Turn > localTurn)) {
    Save(e.Snapshot);
    Load();
   } else {
    Log.Warning(String.Format("GameManager.OnSync() CloudManager sync ignore e.LevelNumber={0} less than levelNumber={1} or same level but e.Turn={2} is less than turn={3} ", e.LevelNumber, localLevel, e.Turn, localTurn));
   }
  }
  #region serialization
  /// <summary>
  /// Controller state is left out at GameOver and LevelUp, so loading such a game does not restore
  /// a finished board.
  /// </summary>
  public JsonWriter Writer(JsonWriter writer) {
   writer.WritePropertyName("product");
   writer.Write(Product.ProductCode.ToString());
   writer.WritePropertyName("campaignId");
   writer.Write(CampaignId);

   writer.WritePropertyName("campaign");
   writer.WriteObjectStart();
   writer = Campaign.Writer(writer);
   writer.WriteObjectEnd();

   if (Controller != null && State != GameState.GameOver && State != GameState.LevelUp) {
    writer.WritePropertyName("controller");
    writer.WriteObjectStart();
    writer = Controller.Writer(writer);
    writer.WriteObjectEnd();
   }

   return writer;
  }

  /// <summary>
  /// Saves the game to file
  /// </summary>
  public void Save() {
   // After storing, ControllerData follows the same rule as Writer, and the handled
   // CheckpointSaveEvent tells listeners the save is done.
   var writer = new JsonWriter();
   writer.PrettyPrint = true;
   writer.WriteObjectStart();
   writer = Writer(writer);
   writer.WriteObjectEnd();
   Settings.SetString(SettingsKey.Game, writer.ToString());
   Settings.Save();

   if (Controller != null) {
    if (State == GameState.GameOver || State == GameState.LevelUp) {
     ControllerData = null;
    } else {
     ControllerData = Controller.Serialize(true);
    }
   } else {
    ControllerData = null;
   }

   Events.Raise(new BRIREVAN.Checkpoint.CheckpointSaveEvent { Handled = true });
  }
  #endregion

  /// <summary>
  /// A snapshot without a "game" key still parses, so an empty string is stored. HasGame then
  /// reports false and Load builds a fresh campaign. Malformed JSON stores nothing.
  /// </summary>
  public void Save(string json) {
   string gameData;
   if (ParseSnapshot(json, out gameData)) {
    Settings.SetString(SettingsKey.Game, gameData);
    Settings.Save();
   }
  }

  /// <summary>
  /// Returns false only when parsing throws; gameData stays empty unless a "game" key is present.
  /// </summary>
  public bool ParseSnapshot(string json, out string gameData) {
   gameData = string.Empty;

   try {
    var snapshot = JsonMapper.ToObject(json);
    if (snapshot.Keys.Contains("game")) {
     gameData = JsonMapper.ToJson(snapshot["game"]);
    }
   } catch (Exception ex) {
    Log.Error(String.Format("GameManager.ParseSnapshot() failed with {0}", ex.ToString()));
    return false;
   }

   return true;
  }

  /// <summary>
  /// Writes the product code, version and current level to the Unity console.
  /// </summary>
  protected virtual void OnStatus(ApplicationStatusEvent e) {
   var lines = new List<string>();
   lines.Add(string.Format("{0} / Version: {1} (click for more)", Product.ProductCode, Product.Instance.Version));
   lines.Add(string.Format("{0}", Campaign.Level));

   Debug.Log(string.Join("\n", lines.ToArray()));
  }
 }
}
