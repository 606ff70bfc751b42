using System;

namespace BRIREVAN.Random
{
	/// <summary>
	/// Classes defining spawn points.
	/// </summary>
	public interface ISpawnPoint : IJsonSerializable, IResetable
	{
		#region Properties

		/// <summary>
		/// The id.
		/// </summary>
		/// <value>The id.</value>
		string Id
		{
			get;
			set;
		}

		/// <summary>
		/// The shuffle bag.
		/// </summary>
		/// <value>The shuffle bag.</value>
		ShuffleBag ShuffleBag
		{
			// This holds both the bag and its id, and nothing in this interface keeps ShuffleBagId
			// and ShuffleBag in step.
			get;
			set;
		}

		/// <summary>
		/// The shuffle bag identifier.
		/// </summary>
		/// <value>The shuffle bag identifier.</value>
		string ShuffleBagId
		{
			get;
			set;
		}

		#endregion Properties
	}
}
