namespace BRIREVAN.Animations
{
	/// <summary>
	/// Something that plays over time (players of recordings, autoplay, animation handlers).
	/// Stopping is <see cref="BRIREVAN.IStoppable"/>.
	/// </summary>
	public interface IAnimation
	{
		/// <summary>
		/// True from Play until the animation ends or is stopped.
		/// </summary>
		bool IsRunning { get; }

		/// <summary>
		/// Starts playing.
		/// </summary>
		void Play();
	}
}
