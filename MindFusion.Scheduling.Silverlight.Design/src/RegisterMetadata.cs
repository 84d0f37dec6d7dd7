/*
 * Tells the design-time environment which types of the scheduling library to show in its toolbox.
 * A design host finds this class through the IProvideAttributeTable interface and reads its
 * AttributeTable property. That property marks Calendar with ToolboxBrowsableAttribute.Yes and
 * marks the presenters, settings, helper controls and binders with ToolboxBrowsableAttribute.No.
 * Of the types listed here, Calendar is therefore the one offered as a toolbox item, while the
 * others stay public types that code and XAML can still use.
 */
using System.Windows;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Interaction;
using MindFusion.Scheduling.Silverlight;

namespace MindFusion.Scheduling.Silverlight.Design
{
	public class RegisterMetadata : IProvideAttributeTable
	{
		/// <summary>
		/// Builds a new table on each read of the property, so every get repeats all the
		/// registrations below and nothing is cached between reads.
		/// </summary>
		public AttributeTable AttributeTable
		{
			get
			{
				// The builder only collects pairs of a type and its attributes, and none of them
				// take effect until CreateTable packs them into a table at the end.
				AttributeTableBuilder builder = new AttributeTableBuilder();

        // Yes makes the main control appear as a toolbox item once the assembly is added to the
        // designer.
        builder.AddCustomAttributes(typeof(Calendar), ToolboxBrowsableAttribute.Yes);

        // No only hides a type from the toolbox, and it changes nothing about how that type works
        // at run time.
        builder.AddCustomAttributes(typeof(CellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimelineHeader), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(CalendarStyle), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimetableSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimelineControl), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimelinePresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ItemSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ItemPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(YearCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(MonthRangeSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(MonthCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(MonthSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(CellSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(CellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(WeekRangeSettings), ToolboxBrowsableAttribute.No);
        
        builder.AddCustomAttributes(typeof(ListViewSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResourceViewSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimelineSettings), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ScheduleColumnPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(CalendarCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ListColumnCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResourceRowCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ExpanderControl), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ScheduleCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ListCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResourceViewCellPresenter), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResourceViewTimeline), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(SideBorders), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResourceHeader), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ResizeBands), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(TimelineHeader), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ScrollBinder), ToolboxBrowsableAttribute.No);

        builder.AddCustomAttributes(typeof(ThicknessBinder), ToolboxBrowsableAttribute.No);

        // CreateTable turns the collected entries into the table the designer reads, so any type
        // added after this call would be missing from the returned table.
        return builder.CreateTable();
			}
		}
	}
}
