namespace BRIREVAN.Levels.Jugo
{
	/// <summary>
	/// A Jugo puzzle, from the campaign or a workshop folder: its layout places every token and
	/// no bag deals more. Its one goal, counted as its magic square, is every tile visited.
	/// </summary>
	public class LevelWorkshop : Level
	{
		public LevelWorkshop(LevelMetadata metadata)
			: base(metadata)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			MagicSquaresPerLevel = 1;
		}
	}
}
