/*
 * A WPF user control whose content is defined in its paired XAML; missing-documentation warnings
 * are suppressed around it.
 */
#pragma warning disable 1591

namespace Layers {
    
    
    /// <summary>
    /// LoadingProgressBar
    /// </summary>
    public partial class LoadingProgressBar : System.Windows.Controls.UserControl {
        
        public LoadingProgressBar() {
            // Builds the control's content from the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }

#pragma warning restore 1591
    }
}
