using System;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// Holds the state of a single activity - required by Undo/Redo commands.
	/// </summary>
	public class ActivityState : UndoState
	{
		/// <summary>
		/// Determines whether this instance is identical to or has all
		/// properties equal to the specified instance.
		/// </summary>
		/// <param name="other">The other instance to compare to this one.</param>
		/// <returns>
		/// <b>true</b> if the instances are considered identical,
		/// <b>false</b> otherwise.
		/// </returns>
		public override bool Equals(UndoState other)
		{
			// Any instance that is not an ActivityState, including null, is unequal.
			ActivityState that = other as ActivityState;
			if (that == null)
				return false;

			// A null array and a non-null one, even an empty one, count as different states.
			if ((AllocationStates == null) && (that.AllocationStates != null)
				|| (AllocationStates != null) && (that.AllocationStates == null))
				return false;

			if (AllocationStates != null)
			{
				if (that.AllocationStates != null)
				{
					// Allocations are compared in order, so the same states in another order are
					// unequal.
					if (AllocationStates.Length != that.AllocationStates.Length)
						return false;

					for (int i = 0; i < AllocationStates.Length; i++)
					{
						if (!AllocationStates[i].Equals(that.AllocationStates[i]))
							return false;
					}
				}
			}

			// Progress is a double compared exactly, so values differing only by rounding make the
			// states unequal.
			return StartTime == that.StartTime
				&& EndTime == that.EndTime
				&& Progress == that.Progress
				&& ScheduleMode == that.ScheduleMode
				&& ActivityName == that.ActivityName;
		}

		/// <summary>
		/// Gets or sets the user-specified name of the activity.
		/// </summary>
		public string ActivityName { get; set; }

		/// <summary>
		/// Gets or sets the time at which the activity begins.
		/// </summary>
		public DateTime StartTime { get; set; }

		/// <summary>
		/// Gets or sets the time at which the activity ends.
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// Gets or sets the progress of the activity.
		/// </summary>
		public double Progress { get; set; }

		/// <summary>
		/// Gets or sets the scheduling mode of the activity.
		/// </summary>
		public ScheduleMode ScheduleMode { get; set; }

		/// <summary>
		/// Gets or sets the allocation states associated with this activity.
		/// </summary>
		public UndoState[] AllocationStates { get; set; }
	}
}
