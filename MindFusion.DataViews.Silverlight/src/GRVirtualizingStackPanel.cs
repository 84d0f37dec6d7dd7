using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MindFusion.DataViews.Silverlight
{
	public class GRVirtualizingStackPanel : VirtualizingStackPanel
	{
		/// <summary>
		/// Initializes a new instance of the GRVirtualizingStackPanel class.
		/// </summary>
		public GRVirtualizingStackPanel()
		{
			Orientation = System.Windows.Controls.Orientation.Horizontal;
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for the System.Windows.Controls.Panel derived class.
		/// </summary>
		/// <param name="availableSize">
		/// The available size that the control can give to the child elements.
		/// </param>
		/// <returns>
		/// The size that the panel should occupy upon layout.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			IItemContainerGenerator generator = this.ItemContainerGenerator;
			// Generation always restarts at the first item, so every pass walks the items from
			// index 0.
			GeneratorPosition position = generator.GeneratorPositionFromIndex(0);

			ItemsControl owner = ItemsControl.GetItemsOwner(this);
			double totalWidth = 0;
			double totalHeight = 0;
			int childIndex;
			bool newlyRealized;
			UIElement child;
			UIElementCollection children;

			using (generator.StartAt(position, GeneratorDirection.Forward, true))
			{
				childIndex = 0;
				// The loop stops after the first child that crosses the width, so one partly
				// visible item is still realized; an empty owner yields a zero size.
				while (totalWidth <= availableSize.Width && childIndex < owner.Items.Count)
				{
					child = generator.GenerateNext(out newlyRealized) as UIElement;
					children = this.Children;
					// A recycled container already sitting at this slot is reused as is; anything
					// else is inserted and prepared first.
					bool alreadyInPlace = !newlyRealized &&
						children.Count != childIndex && children[childIndex] == child;

					if (!alreadyInPlace)
					{
						this.InsertInternalChild(childIndex, child);
						generator.PrepareItemContainer(child);
					}

					// Children are measured unconstrained so each reports its natural width and
					// height.
					child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					totalWidth = totalWidth + child.DesiredSize.Width;
					// The panel is as tall as its tallest realized child and as wide as their
					// summed widths.
					totalHeight = Math.Max(totalHeight, child.DesiredSize.Height);

					childIndex = childIndex + 1;
				}
			}

			Size result = new Size(totalWidth, totalHeight);
			return result;
		}
	}
}
