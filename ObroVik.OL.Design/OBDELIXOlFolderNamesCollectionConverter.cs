/*
 * Shows any collection value as the fixed text "(Folders)" in the property grid instead of listing
 * its contents; every other conversion goes to CollectionConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.OL.Design
{
    public class OBDELIXOlFolderNamesCollectionConverter :CollectionConverter
    {
        public OBDELIXOlFolderNamesCollectionConverter()
		{
		}

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null or non-collection value falls through to the base conversion.
                if (value is System.Collections.ICollection)
                {
                    return "(Folders)";
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);  
        }
	}
}
