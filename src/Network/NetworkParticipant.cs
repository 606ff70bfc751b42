/*
 * Describes one peer on the network: its connection Id, player id, name, address, state and a CRC
 * value. Identity rests on Id alone, which both Equals and GetHashCode use.
 */
namespace BRIREVAN.Network
{
    using FullSerializer;

    /// <summary>
    /// BRIREVAN.Network.NetworkParticipant
    /// </summary>

    [fsObject(MemberSerialization = fsMemberSerialization.OptOut)]
    public class NetworkParticipant
    {
        // PRIVATE
        // ==============================

        private string name;

        // CONSTRUCTORS
        // ==============================
        public NetworkParticipant()
        {
        }

        // PROPERTIES
        // ==============================

        // State
        public NetworkParticipantState State { get; set; }

        // Id
        [fsProperty]
        public string Id { get; set; }

        // PlayerId
        public string PlayerId { get; set; }

        // Name
        public string Name
        {
            get
            {
                return GetName();
            }

            set
            {
                SetName(value);
            }
        }

        // IPAddress
        public string IPAddress { get; set; }

        // CRC - rom file check
        public int CRC { get; set; }

        // Equals()
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            // The argument's runtime type must be exactly NetworkParticipant; after that, two
            // participants with the same Id are equal whatever their other fields hold.
            if (obj.GetType() != typeof(NetworkParticipant))
            {
                return false;
            }

            NetworkParticipant p = (NetworkParticipant)obj;

            return Id == p.Id;
        }

        // GetHashCode()
        public override int GetHashCode()
        {
            // Null and empty Ids both hash to 0, and two participants with null Ids compare equal,
            // so hashing stays consistent with Equals.
            return string.IsNullOrEmpty(Id) ? 0 : Id.GetHashCode();
        }

        // ToString()
        public override string ToString()
        {
            return string.Format("{0}, Id {1}, Name {2}, PlayerId {3}, IPAddress {4}", base.ToString(), Id, Name, PlayerId, IPAddress);
        }

        // ==============================
        // PROTECTED - Protected Members
        // ==============================

        protected virtual string GetName()
        {
            // Name goes through these virtual accessors, so a subclass can change where the name
            // is stored or how it is produced.
            return name;
        }

        protected virtual void SetName(string value)
        {
            name = value;
        }
    }
}
