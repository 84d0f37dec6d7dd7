using System.Windows;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Carries parameters for performing hit-testing.
	/// </summary>
	public class PointHitTestParameters
	{
	}
}
