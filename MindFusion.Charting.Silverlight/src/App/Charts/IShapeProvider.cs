/*
 * Contract for types that build a drawable Shape on demand.
 */
using System.Windows;
using System.Windows.Shapes;

namespace App.Charts
{
    interface IShapeProvider
    {
        Shape CreateShape();
    }
}
