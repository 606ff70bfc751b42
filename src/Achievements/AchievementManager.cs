using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BRIREVAN.Behaviours;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Leaderboards;
using BRIREVAN.Localization;
using BRIREVAN.SocialPlatforms;
using BRIREVAN.SocialPlatforms.IOS;

namespace BRIREVAN.Achievements {
    /// <summary>
    /// Achievement Manager.
    /// </summary>
    public class AchievementManager : EventHandler {
        #region Fields
        public GameObject prefabBadge;

        public Dictionary<string, AchievementHandler> achievementHandlers = new Dictionary<string, AchievementHandler>();

        public Dictionary<string, LeaderboardHandler> leaderboardHandlers = new Dictionary<string, LeaderboardHandler>();

        private static AchievementManager instance;

        private SocialPlatform activeSocialPlatform;
        private SocialPlatform supportedSocialPlatform;

        public Queue<AchievementHandler> achievementDisplayQueue;
        
        private IEnumerator displayLocalAchievmentHandler = null;

        private bool initialized = false;
        #endregion

        #region Constructors
        public AchievementManager() : base() { }
        #endregion

        #region Properties
        public bool Authenticated {
            get {
                return Social.Active.localUser.authenticated;
            }
        }

        /// <summary>
        /// Social plaform being used
        /// </summary>
        public SocialPlatform ActiveSocialPlatform {
            get {
                return activeSocialPlatform;
            }
        }

        /// <summary>
        /// Social platform supported by hardware
        /// </summary>
        public SocialPlatform SupportedSocialPlatform {
            get { 
                return supportedSocialPlatform;
            }
        }
        #endregion

        #region Methods
        private void Awake() {
            // Local is the only supported platform set here, so the Unity check in Activate never
            // matches unless this value is changed.
            supportedSocialPlatform = SocialPlatform.Local;

            achievementDisplayQueue = new Queue<AchievementHandler>();
        }

        protected override void OnEnable() {
            base.OnEnable();
        }

        private void Start() {
            CollectEventHandlers();
            Localize();
            
            // Without auto authentication the manager deactivates itself until Activate is called.
            // The initialized flag is set in both cases.
            if(Game.AutoAuthenticate) { 
                Activate();
            } else {
                gameObject.SetActive(false);
            }
            initialized = true;
        }

        #region EventHandler
        /// <summary>
        /// Subscribe to events.
        /// </summary>
        public override void SubscribeEvents() {
            this.Events.AddListener<AchievementEarnedEvent>(OnAchievementEarned);
            this.Events.AddListener<LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);

        }

        /// <summary>
        /// Unsubscribe from events.
        /// </summary>
        public override void UnsubscribeEvents() {
            this.Events.RemoveListener<AchievementEarnedEvent>(OnAchievementEarned);
            this.Events.RemoveListener<LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);
        }
        #endregion
        #region EventManager
        /// <summary>
        /// On language code has changed.
        /// </summary>
        /// <param name="e">E.</param>
        protected virtual void OnLanguageCodeChangeCommand(LanguageCodeChangeCommandEvent e) {
            // Only acts on a language change that has already been handled, and only while this
            // component is enabled.
            if(e.Handled && enabled) {
                Localize();
            }
        }
        #endregion

        private void CollectEventHandlers() {
            string id;
            LeaderboardHandler[] leaderboards = transform.GetComponentsInChildren<LeaderboardHandler>();

            foreach(LeaderboardHandler leaderboardHandler in leaderboards) {
                id = leaderboardHandler.Id;
                // Handler ids must be unique. A duplicate id silently replaces the earlier handler
                // in the dictionary.
                leaderboardHandlers[id] = leaderboardHandler;
            }

            AchievementHandler[] handlers = transform.GetComponentsInChildren<AchievementHandler>();
            
            foreach(AchievementHandler ah in handlers) {
                id = ah.Id;
                achievementHandlers[id] = ah;
            }
        }

        /// <summary>
        /// Looks up "&lt;id&gt;.title", "&lt;id&gt;.unachieved" and "&lt;id&gt;.achieved", falling
        /// back to the current text. The results overwrite the description fields, so each later
        /// call falls back to the text already translated.
        /// </summary>
        public virtual void Localize() {
            // Achievements
            foreach(AchievementHandler ah in achievementHandlers.Values) {
                ah.description.title = LocalizedTextIO.Text(
                    string.Format("{0}.{1}", ah.description.id, "title"),
                    ah.description.title, 
                    true).Text;
                ah.description.unAchievedDesc = LocalizedTextIO.Text(
                    string.Format("{0}.{1}", ah.description.id, "unachieved"),
                    ah.description.unAchievedDesc,
                    true).Text;
                ah.description.achievedDesc = LocalizedTextIO.Text(
                    string.Format("{0}.{1}", ah.description.id, "achieved"),
                    ah.description.achievedDesc,
                    true).Text;
            }
        }

        private void LocalizeEventHandlers() {
        }

        private void OnReportAchievementError(string message) {
            Log.Error(string.Format("AchievementsManager.OnReportAchievementError(message: {0})", message));
        }
        private void OnReportAchievementSuccess(string message) { }
        private void OnReportScoreError(string message) {
            Log.Error(string.Format("AchievementsManager.OnReportScoreError(message: {0})", message));
        }

        private void OnReportScoreSuccess(string message) { }

        private void OnResetAchievements(string message) {
            if(string.IsNullOrEmpty(message)) {
            } else {
                Log.Error(string.Format("AchievementsManager.OnResetAchievements(message: {0}) failed", message));
            }
        }

        private void OnLoadAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements) {
            string id;
            UnityEngine.SocialPlatforms.Impl.Achievement achievement;

            for(int index = 0; index < achievements.Length; index++) {
                // The cast assumes every result is the Unity Impl Achievement type. Any other
                // IAchievement implementation would throw here.
                achievement = (UnityEngine.SocialPlatforms.Impl.Achievement)achievements[index];
                id = achievement.id;

                if(achievementHandlers.ContainsKey(id)) {
                    AchievementHandler ah = achievementHandlers[id];

                    ah.PercentCompleted = achievement.percentCompleted;
                    // Completed is set last because it also switches the handler's enabled state.
                    ah.Completed = achievement.completed;
                } else {
                    Log.Error(string.Format("AchievementsManager.OnLoadAchievements() unable to find handler for achievement.id={0}",
                                            id));
                }
            }
        }

        public void ResetAchievements() {
            // Each branch resets handler state before clearing storage. Local mode also empties
            // the badge queue so reset achievements are not displayed.
            if(ActiveSocialPlatform == SocialPlatform.Local) {
                achievementDisplayQueue.Clear();
                
                // clear local achievements
                foreach(AchievementHandler ah in achievementHandlers.Values) {
                    ah.Reset();
                }
                
                // clear achievements from storage
                LocalSocialPlatform localSocialPlatform = (LocalSocialPlatform) Social.Active;
                localSocialPlatform.ResetAchievements();

            } else if(ActiveSocialPlatform == SocialPlatform.GameCenter) {
                foreach(AchievementHandler ah in achievementHandlers.Values) {
                    ah.Reset();
                }
                AchievementReporter.ResetAchievements();
            } else {
                Log.Error(string.Format("AchievementsManager.ResetAchievements() called with unsupported ActiveSocialPlatform={0}",
                    ActiveSocialPlatform));

            }
        }

        public void Activate() { 
                if(Authenticated) {
                    Log.Warning("AchievementsManager.Activate() ignored, already authenticated");
                    return;
                }
                
                if(SupportedSocialPlatform == SocialPlatform.Unity) {
                    Log.Warning("AchievementsManager.Activate() ignored, no supported social platform detected");                   
                    return;
                }
                
                // Set it to the Local social platform as their may be a temporary period between
                // local and gamecenter authentication - if the user clicks on the in-app
                // leaderboards and achievements labels while authentication is in process null
                // exceptions will occur.
                GameObject go = new GameObject("LocalSocialPlatform");
                go.transform.parent = transform;
                Social.Active = go.AddComponent<LocalSocialPlatform>();
                activeSocialPlatform = SocialPlatform.Local;

                // activeSocialPlatform was just set to Local, so this branch always runs and
                // authentication always starts.
                if(activeSocialPlatform != SocialPlatform.Unity) {
                    if(!gameObject.activeSelf) {
                        gameObject.SetActive(true);
                    }

                    Social.localUser.Authenticate(OnAuthenticated);
                } else {
                    gameObject.SetActive(false);
                }
        }

        private void OnAuthenticated(bool success) { 
                if(success) {
                   // Loaded achievements overwrite local progress on the handlers, and only after
                   // authentication succeeds.
                   Social.LoadAchievements(OnLoadAchievements);
                } else {
                    Log.Warning("AchievementsManager.Authenticate() failed");
                }
        }

        /// <summary>
        /// Reports 100 percent only once per achievement. Calls made before Start has finished,
        /// outside Normal mode, or without authentication are ignored.
        /// </summary>
        public void UnlockAchievement(string id) {
            if(!initialized) {
                return;
            }
            if(!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)){
                return;
            }

            if(Authenticated) {
                if(achievementHandlers.ContainsKey(id)) {
                    AchievementHandler ah = achievementHandlers[id];

                    // only report unlocked achievements once
                    if(!ah.Completed) {
                        this.ReportProgress(id, 100.0f, success => {});
                        // Local state is set without waiting for the report callback, so a failed
                        // report still marks the achievement as completed.
                        ah.Completed = true;
                        ah.PercentCompleted = 100.0;

                        Events.Raise(new AchievementEarnedEvent() {
                            AchievementHandler = ah
                        });
                    } 
                } else {
                    Log.Error(string.Format("AchievementsManager.UnlockAchievement() unable to find handler for achievement.id={0}",
                                            id));
                }
            } else {
                Log.Warning("AchievementsManager.UnlockAchievement() called with Authenticated=false");
            }
        }

        /// <summary>
        /// Add progress percentage to the achievent. 
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="percent">Percent to add.</param>
        public void IncrementAchievement(string id, double percent) {
            if(!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)){
                return;
            }

            if(Authenticated) {
                if(achievementHandlers.ContainsKey(id)) {
                    AchievementHandler ah = achievementHandlers[id];

                    // only report unlocked achievements once
                    if(!ah.Completed) {
                        // Progress adds up across calls and is capped at 100. For example 80 + 40
                        // gives 100, which is both reported and stored.
                        double progress = System.Math.Min(ah.PercentCompleted + percent, 100.0);

                        this.ReportProgress(id, progress, success => {});

                        // check to see if acheievement is completed
                        if(progress >= 100.0) {
                            ah.Completed = true;

                            Events.Raise(new AchievementEarnedEvent() {
                                AchievementHandler = ah
                            });
                        }
                        ah.PercentCompleted = progress;
                    } 
                } else {
                    Log.Error(string.Format("AchievementsManager.IncrementAchievement() unable to find handler for achievement.id={0}",
                                            id));
                }
            } else {
                Log.Warning("AchievementsManager.IncrementAchievement() called with Authenticated=false");
            }
        }

        private void OnAchievementEarned(AchievementEarnedEvent e) {
            // Badges appear only on the local platform. A single coroutine drains the queue, and
            // new achievements are queued behind any badge already showing.
            if(ActiveSocialPlatform == SocialPlatform.Local) {
                achievementDisplayQueue.Enqueue(e.AchievementHandler);
                if(displayLocalAchievmentHandler == null) {
                    displayLocalAchievmentHandler = DisplayLocalAchievments();
                    StartCoroutine(displayLocalAchievmentHandler);
                }
            }
        }
        
        /// <summary>
        /// After a 5 second delay, shows one badge at a time for 5 seconds each. If no MainCanvas
        /// tag is found, the coroutine ends with the badge still queued, and the next achievement
        /// starts it again.
        /// </summary>
        private IEnumerator DisplayLocalAchievments() {
            yield return WaitFor.Seconds(5.0f); //give time for loading screensto finish

            Events.Raise(new AchievementPlaySoundEvent());

            while(achievementDisplayQueue.Count > 0) {
                AchievementHandler achievementHandler = achievementDisplayQueue.Peek();
                GameObject go = GameObject.FindWithTag("MainCanvas");
                if(go == null) {
                    Log.Error(string.Format("AchievementsManager.DisplayLocalAchievments() failed to find MainCanvas", new object[] {}));
                    displayLocalAchievmentHandler = null;
                    yield break;
                }
                achievementDisplayQueue.Dequeue();

                Canvas canvas = go.GetComponent<Canvas>();
                GameObject badgeObject = Instantiate(prefabBadge);
                AchievementBadge badge = badgeObject.GetComponent<AchievementBadge>();
                RectTransform rectTransform = badgeObject.GetComponent<RectTransform>();

                badge.AchievementHandler = achievementHandler;
                badge.transform.SetParent(canvas.transform, true);

                AutoDestroy autoDestroy = badge.gameObject.AddComponent<AutoDestroy>();
                autoDestroy.secondsToWait = 5.0f;

                float padding = 10.0f;
                float badgeWidth = rectTransform.rect.width;
                float badgeHeight = rectTransform.rect.height;
                // The badges are parented to the canvas, not to this object, so this count only
                // includes badges that sit under the manager.
                AchievementBadge[] badges = transform.GetComponentsInChildren<AchievementBadge>();
                int existingBadgeCount = badges.Length;
                // Anchored to the bottom-right corner and stacked upward by the badge count. For a
                // 200 by 80 badge with one existing badge, the position is (-110, 130).
                Vector2 position = new Vector2(-1.0f * (badgeWidth / 2.0f + padding), 
                                               (badgeHeight / 2.0f + padding) + badgeHeight * existingBadgeCount);

                rectTransform.anchorMin = new Vector2(1.0f, 0.0f);
                rectTransform.anchorMax = new Vector2(1.0f, 0.0f);
                rectTransform.anchoredPosition = position;
                rectTransform.localScale = Vector3.one;

                yield return WaitFor.Seconds(autoDestroy.secondsToWait);
            }
            displayLocalAchievmentHandler = null;
        }

        private void ReportProgress(string id, double progress, System.Action<bool> callback) {
            if(Authenticated) {
                // The result is only logged, then passed to the callback. Every caller in this
                // class passes an empty callback.
                Social.ReportProgress(id, progress, success => {
                    if(success) {
                    } else {
                        Log.Error(string.Format("AchievementsManager.ReportProgress({0}, {1}, {2}) failed",
                                                id, progress, callback));
                    }
                    if(callback != null) {
                        callback(success);
                    }
                });
            } else {
                Log.Warning("AchievementsManager.ReportProgress() called with Authenticated=false");
                if(callback != null) {
                    callback(false);
                }
            }
        }

        public void ReportScore(long score, string id) {
            if(!ApplicationManager<GameManager>.ValidateMode(ApplicationMode.Normal, this)) {
                return;
            }
            if(Authenticated) {
                if(leaderboardHandlers.ContainsKey(id)) {
                    LeaderboardHandler leaderboardHandler = leaderboardHandlers[id];

                    // The leaderboard event is raised right away, before the platform confirms the
                    // score.
                    this.ReportScore(score, id, success => { });

                    Events.Raise(new LeaderboardScoreEvent() {
                        LeaderboardHandler = leaderboardHandler,
                        Score = score
                    });
                } else {
                    Log.Error(string.Format("AchievementsManager.ReportScore() unable to find handler for leaderboard id={0}",
                        id));
                }
            } else {
                Log.Warning(string.Format("AchievementsManager.ReportScore(score: {0}, id: {1}) called with Authenticated=false",
                                          score, id));
            }
        }

        private void ReportScore(long score, string board, System.Action<bool> callback) {
            if(Authenticated) {
                Social.ReportScore(score, board, success => {
                    if(success) {
                    } else {
                        Log.Error(string.Format("AchievementsManager.ReportScore({0}, {1}, {2}) failed",
                                                score, board, callback));
                    }
                    if(callback != null) {
                        callback(success);
                    }
                });
                
            } else {
                Log.Warning("AchievementsManager.ReportProgress() called with Authenticated=false");
                if(callback != null) {
                    callback(false);
                }
            }
        }
        #region Instance
        /// <summary>
        /// Lazily finds the scene instance, also while it is deactivated (without auto
        /// authentication). It returns null and logs a warning when none exists. OnDestroy clears
        /// the cache so a new scene lookup can happen.
        /// </summary>
        public static AchievementManager Instance { 
            get {
                if(instance == null) {
                    instance = (AchievementManager)FindObjectOfType(typeof(AchievementManager), true);

                    if(instance == null) {
                        Log.Warning(string.Format("AchievementManager.Instance.get object not found, is it attached to the scene?",
                                                  new object[] {}));
                    }
                }
                return instance;
            }
        }

        protected virtual void OnDestroy() {
            instance = null;
        }
        #endregion

        protected virtual void OnStatus(ApplicationStatusEvent e) {
            List<string> list = new List<string>();
            
            list.Add(string.Format("Achievement Handlers (click for more)",
                new object[] {}));
            foreach(AchievementHandler ah in achievementHandlers.Values) {
                list.Add(string.Format("{0}", ah));
            }
            UnityEngine.Debug.Log(string.Join("\n", list.ToArray()));
        }
        #endregion
    }
}
