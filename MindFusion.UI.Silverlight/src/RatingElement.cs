using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace MindFusion.UI.Silverlight
{
    /// <summary>
    /// A specialized Silverlight button designed to be used as a rating element.
    /// </summary>
    public class RatingElement : Button
    {
        /// <summary>
        /// Identifies the ShapeData dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeDataProperty =
            DependencyProperty.Register(
              "ShapeData",
              typeof(string),
              typeof(RatingElement),
              new PropertyMetadata(""));

        /// <summary>
        /// Identifies the ShapeBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeBackgroundProperty =
            DependencyProperty.Register(
              "ShapeBackground",
              typeof(RatingBrushCollection),
              typeof(RatingElement),
              new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ShapeBorderBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeBorderBrushProperty =
            DependencyProperty.Register(
              "ShapeBorderBrush",
              typeof(RatingBrushCollection),
              typeof(RatingElement),
              new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
              "Orientation",
              typeof(Orientation),
              typeof(RatingElement),
              new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// Identifies the ShapeStretch dependency property.
        /// </summary>
        public static readonly DependencyProperty ShapeStretchProperty =
            DependencyProperty.Register(
              "ShapeStretch",
              typeof(RatingStretch),
              typeof(RatingElement),
              new PropertyMetadata(RatingStretch.Uniform, OnShapeStretchChanged));

        /// <summary>
        /// Identifies the Stretch dependency property.
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register(
              "Stretch",
              typeof(Stretch),
              typeof(RatingElement),
              new PropertyMetadata(Stretch.Uniform));

        /// <summary>
        /// Identifies the ContentTextVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTextVisibilityProperty =
            DependencyProperty.Register(
              "ContentTextVisibility",
              typeof(Visibility),
              typeof(RatingElement),
              new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Initializes a new ratingElement instance.
        /// </summary>
        public RatingElement()
        {
            // Its own style draws the shape (Themes/generic.xaml).
            DefaultStyleKey = typeof(RatingElement);
        }

        /// <summary>
        /// Gets or sets the data of the Path which is the shape of the items in
        /// RatingControl
        /// </summary>
        public string ShapeData
        {
            // Defaults to an empty string, not null, so bindings on the path data never receive
            // null from the default.
            get { return (string)GetValue(ShapeDataProperty); }
            set { SetValue(ShapeDataProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation of the element.
        /// </summary>
        public Orientation Orientation
        {
            // Defaults to Horizontal; no callback, so changes take effect only through template
            // bindings.
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stretch level of the shape. Allowed values are
        /// None, Uniform and Fill
        /// </summary>
        public RatingStretch ShapeStretch
        {
            get { return (RatingStretch)GetValue(ShapeStretchProperty); }
            set { SetValue(ShapeStretchProperty, value); }
        }

        /// <summary>
        /// Event for the ShapeStretch property.
        /// </summary>
        private static void OnShapeStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Assumes d is a RatingElement; the property is registered only on this type, so the
            // cast holds.
            RatingElement item = d as RatingElement;
            RatingStretch shapeStretch = (RatingStretch)e.NewValue;

            if (shapeStretch == RatingStretch.None)
            {
                item.Stretch = Stretch.None;
            }
            else if (shapeStretch == RatingStretch.Uniform)
            {
                item.Stretch = Stretch.Uniform;
            }
            else if (shapeStretch == RatingStretch.Fill)
            {
                // Setting Stretch directly afterwards overrides this mapping until ShapeStretch
                // changes again.
                item.Stretch = Stretch.Fill;
            }
        }

        /// <summary>
        /// Gets or sets how the path should stretch to fill the destination rectangle
        /// </summary>
        ///<seealso cref="http://msdn.microsoft.com/en-us/library/system.windows.media.stretch(v=vs.95).aspx"/>
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the selected sline when the item is
        /// toggled
        /// </summary>
        public Visibility ContentTextVisibility
        {
            // Defaults to Visible.
            get { return (Visibility)GetValue(ContentTextVisibilityProperty); }
            set { SetValue(ContentTextVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fill brush of the item
        /// </summary>
        public RatingBrushCollection ShapeBackground
        {
            // Defaults to null; the template must cope with no brush collection being set.
            get { return (RatingBrushCollection)GetValue(ShapeBackgroundProperty); }
            set { SetValue(ShapeBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border brush of the item.
        /// </summary>
        public RatingBrushCollection ShapeBorderBrush
        {
            // Defaults to null like ShapeBackground.
            get { return (RatingBrushCollection)GetValue(ShapeBorderBrushProperty); }
            set { SetValue(ShapeBorderBrushProperty, value); }
        }
    }
}
