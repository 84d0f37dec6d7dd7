using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Draws new dependencies over a schedule grid, as its AdornerContent: pressing the button on
	/// one bar and releasing it on another creates a dependency between their activities in
	/// Project. While the button is down, a line follows the mouse from the first bar.
	/// </summary>
	public class DependenciesOverlay : Canvas
	{
		private readonly System.Windows.Shapes.Line line = new System.Windows.Shapes.Line() { Stroke = Brushes.Black, StrokeThickness = 1, IsHitTestVisible = false };
		private BasePresenter from;

		public DependenciesOverlay()
		{
			Loaded += OnLoaded;
		}

		/// <summary>
		/// Gets or sets the project the dependencies are created in.
		/// </summary>
		public IProjectViewModel Project { get; set; }

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ScheduleGrid grid = Utilities.FindVisualAncestor<ScheduleGrid>(this);
			if (grid != null)
				grid.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnGridMouseLeftButtonDown), true);
		}

		private void OnGridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			from = Utilities.FindVisualAncestor<BasePresenter>(e.OriginalSource as DependencyObject);
			if (from == null)
				return;
			Point start = from.TransformToVisual(this).Transform(new Point(from.ActualWidth / 2, from.ActualHeight / 2));
			line.X1 = line.X2 = start.X;
			line.Y1 = line.Y2 = start.Y;
			if (!Children.Contains(line))
				Children.Add(line);
		}

		internal void drawingBoard_MouseMove(object sender, MouseEventArgs e)
		{
			if (from == null)
				return;
			Point p = e.GetPosition(this);
			line.X2 = p.X;
			line.Y2 = p.Y;
		}

		internal void drawingBoard_MouseUp(object sender, MouseButtonEventArgs e)
		{
			BasePresenter to = Utilities.FindVisualAncestor<BasePresenter>(e.OriginalSource as DependencyObject);
			if (from != null && to != null && to != from && Project != null)
			{
				IActivityViewModel fromActivity = ActivityOf(from);
				IActivityViewModel toActivity = ActivityOf(to);
				if (fromActivity != null && toActivity != null)
					new CreateDependencyCommand(Project, fromActivity, toActivity).Execute();
			}
			from = null;
			Children.Remove(line);
		}

		private static IActivityViewModel ActivityOf(BasePresenter presenter)
		{
			IResourceAllocationViewModel allocation = presenter.ItemVM as IResourceAllocationViewModel;
			return allocation != null ? allocation.Activity : presenter.ItemVM as IActivityViewModel;
		}
	}
}
