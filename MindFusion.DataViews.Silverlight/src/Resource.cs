/*
 * Keeps a resource's title and description and raises PropertyChanged, carrying the property's
 * name, only when a setter receives a value different from the stored one.
 */
using System.ComponentModel;

namespace MindFusion.DataViews.Silverlight
{
	/// <summary>
	/// A resource of a project; a ResourceViewModel binds to its Title and Description.
	/// </summary>
	public class Resource : INotifyPropertyChanged
	{
		private string title;
		private string description;

		public string Title
		{
			get { return title; }
			set
			{
				// Strings compare by value here, so assigning an equal string raises no event.
				if (title != value)
				{
					title = value;
					OnPropertyChanged("Title");
				}
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (description != value)
				{
					description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// With no subscribers the event is null and nothing is raised.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
