namespace BRIREVAN.Network.Unity
{
    /// <summary>
    /// BRIREVAN.Network.Unity.Protocol 
    /// </summary>

    public class Protocol
    {
        // CONSTANTS
        public const short MaxMessageLength = 1200;

        // Custom Message Types
        // BuiltInMessageTypes: 32 = connect, 33 = disconnect, 34 = error, ...
        public const short Control = 100;

        /// <summary>
        /// Order must match the AddChannel order in Client.Connect, because values are used as
        /// channel ids.
        /// </summary>
        public enum Channels
        {
            Reliable,
            Unreliable,
            ReliableFragmented
        };
    }
}
