namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The allocation of a resource to an activity; its model is a ResourceAllocation that
	/// carries the activity's name, times and progress and follows their changes.
	/// </summary>
	public class ResourceAllocationViewModel : IResourceAllocationViewModel
	{
		private readonly ResourceAllocation model = new ResourceAllocation();

		public ResourceAllocationViewModel(IResourceViewModel resource, IActivityViewModel activity)
		{
			Resource = resource;
			Activity = activity;
			model.Resource = resource;
			model.Activity = activity;
			ActivityViewModel source = activity as ActivityViewModel;
			if (source != null)
			{
				source.PropertyChanged += (s, e) => CopyActivity(source);
				CopyActivity(source);
			}
		}

		private void CopyActivity(ActivityViewModel activity)
		{
			model.ActivityName = activity.ActivityName;
			model.StartTime = activity.StartTime;
			model.EndTime = activity.EndTime;
			model.Progress = activity.Progress;
		}

		public IResourceViewModel Resource { get; private set; }

		public IActivityViewModel Activity { get; private set; }

		public object Model
		{
			get { return model; }
		}

		public int Index { get; set; }
	}
}
