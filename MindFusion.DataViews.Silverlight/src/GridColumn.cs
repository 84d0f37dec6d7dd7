using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A column of a DataGrid, showing one property of the row items: as text in a TextBlock,
	/// edited in a TextBox. Editors are bound with an explicit update, so an edit reaches the item
	/// only when it is committed.
	/// </summary>
	public class GridColumn
	{
		private readonly PropertyInfo propertyInfo;
		private readonly IValueConverter viewerConverter;
		private readonly object viewerConverterParam;
		private readonly IValueConverter editorConverter;
		private readonly object editorConverterParam;
		private DependencyProperty editorProperty;

		/// <summary>
		/// The place of the column among generated columns.
		/// </summary>
		internal int DisplayOrder;

		public GridColumn(PropertyInfo propertyInfo)
			: this(propertyInfo, null, null, null, null)
		{
		}

		public GridColumn(PropertyInfo propertyInfo,
			IValueConverter viewerConverter, object viewerConverterParam,
			IValueConverter editorConverter, object editorConverterParam)
		{
			this.propertyInfo = propertyInfo;
			this.viewerConverter = viewerConverter;
			this.viewerConverterParam = viewerConverterParam;
			this.editorConverter = editorConverter;
			this.editorConverterParam = editorConverterParam;
			Header = propertyInfo.Name;
			Width = GridLength.Auto;
		}

		public object Header { get; set; }

		/// <summary>
		/// Gets or sets the width of the column; Auto leaves it unset.
		/// </summary>
		public GridLength Width { get; set; }

		/// <summary>
		/// Gets the width the column's header got in the last arrange.
		/// </summary>
		public double ArrangeWidth { get; internal set; }

		/// <summary>
		/// A column of a property without a setter is never edited.
		/// </summary>
		public bool IsReadOnly
		{
			get { return !propertyInfo.CanWrite; }
		}

		/// <summary>
		/// The value of the column's property on a row item.
		/// </summary>
		internal IEnumerable RowItems(object rowData)
		{
			return propertyInfo.GetValue(rowData, null) as IEnumerable;
		}

		internal virtual GridCell CreateCell()
		{
			return new GridCell();
		}

		protected internal virtual FrameworkElement CreateViewer(object rowData)
		{
			TextBlock viewer = new TextBlock() { Padding = new Thickness(2.0, 0.0, 2.0, 0.0) };
			BindElement(viewer, TextBlock.TextProperty, AccessLevel.Viewer);
			return viewer;
		}

		protected internal virtual FrameworkElement CreateEditor(object rowData)
		{
			TextBox editor = new TextBox() { BorderThickness = new Thickness(0.0) };
			BindElement(editor, TextBox.TextProperty, AccessLevel.Editor);
			return editor;
		}

		/// <summary>
		/// The base rule: a click on the focused cell, typing or F2 begins an edit.
		/// </summary>
		protected internal virtual bool ConfirmBeginEdit(RoutedEventArgs e)
		{
			KeyEventArgs key = e as KeyEventArgs;
			if (key != null)
				return key.Key == Key.F2;
			return e is MouseButtonEventArgs || e is TextCompositionEventArgs;
		}

		/// <summary>
		/// Typed text replaces the text of a text box editor, which then takes the focus.
		/// </summary>
		protected internal virtual void InitEditor(FrameworkElement editor, RoutedEventArgs e, GridCell senderCell)
		{
			TextBox textBox = editor as TextBox;
			if (textBox == null)
				return;
			TextCompositionEventArgs text = e as TextCompositionEventArgs;
			if (text != null)
			{
				textBox.Text = text.Text;
				textBox.SelectionStart = textBox.Text.Length;
			}
			textBox.Focus();
		}

		/// <summary>
		/// Writes the editor's value to the item.
		/// </summary>
		protected internal virtual void CommitEdit(FrameworkElement editor)
		{
			BindingExpression binding = editor.GetBindingExpression(editorProperty);
			if (binding != null)
				binding.UpdateSource();
		}

		/// <summary>
		/// Brings the editor back to the item's value, dropping the edit.
		/// </summary>
		protected internal virtual void CancelEdit(FrameworkElement editor)
		{
			BindingExpression binding = editor.GetBindingExpression(editorProperty);
			if (binding != null)
				binding.UpdateTarget();
		}

		/// <summary>
		/// Binds a property of a viewer one way, or of an editor two ways with an explicit
		/// update, to the column's property of the row item.
		/// </summary>
		protected void BindElement(FrameworkElement element, DependencyProperty property, AccessLevel level)
		{
			Binding binding = new Binding(propertyInfo.Name);
			if (level == AccessLevel.Editor && !IsReadOnly)
			{
				binding.Mode = BindingMode.TwoWay;
				binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
				binding.Converter = editorConverter;
				binding.ConverterParameter = editorConverterParam;
				editorProperty = property;
			}
			else
			{
				binding.Mode = BindingMode.OneWay;
				binding.Converter = viewerConverter;
				binding.ConverterParameter = viewerConverterParam;
			}
			element.SetBinding(property, binding);
		}

		protected void CreateBinding(FrameworkElement element, DependencyProperty property, AccessLevel level)
		{
			BindElement(element, property, level);
		}
	}
}
