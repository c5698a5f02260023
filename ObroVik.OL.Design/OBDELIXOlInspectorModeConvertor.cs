/*
 * Converts OBDELIXOlInspectorMode flags to and from the text "Read", "Compose", both names joined
 * by ';', or "Unknown" when neither flag is set. ConvertFrom splits the text on ';', matches each
 * trimmed piece against READ and COMPOSE through Globals.CompareOBDELIXStrings, and ORs the
 * results together.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Resources;
using Microsoft.Win32;
using System.Windows.Forms;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    public class OBDELIXOlInspectorModeConvertor : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Unboxes the value argument as int; no context is needed.
                long v = (int)value;
                // With both flags set, this builds "Read;Compose;", which is trimmed below to
                // "Read;Compose". Read is always listed first, because of the order of the terms.
                string res = 
                    ((v & (long)OBDELIXOlInspectorMode.Read) == (long)OBDELIXOlInspectorMode.Read ? "Read;" : "") +
                    ((v & (long)OBDELIXOlInspectorMode.Compose) == (long)OBDELIXOlInspectorMode.Compose ? "Compose;" : "");
                    
                // When neither flag is set, the result is "Unknown", and ConvertFrom turns that
                // back into the zero value because it is neither READ nor COMPOSE.
                if (res.Length > 0)
                {
                    if (res[res.Length - 1] == ';')
                        res = res.Remove(res.Length - 1, 1);
                }
                else
                    res = "Unknown";
                return res;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Starts at zero. "Compose;Read" and "Read;Compose" give the same value, because
                // the matches are ORed together.
                OBDELIXOlInspectorMode inspectorMode = new OBDELIXOlInspectorMode();
                
                string[] pieces = ((string)value).Split(';');
                if (pieces.Length > 0)
                {
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        // These literals must stay equal to the upper-case form of the names
                        // ConvertTo writes.
                        if (Globals.CompareOBDELIXStrings(pieces[i].Trim(),"READ"))
                            inspectorMode = inspectorMode | OBDELIXOlInspectorMode.Read;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "COMPOSE"))
                            inspectorMode = inspectorMode | OBDELIXOlInspectorMode.Compose;
                    }
                }
                return inspectorMode;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
