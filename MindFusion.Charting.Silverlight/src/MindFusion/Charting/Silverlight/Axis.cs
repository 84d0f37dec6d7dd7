using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Resources;

namespace MindFusion.Charting.Silverlight
{
    /// <summary>
    /// The values are powers of two, but the enum has no Flags attribute.
    /// </summary>
    public enum AnnotationType
    {
        Empty = 2,
        Point = 4,
        Stick = 8
    }

    /// <summary>
    /// Specifies how axis values are interpreted.
    /// </summary>
    /// <seealso cref="MindFusion.Charting.Silverlight.AxisScale.ValueFormat"/>
    public enum ValueFormat
    {
        /// <summary>
        /// Values are interpreted as dates.
        /// </summary>
        DateTime,

        /// <summary>
        /// Values are interpreted as numbers.
        /// </summary>
        Number
    }

    /// <summary>
    /// Specifies whether a axis is horizontal or vertical.
    /// </summary>
    /// <seealso cref="MindFusion.Charting.Silverlight.AxisScale.Dock"/>
    public enum Dock
    { 
        /// <summary>
        /// Specifies that the axis is docked at the bottom.
        /// </summary>
        Bottom,

        /// <summary>
        /// Specifies that the axis is docked at the left.
        /// </summary>
        Left,

        /// <summary>
        /// Specifies that the axis is docked at the right.
        /// </summary>
        Right,

        /// <summary>
        /// Specifies that the axis is docked at the top.
        /// </summary>
        Top
    }

    /// <summary>
    /// Specifies which grid lines are displayed.
    /// </summary>
    public enum GridType
    {
        /// <summary>
        /// Specifies that a grid will be displayed both horizontally and vertically.
        /// </summary>
        Crossed,

        /// <summary>
        /// Specifies that a grid will be displayed horizontal.
        /// </summary>
        Horizontal,

        /// <summary>
        /// No grid is displayed.
        /// </summary>
        None,

        /// <summary>
        /// Specifies that a grid will be displayed vertical.
        /// </summary>
        Vertical
    }

    /// <summary>
    /// Specifies the incremental of the labels.
    /// </summary>
    public enum LabelType
    {
        /// <summary>
        /// The order of these members sets their numeric values, so inserting one in the middle
        /// changes the value of every member after it.
        /// </summary>
        AutoScale,

        ChartData,

        CustomText,

        Empty,

        Percents

    }

    public enum CustomLabelPosition
    {
        /// <summary>
        /// Values start at 1, so the default 0 of a field of this type matches no named member.
        /// </summary>
        AutoScalePoints = 1,

        ChartDataPoints = 2
    }

    /// <summary>
    /// Represents flags that control the zooming and scrolling of a chart.
    /// </summary>
    /// <seealso cref="MindFusion.Charting.Silverlight.ChartGroup.Behavior"/>
    [Flags]
    public enum Behavior
    {
        /// <summary>
        /// Zero is the value when no flag is set; testing it with HasFlag is always true, so
        /// compare for equality instead.
        /// </summary>
        DoNothing=0,

        /// <summary>
        /// When the flag is enabled, the chart can be scrolled horizontally by dragging with the mouse.
        /// </summary>
        AllowXDrag=1,


        /// <summary>
        /// When the flag is enabled, the chart can be scrolled vertically by dragging with the mouse.
        /// </summary>
        AllowYDrag=2,

        /// <summary>
        /// When the flag is enabled, the chart can be zoomed with the mouse wheel.
        /// </summary>
        ZoomChart = 4
    }

    public enum RadarType
    { 
        Radar,
        Polar
    }

    public enum RadarStyle
    { 
        Line,
        Arc,
        Bezier
    }

    public enum LineType 
    { 
        Area2D,
        Area2DStack,
        Line,
        None
    }

    public enum PieType 
    { 
        /// <summary>
        /// Only 3 and 4 are defined, so an uninitialized field of this type holds 0, which matches
        /// no named member.
        /// </summary>
        Doughnut2D = 3,
        Pie2D = 4
    }

    /// <summary>
    /// Specifies where to position the measurement labels of bar data.
    /// </summary>
    public enum InnerLabelPosition
    { 
        /// <summary>
        /// Position the label at the left of the bar data.
        /// </summary>
        Left,

        /// <summary>
        /// Position the label in the center of the bar data.
        /// </summary>
        Center, 

        /// <summary>
        /// Position the label at the right of the bar data.
        /// </summary>
        Right
    }

    /// <summary>
    /// Stack and Overlay variants come in vertical and horizontal pairs; the member order sets
    /// their numeric values.
    /// </summary>
    public enum BarType
    {
        Vertical,
        Horizontal,
        VerticalStack,
        HorizontalStack,
        VerticalOverlay,
        HorizontalOverlay
    }

    public delegate void CanvasInitializedEventHandler(object sender,CanvasInitializedEventArgs e);
} // namespace MindFusion.Charting.Silverlight

namespace App.Charts
{
    /// <summary>
    /// The member order sets the values 0 to 3 of the four axes.
    /// </summary>
    internal enum AxisId 
    {
        XAxis,

        X2Axis,
        
        YAxis,

        Y2Axis
    }

    /// <summary>
    /// Each member names the X axis and the Y axis that a series is plotted against.
    /// </summary>
    internal enum AxisPairing
    {
        XY,
        XY2,
        X2Y,
        X2Y2
    }

    internal enum PointAxis
    { 
        X,
        Y
    }

    /// <summary>
    /// Both delegates take and return angles as float.
    /// </summary>
    internal delegate float AngleTransform(float angle);
    internal delegate float RotationTransform(float angle, float rotation);

    internal enum SignFilter
    {
        /// <summary>
        /// Mix is 0, the default, so an unset filter means both signs.
        /// </summary>
        Negative = 1,
        Positive = 2,
        Mix = 0
    }

    internal enum YesNoChoice
    {
        yes,
        no
    }

    enum CompassDirection 
    { 
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// The numbering differs from ScatterType: here 4 is HorLine and 5 is InvertedTriangle, and
    /// there is no None, so values cannot be cast directly between the two enums.
    /// </summary>
    internal enum MarkerShape
    {
        Circle = 1,
        Cross = 2,
        Diamond = 3,
        HorLine = 4,
        InvertedTriangle = 5,
        Square = 6,
        Star = 7,
        Triangle = 8,
        Plus = 9,
        VertLine = 10
    }

    internal enum LabelDirection
    {
        Reverse,
        Right
    }

    internal enum NeighborScope
    {
        NextOnly,
        PrevOnly,
        Both,
        /// <summary>
        /// NON is the fourth choice after NextOnly, PrevOnly and Both.
        /// </summary>
        NON
    }

    internal delegate void CanvasSizeInitializedHandler2(object sender, MindFusion.Charting.Silverlight.CanvasSizeInitializedEventArgs e);
} // namespace App.Charts
