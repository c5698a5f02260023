/*
 * Converts OBDELIXOlInspectorItemTypes flags to and from a semicolon-separated list of item-type
 * names for the property grid. ConvertTo checks twenty listed flags in a fixed order, joins the
 * names of those whose bits are all set, and returns "Unknown" when none are. ConvertFrom splits
 * the text on ';' and compares each trimmed piece with upper-case literals, ORing the matching
 * flags together. The literals and the names ConvertTo writes must be kept in step, or a value
 * will not survive the trip from text and back. The class keeps no state.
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
    public class OBDELIXOlInspectorItemTypesConvertor : TypeConverter
    {
        /// <summary>
        /// The parameter called sourceType actually carries the requested destination type; string
        /// is accepted here, and other types get the base converter's answer.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        /// <summary>
        /// Only string output is built here; any other destination type goes to the base
        /// TypeConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Unboxes the value argument as int; no context is needed.
                long v = (int)value;
                // Each term adds its name when all of that flag's bits are set in v, and names
                // come out in this listed order whatever their bit positions. For example, a value
                // with Task and Mail builds "Mail;Task;", because Mail is listed before Task. Bits
                // that belong to no listed flag are ignored.
                string res = 
                    ((v & (long)OBDELIXOlInspectorItemTypes.Recipient) == (long)OBDELIXOlInspectorItemTypes.Recipient ? "Recipient;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Appointment) == (long)OBDELIXOlInspectorItemTypes.Appointment ? "Appointment;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.MeetingRequest) == (long)OBDELIXOlInspectorItemTypes.MeetingRequest ? "MeetingRequest;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.MeetingCancellation) == (long)OBDELIXOlInspectorItemTypes.MeetingCancellation ? "MeetingCancellation;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.MeetingResponseNegative) == (long)OBDELIXOlInspectorItemTypes.MeetingResponseNegative ? "MeetingResponseNegative;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.MeetingResponsePositive) == (long)OBDELIXOlInspectorItemTypes.MeetingResponsePositive ? "MeetingResponsePositive;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.MeetingResponseTentative) == (long)OBDELIXOlInspectorItemTypes.MeetingResponseTentative ? "MeetingResponseTentative;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Contact) == (long)OBDELIXOlInspectorItemTypes.Contact ? "Contact;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Journal) == (long)OBDELIXOlInspectorItemTypes.Journal ? "Journal;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Mail) == (long)OBDELIXOlInspectorItemTypes.Mail ? "Mail;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Post) == (long)OBDELIXOlInspectorItemTypes.Post ? "Post;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Task) == (long)OBDELIXOlInspectorItemTypes.Task ? "Task;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.TaskRequest) == (long)OBDELIXOlInspectorItemTypes.TaskRequest ? "TaskRequest;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.TaskRequestUpdate) == (long)OBDELIXOlInspectorItemTypes.TaskRequestUpdate ? "TaskRequestUpdate;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.TaskRequestAccept) == (long)OBDELIXOlInspectorItemTypes.TaskRequestAccept ? "TaskRequestAccept;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.TaskRequestDecline) == (long)OBDELIXOlInspectorItemTypes.TaskRequestDecline ? "TaskRequestDecline;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.DistributionList) == (long)OBDELIXOlInspectorItemTypes.DistributionList ? "DistributionList;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Report) == (long)OBDELIXOlInspectorItemTypes.Report ? "Report;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Sharing) == (long)OBDELIXOlInspectorItemTypes.Sharing ? "Sharing;" : "") +
                    ((v & (long)OBDELIXOlInspectorItemTypes.Mobile) == (long)OBDELIXOlInspectorItemTypes.Mobile ? "Mobile;" : "");
                    
                // Every name carries a trailing ';', so a non-empty result loses exactly one:
                // "Mail;Task;" becomes "Mail;Task". If no listed flag was set, the text is
                // "Unknown".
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

        /// <summary>
        /// Accepting string input lets the property grid parse typed text back into item types; any
        /// other source depends on the base converter.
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
                // Starts from the enum's zero value, so text in which no piece is recognised,
                // including the "Unknown" that ConvertTo writes, yields zero.
                OBDELIXOlInspectorItemTypes inspectorItems = new OBDELIXOlInspectorItemTypes();
                
                // Text such as "Mail; Task" splits into "Mail" and " Task", and each piece is
                // trimmed before it is compared. An empty piece from a trailing ';' or an empty
                // string matches nothing unless the comparison accepts it.
                string[] pieces = ((string)value).Split(';');
                if (pieces.Length > 0)
                {
                    for (int i = 0; i < pieces.Length; i++)
                    {
                        // The names here are written as upper-case literals rather than
                        // upper-cased from the member names, so each literal must stay equal to
                        // the upper-case form of the name ConvertTo writes. A round trip therefore
                        // depends on Globals.CompareOBDELIXStrings treating "Mail" and "MAIL" as
                        // equal. The first matching branch ORs in its flag and the rest are
                        // skipped; a repeated name ORs the same bits again, and an unmatched piece
                        // adds nothing.
                        if (Globals.CompareOBDELIXStrings(pieces[i].Trim(),"RECIPIENT"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Recipient;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "APPOINTMENT"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Appointment;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MEETINGREQUEST"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.MeetingRequest;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MEETINGCANCELLATION"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.MeetingCancellation;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MEETINGRESPONSENEGATIVE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.MeetingResponseNegative;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.MeetingResponsePositive;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MEETINGRESPONSETENTATIVE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.MeetingResponseTentative;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "CONTACT"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Contact;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "JOURNAL"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Journal;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MAIL"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Mail;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "POST"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Post;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TASK"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Task;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TASKREQUEST"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.TaskRequest;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TASKREQUESTUPDATE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.TaskRequestUpdate;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TASKREQUESTACCEPT"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.TaskRequestAccept;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "TASKREQUESTDECLINE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.TaskRequestDecline;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "DISTRIBUTIONLIST"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.DistributionList;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "REPORT"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Report;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "SHARING"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Sharing;
                        else if (Globals.CompareOBDELIXStrings(pieces[i].Trim(), "MOBILE"))
                            inspectorItems = inspectorItems | OBDELIXOlInspectorItemTypes.Mobile;
                    }
                }
                // Returned boxed as the enum type rather than as an int.
                return inspectorItems;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
