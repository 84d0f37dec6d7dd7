/*
 * Routed event arguments carrying a Confirm flag that is true unless something sets it false.
 */
namespace MindFusion.DataViews.Silverlight
{
	using System.Windows;

	public class DrillValidationRoutedEventArgs : RoutedEventArgs
	{
		public DrillValidationRoutedEventArgs(RoutedEvent routedEvent)
		{
			this.Confirm = true;
		}
		bool _Confirm;
		public bool Confirm
		{
			get { return this._Confirm; }
			set { this._Confirm = value; }
		}
	}
}
