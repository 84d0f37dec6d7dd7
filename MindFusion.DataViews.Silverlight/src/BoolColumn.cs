/*
 * Displays a boolean property as check boxes in a grid column. When viewing, the check box ignores
 * input and sits in a transparent Border; when editing, it is a live check box. The constructors
 * make the box three-state only when the property is a nullable bool. Editing starts on a space
 * key or any mouse click, and InitEditor applies that same key or click as the first toggle, so
 * one press both opens the cell and changes it. CommitEdit writes the check box state to the bound
 * property before the base class finishes the commit.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using App.UndoRedo;

namespace MindFusion.DataViews.Silverlight
{
    /// <summary>
    /// Describes a column that displays its data as check boxes.
    /// </summary>
    public class BoolColumn : GridColumn
    {
        private bool isThreeState;

        /// <summary>
        /// Initialiezs a new instance of the <see cref="BoolColumn"/> class.
        /// </summary>
        public BoolColumn(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            // Only a bool? property gets the third (null) state; a plain bool keeps two states.
            isThreeState = propertyInfo.PropertyType == typeof(Nullable<bool>);
        }

        /// <summary>
        /// Initialiezs a new instance of the <see cref="BoolColumn"/> class.
        /// </summary>
        public BoolColumn(PropertyInfo propertyInfo,
			IValueConverter viewerConverter, object viewerConverterParam,
			IValueConverter editorConverter, object editorConverterParam) : base(propertyInfo,
			viewerConverter, viewerConverterParam,
			editorConverter, editorConverterParam)
        {
            isThreeState = propertyInfo.PropertyType == typeof(Nullable<bool>);
        }

		/// <summary>
		/// Creates a viewer for the cell content.
		/// </summary>
		protected internal override FrameworkElement CreateViewer(object rowData)
        {
			// Tab stop and hit testing are off, so the viewer never takes focus or clicks and
			// input goes to the cell instead.
			CheckBox check = new CheckBox()
			{
				Background = Brushes.Transparent,
				BorderBrush = Brushes.Transparent,
				BorderThickness = new Thickness(0),
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				IsThreeState = isThreeState,
				IsTabStop = false,
				IsHitTestVisible = false,
			};

			this.CreateBinding(check,
				CheckBox.IsCheckedProperty, AccessLevel.Viewer);

			// The Border's transparent background still takes hit tests, unlike a null background.
			Border border = new Border();
			border.Child = check;
			border.Background = Brushes.Transparent;
			return border;
        }

		/// <summary>
		/// Creates an editor for the cell content.
		/// </summary>
		protected internal override FrameworkElement CreateEditor(object rowData)
        {
			CheckBox check = new CheckBox()
			{
				Background = Brushes.Transparent,
				BorderBrush = Brushes.Transparent,
				BorderThickness = new Thickness(0),
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				IsThreeState = isThreeState
			};

			this.CreateBinding(check,
				CheckBox.IsCheckedProperty, AccessLevel.Editor);

			return check;
        }

		protected internal override bool ConfirmBeginEdit(RoutedEventArgs e)
		{
			// A typed space starts editing and any other text is refused.
			if (e is TextCompositionEventArgs)
				return (e as TextCompositionEventArgs).Text == " ";

			if (e is MouseButtonEventArgs)
				return true;

			return base.ConfirmBeginEdit(e);
		}

		protected internal override void InitEditor(
			FrameworkElement editor, RoutedEventArgs e, GridCell senderCell)
		{
			base.InitEditor(editor, e, senderCell);

			CheckBox check = editor as CheckBox;
			if (e is TextCompositionEventArgs)
			{
				if ((e as TextCompositionEventArgs).Text == " ")
				{
					if (check.IsThreeState)
					{
						// Space cycles null to false, false to true and true to null, so an
						// unchecked three-state box becomes checked.
						if (check.IsChecked == null)
							check.IsChecked = false;
						else if (check.IsChecked == false)
							check.IsChecked = true;
						else
							check.IsChecked = null;
					}
					else
						check.IsChecked = !check.IsChecked;
				}
			}
			else if (e is MouseButtonEventArgs)
			{
				var mouseArgs = e as MouseButtonEventArgs;
				// Only a click inside the box bounds, computed from the rendered size, toggles the
				// value; a click elsewhere just opens the editor.
				var cb = Utilities.CheckBoxBounds(check.RenderSize);
				if (cb.Contains(mouseArgs.GetPosition(check)))
					check.IsChecked = !check.IsChecked;
			}

			// Focus moves to the editor so that later key presses reach the check box.
			check.Focus();
		}

		protected internal override void CommitEdit(FrameworkElement editor)
        {
			CheckBox check = editor as CheckBox;
			var bindingExp = check.GetBindingExpression(CheckBox.IsCheckedProperty);
			// UpdateSource writes the edited state to the row's property before the base commit
			// runs.
			bindingExp.UpdateSource();

			base.CommitEdit(editor);
		}

		protected internal override void CancelEdit(FrameworkElement editor)
		{
			// Adds nothing beyond the base cancel.
			base.CancelEdit(editor);
		}
	}
}
