using System.Collections.Generic;

namespace BRIREVAN.Boards
{
    /// <summary>
    /// The coordinates a player has selected, oldest first, holding at most a fixed number:
    /// selecting one more forgets the oldest, and selecting a coordinate again moves it last.
    /// </summary>
    public class CoordinateSelection
    {
        readonly int capacity;
        readonly List<Coordinate> coordinates = new List<Coordinate>();

        public CoordinateSelection(int capacity)
        {
            this.capacity = capacity;
        }

        public int Count
        {
            get { return coordinates.Count; }
        }

        /// <summary>
        /// The latest selection, or null when nothing is selected.
        /// </summary>
        public Coordinate Last
        {
            get { return coordinates.Count > 0 ? coordinates[coordinates.Count - 1] : null; }
        }

        public void Add(Coordinate coordinate)
        {
            coordinates.Remove(coordinate);
            coordinates.Add(coordinate);
            while (coordinates.Count > capacity)
            {
                coordinates.RemoveAt(0);
            }
        }

        public void Clear()
        {
            coordinates.Clear();
        }
    }
}
