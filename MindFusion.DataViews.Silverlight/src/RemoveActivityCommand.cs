namespace MindFusion.DataViews.Silverlight
{
/// <summary>
/// Undoable command that represents removing an activity.
/// </summary>
public class RemoveActivityCommand : Command
{
	/// <summary>
	/// Initializes a new instance of the RemoveActivityCommand class.
	/// </summary>
	/// <param name="project">Project containing the activity.</param>
	/// <param name="activity">Activity to remove.</param>
	public RemoveActivityCommand(IProjectViewModel project, IActivityViewModel activity) : base(project)
	{
		this.activity = activity;
	}

	/// <summary>
	/// Executes the command.
	/// </summary>
	/// <returns>True if the command was executed successfully, otherwise false.</returns>
	protected internal override bool Execute()
	{
		// The removal position is kept in result for Undo and exposed through Result; -1 means
		// failure.
		return ((result = Project.DoRemoveActivity(activity)) != -1);
	}

	/// <summary>
	/// Undoes the command.
	/// </summary>
	protected internal override void Undo()
	{
		// Reinserts the activity at the position it was removed from.
		bool succ = Project.AddActivity(activity, result);
	}

	/// <summary>
	/// Redoes the command.
	/// </summary>
	protected internal override void Redo()
	{
		// Redo does not update the stored position; this local hides the field.
		int result = Project.DoRemoveActivity(activity);
	}

	/// <summary>
	/// Gets the result of the command.
	/// </summary>
	public int Result { get { return result; } }
		
	private IActivityViewModel activity;
	private int result;
}
}
