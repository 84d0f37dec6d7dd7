using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
#if WPF
#endif

#if SILVERLIGHT
namespace MindFusion.Charting.Silverlight
#else
namespace MindFusion.Charting.WPF
#endif
{
	/// <summary>
	/// Provides the logic for converting between a string and a
	/// <see cref="StringCollection">String collection.</see>.
	/// </summary>
    /// <exclude/>
    public class StringCollectionConverter : TypeConverter
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="StringCollectionConverter"/> class.
		/// </summary>
		public StringCollectionConverter()
        {
			
		}
        
        /// <summary>
		/// Reports whether the <see cref="StringCollectionConverter" /> class
		/// can convert from a specified type to a type supported by the converter.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="T:System.Type"></see> that represents the type you want to convert from.</param>
		/// <returns>
		/// true if the source type is string; otherwise the result of the base converter.
		/// </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
 
            return base.CanConvertFrom(context, sourceType);
        }

		/// <summary>
		/// Converts from the specified value to a <see cref="StringCollection"/>.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <param name="value">The value to convert.</param>
		/// <returns>
		/// The converted string collection.
		/// </returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
                return new List<string>();

            if (value is string)
            {
                string values = value.ToString();
				if (context == null)
				{
	                char[] delimiters = { ',' };
	                string[] sa = values.Split(delimiters);
	                StringCollection result = new StringCollection();
	                for (int n = 0; n < sa.Length; n++)
	                    result.Add(sa[n]);
	                return result;
				}
            }
            return base.ConvertFrom(context, culture, value);
        }

		/// <summary>
		/// Converts the specified string collection to another type.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="culture">The culture to use.</param>
		/// <param name="value">The value to convert.</param>
		/// <param name="destinationType">Type of the destination.</param>
		/// <returns>
		/// The string representing the specified collection.
		/// </returns>
		public override object ConvertTo(
            ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string result = "";
                StringCollection collection = value as StringCollection;
                for (int n = 0; n < collection.Count - 1; n++)
                {
                    result += collection[n].ToString();
                    result += ",";
                }
                if (collection.Count > 0)
                    result += collection[collection.Count - 1].ToString();
                return result;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

		/// <summary>
		/// Reports whether the <see cref="StringCollectionConverter" /> class
		/// can convert to a specified type.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
    }
}
