namespace MindFusion.DataViews.Silverlight
{
/// <summary>
/// Undoable command that represents removing an allocation.
/// </summary>
public class RemoveResourceAllocationCommand : Command
{
	/// <summary>
	/// Initializes a new instance of the RemoveResourceAllocationCommand class.
	/// </summary>
	/// <param name="project">Project containing the allocation.</param>
	/// <param name="allocation">Allocation to remove.</param>
	public RemoveResourceAllocationCommand(IProjectViewModel project, IResourceAllocationViewModel allocation) : base(project)
	{
		this.allocation = allocation;
	}

	/// <summary>
	/// Executes the command.
	/// </summary>
	/// <returns>True if the command was executed successfully, otherwise false.</returns>
	protected internal override bool Execute()
	{
		// Resource and activity are captured before removal, while the allocation still refers to
		// them.
		resource = allocation.Resource;
		activity = allocation.Activity;
		// The indices returned here are the positions Undo reinserts at, so Execute must run
		// before Undo.
		Project.DoRemoveResourceAllocation(allocation, out resourceIndex, out resourceAllocationIndex);
		// Reports failure when either index is -1.
		return (resourceAllocationIndex != -1 && resourceIndex != -1);
	}

	/// <summary>
	/// Undoes the command.
	/// </summary>
	protected internal override void Undo()
	{
		Project.AddResourceAllocation(allocation, resourceIndex, resourceAllocationIndex);
	}

	/// <summary>
	/// Redoes the command.
	/// </summary>
	protected internal override void Redo()
	{
		// Redo repeats the removal but keeps the indices from Execute, so a later Undo still uses
		// those positions.
		int removedResourceIndex, removedAllocationIndex;
		Project.DoRemoveResourceAllocation(allocation, out removedResourceIndex, out removedAllocationIndex);
	}
		
	private IResourceAllocationViewModel allocation; 
	private IResourceViewModel resource;
	private IActivityViewModel activity;
	private int resourceAllocationIndex;
	private int resourceIndex;
}
}
