namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// An undoable change of a project.
	/// </summary>
	public abstract class Command
	{
		private readonly IProjectViewModel project;

		protected Command(IProjectViewModel project)
		{
			this.project = project;
		}

		protected IProjectViewModel Project
		{
			get { return project; }
		}

		/// <summary>
		/// Performs the change; false means nothing changed and the command is not recorded.
		/// </summary>
		protected internal abstract bool Execute();

		protected internal abstract void Undo();

		protected internal abstract void Redo();
	}
}
