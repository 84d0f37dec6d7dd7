using Controls = System.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Arguments for Project events.
	/// </summary>
	public class ProjectEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs an instance with the specified item.
		/// </summary>
		/// <param name="element">A Schedule element.</param>
		public ProjectEventArgs(object element)
		{
			Element = element;
		}

		/// <summary>
		/// Gets the Schedule element whose event is raised.
		/// </summary>
		public object Element { get; private set; }
	}

	/// <summary>
	/// Arguments for validation events.
	/// </summary>
	public class ProjectValidationEventArgs : ProjectEventArgs
	{
		/// <summary>
		/// Constructs an instance with the specified item.
		/// </summary>
		/// <param name="element">A Schedule element.</param>
		public ProjectValidationEventArgs(object element)
			: base(element)
		{
			// Modifications are allowed unless a handler sets Confirm to false.
			Confirm = true;
		}

		/// <summary>
		/// Gets or sets whether the validated modification should be allowed.
		/// </summary>
		public bool Confirm { get; set; }
	}

	/// <summary>
	/// Arguments for mouse events.
	/// </summary>
	public class ProjectMouseEventArgs : ProjectEventArgs
	{
		/// <summary>
		/// Constructs and returns an instance.
		/// </summary>
		/// <param name="element">An element.</param>
		/// <param name="position">Current cursor position.</param>
		/// <param name="leftButtonDown">Whether left mouse button is pressed.</param>
		/// <param name="middleButtonDown">Whether middle mouse button is pressed.</param>
		/// <param name="rightButtonDown">Whether right mouse button is pressed.</param>
		/// <param name="clickCount">Number of clicks performed.</param>
		public ProjectMouseEventArgs(object element,
			Point position, bool leftButtonDown, bool middleButtonDown, bool rightButtonDown,
			int clickCount)
			: base(element)
		{
			Position = position;
			LeftButtonDown = leftButtonDown;
			MiddleButtonDown = middleButtonDown;
			RightButtonDown = rightButtonDown;
			ClickCount = clickCount;
		}

		/// <summary>
		/// Gets the cursor position when the event was raised.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets whether the left mouse button is pressed when the event is raised.
		/// </summary>
		public bool LeftButtonDown { get; private set; }

		/// <summary>
		/// Gets whether the middle mouse button is pressed when the event is raised.
		/// </summary>
		public bool MiddleButtonDown { get; private set; }

		/// <summary>
		/// Gets whether the right mouse button is pressed when the event is raised.
		/// </summary>
		public bool RightButtonDown { get; private set; }

		/// <summary>
		/// Gets the number of clicks performed.
		/// </summary>
		public int ClickCount { get; private set; }

		/// <summary>
		/// Gets the original mouse button event arguments.
		/// </summary>
		public System.Windows.Input.MouseButtonEventArgs OriginalArgs { get; internal set; }
	}

	/// <summary>
	/// Arguments for validate events.
	/// </summary>
	public class ActionValidationEventArgs : ActionEventArgs
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		/// <param name="item">Item associated with the event.</param>
		/// <param name="action">Action associated with the event.</param>
		public ActionValidationEventArgs(object item, Action action)
			: base(item, action)
		{
			// Defaults to allowing the action; a handler must set Confirm to false to reject it.
			Confirm = true;
		}

		/// <summary>
		/// Gets or sets whether the validated modification should be allowed.
		/// </summary>
		public bool Confirm { get; set; }
	}
}
