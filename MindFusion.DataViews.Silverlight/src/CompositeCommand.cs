using System.Collections.Generic;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Commands undone and redone as one step: undone last to first, redone first to last.
	/// </summary>
	public class CompositeCommand : Command
	{
		private readonly List<Command> commands = new List<Command>();

		public CompositeCommand(IProjectViewModel project)
			: base(project)
		{
		}

		public List<Command> Commands
		{
			get { return commands; }
		}

		/// <summary>
		/// Executes every command; true when any of them changed the project.
		/// </summary>
		protected internal override bool Execute()
		{
			bool executed = false;
			foreach (Command command in commands)
				executed |= command.Execute();
			return executed;
		}

		protected internal override void Undo()
		{
			for (int i = commands.Count - 1; i >= 0; i--)
				commands[i].Undo();
		}

		protected internal override void Redo()
		{
			foreach (Command command in commands)
				command.Redo();
		}
	}
}
