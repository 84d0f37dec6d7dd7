using System;
using System.Collections.ObjectModel;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// An observable collection that inserts each item at its sorted place, after the items equal
	/// to it. When the items are unique, an item equal to one already there is not added.
	/// </summary>
	public class SortedObservableCollection<T> : ObservableCollection<T> where T : IComparable<T>
	{
		private readonly bool areItemsUnique;

		public SortedObservableCollection()
		{
		}

		public SortedObservableCollection(bool areItemsUnique)
		{
			this.areItemsUnique = areItemsUnique;
		}

		protected override void InsertItem(int index, T item)
		{
			if (areItemsUnique && Contains(item))
				return;
			index = 0;
			while (index < Count && this[index].CompareTo(item) <= 0)
				index++;
			base.InsertItem(index, item);
		}

		/// <summary>
		/// A replaced item moves to its sorted place.
		/// </summary>
		protected override void SetItem(int index, T item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}
	}
}
