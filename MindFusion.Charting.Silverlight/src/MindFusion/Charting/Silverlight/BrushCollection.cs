/*
 * Observable list of brushes that raises change notifications whenever its contents change.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;


namespace MindFusion.Charting.Silverlight
{
	public class BrushCollection : ObservableCollection<Brush>
	{

	}
}
