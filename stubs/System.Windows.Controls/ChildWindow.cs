// Stand-in for the Silverlight SDK assembly System.Windows.Controls, which the XAML of the recurrence dialog maps
// for ChildWindow and DatePicker. ChildWindow, a dialog over the page in Silverlight, is a window
// here: setting DialogResult closes it, and the result stays for the caller to read. DatePicker
// is handed on to WPF's own.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(System.Windows.Controls.DatePicker))]

namespace System.Windows.Controls
{
    public class ChildWindow : Window
    {
        private bool? dialogResult;

        /// <summary>
        /// Gets or sets the result of the dialog; setting it closes the window.
        /// </summary>
        public new bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                Close();
            }
        }
    }
}
