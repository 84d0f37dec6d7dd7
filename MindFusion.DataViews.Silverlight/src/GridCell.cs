using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Represents a data cell of DataGrid.
	/// </summary>
    public partial class GridCell : ContentControl
    {
        internal UIElement TemplatePart;

        public GridCell()
        {
            DefaultStyleKey = ThisType;

            // handledEventsToo is true, so clicks are still seen after a child viewer or editor
            // marks them handled.
            AddHandler(UIElement.MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(GridCell.OnMouseLeftButtonDown), true);
        }

        static readonly System.Type ThisType = typeof(GridCell);

        #region IsEditing property

        /// <summary>
        /// Identifies the <see cref="IsEditing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register(
            "IsEditing", typeof(bool), ThisType,
            new PropertyMetadata(false,
                new PropertyChangedCallback(OnIsEditingChanged)));

        
        /// <summary>
        /// Gets or sets whether the cell is currently in edit mode.
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        private static void OnIsEditingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridCell cell = (GridCell)d;
            cell.OnIsEditingChanged();
        }

        private void OnIsEditingChanged()
        {
            // Stays false on entering edit mode, so the cell never re-focuses itself over the new
            // editor; only on leaving edit mode is focus restored to the cell.
            bool hasFocus = false;

            FrameworkElement newValue;
            if (IsEditing)
            {
                newValue = ParentColumn.CreateEditor(DataContext);
            }
            else
            {
                newValue = ParentColumn.CreateViewer(DataContext);

                // Read before Content is replaced, because removing a focused editor from the tree
                // takes focus away from the cell.
                hasFocus = this.HasFocus();
            }

            // The old viewer or editor is dropped here; a commit or cancel must read the editor
            // before IsEditing turns false.
            Content = newValue;

            if (hasFocus)
                Focus();
        }

        #endregion

        #region Parent column

        /// <summary>
        /// Identifies the <see cref="ParentColumn"/> dependency property.
        /// </summary>
        public static DependencyProperty ParentColumnProperty =
            DependencyProperty.Register(
            "ParentColumn", typeof(GridColumn), ThisType,
            new PropertyMetadata(null));

        /// <summary>
        /// Gets the column this cell belongs to.
		/// </summary>
        public GridColumn ParentColumn
        {
            get { return (GridColumn)GetValue(ParentColumnProperty); }
            set { SetValue(ParentColumnProperty, value); }
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TemplatePart = GetTemplateChild("DataMain") as UIElement;
        }

        /// <summary>
        /// Makes sure the cell can be edited, and raises events 
        /// indicating that the cell is about to be edited.
        /// </summary>
        /// <param name="e">Event arguments for the event which
        /// initiates edit mode.</param>
        /// <returns>True if editing is confirmed; false otherwise.</returns>
        public bool ConfirmEdit(RoutedEventArgs e)
        {
			// A cell without a column, or with a read-only one, is never edited.
			if (ParentColumn == null || ParentColumn.IsReadOnly)
				return false;

			return ParentColumn.ConfirmBeginEdit(e);
        }

        /// <summary>
        /// Tells the cell it is time to enter edit mode.
        /// (<see cref="GridColumn.InitEditor"/> will be called.)
        /// </summary>
        /// <param name="e">Event arguments for the event which
        /// caused this cell to enter edit mode.</param>
        public void BeginEdit(RoutedEventArgs e)
        {
            if (IsEditing)
                return;

            // Setting IsEditing first makes OnIsEditingChanged build the editor, so Content is
            // already the editor when InitEditor receives it.
            IsEditing = true;

            if (ParentColumn != null)
                ParentColumn.InitEditor(Content as FrameworkElement, e, this);
		}

        /// <summary>
        /// Saves any pending changes in the cell's content and
        /// exits edit mode.
        /// </summary>
        public void CommitEdit()
        {
            if (IsEditing == false)
                return;

            // The column reads the editor's value while it is still the Content; only afterwards
            // does IsEditing swap it for a viewer.
            ParentColumn.CommitEdit(Content as FrameworkElement);

            IsEditing = false;
        }

        /// <summary>
        /// Reverts any unsaved changes in the cell's content and
        /// exits edit mode.
        /// </summary>
        public void CancelEdit()
        {
            if (IsEditing == false)
                return;

            // Same order as CommitEdit: the column sees the editor before it is replaced.
            ParentColumn.CancelEdit(Content as FrameworkElement);

            IsEditing = false;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size size = base.MeasureOverride(availableSize);
            return size;
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridCell cell = sender as GridCell;
            cell.OnMouseLeftButtonDown(e);
        }

        private void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Clicks inside an open editor are left to the editor.
            if (IsEditing)
                return;

            // The first click only focuses the cell; a second click on the already focused cell
            // asks to begin editing.
            if (FocusManager.GetFocusedElement() == this)
            {
                // Focused cell was clicked
                if (ConfirmEdit(e))
                {
                    BeginEdit(e);
                    // Marked handled only when editing actually starts, so a refused edit lets the
                    // click continue routing.
                    e.Handled = true;
                }
            }
            else
            {
                bool focused = Focus();
                e.Handled = true;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Requires ParentRow and its grid to be set; the grid learns its current cell on every
            // focus gain.
            ParentGrid.CurrentCell = this;
			VisualStateManager.GoToState(this, VisualStateSelected, true);
        }
        
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

			VisualStateManager.GoToState(this, VisualStateNonSelected, true);
        }

		/// <summary>
		/// Gets the grid this cell belongs to.
		/// </summary>
		internal DataGrid ParentGrid
		{
            // Throws if ParentRow has not been assigned.
            get { return ParentRow.ParentGrid; }
		}

		/// <summary>
		/// Gets the row this cell belongs to.
		/// </summary>
        internal GridRow ParentRow { get; set; }
    }
}
