using System;

namespace MindFusion.DataViews.Silverlight
{
    /// <summary>
    /// The base class for objects that describe a state which can be restored by undo and redo.
    /// </summary>
    public abstract class UndoState : IEquatable<UndoState>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoState"/> class.
        /// </summary>
        protected UndoState()
        {
        }

        /// <summary>
        /// Tests whether a specified object is equal to the current instance.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>True, if the values are the same; False otherwise.</returns>
        public virtual bool Equals(UndoState other)
        {
            // Any two states compare equal here; subclasses override this to compare their own
            // values.
            return true;
        }
    }
}
