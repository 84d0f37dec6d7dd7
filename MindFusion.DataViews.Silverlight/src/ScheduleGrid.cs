using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
  /// <summary>
  /// Represents a special TreeGrid control which displays schedule data 
  /// and supports dependencies between the projects.
  /// </summary>
  /// <remarks>
  /// By default, this control is defined in generic.xaml and it uses
  /// your application style and template. The visual structure of the control
  /// can be customized in a Style and its ControlTemplate. 
  /// </remarks>
  public class ScheduleGrid : TreeGrid
  {
    /// <summary>
    /// Initializes a new instance of the ScheduleGrid class.
    /// </summary>
    public ScheduleGrid()
    {
      // Setting the style key makes the control take its template from the ScheduleGrid style in
      // generic.xaml rather than the TreeGrid one.
      this.DefaultStyleKey = typeof(ScheduleGrid);
    }
    
    /// <summary>
    /// Creates a new instance of the row container used by this grid.
    /// </summary>
    protected override GridRow CreateRowContainer()
    {
      // Every row this grid generates is a ScheduleGridRow, not a plain GridRow.
      return new ScheduleGridRow();
    }

    /// <summary>
    /// Raises the MouseMove event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // The base grid handles the move first; the overlay sees it afterwards.
      base.OnMouseMove(e);
      // Without adorner content there is no overlay, so only the base handling runs.
      if (AdornerContent != null)
      {
        (AdornerContent as DependenciesOverlay).drawingBoard_MouseMove(this, e);          
      }
    }

    /// <summary>
    /// Raises the MouseLeftButtonUp event.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      // The base release handling runs before the overlay is told the button went up.
      base.OnMouseLeftButtonUp(e);
      if (AdornerContent != null)
      {
        var overlay = AdornerContent as DependenciesOverlay;
        overlay.drawingBoard_MouseUp(this, e);
      }
    }


  }
}
