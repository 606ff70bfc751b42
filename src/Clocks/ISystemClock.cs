using System;

namespace BRIREVAN.Clocks
{
    /// <summary>
    /// The clock date-driven content reads (e.g. the daily levels), so tests can set the date.
    /// </summary>
    public interface ISystemClock
    {
        DateTime Now { get; }

        DateTime Today { get; }
    }
}
