using System;
using System.Collections.Generic;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// An item whose state can be saved before a change and restored on undo.
	/// </summary>
	public interface IUndoable
	{
		/// <summary>
		/// Returns a new snapshot of the item's state.
		/// </summary>
		UndoState SaveState();

		void RestoreState(UndoState state);
	}

	/// <summary>
	/// A view model shown on a line of a schedule row.
	/// </summary>
	public interface IItemViewModel
	{
		object Model { get; }

		/// <summary>
		/// The line of the item within its schedule row.
		/// </summary>
		int Index { get; set; }
	}

	public interface IActivityViewModel
	{
		/// <summary>
		/// The child activities; null for an activity that cannot have any.
		/// </summary>
		IEnumerable<IActivityViewModel> Subactivities { get; }
	}

	public interface IResourceViewModel
	{
		IEnumerable<IResourceAllocationViewModel> Allocations { get; }

		void AddResourceAllocation(IResourceAllocationViewModel allocation);

		/// <summary>
		/// Returns the position the allocation held, or -1 if it was not there.
		/// </summary>
		int RemoveResourceAllocation(IResourceAllocationViewModel allocation);

		/// <summary>
		/// Gives the resource the line after lastIndex and its allocations the lines after it;
		/// returns the last line used.
		/// </summary>
		int UpdateIndex(int lastIndex);
	}

	public interface IResourceAllocationViewModel : IItemViewModel
	{
		IResourceViewModel Resource { get; }

		IActivityViewModel Activity { get; }
	}

	public interface IDependencyViewModel
	{
	}

	public interface IDependency
	{
		object From { get; set; }

		object To { get; set; }

		DependencyType DependencyType { get; set; }
	}

	public interface IActivator
	{
		object CreateInstance();
	}

	/// <summary>
	/// Marks a listener of collection changes that it receives through its own handler.
	/// </summary>
	public interface IWeakEventListener
	{
	}

	/// <summary>
	/// The project the undoable commands work on. Each Do method changes the project and
	/// reports what the command needs to undo it; each Add method puts back what a Do method
	/// removed, at the position it reported.
	/// </summary>
	public interface IProjectViewModel
	{
		/// <summary>
		/// The top-level activities, in order.
		/// </summary>
		IEnumerable<IActivityViewModel> Activities { get; }

		/// <summary>
		/// Creates an activity under parent (null for the top level) at index (-1 to append);
		/// returns null when none was created.
		/// </summary>
		IActivityViewModel DoCreateActivity(IActivityViewModel parent, int index);

		/// <summary>
		/// Removes an activity from its parent; returns its former index, or -1.
		/// </summary>
		int DoRemoveActivity(IActivityViewModel activity);

		/// <summary>
		/// Puts a removed activity back under its parent at index.
		/// </summary>
		bool AddActivity(IActivityViewModel activity, int index);

		IDependencyViewModel DoCreateDependency(IActivityViewModel from, IActivityViewModel to);

		int DoRemoveDependency(IDependencyViewModel dependency);

		bool AddDependency(IDependencyViewModel dependency, int index);

		IResourceAllocationViewModel DoCreateResourceAllocation(IResourceViewModel resource, IActivityViewModel activity);

		/// <summary>
		/// Removes an allocation from its resource and reports the resource's index in the
		/// project and the allocation's index in the resource, each -1 on failure.
		/// </summary>
		void DoRemoveResourceAllocation(IResourceAllocationViewModel allocation, out int resourceIndex, out int allocationIndex);

		bool AddResourceAllocation(IResourceAllocationViewModel allocation, int resourceIndex, int allocationIndex);

		void RaiseActionUndone(Command command);

		void RaiseActionRedone(Command command);
	}
}
