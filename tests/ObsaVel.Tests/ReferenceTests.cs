using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    public class ReferenceTests
    {
        [Fact]
        public void CountSundaysBetweenDates_counts_both_ends()
        {
            // 2026-12-06 and 2026-12-13 are Sundays.
            Assert.Equal(2, new DBMethods().CountSundaysBetweenDates(new DateTime(2026, 12, 6), new DateTime(2026, 12, 13)));
        }
    }
}
