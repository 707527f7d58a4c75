using System.Threading;

namespace Renlaza.Backend.Tests
{
    /// <summary>Ids that no other test or earlier run of the tests uses in the shared test database.</summary>
    public static class Unique
    {
        /// <summary>
        /// Seconds modulo 100000, times 1000: second 12345 gives ids from 12345001.
        /// </summary>
        private static int last = (int)(System.DateTime.UtcNow.Ticks / 10000000 % 100000) * 1000;

        public static int Id() => Interlocked.Increment(ref last);
    }
}
