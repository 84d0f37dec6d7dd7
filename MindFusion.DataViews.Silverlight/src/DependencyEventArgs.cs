using System;

namespace MindFusion.DataViews.Silverlight
{
  /// <summary>
  /// Holds the dependency associated with an event.
  /// </summary>
  public class DependencyEventArgs : EventArgs
  {
    private IDependencyViewModel dependency;

    /// <summary>
    /// Initializes a new instance of the DependencyEventArgs class.
    /// </summary>
    /// <param name="dependency">Dependency for the event.</param>
    public DependencyEventArgs(IDependencyViewModel dependency)
    {
      // The value is stored as given, including null, with no check.
      this.Dependency = dependency;
    }

    /// <summary>
    /// Gets the dependency of the event.
    /// </summary>
    public IDependencyViewModel Dependency
    {
      get { return this.dependency; }
      // The private setter means the dependency cannot change after construction.
      private set { this.dependency = value; }
    }
  }
}
