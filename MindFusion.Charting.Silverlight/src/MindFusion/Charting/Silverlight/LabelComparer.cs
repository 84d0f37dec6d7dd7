/*
 * Orders Label objects by the angle of their link, for use with List.Sort or similar. Two of the
 * orders compare the raw Link.angle. The other two compare CommonMethod.RealAngle of that angle
 * plus the label's ellipse rotation. A null label sorts before any non-null one.
 */
using System.Collections.Generic;

namespace MindFusion.Charting.Silverlight
{
    internal class LabelComparer : IComparer<Label>
    {

        /// <summary>
        /// Ascending and Descending compare the raw angles. Asc and Dsc compare the rotated angles.
        /// Any value that is none of the first three, including one cast from an unnamed number,
        /// behaves like Dsc.
        /// </summary>
        public enum SortOrder
        {
            Ascending = 0,
            Descending,
            Asc,
            Dsc
        }

        private SortOrder _sortOrder;

        public LabelComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public LabelComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Label x, Label y)
        {
            double src1, src2;
            double src3, src4;

            if (object.ReferenceEquals(x, y))
                return 0;

            // Two nulls never reach this point, because the reference check above returns 0 for
            // them.
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            src1 = x.Link.angle;
            src2 = y.Link.angle;
            // Both rotated keys are computed whatever the order is. Every non-null label therefore
            // needs a non-null Link and eInfo, even when only the raw angles are compared.
            src3 = CommonMethod.RealAngle(x.Link.angle + x.eInfo.Rotation);
            src4 = CommonMethod.RealAngle(y.Link.angle + y.eInfo.Rotation);
            if (_sortOrder == SortOrder.Ascending)
            {
                return Comparer<double>.Default.Compare(src1, src2);
            }
            else
                if (_sortOrder == SortOrder.Descending)
                {
                    return Comparer<double>.Default.Compare(src2, src1);
                }
                else
                    if (_sortOrder == SortOrder.Asc)
                    {
                        return Comparer<double>.Default.Compare(src3, src4);
                    }
                    else
                    {
                        return Comparer<double>.Default.Compare(src4, src3);
                    }
        }
    }
}
