using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	public partial class GridCell
	{
		/// <summary>
		/// The visual states of a focused and an unfocused cell.
		/// </summary>
		internal const string VisualStateSelected = "Selected";
		internal const string VisualStateNonSelected = "NonSelected";

		/// <summary>
		/// Whether the focus is on the cell or on an element within it.
		/// </summary>
		internal bool HasFocus()
		{
			DependencyObject element = FocusManager.GetFocusedElement() as DependencyObject;
			while (element != null && element != this)
				element = VisualTreeHelper.GetParent(element);
			return element == this;
		}

		/// <summary>
		/// A key the column accepts begins an edit; while editing, Enter commits it and Escape
		/// cancels it.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			if (IsEditing)
			{
				if (e.Key == Key.Enter)
					CommitEdit();
				else if (e.Key == Key.Escape)
					CancelEdit();
				else
					return;
				e.Handled = true;
			}
			else if (ConfirmEdit(e))
			{
				BeginEdit(e);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Typing on the cell begins an edit when the column accepts it.
		/// </summary>
		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			base.OnTextInput(e);
			if (!IsEditing && !e.Handled && ConfirmEdit(e))
			{
				BeginEdit(e);
				e.Handled = true;
			}
		}
	}
}
