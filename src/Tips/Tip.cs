using BRIREVAN.Actions;

namespace BRIREVAN.Tips
{
	/// <summary>
	/// One tip from a localized tips file: its text and, for level and tutorial tips, the level,
	/// turn and moves it belongs to.
	/// </summary>
	public class Tip
	{
		public string Id { get; set; }
		public TipKind Kind { get; set; }
		public string Text { get; set; }

		/// <summary>
		/// The level the tip belongs to; empty for tips of any level.
		/// </summary>
		public string LevelId { get; set; }

		/// <summary>
		/// Tutorial step: the turn it is shown on, the move it shows and the move it expects
		/// (coordinates as "x:y").
		/// </summary>
		public string Turn { get; set; }
		public string MoveFrom { get; set; }
		public string MoveTo { get; set; }
		public string CheckFrom { get; set; }
		public string CheckTo { get; set; }

		/// <summary>
		/// Actions run when the tip is shown.
		/// </summary>
		public ShakePosition Shake { get; set; }
		public Ping Ping { get; set; }
	}
}
