using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Represents a view of a source collection of objects.
	/// </summary>
	/// <typeparam name="T">Type of the contained objects.</typeparam>
	public class BindingList<T> : ObservableCollection<T>, System.Collections.IList
	{
	}
}
