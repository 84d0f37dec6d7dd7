namespace MindFusion.DataViews.Silverlight
{
    using System.Collections.Generic;

	/// <summary>
	/// Provides some extension methods for the MindFusion Gantt Chart library.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Gets the flattened list of all child activities (subactivities)
		/// of an activity.
		/// </summary>
		/// <param name="parent">Activity parent.</param>
		public static IEnumerable<IActivityViewModel> AllSubactivities(
			this IActivityViewModel parent)
		{
            // A null Subactivities collection is treated as a leaf, so the sequence is empty
            // rather than throwing.
            if (parent.Subactivities != null)
            {
                foreach (var sub in parent.Subactivities)
                {
                    // Pre-order: each child comes before its own descendants, so a parent always
                    // precedes its nested tasks in the output.
                    yield return sub;
                    // Recursion depth follows nesting depth; each level adds an iterator, so deep
                    // trees cost more per item.
                    foreach (var subsub in sub.AllSubactivities())
                        yield return subsub;
                }
            }
		}

        /// <summary>
        /// Gets the flattened list of all child activities (subactivities)
        /// of an activity and the activity itself.
        /// </summary>
        /// <param name="parent">Activity parent.</param>
        public static IEnumerable<IActivityViewModel> AllSubactivitiesAndSelf(
            this IActivityViewModel parent)    
        {
            // The parent comes first, ahead of its whole subtree.
            yield return parent;

            foreach (var sub in parent.AllSubactivities())
                yield return sub;
        }

        /// <summary>
        /// Gets the flattened list of all activities of a project,
        /// including all nested subactivities.
        /// </summary>
        /// <param name="project">The project.</param>
        public static IEnumerable<IActivityViewModel> AllActivities(
            this IProjectViewModel project)
        {
            // Top-level activities are walked in collection order; nothing here removes
            // duplicates.
            foreach (var activity in project.Activities)
            {
                foreach (var subactivity in activity.AllSubactivitiesAndSelf())
                    yield return subactivity;
            }
        }
    }
}
