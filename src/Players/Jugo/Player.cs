/*
 * A player variant that adds a PlayerStats value, serialized as its enum name under "playerStats"
 * ahead of the base properties.
 */
using System;
using UnityEngine;
using LitJson;

namespace BRIREVAN.Players.Jugo {
    public class Player : BRIREVAN.Players.Player {
        public Player() {
            PlayerStats = PlayerStats.None;
        }

        public PlayerStats PlayerStats {
            get;
            set;
        }

        public override JsonWriter Writer(JsonWriter writer) {
            writer.WritePropertyName("playerStats");
            writer.Write(PlayerStats.ToString());
            return base.Writer(writer);
        }
        /// <summary>
        /// The key is optional and parsed ignoring case. An unknown name makes Enum.Parse throw,
        /// and Player.Deserialize(string) catches that.
        /// </summary>
        public override bool Deserialize(JsonData data) {
            if (data.Keys.Contains("playerStats")) {
                PlayerStats = (PlayerStats)Enum.Parse(typeof(PlayerStats), (string)data["playerStats"], true);
            }
            return base.Deserialize(data);
        }

        /// <summary>
        /// Sets None after the base reset. The base constructor also calls this override before
        /// this class's constructor body runs.
        /// </summary>
        public override void Reset() {
            base.Reset();
            PlayerStats = PlayerStats.None;
        }
    }
}
