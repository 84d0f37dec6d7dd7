using System.Windows;
using System.Windows.Media;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Used to describe the contents of a drawing.
	/// </summary>
	public class DrawingContext
	{
	}
}
