using System.Collections.ObjectModel;
using System.Windows.Media;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// The brushes of the shapes of a rating element.
    /// </summary>
    public class RatingBrushCollection : ObservableCollection<Brush>
    {
    }
}
