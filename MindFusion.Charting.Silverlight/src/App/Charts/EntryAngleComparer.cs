/*
 * Orders pie labels for sorting by their link angle, either raw or with the label's rotation added
 * and normalized, in either direction, with nulls sorted before any label.
 */
namespace App.Charts
{
    using System.Collections.Generic;

    internal class EntryAngleComparer : IComparer<PieLabel>
    {
        /// <summary>
        /// Defaults to Ascending and cannot change after construction, since no setter exists.
        /// </summary>
        private EntryAngleComparer.SortOrder sortOrder;

        public enum SortOrder
        {
            Ascending,

            Descending,

            AdjustedAscending,

            AdjustedDescending
        }

        public EntryAngleComparer()
        {
            this.sortOrder = EntryAngleComparer.SortOrder.Ascending;
        }

        public EntryAngleComparer(EntryAngleComparer.SortOrder sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        public int Compare(PieLabel x, PieLabel y)
        {
            if (x == y) // means they are the same object
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            PieLabel _x = x;
            PieLabel _y = y;
            double angleX = _x.Link.angle;
            double angleY = _y.Link.angle;
            // Both raw and adjusted angles are computed on every call whatever the order, so each
            // label's Link and eInfo are read even for the raw orders.
            double adjustedX = GeometryUtils.NormalizeAngle(_x.Link.angle + _x.eInfo.Rotation);
            double adjustedY = GeometryUtils.NormalizeAngle(_y.Link.angle + _y.eInfo.Rotation);
            if (this.sortOrder == EntryAngleComparer.SortOrder.Ascending)
                return Comparer<double>.Default.Compare(angleX, angleY);
            if (this.sortOrder == EntryAngleComparer.SortOrder.Descending)
                return Comparer<double>.Default.Compare(angleY, angleX);
            if (this.sortOrder == EntryAngleComparer.SortOrder.AdjustedAscending)
                return Comparer<double>.Default.Compare(adjustedX, adjustedY);
            // The descending orders swap the arguments instead of negating the result;
            // AdjustedDescending and any unlisted value reach this line.
            return Comparer<double>.Default.Compare(adjustedY, adjustedX);
        }
    }
}
