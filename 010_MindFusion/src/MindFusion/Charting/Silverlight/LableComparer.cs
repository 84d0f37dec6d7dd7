using System.Collections.Generic;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// Ascending and Descending compare raw link angles; Asc and Dsc compare angles after adding
    /// the ellipse rotation and normalising.
    /// </summary>
    internal class LableComparer : IComparer<Label>
    {

        public enum SortOrder
        {
            Ascending = 0,
            Descending,
            Asc,
            Dsc
        }

        private SortOrder _sortOrder;

        public LableComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public LableComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Label x, Label y)
        {
            Label obj1, obj2;
            double src1, src2;
            double src3, src4;

            if (object.ReferenceEquals(x, y))
                return 0;

            if (x == null)
                return -1;
            if (y == null)
                return 1;

            obj1 = x;
            obj2 = y;
            src1 = obj1.Link.angle;
            src2 = obj2.Link.angle;
            // The rotated angles are computed for every comparison even when the raw-angle orders
            // are used.
            src3 = CommonMethod.RealAngle(obj1.Link.angle + obj1.eInfo.Rotation);
            src4 = CommonMethod.RealAngle(obj2.Link.angle + obj2.eInfo.Rotation);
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
