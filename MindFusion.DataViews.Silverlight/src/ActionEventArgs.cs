/*
 * Carries a project item and the Action taken on it, both fixed once constructed.
 */
using System;

namespace MindFusion.DataViews.Silverlight
{
	public class ActionEventArgs : EventArgs
	{
		public ActionEventArgs(object item, Action action)
		{
			Item = item;
			Action = action;
		}

		public object Item { get; private set; }

		public Action Action { get; private set; }
	}
}
