using System;
using UnityEngine.SocialPlatforms.Impl;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace BRIREVAN.SocialPlatforms
{
    /// <summary>
    /// Helper class to assist with serializing Achievements.
    /// </summary>
    [System.Serializable]
    public class AchievementSerializer
    {
        #region FIELDS

        /// <summary>
        /// Used both for writing and for ParseExact, so changing it makes existing saved dates fail
        /// to load. The pattern keeps whole seconds only and drops the time zone.
        /// </summary>
        public static string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public string id = string.Empty;
        public bool completed;
        public bool hidden;
        public DateTime lastReportedDate;
        public Double percentCompleted;

        #endregion FIELDS
        #region CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AchievementSerializer()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="json">Json string to initialize from.</param>
        public AchievementSerializer(string json)
        {
            // The saved entry's own id is taken first, so the id check in Deserialize passes. The
            // result is discarded.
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
        /// <param name="achievement">Achievement to initialize from.</param>
        public AchievementSerializer(Achievement achievement)
        {
            id = achievement.id;
            completed = achievement.completed;
            hidden = achievement.hidden;
            lastReportedDate = achievement.lastReportedDate;
            percentCompleted = achievement.percentCompleted;
        }

        #endregion CONSTRUCTORS
        #region METHODS

        /// <summary>
        /// Creates an Achievement from this serializer.
        /// </summary>
        /// <returns>An Achievement.</returns>
        public Achievement Achievement()
        {
            // completed, hidden and lastReportedDate are read-only on Unity's Achievement, so they
            // go through the Set methods.
            Achievement achievement = new Achievement();
            achievement.id = id;
            achievement.SetCompleted(completed);
            achievement.SetHidden(hidden);
            achievement.SetLastReportedDate(lastReportedDate);
            achievement.percentCompleted = percentCompleted;
            return achievement;
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <param name="prettyPrint">Whether json has pretty print enabled (for debuging).</param>
        /// <returns>Json string.</returns>
        public string Serialize(bool prettyPrint = true)
        {
            var achievement = new { id = this.id, completed = this.completed, hidden = this.hidden, lastReportedDate = this.lastReportedDate.ToString(dateTimeFormat, CultureInfo.InvariantCulture), percentCompleted = this.percentCompleted };

            var writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            JsonMapper.ToJson(achievement, writer);

            return writer.ToString();

        }

        /// <summary>
        /// Handles deserializing.
        /// </summary>
        /// <param name="json">Json string to deserialize from.</param>
        /// <returns>True if successful. False otherwise.</returns>
        public bool Deserialize(string json)
        {
            var success = false;
            try
            {
                // An empty string returns false without logging. Any parse or cast exception is
                // caught below, logged, and also yields false.
                if (json != string.Empty)
                {
                    JsonData jData = JsonMapper.ToObject(json);

                    // The caller must set id first. Data with a different or missing id throws
                    // before any field changes, so one achievement's saved entry cannot load into
                    // another.
                    if (jData.Keys.Contains("id"))
                    {
                        string storedId = (string)jData["id"];
                        if (storedId != id)
                        {
                            throw new InvalidOperationException("loading data for wrong achievement");
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("achievement data doesn't contain an id field");
                    }

                    // A missing key leaves that field at its current value instead of resetting
                    // it.
                    if (jData.Keys.Contains("completed"))
                    {
                        completed = (bool)jData["completed"];

                    }

                    if (jData.Keys.Contains("hidden"))
                    {
                        hidden = (bool)jData["hidden"];

                    }

                    // Fields read before a failure stay changed. If this date fails to parse,
                    // completed and hidden are already updated but the method still returns false.
                    if (jData.Keys.Contains("lastReportedDate"))
                    {
                        lastReportedDate = DateTime.ParseExact((string)jData["lastReportedDate"], dateTimeFormat, CultureInfo.InvariantCulture);

                    }

                    if (jData.Keys.Contains("percentCompleted"))
                    {
                        percentCompleted = (double)jData["percentCompleted"];

                    }

                    success = true;


                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("AchievementSerializer.Deserialize() failed with {0}", e.ToString()));
            }

            return success;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:BRIREVAN.SocialPlatforms.AchievementSerializer"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:BRIREVAN.SocialPlatforms.AchievementSerializer"/>.</returns>
        public override string ToString()
        {
            return string.Format("AchievementSerializer: id={0}, completed={1}", id, completed);
        }

        #endregion METHODS
    }
}
