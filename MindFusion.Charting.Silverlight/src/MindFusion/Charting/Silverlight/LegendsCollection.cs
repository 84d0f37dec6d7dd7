/*
 * Observable list of legends that notifies listeners whenever its contents change.
 */
using System.Collections.ObjectModel;


namespace MindFusion.Charting.Silverlight
{
	public class LegendsCollection : ObservableCollection<Legend>
	{

	}
}
