namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Supports creation of activity dependencies in an interactive way.
	/// </summary>
	public class CreateDependencyCommand : Command
	{
		IActivityViewModel _from;
		IActivityViewModel _to;
		IDependencyViewModel _dependency;
		int _index;

		/// <summary>
		/// Initializes a new instance of the <b>CreateDependencyCommand</b> class.
		/// </summary>
		/// <param name="project">Project to work on.</param>
		/// <param name="from">Source activity.</param>
		/// <param name="to">Target activity.</param>
		public CreateDependencyCommand(IProjectViewModel project, 
			IActivityViewModel from, IActivityViewModel to) : base(project)
		{
			_from = from;
			_to = to;
		}

		/// <summary>
		/// Performs the command.
		/// </summary>
		protected internal override bool Execute()
		{
			// Stores whatever DoCreateDependency returns; a null result means nothing was created
			// and the command reports failure.
			return (_dependency = 
				Project.DoCreateDependency(_from, _to)) != null;
		}

		/// <summary>
		/// Reverts the command.
		/// </summary>
		protected internal override void Undo()
		{
            // Skipped when Execute created nothing, leaving _index untouched.
            if (_dependency != null)
    			_index = Project.DoRemoveDependency(_dependency);
		}

		/// <summary>
		/// Reperforms the command.
		/// </summary>
		protected internal override void Redo()
		{
            // Reinserts the same dependency object at the position recorded by Undo, so its
            // original order in the list is restored.
            if (_dependency != null)
    			Project.AddDependency(_dependency, _index);
		}

		/// <summary>
		/// Gets the created dependency.
		/// </summary>
		public IDependencyViewModel Result
		{
			get { return _dependency; }
		}
	}
}
