using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	public static class Brushes
	{
		/// <summary>
		/// Never assigned, so it stays null. Fills and strokes that use it get a null brush.
		/// </summary>
		public static Brush Transparent;
		public static Brush LightGray = new SolidColorBrush(Colors.LightGray);
		public static Brush Black = new SolidColorBrush(Colors.Black);
		public static Brush Red = new SolidColorBrush(Colors.Red);
		public static Brush White = new SolidColorBrush(Colors.White);
	}

}
