using System.Windows;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Maintains additional information when a scrollable element changes its position or size.
	/// </summary>
	/// <exclude/>
	public class SizeChangedInfo
	{
	}

	/// <summary>
	/// Provides data for events raised when a scrollable element is scrolled.
	/// </summary>
	/// <exclude/>
	public class ScrollChangedEventArgs : RoutedEventArgs
	{
	}
}
