/*
 * Wraps a Dependency model between two activities and lets undo snapshot its type: SaveState
 * copies DependencyType into a new DependencyState, and RestoreState writes it back. The endpoints
 * are stored in the model and cast back to activity view models on read.
 */
namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A dependency between two activities of a project; its type is saved and restored as a
	/// DependencyState.
	/// </summary>
	public class DependencyViewModel : IDependencyViewModel, IUndoable
	{
		private readonly Dependency model = new Dependency();

		public DependencyViewModel(IActivityViewModel from, IActivityViewModel to)
		{
			model.From = from;
			model.To = to;
		}

		public Dependency Model
		{
			get { return model; }
		}

		public IActivityViewModel From
		{
			get { return (IActivityViewModel)model.From; }
		}

		public IActivityViewModel To
		{
			get { return (IActivityViewModel)model.To; }
		}

		public DependencyType DependencyType
		{
			get { return model.DependencyType; }
			set { model.DependencyType = value; }
		}

		public UndoState SaveState()
		{
			DependencyState state = new DependencyState();
			state.DependencyType = DependencyType;
			return state;
		}

		public void RestoreState(UndoState state)
		{
			// Only the type is restored, so From and To keep their values; a state of another
			// UndoState type throws on the cast.
			DependencyType = ((DependencyState)state).DependencyType;
		}
	}
}
