using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Data;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// The view model of a project: its activity tree, the dependencies between activities and
	/// its resources with their allocations. The undo commands change it through the
	/// IProjectViewModel methods.
	/// </summary>
	public class ProjectViewModel : IProjectViewModel
	{
		private readonly ObservableCollection<IActivityViewModel> activities = new ObservableCollection<IActivityViewModel>();
		private readonly ObservableCollection<IDependencyViewModel> dependencies = new ObservableCollection<IDependencyViewModel>();
		private readonly ObservableCollection<IResourceViewModel> resources = new ObservableCollection<IResourceViewModel>();

		/// <summary>
		/// Raised after a command was undone; the args' Element is the command.
		/// </summary>
		public event EventHandler<ProjectEventArgs> ActionUndone;

		/// <summary>
		/// Raised after a command was redone; the args' Element is the command.
		/// </summary>
		public event EventHandler<ProjectEventArgs> ActionRedone;

		public ProjectViewModel()
		{
			resources.CollectionChanged += OnResourcesChanged;
		}

		/// <summary>
		/// Follows the allocations of added resources; the resources and their allocations get
		/// their lines again whenever either changes.
		/// </summary>
		private void OnResourcesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (IResourceViewModel resource in e.NewItems)
				{
					INotifyCollectionChanged allocations = resource.Allocations as INotifyCollectionChanged;
					if (allocations != null)
						allocations.CollectionChanged += (s, a) => UpdateIndexes();
				}
			}
			UpdateIndexes();
		}

		private void UpdateIndexes()
		{
			int lastIndex = -1;
			foreach (IResourceViewModel resource in resources)
				lastIndex = resource.UpdateIndex(lastIndex);
		}

		public IEnumerable<IActivityViewModel> Activities
		{
			get { return activities; }
		}

		public IEnumerable<IDependencyViewModel> Dependencies
		{
			get { return dependencies; }
		}

		/// <summary>
		/// Gets the resources; allocations are made to the resources in this list.
		/// </summary>
		public ObservableCollection<IResourceViewModel> Resources
		{
			get { return resources; }
		}

		/// <summary>
		/// Gets or sets the binding path of a resource's title.
		/// </summary>
		public string TitleExpression { get; set; }

		/// <summary>
		/// Gets or sets the binding path of a resource's description.
		/// </summary>
		public string DescriptionExpression { get; set; }

		public IValueConverter TitleConverter { get; set; }

		/// <summary>
		/// The list that holds the children of parent: the top-level activities for null, and
		/// null for an activity this project cannot add children to.
		/// </summary>
		private IList<IActivityViewModel> ChildrenOf(IActivityViewModel parent)
		{
			if (parent == null)
				return activities;
			ActivityViewModel activity = parent as ActivityViewModel;
			return activity != null ? activity.Subactivities : null;
		}

		private static ActivityViewModel ParentOf(IActivityViewModel activity)
		{
			ActivityViewModel vm = activity as ActivityViewModel;
			return vm != null ? vm.Parent : null;
		}

		public IActivityViewModel DoCreateActivity(IActivityViewModel parent, int index)
		{
			if (ChildrenOf(parent) == null)
				return null;
			ActivityViewModel activity = new ActivityViewModel(parent as ActivityViewModel);
			return AddActivity(activity, index) ? activity : null;
		}

		public int DoRemoveActivity(IActivityViewModel activity)
		{
			IList<IActivityViewModel> siblings = ChildrenOf(ParentOf(activity));
			int index = siblings.IndexOf(activity);
			if (index != -1)
				siblings.RemoveAt(index);
			return index;
		}

		/// <summary>
		/// Inserts the activity among the children of its parent; -1 appends it.
		/// </summary>
		public bool AddActivity(IActivityViewModel activity, int index)
		{
			IList<IActivityViewModel> siblings = ChildrenOf(ParentOf(activity));
			if (index > siblings.Count)
				return false;
			if (index < 0)
				siblings.Add(activity);
			else
				siblings.Insert(index, activity);
			return true;
		}

		public IDependencyViewModel DoCreateDependency(IActivityViewModel from, IActivityViewModel to)
		{
			if (from == null || to == null)
				return null;
			DependencyViewModel dependency = new DependencyViewModel(from, to);
			dependencies.Add(dependency);
			return dependency;
		}

		public int DoRemoveDependency(IDependencyViewModel dependency)
		{
			int index = dependencies.IndexOf(dependency);
			if (index != -1)
				dependencies.RemoveAt(index);
			return index;
		}

		public bool AddDependency(IDependencyViewModel dependency, int index)
		{
			if (index < 0 || index > dependencies.Count)
				return false;
			dependencies.Insert(index, dependency);
			return true;
		}

		/// <summary>
		/// Allocates a resource of this project to an activity.
		/// </summary>
		public IResourceAllocationViewModel DoCreateResourceAllocation(IResourceViewModel resource, IActivityViewModel activity)
		{
			if (!resources.Contains(resource) || activity == null)
				return null;
			ResourceAllocationViewModel allocation = new ResourceAllocationViewModel(resource, activity);
			resource.AddResourceAllocation(allocation);
			return allocation;
		}

		public void DoRemoveResourceAllocation(IResourceAllocationViewModel allocation, out int resourceIndex, out int allocationIndex)
		{
			resourceIndex = resources.IndexOf(allocation.Resource);
			allocationIndex = resourceIndex == -1 ? -1 : allocation.Resource.RemoveResourceAllocation(allocation);
		}

		/// <summary>
		/// Puts the allocation back into the resource at resourceIndex, at allocationIndex among
		/// its allocations. The resource only appends, so the allocations from that index on are
		/// taken out and appended again after it.
		/// </summary>
		public bool AddResourceAllocation(IResourceAllocationViewModel allocation, int resourceIndex, int allocationIndex)
		{
			if (resourceIndex < 0 || resourceIndex >= resources.Count)
				return false;
			IResourceViewModel resource = resources[resourceIndex];
			List<IResourceAllocationViewModel> following = resource.Allocations.Skip(allocationIndex).ToList();
			foreach (IResourceAllocationViewModel item in following)
				resource.RemoveResourceAllocation(item);
			resource.AddResourceAllocation(allocation);
			foreach (IResourceAllocationViewModel item in following)
				resource.AddResourceAllocation(item);
			return true;
		}

		public void RaiseActionUndone(Command command)
		{
			if (ActionUndone != null)
				ActionUndone(this, new ProjectEventArgs(command));
		}

		public void RaiseActionRedone(Command command)
		{
			if (ActionRedone != null)
				ActionRedone(this, new ProjectEventArgs(command));
		}
	}
}
