namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// How an activity is scheduled.
	/// </summary>
	public enum ScheduleMode
	{
	}

	/// <summary>
	/// The kind of a dependency between two activities.
	/// </summary>
	public enum DependencyType
	{
	}

	/// <summary>
	/// An action on a project item that handlers can validate.
	/// </summary>
	public enum Action
	{
	}

	/// <summary>
	/// The unit of a timeline row.
	/// </summary>
	public enum TimeUnit
	{
		Minute,
		Hour,
		Day,
		Week,
		Month,
		Year
	}

	/// <summary>
	/// The shape of the ghost drawn over an activity.
	/// </summary>
	public enum GhostType
	{
		Regular
	}

	/// <summary>
	/// Whether a column binds an element for viewing or for editing.
	/// </summary>
	public enum AccessLevel
	{
		Viewer,
		Editor
	}
}
