using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using MindFusion.Licensing;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// The order of these values matters wherever they are cast to int.
    /// </summary>
    enum AxisType
    {
        XAxis = 0,
        X2Axis,
        YAxis,
        Y2Axis,
    }

    enum LblPos
    {
        Up = 0,
        Down,
        Left,
        Right,
    }

    enum InfoCrossed
    {
        NextOnly = 0,
        PrevOnly,
        Both,
        NON,
    }

    enum DataType
    {
        Mix = 0,
        Negative,
        Positive,
    }

    enum MoveDrctn
    { 
        X = 0,
        Y,
    }

    enum Order
    { 
        Reverse = 0,
        Right,
    }

    enum Move
    {
        yes = 0,
        no,
    }

   
     /// <summary>
     /// Starts at 1, so a default (zero) value matches no shape.
     /// </summary>
     enum ShapeElementType
     { 
        Circle = 1,
        Cross,
        Diamond,
        HorLine,
        InvertedTriangle,
        Square,
        Star,
        Triangle,
        Plus,
        VertLine

     }

    delegate void CanvasSizeInitializedEventHandler(object sender, CanvasSizeInitializedEventArgs e);


    delegate float RealAngle(float angle);
    delegate float RealAngleRttd(float angle, float rotation);

    interface IShapeCreator
    {
        Shape CreateShape();
    }

    enum SeriesDataType
    { XY = 0, XY2, X2Y, X2Y2}
}
