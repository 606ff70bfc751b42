namespace BRIREVAN.Lib
{
    /// <summary>
    /// Wraps a value under the key "game", so LitJson writes it as {"game": value}, the form of a
    /// game snapshot.
    /// </summary>
    public class JsonWrapper<T>
    {
        /// <summary>
        /// The wrapped value; lowercase because LitJson uses member names as keys.
        /// </summary>
        public T game;

        public JsonWrapper(T game)
        {
            this.game = game;
        }
    }
}
