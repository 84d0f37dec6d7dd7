/*
 * Orders pie labels by the float length of their link, ascending by default or descending when
 * requested, with nulls sorted before any label.
 */
namespace App.Charts
{
    using System.Collections.Generic;

    internal class EntryLengthComparer : IComparer<PieLabel>
    {
        private EntryLengthComparer.SortOrder sortOrder;

        public enum SortOrder
        {
            Ascending,

            Descending
        }

        public EntryLengthComparer()
        {
            this.sortOrder = EntryLengthComparer.SortOrder.Ascending;
        }

        public EntryLengthComparer(EntryLengthComparer.SortOrder sortOrder)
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
            float lengthX = _x.Link.length;
            float lengthY = _y.Link.length;
            if (this.sortOrder == EntryLengthComparer.SortOrder.Ascending)
                return Comparer<float>.Default.Compare(lengthX, lengthY);

            // Descending swaps the arguments to Comparer<float>.Default, under which NaN sorts
            // below every number, so NaN lengths come first when ascending and last when
            // descending.
            return Comparer<float>.Default.Compare(lengthY, lengthX);
        }
    }
}
