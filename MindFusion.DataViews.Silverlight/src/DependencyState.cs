namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Stores information about a DependencyView object.
	/// </summary>
	public class DependencyState : UndoState
	{
		private DependencyType dependencyType;

		/// <summary>
		/// Creates a new instance of the DependencyState class.
		/// </summary>
		public DependencyState()
		{
		}

		/// <summary>
		/// Returns true if this representsa state identical to the current.
		/// </summary>
		/// <param name="other">The state with which to compare.</param>
		public override bool Equals(UndoState other)
		{
			// Only another DependencyState can match; any other UndoState, or null, compares
			// unequal.
			DependencyState oneState = other as DependencyState;
			if (oneState == null)
				return false;

			// The dependency type is the only field compared, so two states with the same type
			// count as identical.
			return this.DependencyType == oneState.DependencyType;
		}

		/// <summary>
		/// Gets or sets dependecy type.
		/// </summary>
		public DependencyType DependencyType
		{
			get { return dependencyType; }
			set { dependencyType = value; }
		}
	}
}
