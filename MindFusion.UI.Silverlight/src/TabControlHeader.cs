using System.Windows;
using System.Windows.Controls;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// Represents the header of a tab page.
    /// </summary>
    public class TabControlHeader : ContentControl
    {
        /// <summary>
        /// Initializes new instance of the <b>TabControlHeader</b> class.
        /// </summary>
        public TabControlHeader()
        {
            // Points the default style lookup at this type, so the control takes its own theme
            // style (where a selected state can be styled) rather than the plain ContentControl
            // one.
            DefaultStyleKey = typeof(TabControlHeader);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header is selected.
        /// </summary>
        public bool IsSelected
        {
            // The cast cannot fail: the property is registered as bool with a default of false.
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Identifies the <b>IsSelected</b> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(TabControlHeader), new PropertyMetadata(false, (d, e) => ((TabControlHeader)d).UpdateState()));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateState();
        }

        private void UpdateState()
        {
            VisualStateManager.GoToState(this, IsSelected ? "Selected" : "Unselected", false);
        }
    }

}
