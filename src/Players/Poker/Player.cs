/*
 * A player variant that keeps a list of PokerHand values and stores it as one comma-separated
 * string of enum names under "hands".
 */
using BRIREVAN.Boards.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

namespace BRIREVAN.Players.Poker {
    public class Player : BRIREVAN.Players.Player {
        /// <summary>
        /// Hands is assigned only after the base constructor has already called Reset, which is why
        /// Reset and Deserialize check it for null.
        /// </summary>
        public Player() {
            Hands = new List<PokerHand>();
        }

        public List<PokerHand> Hands {
            get;
            set;
        }

        public override JsonWriter Writer(JsonWriter writer) {
            // The key is omitted when the list is empty. Two hands become their two names joined
            // by one comma.
            if ((Hands != null) && (Hands.Count > 0)) {
                writer.WritePropertyName("hands");
                JsonMapper.ToJson(string.Join(",", Hands.Select(h => h.ToString()).ToArray()), writer);
            }
            return base.Writer(writer);
        }
        public override bool Deserialize(JsonData data) {
            // When the key is absent, the current list is kept. When it is present, the list is
            // cleared and refilled, with each name parsed ignoring case.
            if (data.Keys.Contains("hands") && (Hands != null)) {
                Hands.Clear();
                string h = (string)data["hands"];
                if (string.IsNullOrEmpty(h) == false) {
                    List<String> hs = h.Split(',').ToList();
                    foreach (string hand in hs) {
                        Hands.Add((PokerHand)Enum.Parse(typeof(PokerHand), hand, true));
                    }
                }
            }
            return base.Deserialize(data);
        }

        public override void Reset() {
            base.Reset();
            if (Hands != null) {
                Hands.Clear();
            }
        }
    }
}
