/*
 * Describes one allocation of a resource to an activity over a time span with progress. Each
 * setter raises PropertyChanged only when the stored value actually changes. Times are cut to
 * whole seconds before the comparison, so a value that differs only in milliseconds raises no
 * event.
 */
using System.ComponentModel;
using System;

namespace MindFusion.DataViews.Silverlight
{
	public class ResourceAllocation : INotifyPropertyChanged 
	{
		string _activityName;
		DateTime _startTime;
		DateTime _endTime;
		double _progress;
		object _resource;
		object _activity;

		public ResourceAllocation()
		{ 
		}

	  public string ActivityName
		{
			get { return _activityName; }
			set{
					if (_activityName != value)
					{
						_activityName = value;
						OnPropertyChanged("ActivityName");
					}
			}
		}

		public DateTime StartTime
		{
			get { return _startTime; }
			set{
					 // Rebuilds the value without its fractional second, so 10:15:30.750 is stored
					 // as 10:15:30. This constructor yields an Unspecified Kind, so the incoming
					 // Kind is lost.
					 value = new DateTime(
								value.Year,
								value.Month, 
								value.Day, 
								value.Hour, 
								value.Minute,
								value.Second,
								0);
				 
					if (_startTime != value)
					{
						_startTime = value;
						OnPropertyChanged("StartTime");
					}
			}
		}

		public DateTime EndTime
		{
			get { return _endTime; }
			set{
					value = new DateTime(
								value.Year,
								value.Month, 
								value.Day, 
								value.Hour, 
								value.Minute,
								value.Second,
								0);
				 
					if (_endTime != value)
					{
						_endTime = value;
						OnPropertyChanged("EndTime");
					}
			}
		}

		public double Progress
		{
			get { return _progress; }
			set{
					if( _progress != value)
					{
						 _progress = value;
						OnPropertyChanged("Progress");
					}
			}  
		}

		public object Resource
		{
			get{return _resource;}
			set{
						// Both sides are typed object, so this compares references: a distinct but
						// equal instance or boxed value still counts as a change.
						if(_resource != value)
						{
							_resource = value;
							OnPropertyChanged("Resource");
						}
			}
		} 

		public object Activity
		{
			get{ return _activity; }
			set{
						if(_activity != value)
						{
							_activity = value;
							OnPropertyChanged(("Activity"));
						}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

	private void OnPropertyChanged(string propertyName)
	{
		// With no handler attached, no event is raised.
		if (PropertyChanged != null)
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	}
	}
}
