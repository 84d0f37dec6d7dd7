using System;

namespace MindFusion.DataViews.Silverlight
{
/// <summary>
/// Undoable command that represents changing an undoable item.
/// </summary>
public class ChangeItemCommand : Command
{
	/// <summary>
	/// Initializes a new instance of the ChangeItemCommand class.
	/// </summary>
	/// <param name="viewModel">Project containing the item.</param>
	/// <param name="item">Item to change.</param>
	public ChangeItemCommand(IProjectViewModel viewModel, IUndoable item) : base(viewModel)
	{
		// State is captured at construction, so the command must be created before the item
		// changes.
		undoState = item.SaveState();
		this.item = item;
	}

	/// <summary>
	/// Executes the command.
	/// </summary>
	/// <returns>True if the command was executed successfully, otherwise false.</returns>
	protected internal override bool Execute()
	{
		UndoState state = item.SaveState();
		// Succeeds only if the item's state now differs from the captured one, leaving no-op
		// changes out of the history.
		return !state.Equals(undoState);
	}

	/// <summary>
	/// Undoes the command.
	/// </summary>
	protected internal override void Undo()
	{
		SwapStates();
	}

	/// <summary>
	/// Redoes the command.
	/// </summary>
	protected internal override void Redo()
	{
		SwapStates();
	}

	/// <summary>
	/// Undo and Redo share this swap: the current state is saved before restoring, so each call
	/// reverses the previous one.
	/// </summary>
	private void SwapStates()
	{
		UndoState state = item.SaveState();
		item.RestoreState(undoState);
		undoState = state;
	}
		
	private UndoState undoState;
	private IUndoable item;
}
}
