/*
 * Orders points by a single coordinate, X or Y, ascending or descending, for sorting point lists.
 */
namespace App.Charts
{
    using System.Collections.Generic;
    using System.Windows;

    internal class PointXYComparer : IComparer<Point>
    {
        private PointXYComparer.SortOrder sortOrder;

        public enum SortOrder
        {
            AscendingX,

            DescendingX,

            AscendingY,

            DescendingY
        }

        public PointXYComparer()
        {
            this.sortOrder = PointXYComparer.SortOrder.AscendingX;
        }

        public PointXYComparer(PointXYComparer.SortOrder sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        public int Compare(Point x, Point y)
        {
            // Point equality compares both coordinates. Past this check only the chosen coordinate
            // counts, so under AscendingX the points (2,1) and (2,5) still compare equal and a
            // sort may leave them in either order.
            if (x == y)
                return 0;

            Point point = x;
            Point point2 = y;
            if (this.sortOrder == PointXYComparer.SortOrder.AscendingX)
                return Comparer<double>.Default.Compare(point.X, point2.X);

            if (this.sortOrder == PointXYComparer.SortOrder.AscendingY)
                return Comparer<double>.Default.Compare(point.Y, point2.Y);

            if (this.sortOrder == PointXYComparer.SortOrder.DescendingX)
                return Comparer<double>.Default.Compare(point2.X, point.X);

            // DescendingY is the fallback for any value not matched above.
            return Comparer<double>.Default.Compare(point2.Y, point.Y);
        }
    }
}
