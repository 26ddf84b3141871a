// Stand-in for the CuidOcx COM control (not available here). Only the member the code calls:
// GetCuid() gives a new unique voucher code: a string of digits that grows with each call
// (UTC ticks, moved on by one when two calls fall on the same tick; 18 digits, so the callers'
// cut to 19 characters keeps it whole).
using System;

namespace CuidOcx
{
    public class CuidOcx
    {
        private static readonly object locker = new object();
        private static long lastTicks;

        public string GetCuid()
        {
            lock (locker)
            {
                long ticks = DateTime.UtcNow.Ticks;
                if (ticks <= lastTicks)
                {
                    ticks = lastTicks + 1;
                }
                lastTicks = ticks;
                return ticks.ToString();
            }
        }
    }
}
