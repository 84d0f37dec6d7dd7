/*
 * Loads this control's layout from a compiled XAML resource when constructed and exposes the
 * resulting root panel through a property.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.ServiceModel;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.ComponentModel;

#endregion

namespace Countries
{
	[DesignerGenerated()]
	public class LoadingProgressBar : System.Windows.Controls.UserControl
	{
		
		#region " Windows Form Designer generated code "

			public LoadingProgressBar() : base()
			{
				
				//This call is required by the Windows Form Designer.
				InitializeComponent();
				
			}

		[AccessedThroughProperty("LayoutRoot")]
		private System.Windows.Controls.StackPanel _LayoutRoot;

		internal virtual System.Windows.Controls.StackPanel LayoutRoot
		{
			[DebuggerNonUserCode()]
			get
			{
				return _LayoutRoot;
			}
			// Assignments lock on this instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set
			{
				_LayoutRoot = value;
			}
		}
		#endregion
		/// <summary>
		/// Set on the first InitializeComponent call so later calls return without reloading the
		/// markup.
		/// </summary>
		private bool _contentLoaded;

		/// <summary>
		/// The cast after FindName throws if the element named LayoutRoot is not a StackPanel.
		/// </summary>
		[DebuggerNonUserCode()]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Application.LoadComponent(this, new System.Uri("/Countries;component/LoadingProgressBar.xaml", UriKind.Relative));
			LayoutRoot = (System.Windows.Controls.StackPanel)FindName("LayoutRoot");
		}
	}

}
