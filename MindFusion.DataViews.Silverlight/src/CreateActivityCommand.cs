/*
 * Wraps activity creation in an undoable command. Execute asks the project to create an activity
 * under an optional parent at an index. Undo removes that activity and records the index it held,
 * and Redo re-adds the same instance there.
 */
namespace MindFusion.DataViews.Silverlight
{
	public class CreateActivityCommand : Command
	{
		public CreateActivityCommand(IProjectViewModel project)
			: this(project, null, -1)
		{
		}

		public CreateActivityCommand(IProjectViewModel project, IActivityViewModel parent)
			: this(project, parent, -1)
		{
		}

		public CreateActivityCommand(
			IProjectViewModel project, IActivityViewModel parent, int index)
			: base(project)
		{
			_parent = parent;
			_index = index;
		}

		protected internal override bool Execute()
		{
			_result = Project.DoCreateActivity(_parent, _index);
			// Execute succeeds only when the project returned an activity.
			return _result != null;
		}

		protected internal override void Undo()
		{
			if (_result != null)
				_index = Project.DoRemoveActivity(_result);
		}

		protected internal override void Redo()
		{
			Project.AddActivity(_result, _index);
		}

		public IActivityViewModel Result
		{
			get { return _result; }
		}

		IActivityViewModel _parent;
		IActivityViewModel _result;
		int _index;
	}
}
