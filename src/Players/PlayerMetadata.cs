/*
 * Holds a player's identity data (id, name, kind and colour), which
 * Player.Initialize(PlayerMetadata) copies from. FullSerializer's OptIn mode means only members
 * marked fsProperty are serialized, and unlike Player's JSON this includes Color.
 */
using FullSerializer;
using UnityEngine;

namespace BRIREVAN.Players {
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
    public class PlayerMetadata {
        public PlayerMetadata() {
        }

        #region Serializeable
        [fsProperty] public string Id {
            get;
            set;
        }

        [fsProperty] public string Name {
            get;
            set;
        }

        [fsProperty] public PlayerKind Kind {
            get;
            set;
        }

        [fsProperty] public Color Color {
            get;
            set;
        }

        public override string ToString() {
            return string.Format("Id={0}, Name={1}, Kind={2}, Color={3}", Id, Name, Kind, Color);
        }
        #endregion
    }
}
