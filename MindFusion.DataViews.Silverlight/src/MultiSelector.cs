/*
 * Declares an ItemsControl subclass that adds no behavior beyond ItemsControl's own.
 */
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
    public class MultiSelector : ItemsControl
    {
        public MultiSelector()
        {
        }
    }
}
