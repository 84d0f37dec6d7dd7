using System.Windows.Input;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Silverlight's parameterless FocusManager.GetFocusedElement, which WPF lacks: the element
	/// with the keyboard focus.
	/// </summary>
	internal static class FocusManager
	{
		public static object GetFocusedElement()
		{
			return Keyboard.FocusedElement;
		}
	}
}
