using System.Windows;
using System.Windows.Controls;

#if SILVERLIGHT
namespace MindFusion.Charting.Silverlight
#else
namespace MindFusion.Charting.WPF
#endif
{
	/// <exclude/>
    public class SeriesPresenter : Control
    {
		public SeriesPresenter()
		{
			DefaultStyleKey = typeof(SeriesPresenter);
		}
	}
}
