/*
 * Observable list of annotations; adding, removing or replacing items raises change notifications.
 */
using System.Collections.ObjectModel;


namespace MindFusion.Charting.Silverlight
{
	public class AnnotationsCollection : ObservableCollection<Annotation>
	{

	}
}
