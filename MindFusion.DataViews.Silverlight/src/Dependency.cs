/*
 * Holds a plain, mutable link between two arbitrary objects and the type of dependency between
 * them, with no checks or change notification.
 */
namespace MindFusion.DataViews.Silverlight
{
	public class Dependency : IDependency
	{
		object _from;
		object _to;
		DependencyType _dependencyType;

		public Dependency()
		{ }

		public object From
		{
			get
			{
				return _from;
			}
			set
			{
				_from = value;
			}
		}

		public object To
		{
			get
			{
				return _to;
			}
			set
			{
				_to = value;
			}
		}

		public DependencyType DependencyType
		{
			get
			{
				return _dependencyType;
			}
			set
			{
				_dependencyType = value;
			}
		}
	}
}
