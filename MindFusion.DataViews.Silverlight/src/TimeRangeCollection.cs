using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Provides a collection of <see cref="TimeRange"/> instances
	/// that are automatically merged when they intersect.
	/// </summary>
	public partial class TimeRangeCollection : SortedObservableCollection<TimeRange>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeRangeCollection"/> class.
		/// </summary>
		public TimeRangeCollection()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeRangeCollection"/> class.
        /// </summary>
        /// <param name="areItemsUnique">
        /// A value indicating whether the collection
        /// allows only unique items
        /// </param>
        public TimeRangeCollection(bool areItemsUnique)
            : base(areItemsUnique)
        {
        }

		/// <summary>
		/// Adjusts the collection when an item is added or replaced, or the collection is reset.
		/// </summary>
		/// <param name="e">
		/// A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event args.
		/// </param>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// Listeners are told of the original change before any merge alters the collection.
			base.OnCollectionChanged(e);

			// The removals made while merging raise this handler again, and this guard stops them
			// from starting another merge.
			if (isMerging)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Reset:
					isMerging = true;
					JoinAdjacent();
					isMerging = false;
					break;
			}
		}

		private void JoinAdjacent()
		{
			List<TimeRange> toRemove = new List<TimeRange>();

			// Only neighbours are compared, so overlapping ranges must sit next to each other in
			// the collection's order.
			for (int i = 0; i < Count - 1; i++)
			{
				if (this[i].IntersectsWith(this[i + 1]))
				{
					int j = 1;
					while (this[i].IntersectsWith(this[i + j]))
					{
						// The merged range ends at the later of the two ends, so a range lying
						// inside this[i] leaves it as it is.
						if (this[i + j].Second > this[i].Second)
							this[i].Second = this[i + j].Second;
						toRemove.Add(this[i + j]);

						// Stops before reading past the last item.
						if (i + 1 + j >= Count) break;
						j++;
					}

					// Skips the items just absorbed into this[i].
					i += j - 1;
				}
            }

            if (toRemove.Count > 0)
            {
                foreach (TimeRange item in toRemove)
                    Remove(item);

                // A widened range may now overlap a later item, so passes repeat until one removes
                // nothing.
                JoinAdjacent();
            }
		}
	}
}
