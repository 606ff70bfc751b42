namespace BRIREVAN.Grids
{
	/// <summary>
	/// Different properties on a grid, used to display a grid in textual format.
	/// </summary>
	public enum GridProperty
	{
		/// <summary>
		/// These are not flags, so combining values with bitwise operators has no meaning.
		/// </summary>
		Number = 100,
		Owner = 200,
		Color = 300,
		Layout = 400
	}
}
