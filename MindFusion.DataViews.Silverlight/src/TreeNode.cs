using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A node of a TreeGrid: its header is a GridRow (or an item shown through the grid's
	/// template) and its items are child nodes, which the grid creates and prepares.
	/// </summary>
	[TemplatePart(Name = "Expander", Type = typeof(ToggleButton))]
	[TemplatePart(Name = "ItemsHost", Type = typeof(FrameworkElement))]
	public class TreeNode : TreeViewItem
	{
		private ToggleButton expander;
		private FrameworkElement itemsHost;

		public TreeNode()
		{
			DefaultStyleKey = typeof(TreeNode);
		}

		public TreeGrid ParentGrid { get; set; }

		public static readonly DependencyProperty CanExpandProperty = DependencyProperty.Register(
			"CanExpand", typeof(bool), typeof(TreeNode), new PropertyMetadata(true, (d, e) => ((TreeNode)d).UpdateParts()));

		/// <summary>
		/// Gets or sets whether the node shows its own expander.
		/// </summary>
		public bool CanExpand
		{
			get { return (bool)GetValue(CanExpandProperty); }
			set { SetValue(CanExpandProperty, value); }
		}

		public static readonly DependencyProperty IndentProperty = DependencyProperty.RegisterAttached(
			"Indent", typeof(double), typeof(TreeNode), new PropertyMetadata(0.0));

		public static void SetIndent(DependencyObject element, double value)
		{
			element.SetValue(IndentProperty, value);
		}

		public static double GetIndent(DependencyObject element)
		{
			return (double)element.GetValue(IndentProperty);
		}

		/// <summary>
		/// Gets the indentation of the node: 16 for each node above it.
		/// </summary>
		public double Indent
		{
			get
			{
				int depth = 0;
				for (ItemsControl parent = ItemsControlFromItemContainer(this); parent is TreeNode; parent = ItemsControlFromItemContainer(parent))
					depth++;
				return depth * 16;
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			expander = GetTemplateChild("Expander") as ToggleButton;
			itemsHost = GetTemplateChild("ItemsHost") as FrameworkElement;
			UpdateParts();
		}

		protected override void OnExpanded(RoutedEventArgs e)
		{
			base.OnExpanded(e);
			UpdateParts();
		}

		protected override void OnCollapsed(RoutedEventArgs e)
		{
			base.OnCollapsed(e);
			UpdateParts();
		}

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			UpdateParts();
		}

		/// <summary>
		/// Shows the expander when the node can expand and has children, and the children while
		/// it is expanded.
		/// </summary>
		private void UpdateParts()
		{
			if (expander != null)
				expander.Visibility = CanExpand && HasItems ? Visibility.Visible : Visibility.Collapsed;
			if (itemsHost != null)
				itemsHost.Visibility = IsExpanded ? Visibility.Visible : Visibility.Collapsed;
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is TreeNode;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return ParentGrid.CreateTreeNode();
		}

		/// <summary>
		/// The grid prepares child nodes as it does the top-level ones, data items as GridRows.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			ParentGrid.PrepareContainer(element, item, this);
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);
			ParentGrid.ReleaseContainer(element);
		}
	}
}
