/*
 * Converts OBDELIXOlInspectorAllowedDropRegions flags to and from semicolon-separated region names
 * for the property grid. ConvertTo names each of the five listed flags whose bits are all set, in
 * a fixed order, and falls back to "Unknown" when none are. ConvertFrom splits the text on ';' and
 * ORs in the flag for each recognised trimmed name. The names must match in both directions for a
 * value to round-trip.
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
    public class OBDELIXOlInspectorAllowedDropRegionsConvertor : TypeConverter
    {
        /// <summary>
        /// The parameter called sourceType actually carries the requested destination type; only
        /// string is accepted here, and other types get the base answer.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value argument is unboxed as int, so it must be an int-backed value; no
                // context is needed.
                long v = (int)value;
                // Names are emitted in this listed order, so a value with LeftSubpane and
                // InspectorRegion builds "InspectorRegion;LeftSubpane;" before the trailing ';' is
                // removed below. Bits outside the listed flags add nothing.
                string res = 
                    ((v & (long)OBDELIXOlInspectorAllowedDropRegions.BottomSubpane) == (long)OBDELIXOlInspectorAllowedDropRegions.BottomSubpane ? "BottomSubpane;" : "") + 
                    ((v & (long)OBDELIXOlInspectorAllowedDropRegions.InspectorRegion) == (long)OBDELIXOlInspectorAllowedDropRegions.InspectorRegion ? "InspectorRegion;" : "") +
                    ((v & (long)OBDELIXOlInspectorAllowedDropRegions.LeftSubpane) == (long)OBDELIXOlInspectorAllowedDropRegions.LeftSubpane ? "LeftSubpane;" : "") +
                    ((v & (long)OBDELIXOlInspectorAllowedDropRegions.RightSubpane) == (long)OBDELIXOlInspectorAllowedDropRegions.RightSubpane ? "RightSubpane;" : "") +
                    ((v & (long)OBDELIXOlInspectorAllowedDropRegions.TopSubpane) == (long)OBDELIXOlInspectorAllowedDropRegions.TopSubpane ? "TopSubpane;" : "");
                
                // An empty string means no listed flag was fully set. "Unknown" is returned in
                // that case, and it parses back to the zero value because it is not one of the
                // names.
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

        /// <summary>
        /// Non-string input is passed to the base TypeConverter unchanged.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Starts at the enum's zero value. Each matched piece ORs in its flag, so the
                // order of names and any repeats in the text do not change the result.
                OBDELIXOlInspectorAllowedDropRegions inspectorRegions = new OBDELIXOlInspectorAllowedDropRegions();

                // A text such as "TopSubpane; LeftSubpane" splits into "TopSubpane" and "
                // LeftSubpane". The empty piece left by a trailing ';' is compared as well and
                // adds nothing unless it matches a name.
                string[] pieces = ((string)value).Split(';');
                if (pieces.Length > 0)
                {
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        // Each piece is trimmed and compared against the upper-case name;
                        // Globals.CompareOBDELIXStrings decides how case is handled.
                        if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            inspectorRegions = inspectorRegions | OBDELIXOlInspectorAllowedDropRegions.BottomSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "InspectorRegion".ToUpper(CultureInfo.InvariantCulture)))
                            inspectorRegions = inspectorRegions | OBDELIXOlInspectorAllowedDropRegions.InspectorRegion;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "LeftSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            inspectorRegions = inspectorRegions | OBDELIXOlInspectorAllowedDropRegions.LeftSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "RightSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            inspectorRegions = inspectorRegions | OBDELIXOlInspectorAllowedDropRegions.RightSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TopSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            inspectorRegions = inspectorRegions | OBDELIXOlInspectorAllowedDropRegions.TopSubpane;
                    }
                }
                // Returned boxed as the enum type rather than as an int.
                return inspectorRegions;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
