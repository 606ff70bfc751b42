using UnityEngine;

using BRIREVAN.Events;

namespace BRIREVAN.Entities
{
    /// <summary>
    /// Things that can move in our game world.
    /// </summary>
    public interface IEntity : IResetable, IEventHandler
    {
        string Id
        {
            get;
            set;
        }

		Vector3 SpawnPoint
		{
			get;
			set;
		}

        /// <summary>
        /// Grounded has only a getter, so callers cannot set it through this interface.
        /// </summary>
        bool Grounded
        {
            get;
        }

		void Spawn();
    }
}
