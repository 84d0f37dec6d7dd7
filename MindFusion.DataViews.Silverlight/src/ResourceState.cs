using System;
using System.Collections.Generic;
using System.Linq;

namespace MindFusion.DataViews.Silverlight
{
    /// <summary>
    /// A <see cref="UndoState"/> that describes the state of a resource.
    /// </summary>
    public class ResourceState : UndoState
    {
        private string title;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        private string description;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private IEnumerable<IResourceAllocationViewModel> allocations;

        /// <summary>
        /// Gets or sets the allocations.
        /// </summary>
        public IEnumerable<IResourceAllocationViewModel> Allocations
        {
            get { return allocations; }
            set { allocations = value; }
        }
        
        /// <summary>
        /// Tests wether a specified object is equal to the current instance.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>True, if the values are the same; False otherwise.</returns>
        public override bool Equals(UndoState other)
        {
            // A state of another type, or null, is never equal to this one.
            ResourceState os = other as ResourceState;
            if (os == null) return false;

            if (Title != os.Title || Description != os.Description) return false;

            // If either side has no allocation list, the states are unequal, even when both lists
            // are null.
            if (Allocations == null || os.Allocations == null) return false;
            // Count() walks each sequence once before the element loop walks it again, so the
            // sequences must give the same items on each pass.
            if (Allocations.Count() != os.Allocations.Count()) return false;
            var ours = Allocations.GetEnumerator();
            var theirs = os.Allocations.GetEnumerator();
            while (ours.MoveNext() && theirs.MoveNext())
            {
                // Allocations are compared by reference and in order, so the same allocations in
                // another order make the states unequal.
                if (ours.Current != theirs.Current) return false;
            }

            return true;
        }
    }
}
