using System;

namespace BRIREVAN.Random
{
    /// <summary>
    /// Classes defining shuffle bags.
    /// </summary>
    public interface IShuffleBag : IJsonSerializable, IResetable
    {
        #region Properties

        /// <summary>
        /// The id.
        /// </summary>
        /// <value>The id.</value>
        string Id
        {
            // IShuffleBag adds only Id; ILevel and ISpawnPoint hold the concrete ShuffleBag type.
            get;
            set;
        }

        #endregion Properties
    }
}
