using System.Windows;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Provides access to adorners. 
	/// </summary>
	public class AdornerLayer : FrameworkElement
	{
	}
}
