using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;

namespace MindFusion.DataViews.Silverlight
{
/// <summary>
/// A panel that lays out ColumnHeaders.
/// </summary>
public class HeadersPresenterPanel : Panel
{
	/// <summary>
	/// Initializes a new instance of the HeadersPresenterPanel class.
	/// </summary>
	public HeadersPresenterPanel()
	{
	}

	/// <summary>
	/// Measures size for ColumnHeaders.
	/// </summary>
	/// <param name="availableSize">Available size.</param>
	/// <returns>Desired size of HeadersPresenterPanel.</returns>
	protected override Size MeasureOverride(Size availableSize)
	{
		// Width is the sum of each header's column width, falling back to 90 when a column has no
		// width; two headers of 120 and unset give 210.
		double totalWidth = 0;
		double totalHeight = 0;
		foreach (ColumnHeader item in Children)
		{
			item.Measure(availableSize);
			totalWidth += GetActualWidth(item);
		}
			
		// Height comes from the first header alone; an empty panel measures as zero height.
		if (Children.Count == 0)
			totalHeight = 0;
		else
			totalHeight = Children[0].DesiredSize.Height;
			
		return new Size(totalWidth, totalHeight);
	}

	/// <summary>
	/// Arranges ColumnHeaders.
	/// </summary>
	/// <param name="finalSize">Final arrangement size.</param>
	/// <returns>Updated arrangement size.</returns>
	protected override Size ArrangeOverride(Size finalSize)
	{
		ScheduleGrid grid = Utilities.FindVisualAncestor<ScheduleGrid>(this);
		// Inside a schedule grid only the first child, if any, is arranged, filling the whole
		// panel; the rest are not placed here.
		if (grid != null && Children.Count > 0)
			Children[0].Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
		else
		{
			double totalWidth = 0;
				
			// Outside a grid, headers sit left to right, each starting where the previous one
			// ended.
			foreach (ColumnHeader item in Children)
			{
				double width = GetActualWidth(item);
				item.Arrange(new Rect(totalWidth, 0, width, finalSize.Height));
				totalWidth += width;
			}
		}

		return finalSize;
	}

	private double GetActualWidth(ColumnHeader header)
	{
		return Utilities.GetValueOrDefault(header.Column.Width, 90);
	}
}
}
