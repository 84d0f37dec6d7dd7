/*
 * Abstract FrameworkElement base whose only member is a protected constructor.
 */
namespace MindFusion.DataViews.Silverlight
{
    public abstract class Adorner : 
        System.Windows.FrameworkElement
    {
        protected Adorner()
        {
        }
    }
}
