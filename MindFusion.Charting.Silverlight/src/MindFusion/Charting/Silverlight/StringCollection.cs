/*
 * Observable list of strings whose type conversions are handled by StringCollectionConverter.
 */
using System;
using System.Collections.ObjectModel;


namespace MindFusion.Charting.Silverlight
{
	[System.ComponentModel.TypeConverter(typeof(StringCollectionConverter))]
	public class StringCollection : ObservableCollection<String>
	{
		
	}
}
