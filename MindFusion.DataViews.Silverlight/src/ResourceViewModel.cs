/*
 * Wraps a resource object as a row in a project view. A hidden FrameworkElement holds two-way
 * bindings from the resource's title and description into dependency properties, and their change
 * callbacks raise PropertyChanged on this view model. The view model also keeps an observable list
 * of allocation view models and gives itself and each allocation consecutive row indexes in
 * UpdateIndex. Title, description and the allocation list can be saved to and restored from an
 * undo state.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;
using App.UndoRedo;

namespace MindFusion.DataViews.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceViewModel :
		IResourceViewModel,
		INotifyPropertyChanged, 
		INotifyCollectionChanged,
		IUndoable,
		IItemViewModel
	{

		/// <summary>
		/// Bindings need a DependencyObject as their target, so this element exists only to receive
		/// the resource bindings and to forward their value changes to the owning view model.
		/// </summary>
		class BindingHelper : FrameworkElement
		{
			public BindingHelper(ResourceViewModel owner)
			{
				this.owner = owner;
			}

			ResourceViewModel owner;

			#region Title

			public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        "Title",
        typeof(string),
        typeof(BindingHelper),
        new PropertyMetadata(string.Empty, OnTitleChanged));

			public string Title
			{
				get { return (string)GetValue(TitleProperty); }
				set { SetValue(TitleProperty, value); }
			}

			/// <summary>
			/// Runs both when the bound source changes and when the view model's setter writes the
			/// value, so listeners see the new title either way.
			/// </summary>
			private static void OnTitleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				BindingHelper helper = sender as BindingHelper;
				helper.owner.RaisePropertyChanged("Title");
			}

			#endregion

			#region Description

			public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
				"Description",
				typeof(string),
				typeof(BindingHelper),
				new PropertyMetadata(string.Empty, OnDescriptionChanged));

			public string Description
			{
				get { return (string)GetValue(DescriptionProperty); }
				set { SetValue(DescriptionProperty, value); }
			}

			private static void OnDescriptionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				BindingHelper helper = sender as BindingHelper;
				helper.owner.RaisePropertyChanged("Description");
			}

			#endregion

		}

		private string title;
		private ObservableCollection<IResourceAllocationViewModel> allocations = new ObservableCollection<IResourceAllocationViewModel>();
		private string description;
		private Rect bounds = Rect.Empty;
		private object model;
		private int rows;

		private BindingHelper helper;

		// ctor 
		public ResourceViewModel(Resource resource, ProjectViewModel project)
		{
			model = resource;

			helper = new BindingHelper(this);
			helper.DataContext = resource;

			Bind(BindingHelper.TitleProperty, "Title", resource);
			Bind(BindingHelper.DescriptionProperty, "Description", resource);
		}

		// ctor 
		public ResourceViewModel(object resource, ProjectViewModel project)
		{
			model = resource;

			helper = new BindingHelper(this);
			helper.DataContext = resource;

			Bind(BindingHelper.TitleProperty, project.TitleExpression, resource, project.TitleConverter, "Resource");
			Bind(BindingHelper.DescriptionProperty, project.DescriptionExpression, resource, project.TitleConverter, "Resource");
		}


		#region Bindings

		private void Bind(DependencyProperty dependencyProperty, string expression, object source)
		{
			Bind(dependencyProperty, expression, source, null, null);
		}

		/// <summary>
		/// If the expression is null or empty, no binding is made and the property keeps its
		/// default of string.Empty. With a null source the binding falls back to the helper's
		/// DataContext, which the constructors set to the same resource.
		/// </summary>
		private void Bind(DependencyProperty dependencyProperty, string expression, object source, IValueConverter converter, string converterParameter)
		{
			if (!string.IsNullOrEmpty(expression))
			{
				Binding binding = new Binding(expression);
				binding.Mode = BindingMode.TwoWay;
				if (source != null)
				{
					binding.Source = source;
				}
				binding.Converter = converter;
				binding.ConverterParameter = converterParameter;
				helper.SetBinding(dependencyProperty, binding);
			}
		}

		#endregion

		#region Allocations

		public void AddResourceAllocation(IResourceAllocationViewModel allocation)
		{
			allocations.Add(allocation);
		}

		/// <summary>
		/// Returns the position the allocation held before removal, or -1 if it was not in the
		/// list.
		/// </summary>
		public int RemoveResourceAllocation(IResourceAllocationViewModel allocation)
		{
			int pos = allocations.IndexOf(allocation);
			if (pos == -1)
				return -1;

			bool removed = allocations.Remove(allocation);

			return pos;
		}

		/// <summary>
		/// Matches by the allocation's Model using reference equality and removes only the first
		/// match. It returns its former index, or -1 when nothing matches.
		/// </summary>
		public int RemoveResourceAllocation(object allocation)
		{
			for (int i = 0, count = this.allocations.Count; i < count; i++)
			{
				IResourceAllocationViewModel a = allocations[i];
				if (a.Model == allocation)
				{
					allocations.RemoveAt(i);
					return i;
				}
			}

			return -1;
		}

		#endregion 

		#region Title

		public string Title
		{
			// The value comes from the helper's bound property, not from the title field, so a
			// change made on the resource shows here.
			get { return helper != null ? helper.Title : null; }
			set
			{
				if (Title != value)
				{
					if (helper != null)
					{
						// Writing through the helper also pushes the value back to the resource
						// through the two-way binding.
						helper.Title = value;
					}
					this.title = value;
					OnPropertyChanged("Title");
				}
			}
		}

        #endregion 

		#region Description

		[DisplayOrder(350)]
		public string Description
		{
			// Like Title, this reads the bound helper property rather than the description field.
			get { return helper != null ? helper.Description : null; }
			set
			{
				if (Description != value)
				{
					if (helper != null)
					{
						helper.Description = value;
					}
					description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		#endregion 

		#region Allocations

		[DataGridVisible(false)]
		public IEnumerable<IResourceAllocationViewModel> Allocations
		{
			get {return allocations;}
		}

		#endregion 

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

		#endregion 

		#region CollectionChanged

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, e);
			}
		}

		#endregion 

		#region IUndoable

		public UndoState CreateState()
		{
			return new ResourceState();
		}

		public UndoState SaveState()
		{
			ResourceState state = CreateState() as ResourceState;
			state.Title = Title;
			state.Description = Description;
			// The list is copied, so later changes to the live collection leave the saved state as
			// it was. The allocation objects themselves are shared.
			state.Allocations  = new List<IResourceAllocationViewModel>(this.Allocations);

			return state;
		}

		/// <summary>
		/// Expects a ResourceState such as SaveState returns. Any other UndoState casts to null and
		/// the first property access throws.
		/// </summary>
		public void RestoreState(UndoState state)
		{
			ResourceState resourceState = state as ResourceState;
			Title = resourceState.Title;
			Description = resourceState.Description;
			// Clearing and re-adding keeps the same ObservableCollection instance, so views bound
			// to Allocations keep their subscription.
			allocations.Clear();
			foreach (IResourceAllocationViewModel allocation in resourceState.Allocations)
			{
				allocations.Add(allocation);
			}
		}

		#endregion

		#region IItemViewModel

		[DataGridVisible(false)]
		public object Model
		{
			get { return this.model; }
		}

		[DataGridVisible(false)]
		public Rect Bounds
		{
			get { return bounds; }
			set
			{
				if (bounds != value)
				{
					bounds = value;

					RaisePropertyChanged("Bounds");
				}
			}
		}

		[DataGridVisible(false)]
		public bool IsBoundsValid
		{
			get;
			set;
		}

		[DataGridVisible(false)]
		public int Index
		{
			get;
			set;
		}

		[DataGridVisible(false)]
		public int Rows
		{
			get { return rows; }
			set
			{
				if (value == rows)
					return;

				this.rows = value;

				RaisePropertyChanged("Rows");
			}
		}

		/// <summary>
		/// Gives this resource the next index, then places each allocation on the rows right below
		/// it. Rows counts the resource plus its allocations. Example: lastIndex 4 with three
		/// allocations sets Index 5, allocation indexes 6, 7 and 8, Rows 4, and returns 8. With no
		/// allocations it sets Index 5 and Rows 1, and returns 5.
		/// </summary>
		public int UpdateIndex(int lastIndex)
		{
            this.Index = ++lastIndex;
            for (int i = 0, count = allocations.Count; i < count; i++)
            {
                int expected =
                    this.Index + i + 1;

                lastIndex = Math.Max(lastIndex, expected);

                allocations[i].Index = expected;
            }

            this.Rows = lastIndex - this.Index + 1;

            return lastIndex;
		}

		/// <summary>
		/// A resource row never expands and ignores writes. Its allocations get their row positions
		/// from UpdateIndex instead of being exposed as Children.
		/// </summary>
		[DataGridVisible(false)]
		public bool IsExpanded
		{
			get { return false; }
			set { }
		}

		[DataGridVisible(false)]
		public IEnumerable Children
		{
			get { return null; }
		}

		public void RaisePropertyChanged(string propertyName)
		{
			// The property name is checked by Utilities before the event is raised.
			Utilities.VerifyProperty(this, propertyName);
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		#endregion
	}
}
