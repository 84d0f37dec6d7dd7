using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A grid of items in rows and properties in columns. Each row is a GridRow holding a
	/// GridCell per column; the headers of the columns go into the HeadersPanel of the template.
	/// Columns can be generated from the properties of the items' type.
	/// </summary>
	[TemplatePart(Name = "HeadersPanel", Type = typeof(Panel))]
	public class DataGrid : ItemsControl
	{
		private readonly ObservableCollection<GridColumn> columns = new ObservableCollection<GridColumn>();
		private Panel headersPanel;

		public DataGrid()
		{
			DefaultStyleKey = typeof(DataGrid);
			columns.CollectionChanged += (s, e) => UpdateHeaders();
		}

		public ObservableCollection<GridColumn> Columns
		{
			get { return columns; }
		}

		/// <summary>
		/// Gets or sets the cell that has the focus.
		/// </summary>
		public GridCell CurrentCell { get; set; }

		public static readonly DependencyProperty AdornerContentProperty = DependencyProperty.Register(
			"AdornerContent", typeof(object), typeof(DataGrid), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the content shown over the rows, such as a DependenciesOverlay.
		/// </summary>
		public object AdornerContent
		{
			get { return GetValue(AdornerContentProperty); }
			set { SetValue(AdornerContentProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			headersPanel = GetTemplateChild("HeadersPanel") as Panel;
			UpdateHeaders();
		}

		private void UpdateHeaders()
		{
			if (headersPanel == null)
				return;
			// A header's content, such as a schedule column's timeline, goes to the new header.
			foreach (ColumnHeader header in headersPanel.Children)
				header.Content = null;
			headersPanel.Children.Clear();
			foreach (GridColumn column in columns)
				headersPanel.Children.Add(new ColumnHeader(column));
		}

		/// <summary>
		/// Whether the type whose properties become the columns is known: here, once there are
		/// items.
		/// </summary>
		internal virtual bool HasDataType()
		{
			return Items.Count > 0;
		}

		/// <summary>
		/// Adds a column for each shown property of the first item's type.
		/// </summary>
		internal virtual void GenerateColumns()
		{
			columns.Clear();
			foreach (PropertyInfo p in Items[0].GetType().GetProperties())
			{
				GridColumn column = CreateColumn(p);
				if (column != null)
					columns.Add(column);
			}
		}

		/// <summary>
		/// Generates the columns and orders them by their DisplayOrder.
		/// </summary>
		internal void RefreshAutoColumns()
		{
			if (!HasDataType())
				return;
			GenerateColumns();
			GridColumn[] ordered = columns.OrderBy(c => c.DisplayOrder).ToArray();
			columns.Clear();
			foreach (GridColumn column in ordered)
				columns.Add(column);
		}

		/// <summary>
		/// A check box column for bool properties, a numeric column for numbers and a text column
		/// otherwise; null for a property marked [DataGridVisible(false)].
		/// </summary>
		internal GridColumn CreateColumn(PropertyInfo p)
		{
			DataGridVisibleAttribute visible = (DataGridVisibleAttribute)Attribute.GetCustomAttribute(p, typeof(DataGridVisibleAttribute));
			if (visible != null && !visible.Visible)
				return null;

			Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
			GridColumn column;
			if (type == typeof(bool))
				column = new BoolColumn(p);
			else if (type.IsPrimitive || type == typeof(decimal))
				column = new NumericColumn(p);
			else
				column = new GridColumn(p);

			DisplayOrderAttribute order = (DisplayOrderAttribute)Attribute.GetCustomAttribute(p, typeof(DisplayOrderAttribute));
			if (order != null)
				column.DisplayOrder = order.Order;
			return column;
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			if (columns.Count == 0)
				RefreshAutoColumns();
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new GridRow();
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			PrepareRowContainer((GridRow)element, item, this);
		}

		/// <summary>
		/// Fills a row with a cell per column, each showing the column's viewer of the item.
		/// </summary>
		internal void PrepareRowContainer(GridRow row, object item, ItemsControl parent)
		{
			row.ParentGrid = this;
			row.DataContext = item;
			Grid cells = new Grid();
			for (int i = 0; i < columns.Count; i++)
			{
				GridColumn column = columns[i];
				ColumnDefinition definition = new ColumnDefinition();
				definition.Width = column.Width.IsAuto ? new GridLength(Utilities.GetValueOrDefault(column.Width, 90)) : column.Width;
				cells.ColumnDefinitions.Add(definition);

				GridCell cell = column.CreateCell();
				cell.ParentColumn = column;
				cell.ParentRow = row;
				cell.DataContext = item;
				cell.Content = column.CreateViewer(item);
				Grid.SetColumn(cell, i);
				cells.Children.Add(cell);
			}
			row.Content = cells;
		}
	}
}
