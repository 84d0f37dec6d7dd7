/*
 * Declares an internal class with only a parameterless constructor and no members.
 */
using System.Windows;

namespace MindFusion.Charting.Silverlight
{
    internal class LabelProperty
    {
        internal LabelProperty() { }
    }
}
