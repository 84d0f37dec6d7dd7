using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The header of a grid column; the width it is arranged at becomes the column's
	/// ArrangeWidth.
	/// </summary>
	public class ColumnHeader : ContentControl
	{
		public ColumnHeader(GridColumn column)
		{
			Column = column;
			Content = column.Header;
		}

		public GridColumn Column { get; private set; }

		protected override Size ArrangeOverride(Size finalSize)
		{
			Column.ArrangeWidth = finalSize.Width;
			return base.ArrangeOverride(finalSize);
		}
	}
}
