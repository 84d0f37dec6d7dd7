using System;
using System.Linq;

namespace MindFusion.DataViews.Silverlight
{
    /// <summary>
    /// Represents a time range witht two TimeSpan values.
    /// </summary>
    public sealed class TimeRange : IComparable, IComparable<TimeRange>, IEquatable<TimeRange>
    {
        private TimeSpan first;

        private TimeSpan second;

        /// <summary>
        /// Initializes a new instance of the TimeRange class specifying all of 
        /// its properties.
        /// </summary>
        /// <param name="first">The first end of the range.</param>
        /// <param name="second">The second end of the range.</param>
        public TimeRange(TimeSpan first, TimeSpan second)
        {
            this.first = first;
            this.second = second;
            // Ends given in reverse are swapped, so First is never after Second; (17:00, 9:00)
            // becomes 9:00..17:00.
            Sort();
        }

        /// <summary>
        /// Initializes a new TimeRange object with default values 
        /// [00:00:00..24:00:00].
        /// </summary>
        public TimeRange() : this(new TimeSpan(0, 0, 0), new TimeSpan(24, 0, 0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the TimeRange class specifying all of 
        /// its properties.
        /// </summary>
        /// <param name="fHours">First end hours value.</param>
        /// <param name="fMinutes">First end minutes value.</param>
        /// <param name="sHours">Second end hours value.</param>
        /// <param name="sMinutes">Second end minutes value.</param>
        /// <remarks>
        /// Seconds for the two ends are set to 0.
        /// </remarks>
        public TimeRange(int fHours, int fMinutes, int sHours, int sMinutes)
            : this(new TimeSpan(fHours, fMinutes, 0), new TimeSpan(sHours, sMinutes, 0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the TimeRange class specifying all of 
        /// its properties.
        /// </summary>
        /// <param name="fHours">First end hours value.</param>
        /// <param name="fMinutes">First end minutes value.</param>
        /// <param name="fSeconds">First end seconds value.</param>
        /// <param name="sHours">Second end hours value.</param>
        /// <param name="sMinutes">Second end minutes value.</param>
        /// <param name="sSeconds">Second end seconds value.</param>
        public TimeRange(int fHours, int fMinutes, int fSeconds, int sHours, int sMinutes, int sSeconds)
            : this(new TimeSpan(fHours, fMinutes, fSeconds), new TimeSpan(sHours, sMinutes, sSeconds))
        {
        }

        /// <summary>
        /// Check if this time span is valid.
        /// </summary>
        /// <param name="time">Time span value to check.</param>
        /// <returns>True if this time span is valid.</returns>
        private bool IsValid(TimeSpan time)
        {
            // A full day is allowed as an end, so 24:00:00 passes; negative spans are not rejected
            // here, and the constructors skip this check entirely.
            return time.Ticks <= TimeSpan.TicksPerDay;
        }

        /// <summary>
        /// Swap the two ends if second end is before the first.
        /// </summary>
        private void Sort()
        {
            if (first.Ticks > second.Ticks)
            {
                TimeSpan temp = first;
                first = second;
                second = temp;
            }
        }

        /// <summary>
        /// Returns true if the given time range intersects this time range.
        /// </summary>
        /// <param name="range">The time range to check.</param>
        public bool IntersectsWith(TimeRange range)
        {
            // The four cases are: the other range covers this one, overlaps its start, overlaps
            // its end, or lies inside it. Touching ends count, so 9:00..12:00 intersects
            // 12:00..15:00.
            bool b1 = (range.First <= First && range.Second >= Second);
            bool b2 = (range.First < First && range.Second >= First);
            bool b3 = (range.Second > Second && range.First <= Second);
            bool b4 = (range.First >= First && range.Second <= Second);
            return b1 || b2 || b3 || b4;
        }

        /// <summary>
        /// Gets the time range beginning.
        /// </summary>
        public TimeSpan First
        {
            get
            {
                return first;
            }
            set
            {
                // Setting the same value returns before validation and sorting.
                if (first == value)
                    return;

                if (!IsValid(value))
                    throw new ArgumentOutOfRangeException("First", "Time is out of range.");

                first = value;
                // Setting First past Second swaps the ends, so the value just set may end up in
                // Second.
                Sort();
            }
        }

        /// <summary>
        /// Gets the ending time range.
        /// </summary>
        public TimeSpan Second
        {
            get
            {
                return second;
            }
            set
            {
                if (second == value)
                    return;

                if (!IsValid(value))
                    throw new ArgumentOutOfRangeException("Second", "Time is out of range.");

                second = value;
                // As with First, a value before First swaps the ends and becomes First.
                Sort();
            }
        }

        /// <summary>
        /// Gets the duration of this time range.
        /// </summary>
        /// <returns>
        /// Returns duration of this time range.
        /// </returns>
        public TimeSpan Duration
        {
            get
            {
                // Never negative, because the ends are kept sorted; the default range gives 24
                // hours.
                return second - first;
            }
        }

        /// <summary>
        /// Converts the time range to a string.
        /// </summary>
        /// <returns>
        /// Returns time range in string format.
        /// </returns>
        public override string ToString()
        {
            // A full day is printed as 24:00:00 rather than through TimeSpan.ToString, so the
            // default range reads 00:00:00...24:00:00.
            string fTime = (first.Ticks == TimeSpan.TicksPerDay) ? "24:00:00" : first.ToString();
            string sTime = (second.Ticks == TimeSpan.TicksPerDay) ? "24:00:00" : second.ToString();

            return fTime + "..." + sTime;
        }

        /// <summary>
        /// Returns true if objects are still the same.
        /// </summary>
        /// <param name="obj">Time range object.</param>
        /// <returns>True if both are the same visually.</returns>
        public override bool Equals(object obj)
        {
            if (obj is TimeRange && First == ((TimeRange)obj).First)
                return Second == ((TimeRange)obj).Second;
            return false;
        }

        public override int GetHashCode()
        {
            return First.GetHashCode() ^ Second.GetHashCode();
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Null sorts before any range.
            if (obj == null)
                return 1;

            if (!(obj is TimeRange))
                throw new ArgumentException("obj is not a TimeRange");

            TimeRange other = (TimeRange)obj;
            return CompareTo(other);
        }

        #endregion

        #region IComparable<TimeRange> Members

        /// <summary>
        /// Ordering is by First, then by Second; 9:00..10:00 comes before 9:00..11:00, which comes
        /// before 10:00..10:30.
        /// </summary>
        public int CompareTo(TimeRange other)
        {
            // other must not be null here; only the object overload handles null.
            TimeSpan fOther = other.First;
            TimeSpan sOther = other.Second;

            TimeSpan fThis = First;
            if (fThis.Ticks == fOther.Ticks)
            {
                if (Second.Ticks < sOther.Ticks)
                    return -1;
                else if (Second.Ticks > sOther.Ticks)
                    return 1;
                else
                    return 0;
            }
            else if (First.Ticks < fOther.Ticks)
                return -1;
            else
                return 1;
        }

        #endregion

        #region IEquatable<TimeRange> Members

        public bool Equals(TimeRange other)
        {
            if ((object)other == null)
                return false;

            return First.Equals(other.First) && Second.Equals(other.Second);
        }

        #endregion

        #region Operators

        public static bool operator ==(TimeRange a, TimeRange b)
        {
            // Covers two nulls and the same instance before the null checks below.
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;

            return a.First == b.First && a.Second == b.Second;
        }

        public static bool operator !=(TimeRange a, TimeRange b)
        {
            return !(a == b);
        }

        #endregion
    }
}
