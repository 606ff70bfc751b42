using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using LitJson;
using UnityEngine;
using BRIREVAN.Leaderboards;

namespace BRIREVAN.SocialPlatforms
{
    /// <summary>
    /// Helper class to assist with Leaderboard serialization.
    /// </summary>
    // Adding this [System.Serializable] attribute allows Unity to serialize and deserialize.
    [System.Serializable]
    public class LeaderboardSerializer
    {
        #region FIELDS

        public string id = string.Empty;
        public string title = string.Empty;
        public string caption = string.Empty;
        /// <summary>
        /// kind and caption are neither written by Serialize nor read by Deserialize, so they exist
        /// only in memory.
        /// </summary>
        public LeaderboardKind kind;
        public List<ILeaderboardScore> scores;

        #endregion FIELDS
        #region CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LeaderboardSerializer()
        {
            // Initialize runs in every constructor so scores is never null. Because it is virtual,
            // an override runs before a derived constructor's body.
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="json">Json string to initialize from.</param>
        public LeaderboardSerializer(string json)
        {
            Initialize();
            // The saved data's own id is taken first, so the id check in Deserialize passes.
            JsonData jData = JsonMapper.ToObject(json);
            if (jData.Keys.Contains("id"))
            {
                id = (string)jData["id"];
            }
            Deserialize(json);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="leaderboard">Leaderboard to initialize from.</param>
        public LeaderboardSerializer(Leaderboard leaderboard)
        {
            Initialize();
            id = leaderboard.id;
            title = leaderboard.title;
            // Every entry must be a Score. foreach casts each IScore and throws
            // InvalidCastException for any other type.
            foreach (Score score in leaderboard.scores)
            {
                scores.Add(new LeaderboardScore(score));
            }
        }

        #endregion CONSTRUCTORS
        #region METHODS

        /// <summary>
        /// Create a Leaderboard from this serializer.
        /// </summary>
        /// <returns>A Leaderboard. </returns>
        public Leaderboard Leaderboard()
        {
            var leaderboard = new Leaderboard();
            leaderboard.id = id;
            leaderboard.SetTitle(title);
            // Entries are copied in list order.
            var leaderboardEntries = new IScore[scores.Count];
            for (int i = 0; i < scores.Count; i++)
            {
                leaderboardEntries[i] = scores[i].Score();
            }
            leaderboard.SetScores(leaderboardEntries);
            return leaderboard;
        }

        /// <summary>
        /// Initializes the serializer.
        /// </summary>
        public virtual void Initialize()
        {
            scores = new List<ILeaderboardScore>();
        }

        /// <summary>
        /// Handles serializing the LeaderboardSerializer.
        /// </summary>
        /// <param name="prettyPrint">Whether json has pretty print enabled (for debuging).</param>
        /// <returns>Json string.</returns>
        public string Serialize(bool prettyPrint = true)
        {
            LitJson.JsonData[] jdArray = new LitJson.JsonData[scores.Count];
            for (int i = 0; i < scores.Count; i++)
            {
                string scoreJSON = scores[i].Serialize(false);
                // Each score is serialized compactly and reparsed, so it nests as a JSON object
                // rather than as an escaped string.
                jdArray[i] = LitJson.JsonMapper.ToObject(scoreJSON);
            }

            var leaderboard = new { id = this.id, title = this.title, scores = jdArray };

            var writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            JsonMapper.ToJson(leaderboard, writer);

            return writer.ToString();


        }

        /// <summary>
        /// Handles deserializing the LeaderboardSerializer.
        /// </summary>
        /// <param name="json">Json string to initialize from.</param>
        /// <returns>True if success, false otherwise.</returns>
        public bool Deserialize(string json)
        {
            var success = false;
            try
            {
                if (json != string.Empty)
                {
                    JsonData jData = JsonMapper.ToObject(json);

                    if (jData.Keys.Contains("id"))
                    {
                        string storedId = (string)jData["id"];
                        // Data saved under another id is rejected, so id must be set before
                        // calling.
                        if (storedId != id)
                        {
                            throw new InvalidOperationException("loading data for wrong leaderboard");
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("leaderboard data doesn't contain an id field");
                    }

                    // Scores are replaced, so deserializing into the same instance twice does
                    // not duplicate entries.
                    if (jData.Keys.Contains("scores"))
                    {
                        JsonData jsonScores = jData["scores"];
                        scores.Clear();

                        for (int i = 0; i < jsonScores.Count; i++ )
                        {
                            // Each entry is turned back into JSON text for LeaderboardScore's
                            // string constructor.
                            scores.Add(new LeaderboardScore(jsonScores[i].ToJson()));
                        }
                    }

                    success = true;
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("LeaderboardSerializer.Deserialize() failed with {0}", e.ToString()));
            }

            return success;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:BRIREVAN.SocialPlatforms.LeaderboardSerializer"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:BRIREVAN.SocialPlatforms.LeaderboardSerializer"/>.</returns>
        public override string ToString()
        {
            return string.Format("{0}, id {1}, title {2}, kind {3}, scores.Count {4}", base.ToString(), id, title, kind, scores.Count);
        }
        #endregion METHODS


    }
}
