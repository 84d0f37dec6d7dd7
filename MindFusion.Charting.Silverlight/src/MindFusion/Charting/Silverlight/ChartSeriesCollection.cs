/*
 * Observable list of chart series that notifies listeners whenever series are added or removed.
 */
using System.Collections.ObjectModel;


namespace MindFusion.Charting.Silverlight
{
	public class ChartSeriesCollection : ObservableCollection<ChartSeries>
	{

	}
}
