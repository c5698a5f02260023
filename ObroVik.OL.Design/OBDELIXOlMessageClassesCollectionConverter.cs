using System;
using System.Globalization;
using System.Collections;
using System.ComponentModel;

namespace ObroVik.OL.Design {
	/// <summary>
	/// Type converter to show classes collection of the Add-in Express message class
	/// editor.
	/// </summary>
	public class OBDELIXOlMessageClassesCollectionConverter : CollectionConverter {

		/// <summary>
		/// Initializes a new instance of the <see cref="OBDELIXOlMessageClassesCollectionConverter"/> class.
		/// </summary>
		public OBDELIXOlMessageClassesCollectionConverter() {}

		/// <summary>
		/// Converts a Add-in Express message class collection to another type.
		/// </summary>
		/// <param name="context">
		/// An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that specifies the format context. 
		/// </param>
		/// <param name="culture">A <see cref="T:CultureInfo"/>. 
		/// If null is passed, the current culture is assumed. 
		/// </param>
		/// <param name="value">The collection to convert. </param>
		/// <param name="destinationType">
		/// The <see cref="Type"/> to convert the 
		/// <paramref>value</paramref> parameter to. 
		/// </param>
		/// <returns>
		/// An <see cref="Object"/> that represents the converted value.
		/// </returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
			object value, Type destinationType) {
			// Any collection shown as text displays the fixed "(Classes)" placeholder instead of
			// the default collection text. Other values and other target types go to
			// CollectionConverter.
			if(destinationType == typeof(System.String)) {
				if (value is ICollection){
					return "(Classes)";
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
