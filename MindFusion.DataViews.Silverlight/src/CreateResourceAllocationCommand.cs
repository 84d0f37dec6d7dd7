namespace MindFusion.DataViews.Silverlight
{
    /// <summary>
    /// A <see cref="Command"/> that encapsulates the action of allocating a resource to an activity.
    /// </summary>
    public class CreateResourceAllocationCommand : Command
    {
        private IResourceAllocationViewModel allocation;

        private int newind, oldind;
        private IResourceViewModel resource;

        private IActivityViewModel activity;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateResourceAllocationCommand"/> class.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="activity">The activity.</param>
        public CreateResourceAllocationCommand(IProjectViewModel project, IResourceViewModel resource, IActivityViewModel activity)
            : base(project)
        {
            this.Resource = resource;
            this.Activity = activity;
        }

        #endregion
        
        /// <summary>
        /// Gets the result of this operation.
        /// </summary>
        public IResourceAllocationViewModel Result { get { return allocation; } }

        /// <summary>
        /// Gets the resource.
        /// </summary>
        public IResourceViewModel Resource
        {
            get { return resource; }
            private set { resource = value; }
        }

        /// <summary>
        /// Gets the activity.
        /// </summary>
        public IActivityViewModel Activity
        {
            get { return activity; }
            private set { activity = value; }
        }
        
        /// <summary>
        /// Called when a command is about to execute.
        /// </summary>
        protected internal override bool Execute()
        {
            // A null result from the project means the allocation was not made, and Execute
            // reports failure.
            return (allocation = Project.DoCreateResourceAllocation(Resource, Activity)) != null;
        }

        /// <summary>
        /// Called when the command is undone.
        /// </summary>
        protected internal override void Undo()
        {
            // Nothing is removed if Execute produced no allocation.
            if (allocation != null)
            {
                // The removal records the allocation's former positions in oldind and newind,
                // which Redo uses to put it back in the same place.
                Project.DoRemoveResourceAllocation(allocation, out oldind, out newind);
            }
        }

        /// <summary>
        /// Called when the command is redone.
        /// </summary>
        protected internal override void Redo()
        {
            // Redo reinserts the same allocation object, so Result still refers to it afterwards;
            // it relies on Undo having filled oldind and newind first.
            bool ok = Project.AddResourceAllocation(allocation, oldind, newind);
        }
    }
}
