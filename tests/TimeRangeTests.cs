/*
 * Checks that a TimeRangeCollection merges ranges as they are added and keeps them ordered by
 * start, and that equal ranges act as one key.
 */
using MindFusion.DataViews.Silverlight;
using Xunit;

namespace Tests
{
    public class TimeRangeTests
    {
        [Fact]
        public void RangesAddedInAnyOrderMergeWhereTheyOverlap()
        {
            var ranges = new TimeRangeCollection();
            ranges.Add(new TimeRange(13, 0, 15, 0));
            ranges.Add(new TimeRange(18, 0, 19, 0));
            ranges.Add(new TimeRange(9, 0, 10, 0));
            ranges.Add(new TimeRange(10, 0, 14, 0));
            // Traced: 9–10 and 10–14 touch at 10 and join into 9–14, which overlaps 13–15 and
            // grows to 9–15; 18–19 stays apart and sorts after it.
            Assert.Equal(new[] { "09:00:00...15:00:00", "18:00:00...19:00:00" }, System.Linq.Enumerable.Select(ranges, r => r.ToString()));
        }

        [Fact]
        public void MergedRangeKeepsTheLaterEnd()
        {
            var ranges = new TimeRangeCollection();
            ranges.Add(new TimeRange(9, 0, 17, 0));
            ranges.Add(new TimeRange(10, 0, 11, 0));
            // 10–11 lies inside 9–17, so the merged range keeps 17 instead of taking the added
            // range's end.
            Assert.Equal("09:00:00...17:00:00", Assert.Single(ranges).ToString());
        }

        [Fact]
        public void EqualRangesAreOneKey()
        {
            var set = new System.Collections.Generic.HashSet<TimeRange> { new TimeRange(9, 0, 17, 0), new TimeRange(9, 0, 17, 0) };
            // The set holds one item only if equal ranges are equal and also share a hash code.
            Assert.Single(set);
        }
    }
}
