using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Represents an activity template.
	/// </summary>
	public class GhostActivityHelper : Control
	{
		static readonly Type ThisType = typeof(GhostActivityHelper);

		/// <summary>
		/// Initializes a new instance of the GhostActivityHelper class.
		/// </summary>
		public GhostActivityHelper()
		{
			DefaultStyleKey = ThisType;
			// Hit testing is off, so pointer input reaches this control through HandleMouseMove
			// rather than its own events.
			IsHitTestVisible = false;
		}

		#region Properties

		private Control leftAnchor;

		private Control rightAnchor;


		/// <summary>
		/// Identifies the IsStartItem dependency property. 
		/// </summary>
		public static readonly DependencyProperty IsStartItemProperty =
			DependencyProperty.Register("IsStartItem", typeof(bool), ThisType, new PropertyMetadata(false));


		/// <summary>
		/// Gets or sets a bool value indicating whether the ghost is added in the treeview as startItem.
		/// </summary>
		public bool IsStartItem
		{
			get{ return (bool)GetValue(IsStartItemProperty); }
			set{ SetValue(IsStartItemProperty, value); }
		}


		/// <summary>
		/// Identifies the leftAnchor dependency property. 
		/// </summary>
		public static readonly DependencyProperty LeftAnchorVisibilityProperty =
			DependencyProperty.Register("LeftAnchorVisibility", typeof(Visibility), ThisType, new PropertyMetadata(Visibility.Visible));


		/// <summary>
		/// Gets or sets the left anchor visibility.
		/// </summary>
		public Visibility LeftAnchorVisibility
		{
			get{ return (Visibility)GetValue(LeftAnchorVisibilityProperty); }
			set{ SetValue(LeftAnchorVisibilityProperty, value); }
		}


		/// <summary>
		/// Identifies the rightAnchor dependency property. 
		/// </summary>
		public static readonly DependencyProperty RightAnchorVisibilityProperty =
			DependencyProperty.Register("RightAnchorVisibility", typeof(Visibility), ThisType, new PropertyMetadata(Visibility.Visible));


		/// <summary>
		/// Gets or sets the right anchors visibility.
		/// </summary>
		public Visibility RightAnchorVisibility
		{
			get{ return (Visibility)GetValue(RightAnchorVisibilityProperty); }
			set{ SetValue(RightAnchorVisibilityProperty, value); }
		}


		/// <summary>
		/// Identifies the ghostType dependency property. 
		/// </summary>
		public static readonly DependencyProperty GhostTypeProperty =
			DependencyProperty.Register(
				"GhostType",
				typeof(GhostType),
				typeof(GhostActivityHelper),
				new PropertyMetadata(GhostType.Regular));


		/// <summary>
		/// Gets or sets the type of the ghost.
		/// </summary>
		/// <value>The ghost type.</value>
		public GhostType GhostType
		{
			get{ return (GhostType)GetValue(GhostTypeProperty); }
			set{ SetValue(GhostTypeProperty, value); }
		}

        private Rectangle root;
        private Path milestoneRoot;

        
		#endregion


		#region Methods

		/// <summary>
		/// Creates all constituent elements of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			leftAnchor = GetTemplateChild("leftAnchor") as Control;
			rightAnchor = GetTemplateChild("rightAnchor") as Control;
            root = GetTemplateChild("root") as Rectangle;
            milestoneRoot = GetTemplateChild("milestoneRoot") as Path;
		}


		/// <summary>
		/// Position comes from the Canvas attached properties, so this is only meaningful while the
		/// control sits in a Canvas and uses the same coordinates as p.
		/// </summary>
		Rect Bounds()
		{
			return new Rect
			{
				Height = ActualHeight,
				Width = ActualWidth,
				X = (double)GetValue(Canvas.LeftProperty),
				Y = (double)GetValue(Canvas.TopProperty),
			};
		}


		/// <summary>
		/// Returns true if the activity item contains the specified point.
		/// </summary>
		public bool Contains(Point p)
		{
			return Bounds().Contains(p);
		}


		/// <summary>
		/// Null when p is outside the bounds; otherwise true for the left half. For example, with X
		/// = 100 and Width = 80, p.X = 139 is true and p.X = 140 is false.
		/// </summary>
		public bool? LeftHit(Point p)
		{
			Rect b = Bounds();
			if (!Contains(p))
				return null;

			var nb = new Rect();
			nb.Width = b.Width / 2;
			nb.Height = b.Height;
			nb.X = b.X;
			nb.Y = b.Y;

			return nb.Contains(p) && p.X < nb.Right;
		}

		/// <summary>
		/// Updates the visibility of the item anchors.
		/// </summary>
		/// <param name="e">Mouse event args of the diagram</param>
		/// <param name="left">bool indicating if the left anchor of the diagram was hit or the right one</param>
		internal void HandleMouseMove(MouseEventArgs e, out bool? left)
		{
			// it`s start item, since it has only one anchor
			if (IsStartItem)
			{
				left = null;
				return;
			}

			Point p = e.GetPosition(this);
			// The point is relative to this control, so the bounds run from 0 to the actual size.
			// Both edges count as inside, so a point exactly on the border still highlights.
			if (p.X >= 0
				&& p.X <= ActualWidth
				&& p.Y >= 0
				&& p.Y <= ActualHeight)
			{
			    // show content
                root.Stroke = milestoneRoot.Stroke = Background;

				// The exact midpoint counts as the right half; LeftHit treats it the same way.
				if (p.X < ActualWidth / 2)
				{
					leftAnchor.Opacity = 1;
					rightAnchor.Opacity = 0;

					left = true;
					return;
				}
				else
				{
					rightAnchor.Opacity = 1;
					leftAnchor.Opacity = 0;

					left = false;
					return;
				}
			}

            // Past the bounds, clear the outline and hide both anchors. The null checks let this
            // run before the template is applied or without those parts.
            if (root != null) root.Stroke = milestoneRoot.Stroke = Brushes.Transparent;
            if (leftAnchor != null) leftAnchor.Opacity = 0;
			if (rightAnchor != null) rightAnchor.Opacity = 0;

			left = null;
		}


		#endregion
	}


	
}
