using System.Collections.Generic;
using MindFusion.DataViews.Silverlight;

namespace App.UndoRedo
{
	internal sealed class UndoManager 
	{
		public UndoManager(IProjectViewModel viewModel) 
		{
			this.viewModel = viewModel;
		}

		/// <summary>
		/// Executes the specified command and adds it to the undo history.
		/// </summary>
		public void ExecuteCommand(Command command)
		{
			// A command whose Execute returns false is never recorded, so undo skips it.
			if (command.Execute())
			{
				if (composite == null)
					AddCommand(command);
				else
					composite.Commands.Add(command);
			}
		}

		private void AddCommand(Command value)
		{
			// Executing after an undo discards the redo branch, so commands past the current index
			// can never be redone again.
			if (index < undoHistory.Count - 1)
				undoHistory.RemoveRange(index + 1, undoHistory.Count - index - 1);
			undoHistory.Add(value);
			index++;
		}

		/// <summary>
		/// Begins a command recording context.
		/// </summary>
		public CompositeCommand StartComposite() 
		{
			if (composite == null)
				composite = new CompositeCommand(viewModel);
			// Nested StartComposite calls share one composite; only the outermost EndComposite
			// closes it.
			this.compositeNesting++;

			return composite;
		}

		/// <summary>
		/// Ends a command recording context.
		/// </summary>
		public void EndComposite() 
		{
			EndComposite(true);
		}

		/// <summary>
		/// Ends a command recording context.
		/// </summary>
		public void EndComposite(bool addToHistory) 
		{
			this.compositeNesting--;
			// The composite is recorded only when nesting returns to zero, so inner calls just
			// fold their commands into the outer step.
			if (this.compositeNesting == 0)
			{
				if (addToHistory)
				{
					// An empty composite is dropped so undo never steps over a no-op.
					if (composite.Commands.Count > 0)
						AddCommand(composite);
				}
				composite = null;
			}
		}

		/// <summary>
		/// Undoes the last command.
		/// </summary>
		public void Undo()
		{
			if (CanUndo)
			{
				Command cmd = undoHistory[index];
				cmd.Undo();
				// The index moves only after Undo returns, so if it throws, the command stays
				// current.
				index--;
				viewModel.RaiseActionUndone(cmd);
			}
		}

		/// <summary>
		/// Redoes the last undone command.
		/// </summary>
		public void Redo()
		{
			if (CanRedo)
			{
				// The index is advanced first because it points at the last applied command; redo
				// applies the next one.
				index++;
				Command cmd = undoHistory[index];
				cmd.Redo();
				viewModel.RaiseActionRedone(cmd);
			}
		}

		/// <summary>
		/// Determines whether there are undoable commands.
		/// </summary>
		public bool CanUndo
		{
			get { return index >= 0; }
		}

		/// <summary>
		/// Determines whether there are redoable commands.
		/// </summary>
		public bool CanRedo
		{
			get { return index < undoHistory.Count - 1; }
		}

		private int compositeNesting;
		private CompositeCommand composite;
        private IProjectViewModel viewModel;

        private List<Command> undoHistory = new List<Command>();
		/// <summary>
		/// Index of the last applied command; -1 means nothing can be undone.
		/// </summary>
		private int index = -1;
	}
}
