/*
 * Orders Point values by one coordinate, X or Y, ascending or descending, as chosen at
 * construction. Identical points compare as 0. Points that differ only in the other coordinate
 * also compare as 0, so they keep no defined order between them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Collections;

namespace MindFusion.Charting.Silverlight
{
    internal class PointComparer : IComparer<Point>
    {

        /// <summary>
        /// The four named values cover every branch. A value cast from an unnamed number falls
        /// through to the last branch and behaves like DescendingY.
        /// </summary>
        public enum SortOrder
        {
            AscendingX = 0,
            DescendingX,
            AscendingY,
            DescendingY
        }

        private SortOrder _sortOrder;

        public PointComparer()
        {
            _sortOrder = SortOrder.AscendingX;
        }

        public PointComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Point x, Point y)
        {
            // Uses the Point equality operator, which compares X and Y, so this is a shortcut
            // before the coordinate comparison.
            if (x == y)
                return 0;

            if (_sortOrder == SortOrder.AscendingX)
            {
                return Comparer<double>.Default.Compare(x.X, y.X);
            }
            else
                if (_sortOrder == SortOrder.AscendingY)
                {
                    return Comparer<double>.Default.Compare(x.Y, y.Y);
                }
                else
                    if (_sortOrder == SortOrder.DescendingX)
                    {
                        return Comparer<double>.Default.Compare(y.X, x.X);
                    }
                    else
                    {
                        return Comparer<double>.Default.Compare(y.Y, x.Y);
                    }
        }
    }
}
