using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A row of a DataGrid: its content holds the row's cells, and its template an expander
	/// bound to IsExpanded, indented by the row's TreeNode.Indent.
	/// </summary>
	public class GridRow : ContentControl
	{
		public GridRow()
		{
			DefaultStyleKey = typeof(GridRow);
		}

		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
			"IsExpanded", typeof(bool), typeof(GridRow), new PropertyMetadata(false));

		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the tree node whose header the row is.
		/// </summary>
		public TreeNode TreeNode { get; set; }

		/// <summary>
		/// Gets or sets the index of the row among the rows of its parent.
		/// </summary>
		public int Index { get; set; }

		public DataGrid ParentGrid { get; internal set; }
	}
}
