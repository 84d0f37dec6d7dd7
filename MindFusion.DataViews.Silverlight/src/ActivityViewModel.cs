/*
 * Holds an editable activity whose property setters raise PropertyChanged only when a value
 * actually changes, through the shared Set helper. SaveState copies the five scalar properties
 * into an ActivityState, and RestoreState writes them back through the same setters, so bound
 * views refresh for each restored value that differs. Parent and Subactivities are not part of the
 * saved state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// An activity of a project. It remembers its parent, so that the project can put it back
	/// there after an undo; its state is saved and restored as an ActivityState.
	/// </summary>
	public class ActivityViewModel : IActivityViewModel, IUndoable, INotifyPropertyChanged
	{
		private readonly ObservableCollection<IActivityViewModel> subactivities = new ObservableCollection<IActivityViewModel>();
		private string activityName;
		private DateTime startTime;
		private DateTime endTime;
		private double progress;
		private ScheduleMode scheduleMode;

		public ActivityViewModel(ActivityViewModel parent)
		{
			Parent = parent;
		}

		/// <summary>
		/// Gets the activity this one belongs to; null at the top level.
		/// </summary>
		[DataGridVisible(false)]
		public ActivityViewModel Parent { get; private set; }

		[DataGridVisible(false)]
		public ObservableCollection<IActivityViewModel> Subactivities
		{
			get { return subactivities; }
		}

		/// <summary>
		/// The explicit implementation returns the same collection as a plain sequence, so callers
		/// through the interface see every change made via Subactivities.
		/// </summary>
		IEnumerable<IActivityViewModel> IActivityViewModel.Subactivities
		{
			get { return subactivities; }
		}

		public string ActivityName
		{
			get { return activityName; }
			set { Set(ref activityName, value, "ActivityName"); }
		}

		public DateTime StartTime
		{
			get { return startTime; }
			set { Set(ref startTime, value, "StartTime"); }
		}

		public DateTime EndTime
		{
			get { return endTime; }
			set { Set(ref endTime, value, "EndTime"); }
		}

		public double Progress
		{
			get { return progress; }
			set { Set(ref progress, value, "Progress"); }
		}

		public ScheduleMode ScheduleMode
		{
			get { return scheduleMode; }
			set { Set(ref scheduleMode, value, "ScheduleMode"); }
		}

		public UndoState SaveState()
		{
			ActivityState state = new ActivityState();
			state.ActivityName = ActivityName;
			state.StartTime = StartTime;
			state.EndTime = EndTime;
			state.Progress = Progress;
			state.ScheduleMode = ScheduleMode;
			return state;
		}

		public void RestoreState(UndoState state)
		{
			// The cast throws InvalidCastException when given an UndoState that is not an
			// ActivityState.
			ActivityState activityState = (ActivityState)state;
			ActivityName = activityState.ActivityName;
			StartTime = activityState.StartTime;
			EndTime = activityState.EndTime;
			Progress = activityState.Progress;
			ScheduleMode = activityState.ScheduleMode;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Every property setter here writes its backing field through Set, which keeps change
		/// notification the same for all of them.
		/// </summary>
		private void Set<T>(ref T field, T value, string propertyName)
		{
			// Equal values return early, so assigning an unchanged value, such as restoring a
			// state where StartTime did not change, raises no event.
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
