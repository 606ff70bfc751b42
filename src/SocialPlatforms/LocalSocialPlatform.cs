/*
 * Implements Unity's social platform interface entirely on the device, with one fixed local player
 * and with achievements and leaderboards kept as JSON strings in Settings under one key per id.
 * Authenticate runs a one-time Initialize, and Initialize runs Load, which builds the achievement
 * descriptions, saved achievements and leaderboards from the AchievementManager handlers and the
 * stored JSON. Until a user is authenticated, most calls hand their callback an empty array or
 * false. ReportProgress and ReportScore change the in-memory lists and then write the changed
 * entry back through AchievementSerializer or LeaderboardSerializer. Local leaderboard and
 * recording-playback requests arriving on the event bus are answered by raising a handled event in
 * reply.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using System.Collections.Generic;
using BRIREVAN.Achievements;
using BRIREVAN.Campaigns;
using BRIREVAN.Commands;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Extensions;
using BRIREVAN.Leaderboards;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace BRIREVAN.SocialPlatforms
{
    /// <summary>
    /// Local implementation of Unity's ISocialPlatform interface.
    /// </summary>
    /// <remarks>
    /// Sourced from Google Play Games and Amazon SocialPlatform implementations.
    /// </remarks>
    /// <seealso href="http://docs.unity3d.com/ScriptReference/SocialPlatforms.ISocialPlatform.html"/>
    public class LocalSocialPlatform : EventHandler, ISocialPlatform
    {
        #region FIELDS

        /// <summary>
        /// Created lazily by localUser, and replaced by whatever Authenticate receives; it becomes
        /// null if that object is not a LocalUser.
        /// </summary>
        protected LocalUser user;
        
        /// <summary>
        /// Profiles handed out by LoadFriends and searched by LoadUsers.
        /// </summary>
        protected List<UserProfile> friends = new List<UserProfile>();
        /// <summary>
        /// Known profiles for LoadUsers; Authenticate adds the local user once, under id "1000".
        /// </summary>
        protected List<UserProfile> users = new List<UserProfile>();

        /// <summary>
        /// Filled from the achievement handlers by Load; ReportProgress will only create a new
        /// achievement whose id has a description here.
        /// </summary>
        protected List<AchievementDescription> achievementDescriptions = new List<AchievementDescription>();
        /// <summary>
        /// Achievements with saved progress; ReportProgress adds and updates entries, and
        /// ResetAchievements empties the list.
        /// </summary>
        protected List<Achievement> achievements = new List<Achievement>();

        /// <summary>
        /// One serializer per leaderboard handler, rebuilt by LoadLeaderboards; ReportScore,
        /// LoadScores and the score-request event look boards up here by id.
        /// </summary>
        private List<LeaderboardSerializer> leaderboards = new List<LeaderboardSerializer>();
        /// <summary>
        /// Static, so one cap applies to every instance; ReportScore keeps at most this many
        /// entries per board.
        /// </summary>
        protected static int maxLeaderboardEntries = 10;

        #endregion FIELDS
        #region PROPERTIES

        /// <summary>
        /// Set only after Load completes, and checked by Initialize and by the score-request
        /// handler.
        /// </summary>
        public bool Initialized { get; set; }

        /// <summary>
        /// Every loader reads its handler tables through this singleton, so it must hold its
        /// handlers before the first authentication.
        /// </summary>
        protected AchievementManager Achievements
        {
            get { return AchievementManager.Instance; }
        }

        /// <summary>
        /// Returns a default ILocalUser implementation, the user who is currently logged into the Social Platform.
        /// </summary>
        /// <seealso href="http://docs.unity3d.com/ScriptReference/SocialPlatforms.ILocalUser.html">ILocalUser</seealso>
        /// <seealso href="http://docs.unity3d.com/ScriptReference/SocialPlatforms.Local-localUser.html">Social.localUser</seealso>
        public ILocalUser localUser
        {
            // A fresh LocalUser is not authenticated, so reading it before Authenticate makes the
            // guarded calls return empty results.
            get
            {
                if (user == null)
                {
                    user = new LocalUser();
                }
                return user;
            }
        }
        #endregion PROPERTIES
        #region METHODS


        #region Event


        /// <summary>
		/// Subscribes to events.
		/// </summary>
		public override void SubscribeEvents()
        {
            // Both handlers act only on unhandled events of the Local kind, so other platforms on
            // the same bus can answer requests of their own kinds.
            Events.AddListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
            Events.AddListener<LeaderboardPlaybackScoreRecordingEvent>(OnLeaderboardPlaybackScoreRecording);
        }
        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<LoadLeaderboardScoresEvent>(OnLoadLeaderboardScores);
            Events.RemoveListener<LeaderboardPlaybackScoreRecordingEvent>(OnLeaderboardPlaybackScoreRecording);
        }

        /// <summary>
        /// A platform that goes (its manager is rebuilt when the product's services reload) hands
        /// Social back to the built-in one, so that the next manager authenticates afresh.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Only clears Social.Active when it still points here, so a platform installed since
            // then is left in place.
            if (Social.Active == this)
            {
                Social.Active = null;
            }
        }

        /// <summary>
        /// Runs Load at most once per instance, because LoadAchievementDescriptions and
        /// LoadAchievements append to their lists without clearing them and a second run would
        /// duplicate every entry.
        /// </summary>
        protected virtual void Initialize()
        {
            if (Initialized)
                return;

            Load();

            Initialized = true;
        }

        /// <summary>
        /// Called when the leaderboard playback score recording event is raised.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected virtual void OnLeaderboardPlaybackScoreRecording(LeaderboardPlaybackScoreRecordingEvent e)
        {
            // Checking Handled keeps this handler from reacting to the handled event it raises
            // itself, which would otherwise repeat without end.
            if (!e.Handled && e.LeaderboardKind == LeaderboardKind.Local)
            {
                // ask the command system to attempt to open the recording
                Events.Raise(new CommandPlayerLoadEvent()
                {
                    Handled = false,
                    Filename = e.LeaderboardScore.FilenameRecording
                });
                // Raise the event again, this time as handled, so the sender of the top level request gets a returned event.
                Events.Raise(new LeaderboardPlaybackScoreRecordingEvent()
                {
                    Handled = true,
                    LeaderboardScore = e.LeaderboardScore
                });
            }
        }

        /// <summary>
        /// Replies to an unhandled Local request with a new handled event carrying a copy of the
        /// board.
        /// </summary>
        protected virtual void OnLoadLeaderboardScores(LoadLeaderboardScoresEvent e)
        {
            if (!e.Handled && e.Kind == LeaderboardKind.Local)
            {
                if (!Initialized)
                {
                    // The reply below still goes out, with no board attached, so the requester is
                    // always answered.
                    Log.Warning(string.Format("LocalSocialPlatform.OnLoadLeaderboardScores({0}) Initialized false, skipping", e));
                    Events.Raise(new LoadLeaderboardScoresEvent(e.Id, e.Kind) { Handled = true });
                    return;
                }
                // Boards are matched by id only; an unknown id is logged and answered with an
                // empty handled event.
                LeaderboardSerializer leaderboard = leaderboards.Find(l => l.id == e.Id);
                if (leaderboard != null)
                {
                    LoadLeaderboardScoresEvent leaderboardResultEvent = new LoadLeaderboardScoresEvent(leaderboard.id, LeaderboardKind.Local);
                    leaderboardResultEvent.Handled = true;
                    // TotalEntries is the full stored count, at most maxLeaderboardEntries after
                    // any ReportScore.
                    leaderboardResultEvent.TotalEntries = leaderboard.scores.Count;
                    // The requested range is echoed back unchanged, and every stored score is sent
                    // whatever the range.
                    leaderboardResultEvent.StartRange = e.StartRange;
                    leaderboardResultEvent.EndRange = e.EndRange;

                    // A new serializer is built so that listeners never hold the stored board or
                    // its list.
                    leaderboardResultEvent.Leaderboard = new LeaderboardSerializer();
                    leaderboardResultEvent.Leaderboard.id = leaderboard.id;
                    leaderboardResultEvent.Leaderboard.title = leaderboard.title;

                    // The loop casts each entry to LeaderboardScore, so any other
                    // ILeaderboardScore type in the list throws InvalidCastException here.
                    foreach (LeaderboardScore item in leaderboard.scores)
                    {
                        // The serialize and parse round trip gives each listener its own score
                        // object, and HandleUGC is then set from the stored entry after the copy.
                        string itemString = item.Serialize();
                        LeaderboardScore scoreValues = new LeaderboardScore(itemString);
                        scoreValues.HandleUGC = item.HandleUGC;
                        leaderboardResultEvent.Leaderboard.scores.Add(scoreValues);
                    }

                    Events.Raise(leaderboardResultEvent);
                }
                else
                {
                    Log.Error(string.Format("LocalSocialPlatform.OnLoadLeaderboardScores({0}) unable to find leaderboard", e));
                    Events.Raise(new LoadLeaderboardScoresEvent(e.Id, e.Kind) { Handled = true });
                }
            }
        }
        #endregion EVENT

        #region Achievements
        /// <summary>
        /// Returns a new, empty Unity Achievement that this platform does not track.
        /// </summary>
        public virtual IAchievement CreateAchievement()
        {
            return new Achievement();
        }

        /// <summary>
        /// Opening the screen is left to whichever menu code listens for MenuOpenEvent on the
        /// shared EventManager.
        /// </summary>
        public virtual void ShowAchievementsUI()
        {
            EventManager.Instance.Raise(new MenuOpenEvent() { ScreenId = ScreenId.Achievements });
        }

        public virtual void ShowLeaderboardUI()
        {
            EventManager.Instance.Raise(new MenuOpenEvent() { ScreenId = ScreenId.Leaderboards });
        }
        #endregion ACHIEVEMENTS

        #region Authentication
        /// <summary>
        /// Returns a new, empty Unity Leaderboard that is not linked to the stored boards.
        /// </summary>
        public virtual ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        /// <summary>
        /// Succeeds only for a LocalUser; on its first authentication it loads the saved data and
        /// sets fixed values: authenticated, underage, id "1000" and name "Player".
        /// </summary>
        public virtual void Authenticate(ILocalUser user, Action<bool> callback)
        {
            // The as-cast leaves user null for any other type, and the localUser getter then makes
            // a fresh unauthenticated LocalUser on its next read.
            this.user = user as LocalUser;
            if (this.user != null)
            {
                if (!this.user.authenticated)
                {
                    // Initialize runs before the user is marked authenticated, so the lists are
                    // filled before any guarded call can read them.
                    Initialize();

                    this.user.SetAuthenticated(true);
                    this.user.SetUnderage(true);
                    this.user.SetUserID("1000");
                    this.user.SetUserName("Player");
                    // The id check stops repeated authentications from adding the same player to
                    // users twice.
                    if (!users.Exists(u => u.id == "1000"))
                        users.Add(this.user);
                    if (callback != null)
                        callback(true);
                }
                else
                {
                    // A second call reports success again without reloading data or changing the
                    // user.
                    Log.Warning("[LocalPlatform] Already Authenticated");
                    if (callback != null)
                        callback(true);
                }
            }
            else
            {
                if (callback != null)
                    callback(false);
            }
        }

        /// <summary>
        /// For each requested id, matching profiles are collected from users and then from friends,
        /// so an id found in both lists yields two profiles, and an unknown id yields none.
        /// </summary>
        public virtual void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(new IUserProfile[0]);
                return;
            }

            List<UserProfile> profiles = new List<UserProfile>();

            for (int i = 0; i < userIDs.Length; i++)
            {
                string id = userIDs[i];
                foreach (UserProfile user in users)
                {
                    if (user.id == id)
                        profiles.Add(user);
                }
                foreach (UserProfile user in friends)
                {
                    if (user.id == id)
                        profiles.Add(user);
                }
            }

            if (callback != null)
                callback(profiles.ToArray());
        }

        /// <summary>
        /// Retrieves a list of AchievementDescriptions.
        /// </summary>
        /// <param name="callback">callback called with array of achievement descriptions.</param>
        public virtual void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            // When not authenticated the callback gets an empty result, as in the other loaders.
            if (!localUser.authenticated)
            {
                // An empty array, not null, keeps callers' loops working when no one is signed in.
                if (callback != null)
                    callback(new IAchievementDescription[0]);
                return;
            }

            if (callback != null)
                callback(achievementDescriptions.ToArray());
        }

        /// <summary>
        /// Retrieves a list of Achievements.
        /// </summary>
        /// <param name="callback">callback called with array of achievements.</param>
        public virtual void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Returns the achievements in memory, which are only those with saved or reported
            // progress, not one per description.
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(new IAchievement[0]);
                return;
            }

            if (callback != null)
                callback(achievements.ToArray());
        }

        /// <summary>
        /// Reports progress on an Achievement.
        /// </summary>
        /// <param name="id">string</param>
        /// <param name="progress">float</param>
        /// <param name="callback">Called when the Achievement has been reported to the platform.</param>
        public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Progress only moves upward: with 40 stored, a report of 30 changes and saves nothing
            // but still reports success, while a report of 100 sets completed, unhides the
            // achievement, stamps the time and saves it.
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(false);
                return;
            }

            Achievement achievement = achievements.Find(a => a.id == achievementID);
            if (achievement != null)
            {
                if (achievement.percentCompleted < progress)
                {
                    // Completion is decided from the reported value alone, so any value of 100 or
                    // more completes the achievement.
                    if (progress >= 100.0f)
                        achievement.SetCompleted(true);

                    achievement.SetHidden(false);
                    achievement.SetLastReportedDate(DateTime.Now);
                    achievement.percentCompleted = progress;

                    // Only the changed achievement is written, under its own Settings key.
                    SaveAchievement(achievement);
                }

                if (callback != null)
                    callback(true);
            }
            else
            {
                // With no stored entry, an achievement is created only when a description with
                // this id exists; an unknown id is logged and reported as failure.
                var achievementDescription = achievementDescriptions.Find(ad => ad.id == achievementID);
                if (achievementDescription != null)
                {
                    // The new achievement is visible at once, with its completed flag set when
                    // progress is 100 or more.
                    achievement = new Achievement(achievementID, progress, progress >= 100.0f, false, DateTime.Now);
                    achievements.Add(achievement);

                    SaveAchievement(achievement);

                    if (callback != null)
                        callback(true);
                }
                else
                {
                    Log.Error(string.Format("LocalSocialPlatform.ReportProgress() unable to find achievementDescription for id={0}", achievementID));
                    if (callback != null)
                        callback(false);
                }
            }
        }
        #endregion ACHIEVEMENTS

        #region Loading
        /// <summary>
        /// Gets a bool indicating whether or not scores are being loaded.
        /// </summary>
        /// <param name="board">ILeaderboard</param>
        /// <returns></returns>
        public virtual bool GetLoading(ILeaderboard board)
        {
            // Reports loading only while someone is signed in; otherwise false, whatever the board
            // says.
            return localUser.authenticated && board.loading;
        }

        /// <summary>
        /// Sets the Leaderboard.
        /// </summary>
        /// <param name="value">long</param>
        /// <param name="board">string</param>
        /// <param name="callback">Action</param>
        public virtual void ReportScore(long value, string board, Action<bool> callback)
        {
            // Adds the score to a copy of the stored list, re-ranks by value, trims the list to
            // the cap, saves the board and reports success; an unknown board id fails.
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(false);
                return;
            }

            LeaderboardSerializer leaderboard = leaderboards.Find(l => l.id == board);
            if (leaderboard != null)
            {
                // Rank starts at 0 here and is set properly by the ranking loop below; the
                // formatted text is the value followed by " points".
                Score score = new Score(board, value, localUser.id, DateTime.Now, value + " points", 0);

                LeaderboardScore resultScore = new LeaderboardScore(score);

                if (Game != null)
                {
                    // The first detail is the turn count minus one, and the second is a star
                    // rating from the campaign flags, checked in order: perfect gives 3, design
                    // score gives 2, level complete gives 1, and otherwise the missing-detail
                    // marker is used.
                    resultScore.Details.Add(Game.Campaign.Level.Turn - 1);	// turn taken to complete level
                    if (CampaignProgress.Instance != null && CampaignProgress.Instance.Current.HasFlag(CampaignProgressFlags.PerfectLevel))
                    {
                        resultScore.Details.Add(3);
                    }
                    else if (CampaignProgress.Instance != null && CampaignProgress.Instance.Current.HasFlag(CampaignProgressFlags.DesignScore))
                    {
                        resultScore.Details.Add(2);
                    }
                    else if (CampaignProgress.Instance != null && CampaignProgress.Instance.Current.HasFlag(CampaignProgressFlags.LevelComplete))
                    {
                        resultScore.Details.Add(1);
                    }
                    else
                    {
                        resultScore.Details.Add(LeaderboardScore.DetailFieldMissing); // level completion stars
                    }
                }

                // Working on a copy leaves leaderboard.scores untouched until the trimmed list is
                // assigned after the loops.
                List<ILeaderboardScore> recordedScores = new List<ILeaderboardScore>(leaderboard.scores);
                recordedScores.Add(resultScore);
                // Sorts by descending value; equal values may end up in any order, since List.Sort
                // is not stable.
                recordedScores.Sort((lhv, rhv) => rhv.Value.CompareTo(lhv.Value));

                for (int i = 0; i < recordedScores.Count; i++)
                {
                    // Ranks start at 1: with scores 50, 80 and 20 the sorted order is 80, 50 and
                    // 20, with ranks 1, 2 and 3.
                    recordedScores[i].Rank = i + 1;
                }

                // Example with a cap of 10: ten stored entries plus a new score ranked 4th give
                // eleven entries, so the recording of the 11th is deleted and a save is requested
                // for the new one; if the new score ranks 11th, its own recording is deleted and
                // no save is raised.
                for (int i = 0; i < recordedScores.Count; i++)
                {
                    // remove any dropped off the leaderboard
                    if (i >= maxLeaderboardEntries)
                    {
                        try
                        {
                            // A failed delete is only logged, so the score is still recorded and
                            // the board is still saved.
                            string deleteFilename = recordedScores[i].FilenameRecording;
                            if (System.IO.File.Exists(deleteFilename))
                            {
                                System.IO.File.Delete(deleteFilename);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("LocalSocialPlatform.ReportScore() failed to remove old recording with error {0}", e.ToString()));
                        }

                    }
                    else if (recordedScores[i].ID == resultScore.ID)
                    {
                        // The recorder is asked to save the new score's recording only when that
                        // score is still within the cap.
                        Events.Raise(new CommandRecorderSaveEvent()
                        {
                            Handled = false,
                            Filename = resultScore.FilenameRecording
                        });
                    }
                }

                // remove any dropped off the leaderboard
                leaderboard.scores = recordedScores.GetRange(0, Mathf.Min(maxLeaderboardEntries, recordedScores.Count));

                // The whole board is written as JSON under its id key and Settings is saved at
                // once.
                SaveLeaderboard(leaderboard);

                if (callback != null)
                    callback(true);
            }
            else
            {
                // Boards exist only for the leaderboard handlers, so an id without a handler
                // cannot receive scores.
                Log.Error(string.Format("LocalSocialPlatform.ReportScore() unable to find leaderboard={0}", board));
                if (callback != null)
                    callback(false);
            }
        }

        /// <summary>
        /// Loads the scores.
        /// </summary>
        /// <param name="leaderboardID">ID of the leaderboard.</param>
        /// <param name="callback">Callback to return the scores in.</param>
        public virtual void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            // Converts each stored entry to a Unity IScore; an unknown id gets an empty array,
            // just as an unauthenticated call does.
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(new IScore[0]);
                return;
            }

            LeaderboardSerializer leaderboard = leaderboards.Find(l => l.id == leaderboardID);
            if (leaderboard != null)
            {
                if (callback != null)
                {
                    List<IScore> scores = new List<IScore>();
                    foreach (var score in leaderboard.scores)
                    {
                        scores.Add(score.Score());
                    }
                    callback(scores.ToArray());
                }
                // Returning here keeps the found board from also falling through to the
                // empty-array reply below.
                return;
            }

            if (callback != null)
                callback(new IScore[0]);
        }


        

        /// <summary>
        /// Loads the players.
        /// </summary>
        /// <param name="board">Leaderboard.</param>
        /// <param name="callback">Callback to return the result in.</param>
        public virtual void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            // The board object is not filled in; signed-in callers are just told true.
            Log.Warning(string.Format("LocalSocialPlatform.LoadScores({0}, {1}) NOT IMPLEMENTED", board, callback));
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(false);
                return;
            }

            if (callback != null)
                callback(true);
        }

        /// <summary>
        /// Loads friends.
        /// </summary>
        /// <param name="user">LocalUser.</param>
        /// <param name="callback">Action.</param>
        public virtual void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            // The passed user is cast to LocalUser, so any other ILocalUser type throws
            // InvalidCastException; on success it receives a snapshot array of friends.
            if (!localUser.authenticated)
            {
                if (callback != null)
                    callback(false);
                return;
            }

            ((LocalUser)user).SetFriends(friends.ToArray());

            if (callback != null)
                callback(true);
        }
        #endregion LOADING

        /// <summary>
        /// A method to delete saved achievement data so that we can test.
        /// </summary>
        public virtual void ResetAchievements()
        {
            // first remove any saved achievements
            foreach (var achievement in achievements)
            {
                // Uses the same Settings key that SaveAchievement builds, and only for
                // achievements held in memory, which are then cleared.
                Settings.Remove(SettingsKey.Achievements + achievement.id);
            }
            achievements.Clear();
        }

        /// <summary>
        /// Adds one description per achievement handler; an exception logs and stops the rest of
        /// the loop, keeping any added so far.
        /// </summary>
        protected virtual void LoadAchievementDescriptions()
        {
            try
            {
                // Enumerates the handlers table's values, and the same table also drives
                // LoadAchievements.
                foreach (var handler in Achievements.achievementHandlers.Values)
                {
                    AchievementDescriptionSerializer serializer = handler.description;
                    achievementDescriptions.Add(serializer.AchievementDescription());
                }

            }
            catch (Exception e)
            {
                Log.Error(string.Format("LocalSocialPlatform.LoadAchievementDescriptions() failed with {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Loads and populates our Achievements from Settings.
        /// </summary>
        protected virtual void LoadAchievements()
        {
            // Builds an achievement only for a handler whose Settings key holds saved JSON;
            // handlers without saved data get no entry until progress is reported.
            try
            {
                string json = string.Empty;

                foreach (var handler in Achievements.achievementHandlers.Values)
                {
                    AchievementDescriptionSerializer serializer = handler.description;
                    // An empty string is taken to mean nothing has been saved for this id.
                    json = Settings.GetString(SettingsKey.Achievements + "" + serializer.id);
                    if (json != string.Empty)
                    {
                        // The id is set before Deserialize because Deserialize rejects JSON whose
                        // id differs; such data makes it return false, and that entry is skipped.
                        AchievementSerializer achievementSerializer = new AchievementSerializer();
                        achievementSerializer.id = serializer.id;
                        if (achievementSerializer.Deserialize(json))
                            achievements.Add(achievementSerializer.Achievement());
                    }
                }

            }
            catch (Exception e)
            {
                Log.Error(string.Format("LocalSocialPlatform.LoadAchievements() failed with {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Loads and populates our Leaderboards from Settings.
        /// </summary>
        protected virtual void LoadLeaderboards()
        {
            // Clearing first means a reload replaces the boards rather than adding to them.
            leaderboards.Clear();
            try
            {
                string json = string.Empty;

                // Each handler's description serializer is filled from saved JSON when there is
                // any, and is kept either way.
                foreach (LeaderboardHandler handler in Achievements.leaderboardHandlers.Values)
                {
                    LeaderboardSerializer serializer = handler.description;
                    json = Settings.GetString(SettingsKey.Leaderboards + "" + serializer.id);
                    if (json != string.Empty)
                    {
                        // The return value is not checked, so JSON that fails to parse leaves the
                        // serializer as it was and it is still added.
                        serializer.Deserialize(json);
                    }
                    // Boards with no saved data are added too, with no scores, so ReportScore can
                    // find them.
                    leaderboards.Add(serializer);
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("LocalSocialPlatform.LoadLeaderboards() failed with {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Saves the leaderboard.
        /// </summary>
        /// <param name="leaderboard">Leaderboard to be added to persistance.</param>
        protected virtual void SaveLeaderboard(LeaderboardSerializer leaderboard)
        {
            // The key matches the one LoadLeaderboards reads, and Settings.Save runs on every
            // score report.
            string json = leaderboard.Serialize();
            Settings.SetString(SettingsKey.Leaderboards + leaderboard.id, json);
            Settings.Save();
        }

        /// <summary>
        /// Persists all Achievements into Settings.
        /// </summary>
        protected virtual void SaveAchievements()
        {
            // Writes each in-memory achievement through SaveAchievement, saving Settings once per
            // entry.
            foreach (var achievement in achievements)
            {
                SaveAchievement(achievement);
            }
        }

        /// <summary>
        /// Persists an Achievement into Settings.
        /// </summary>
        /// <param name="achievement">Achievement to be added to persistance.</param>
        protected virtual void SaveAchievement(Achievement achievement)
        {
            // The key built here is the one LoadAchievements and ResetAchievements use.
            AchievementSerializer serializer = new AchievementSerializer(achievement);

            string json = serializer.Serialize();
            Settings.SetString(SettingsKey.Achievements + "" + serializer.id, json);
            Settings.Save();
        }

        /// <summary>
        /// Loads all our data from Settings.
        /// </summary>
        protected virtual void Load()
        {
            // Each loader reads the achievement manager's handler tables and catches its own
            // errors, so a failure in one loader does not stop the next.
            LoadAchievementDescriptions();
            LoadAchievements();
            LoadLeaderboards();
        }

        #endregion METHODS
    }
}
