/*
 * Code-behind that pairs this user control with its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Explorer
{
	public partial class LoadingProgressBar : UserControl
	{
		public LoadingProgressBar()
		{
			// Builds the XAML content; without this call the control shows nothing.
			InitializeComponent();
		}
	}
}
