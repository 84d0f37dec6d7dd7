namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The allocation of a resource to an activity; its model is a ResourceAllocation.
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
