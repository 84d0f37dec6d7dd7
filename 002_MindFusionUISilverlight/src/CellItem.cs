using System;
using System.Windows.Controls;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// One date of a calendar cell. Its template shows whether the date is selected and whether
    /// it is the focus date.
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
    }
}
