using BRIREVAN.Events;

namespace BRIREVAN.Animations
{
	/// <summary>
	/// Animation handler.
	/// </summary>
	public abstract class AnimationHandler : EventHandler, IAnimation, IStoppable
	{
		/// <summary>
		/// Running state.
		/// </summary>
		protected bool isRunning;


		/// <summary>
		/// Gets a value indicating whether this instance is running.
		/// </summary>
		/// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
		public bool IsRunning
		{
			// Subclasses may override GetIsRunning, so this need not reflect the isRunning field
			// alone.
			get { return GetIsRunning(); }
		}


		/// <summary>
		/// Play this instance.
		/// </summary>
		public virtual void Play()
		{
			if (isRunning)
			{
				// Restarting force-stops first. That stops every coroutine on this component, not
				// only those started by Play.
				Stop(true);
			}

			isRunning = true;
		}


		/// <summary>
		/// Stop this instance.
		/// </summary>
		/// <param name="force">If set to <c>true</c>, stops all running coroutines.</param>
		public virtual void Stop(bool force = true)
		{
			if (force)
			{
				// Without force, running coroutines continue and only the flag drops.
				StopAllCoroutines();
			}

			isRunning = false;
		}


		/// <summary>
		/// Determines whether this instance is running.
		/// </summary>
		/// <returns><c>true</c> if this instance is running; otherwise, <c>false</c>.</returns>
		protected virtual bool GetIsRunning()
		{
			return isRunning;
		}
	}
}
