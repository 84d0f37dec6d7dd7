using System;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Sets the place of a property's column among the columns a grid generates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayOrderAttribute : Attribute
	{
		public DisplayOrderAttribute(int order)
		{
			Order = order;
		}

		public int Order { get; private set; }
	}

	/// <summary>
	/// With false, keeps a property out of the columns a grid generates.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DataGridVisibleAttribute : Attribute
	{
		public DataGridVisibleAttribute(bool visible)
		{
			Visible = visible;
		}

		public bool Visible { get; private set; }
	}
}
