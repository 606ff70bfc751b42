/*
 * A base player model holding id, name, colour, kind, score and match count, with LitJson
 * serialization that subclasses extend. Serialize opens a JSON object, lets the virtual Writer
 * chain add properties, and then closes it. Deserialize reads whichever known keys are present and
 * leaves the rest unchanged. Equality and hashing go by Id.
 */
using System;
using System.Linq;
using BRIREVAN.Colors;
using BRIREVAN.Events;
using LitJson;
using UnityEngine;

namespace BRIREVAN.Players {
    public class Player : IDisposable, IJsonSerializable, IResetable, IColorable, IEventHandler, IPlayer {
        #region Public
        public string Id {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }

        public int Score {
            get {
                return GetScore();
            }
            set {
                SetScore(value);
            }
        }

        public int Matches {
            get {
                return GetMatches();
            }
            set {
                SetMatches(value);
            }
        }

        public Color Color {
            get;
            set;
        }

        public PlayerKind Kind {
            get;
            set;
        }

        /// <summary>
        /// Reset and SubscribeEvents are virtual, so a subclass override runs here before that
        /// subclass's own constructor body, while its fields are still unassigned.
        /// </summary>
        public Player() {
            Initialize();
            Reset();
            SubscribeEvents();
        }
        /// <summary>
        /// Dispose runs on finalization as well as on explicit calls, so UnsubscribeEvents
        /// overrides must tolerate running twice.
        /// </summary>
        ~Player() {
            Dispose();
        }

        /// <summary>
        /// Sets identity defaults only; score and matches are left to Reset.
        /// </summary>
        public void Initialize() {
            Id = "P1";
            Name = "Player 1";
            Color = new Color(1f, 0.91764706f, 0.67058825f, 1f);
            Kind = PlayerKind.Local;
        }

        /// <summary>
        /// Copies identity from the metadata; score and matches are untouched.
        /// </summary>
        public void Initialize(PlayerMetadata metadata) {
            Id = metadata.Id;
            Name = metadata.Name;
            Kind = metadata.Kind;
            Color = metadata.Color;
        }

        public virtual void Reset() {
            Matches = 0;
            Score = 0;
        }

        public virtual void Dispose() {
            UnsubscribeEvents();
        }

        public virtual void UpdatePresentation(bool forceUpdate) {
        }

        #endregion
        #region Events

        public virtual void SubscribeEvents() {
        }

        public virtual void UnsubscribeEvents() {
        }
        #endregion
        #region Serialization
        /// <summary>
        /// Writes properties into an object the caller has opened. Subclasses write their own
        /// properties, then call this and return its result. Color is not written, so a round trip
        /// keeps the reader's existing colour.
        /// </summary>
        public virtual JsonWriter Writer(JsonWriter writer) {
            writer.WritePropertyName("id");
            writer.Write(Id);
            writer.WritePropertyName("name");
            writer.Write(Name);
            writer.WritePropertyName("kind");
            writer.Write(System.Enum.GetName(typeof(PlayerKind), Kind));
            writer.WritePropertyName("matches");
            writer.Write(Matches);
            writer.WritePropertyName("score");
            writer.Write(Score);
            return writer;
        }

        /// <summary>
        /// This overload opens the object and Serialize(writer) closes it. A writer passed straight
        /// to the second overload must already have had WriteObjectStart called.
        /// </summary>
        public string Serialize(bool prettyPrint = true) {
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();

            return Serialize(writer);
        }

        public string Serialize(JsonWriter writer) {
            writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        /// <summary>
        /// On any failure, including null or empty text, the identity fields go back to the
        /// Initialize defaults and false is returned. Score and matches keep whatever was read
        /// before the failure.
        /// </summary>
        public virtual bool Deserialize(string json) {
            bool deserialized = false;
            try {
                if (string.IsNullOrEmpty(json)) {
                    throw new InvalidOperationException("json string is empty or null");
                }
                JsonData data = JsonMapper.ToObject(json);
                deserialized = Deserialize(data);

            } catch (Exception ex) {
                Initialize();
                Log.Error("Player.Deserialize() failed with {0}", ex.ToString());
            }
            return deserialized;
        }

        /// <summary>
        /// Missing keys leave values as they are. The method always returns true, so failures
        /// surface as exceptions from the casts or Enum.Parse. Kind is parsed ignoring case.
        /// </summary>
        public virtual bool Deserialize(JsonData data) {
            if ((data.Keys.Contains("id")) && (data["id"] != null)) {
                Id = (string)data["id"];
            }
            if ((data.Keys.Contains("name")) && (data["name"] != null)) {
                Name = (string)data["name"];
            }
            if (data.Keys.Contains("kind")) {
                Kind = (PlayerKind)Enum.Parse(typeof(PlayerKind), (string)data["kind"], true);
            }
            if ((data.Keys.Contains("matches")) && (data["matches"] != null)) {
                Matches = (int)data["matches"];
            }
            if ((data.Keys.Contains("score")) && (data["score"] != null)) {
                Score = (int)data["score"];
            }
            return true;
        }
        #endregion
        #region Internal
        private int GetScore() {
            return score;
        }

        private void SetScore(int value) {
            score = value;
        }

        private int GetMatches() {
            return matches;
        }

        private void SetMatches(int value) {
            matches = value;
        }

        private int score;
        private int matches;

        /// <summary>
        /// Only instances of exactly this class can be equal by Id. A subclass instance is equal
        /// only to itself by reference, even when another player has a matching Id.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != typeof(BRIREVAN.Players.Player) || GetType() != typeof(BRIREVAN.Players.Player)) {
                return false;
            }
            Player p = (Player)obj;
            return (Id == p.Id);
        }

        /// <summary>
        /// A null or empty Id hashes to 0.
        /// </summary>
        public override int GetHashCode() {
            return string.IsNullOrEmpty(Id) ? 0 : Id.GetHashCode();
        }

        public override string ToString() {
            return string.Format("{0}, Id {1}, Matches {2}, Score {3}, Color {4} Kind {5}", base.ToString(), Id, Matches, Score, Color, Kind);
        }
        #endregion
    }
}
