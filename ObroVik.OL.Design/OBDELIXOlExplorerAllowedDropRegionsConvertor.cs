/*
 * Converts OBDELIXOlExplorerAllowedDropRegions flags to and from a semicolon-separated list of
 * region names, so the property grid can show and edit them as text. ConvertTo tests each listed
 * flag in a fixed order, joins the names of those whose bits are all set, and falls back to
 * "Unknown" when none are. ConvertFrom splits the text on ';', compares each trimmed piece with
 * the invariant upper-case form of every name, and ORs the matching flags together. The two
 * directions share only their list of names, so a name added to one chain and not the other will
 * not round-trip. The class keeps no state between calls.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    /// <summary>
    /// Derives from TypeConverter, so a property or type that names it through
    /// TypeConverterAttribute gets this text form in the designer.
    /// </summary>
    public class OBDELIXOlExplorerAllowedDropRegionsConvertor : TypeConverter
    {
        /// <summary>
        /// The parameter called sourceType actually carries the requested destination type; string
        /// is accepted here, and every other type gets the base converter's answer.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        /// <summary>
        /// Only string output is built here; any other destination type is passed on to the base
        /// TypeConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value argument is converted, so no context is needed; the unbox to int
                // requires an int-backed value.
                long v = (int)value;
                // Each term adds its name only when every bit of that flag is set in v, and names
                // appear in this listed order rather than in bit order. For example, a value
                // holding DockTop and BottomSubpane builds "BottomSubpane;DockTop;". Bits that
                // belong to no listed flag add nothing.
                string res =
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane) == (long)OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane ? "BottomNavigationPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar) == (long)OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar ? "BottomOutlookBar;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane) == (long)OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane ? "BottomReadingPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.BottomSubpane) == (long)OBDELIXOlExplorerAllowedDropRegions.BottomSubpane ? "BottomSubpane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar) == (long)OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar ? "BottomTodoBar;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.FolderView) == (long)OBDELIXOlExplorerAllowedDropRegions.FolderView ? "FolderView;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane) == (long)OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane ? "LeftReadingPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.LeftSubpane) == (long)OBDELIXOlExplorerAllowedDropRegions.LeftSubpane ? "LeftSubpane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.ReadingPane) == (long)OBDELIXOlExplorerAllowedDropRegions.ReadingPane ? "ReadingPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.RightReadingPane) == (long)OBDELIXOlExplorerAllowedDropRegions.RightReadingPane ? "RightReadingPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.RightSubpane) == (long)OBDELIXOlExplorerAllowedDropRegions.RightSubpane ? "RightSubpane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.TopReadingPane) == (long)OBDELIXOlExplorerAllowedDropRegions.TopReadingPane ? "TopReadingPane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.TopSubpane) == (long)OBDELIXOlExplorerAllowedDropRegions.TopSubpane ? "TopSubpane;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.DockTop) == (long)OBDELIXOlExplorerAllowedDropRegions.DockTop ? "DockTop;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.DockBottom) == (long)OBDELIXOlExplorerAllowedDropRegions.DockBottom ? "DockBottom;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.DockRight) == (long)OBDELIXOlExplorerAllowedDropRegions.DockRight ? "DockRight;" : "") +
                    ((v & (long)OBDELIXOlExplorerAllowedDropRegions.DockLeft) == (long)OBDELIXOlExplorerAllowedDropRegions.DockLeft ? "DockLeft;" : "");

                // Every name ends with ';', so a non-empty result has one trailing separator to
                // drop: "BottomSubpane;DockTop;" becomes "BottomSubpane;DockTop". An empty result
                // means no listed flag was fully set, and "Unknown" is returned instead.
                if (res.Length > 0)
                {
                    if (res[res.Length - 1] == ';')
                        res = res.Remove(res.Length - 1, 1);
                }
                else
                    res = "Unknown";
                return res;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Accepting string input lets the property grid parse typed text back into flags; any
        /// other source type depends on the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Builds the flags value from text; a non-string value is handed to the base TypeConverter
        /// unchanged.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Starts from the enum's zero value. Text whose pieces match no name leaves it at
                // zero; "Unknown", which ConvertTo writes for an empty set, is not among the
                // names.
                OBDELIXOlExplorerAllowedDropRegions explorerRegions = new OBDELIXOlExplorerAllowedDropRegions();
                
                // Splitting on ';' mirrors the separator ConvertTo writes. An empty piece, such as
                // the one after a trailing ';' or the single piece of an empty string, is compared
                // like any other and adds nothing unless it matches a name.
                string[] pieces = ((string)value).Split(';');
                if (pieces.Length > 0)
                {
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        // Each trimmed piece is compared with the invariant upper-case form of a
                        // name, and Globals.CompareOBDELIXStrings decides how case is handled. The
                        // first matching branch ORs in its flag and the rest are skipped. A
                        // repeated name ORs the same bits again, so "DockTop;DockTop" gives the
                        // same value as "DockTop". A piece that matches no name is skipped without
                        // error.
                        if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomNavigationPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomOutlookBar".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomReadingPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.BottomSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "BottomTodoBar".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "FolderView".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.FolderView;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "LeftReadingPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "LeftSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.LeftSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "ReadingPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.ReadingPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "RightReadingPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.RightReadingPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "RightSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.RightSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TopReadingPane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.TopReadingPane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TopSubpane".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.TopSubpane;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "DockTop".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.DockTop;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "DockBottom".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.DockBottom;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "DockRight".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.DockRight;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "DockLeft".ToUpper(CultureInfo.InvariantCulture)))
                            explorerRegions = explorerRegions | OBDELIXOlExplorerAllowedDropRegions.DockLeft;
                    }
                }
                // Returned boxed as the enum type, so callers get an
                // OBDELIXOlExplorerAllowedDropRegions rather than an int.
                return explorerRegions;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
