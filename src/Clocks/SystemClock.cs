/*
 * Implements ISystemClock with the machine's local time. Now and Today read DateTime.Now and
 * DateTime.Today on every access, with nothing cached.
 */
using System;
using UnityEngine;

namespace BRIREVAN.Clocks
{
    public class SystemClock : ISystemClock
    {
        public SystemClock()
        {
        }

        #region ISystemClock implementation
        public DateTime Now
        {
            get
            {
                return DateTime.Now;
            }
        }

        public DateTime Today
        {
            get
            {
                return DateTime.Today;
            }
        }
        #endregion
    }
}
