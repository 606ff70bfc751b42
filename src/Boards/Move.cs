/*
 * Represents a board move as a From and To coordinate pair, built either from strings or from
 * Coordinate values. ToString prefixes the base type text.
 */
namespace BRIREVAN.Boards {
	public class Move {

		public Move() {
		}

		public Move(string from, string to) {
			From = new Coordinate(from);
			To = new Coordinate(to);
		}

		public Move(Coordinate from, Coordinate to) {
			From = from;
			To = to;
		}

		public Coordinate From { get; set; }

		public Coordinate To { get; set; }

		public override string ToString() {
			return string.Format("{0}, From {1}, To {2}", ( base.ToString() ), From, To);
		}

	}

}
