using System.Collections.Generic;
using System.Windows;
using System.Collections;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// Orders points by one coordinate only, so two distinct points with equal X under AscendingX
    /// compare as 0.
    /// </summary>
    internal class ptsCmprr : IComparer<Point>
    {

        public enum SortOrder
        {
            AscendingX = 0,
            DescendingX,
            AscendingY,
            DescendingY
        }

        private SortOrder _sortOrder;

        public ptsCmprr()
        {
            _sortOrder = SortOrder.AscendingX;
        }

        public ptsCmprr(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Point x, Point y)
        {
            Point factor1, factor2;

            // Equal points short-circuit before the coordinate compare; the result is the same as
            // the compare would give.
            if (x == y)
                return 0;

            factor1 = x;
            factor2 = y;

            if (_sortOrder == SortOrder.AscendingX)
            {
                return Comparer<double>.Default.Compare(factor1.X, factor2.X);
            }
            else
                if (_sortOrder == SortOrder.AscendingY)
                {
                    return Comparer<double>.Default.Compare(factor1.Y, factor2.Y);
                }
                else
                    if (_sortOrder == SortOrder.DescendingX)
                    {
                        // Descending orders swap the arguments rather than negating the result.
                        return Comparer<double>.Default.Compare(factor2.X, factor1.X);
                    }
                    else
                    {
                        return Comparer<double>.Default.Compare(factor2.Y, factor1.Y);
                    }
        }
    }
}
