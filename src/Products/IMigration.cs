using System;


namespace BRIREVAN.Products
{
	/// <summary>
	/// Defines a migration from one version to another.
	/// </summary>
	public interface IMigration
	{
		/// <summary>
		/// This migration will migrate stored data, created from a previous
		/// version indicated in <see cref="From"/>. Upon completion of a
		/// migration, the storage will be upgraded to the version indicated
		/// in <see cref="To"/>. Thereafter, in a chain of migrations,
		/// before a migration happens, the current version of the storage
		/// will be examined. If the current version equals the above "From"
		/// version, then this migration will be run. In this way, the execution
		/// of a series of migrations will go forward until all migrations
		/// have been done.
		/// </summary>
		/// <value>From.</value>
		Version From
		{
			// The chain matches this against the stored version. If no migration's From equals it,
			// migrations stop there.
			get;
			set;
		}

		/// <summary>
		/// See <see cref="From"/>.
		/// </summary>
		/// <value>To.</value>
		Version To
		{
			// To must differ from From, or the chain would find this migration again and repeat
			// it.
			get;
			set;
		}

		/// <summary>
		/// Migrate this instance.
		/// </summary>
		void Migrate();
	}
}
