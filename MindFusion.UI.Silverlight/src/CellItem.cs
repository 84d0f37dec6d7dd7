using System;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// One date of a calendar cell. Its template shows whether the date is selected and whether
    /// it is the focus date; the states are kept until the template is there.
    /// </summary>
    public class CellItem : ContentControl
    {
        public CellItem()
        {
            DefaultStyleKey = typeof(CellItem);
        }

        /// <summary>
        /// Gets or sets the date the item shows.
        /// </summary>
        public DateTime ItemDate { get; set; }

        internal bool IsSelected, IsFocused;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateStates();
        }

        internal void UpdateStates()
        {
            VisualStateManager.GoToState(this, IsSelected ? "Selected" : "Unselected", false);
            VisualStateManager.GoToState(this, IsFocused ? "Focused" : "Unfocused", false);
        }
    }
}
