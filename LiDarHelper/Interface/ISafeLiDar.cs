using System;

namespace LiDarHelper.Interface
{
    /// <summary>
    /// A scanner that reports its safety-zone state: the active bank and the outputs.
    /// </summary>
    public interface ISafeLiDar
    {
        /// <summary>Raised off the UI thread for every packet of the stream and for each answer to <see cref="CheckSafeZone"/>.</summary>
        event EventHandler<SafeZoneEventArgs> SafeZoneReceive;

        /// <summary>Asks the scanner for its zone state now; the answer arrives through <see cref="SafeZoneReceive"/>.</summary>
        void CheckSafeZone();
    }
}
