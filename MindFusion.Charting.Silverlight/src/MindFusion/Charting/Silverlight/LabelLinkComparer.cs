/*
 * Orders Label objects by Link.length, with null labels placed first. SortOrder.Descending gives
 * increasing length. Any other value, including the default Ascending, gives decreasing length:
 * for lengths 3 and 5 under the default, the label with length 5 comes first.
 */
using System.Collections.Generic;

namespace MindFusion.Charting.Silverlight
{
    internal class LabelLinkComparer : IComparer<Label>
    {

        public enum SortOrder
        {
            Ascending = 0,
            Descending
        }

        private SortOrder _sortOrder;

        public LabelLinkComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public LabelLinkComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(Label x, Label y)
        {
            float src1, src2;

            if (object.ReferenceEquals(x, y))
                return 0;

            if (x == null)
                return -1;
            if (y == null)
                return 1;

            src1 = x.Link.length;
            src2 = y.Link.length;
            
            if (_sortOrder == SortOrder.Descending)
            {
                return Comparer<float>.Default.Compare(src1,src2);
            }
            else
            {
                return Comparer<float>.Default.Compare(src2, src1);
            }
        }
    }
}
