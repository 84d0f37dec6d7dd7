using System.Windows.Controls;

namespace MindFusion.Charting.Silverlight
{
	/// <summary>
	/// A list of legend items; its template (Themes/generic.xaml) draws each item's brush beside
	/// its label.
	/// </summary>
	public class Legend : ItemsControl
	{
		public Legend()
		{
			DefaultStyleKey = typeof(Legend);
		}
	}
}
