/*
 * Controls a platformer game. Awake runs Load, and Start announces this controller on the event
 * bus with an initialize event followed by an initialized event. While it is subscribed, each
 * EntityDiedEvent sends the dead entity back to its spawn point. Serialize wraps whatever Writer
 * adds in a single JSON object.
 */
using System;
using System.Collections;
using BRIREVAN.Events;

namespace BRIREVAN.Controllers.Game {
    public class Platformer : GameController, IJsonSerializable, IResetable, IGameController {
        protected virtual void Awake() {
            Load();
        }

        /// <summary>
        /// Once the scene has started, announces itself as the game's controller, as the boards do.
        /// </summary>
        protected virtual void Start() {
            // The initialize event is raised before the initialized event, both with this instance
            // as Controller, so listeners see the two phases in that order.
            Events.Raise(new GameControllerInitializeEvent() { Controller = this });
            Events.Raise(new GameControllerInitializedEvent() { Controller = this });
        }

        #region IGameController implementation

        public void Load() {
        }

        #endregion IGameController implementation

        #region IEventHandler implementation

        /// <summary>
        /// Each entity death now leads to a respawn; UnsubscribeEvents removes the same handler.
        /// </summary>
        public override void SubscribeEvents() {
            Events.AddListener<EntityDiedEvent>(OnEntityDiedEvent);
        }

        public override void UnsubscribeEvents() {
            Events.RemoveListener<EntityDiedEvent>(OnEntityDiedEvent);
        }

        #endregion IEventHandler implementation

        #region IJsonSerializable implementation

        /// <summary>
        /// Serialize calls this between the object's start and end, so whatever it writes becomes
        /// the object's members; it adds none and hands the writer back.
        /// </summary>
        public LitJson.JsonWriter Writer(LitJson.JsonWriter writer) {
            return writer;
        }

        /// <summary>
        /// With Writer adding nothing, the result is an empty JSON object, laid out with
        /// indentation when prettyPrint is true.
        /// </summary>
        public string Serialize(bool prettyPrint = true) {
            LitJson.JsonWriter writer = new LitJson.JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();
            writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        public bool Deserialize(string json) {
            var success = false;
            try {
                success = true;
            }
            catch (Exception e) {
                Log.Error(string.Format("Platformer.Deserialize() failed with {0}", e.ToString()));
            }
            return success;
        }

        #endregion IJsonSerializable implementation

        #region IGameController implementation

        public void Save() {
        }

        public void Save(string json) {
        }

        public void Randomize() {
        }

        public IEnumerator GotoLevelIndex(int index) {
            Log.Error(string.Format("Platformer.GotoLevelIndex(index: {0}) NOT IMPLEMENTED", index));
            yield return null;
        }

        public IEnumerator GotoLevelId(string id) {
            Log.Error(string.Format("Platformer.GotoLevelId(id: {0}) NOT IMPLEMENTED", id));
            yield return null;
        }

        #endregion IGameController implementation

        #region IResetable implementation

        public void Reset() {
        }

        #endregion IResetable implementation

        private void OnEntityDiedEvent(EntityDiedEvent e) {
            // Entity.Spawn only sets the local position back to SpawnPoint.
            e.Entity.Spawn();
        }
    }
}
