/*
 * Design-time property-grid support for several flag enumerations and one collection type. The
 * three drop-down editors share one pattern: each builds a CheckedListBox once, ticks the rows
 * that match the incoming flag value, shows the list through the editor service, then rebuilds the
 * flags from the ticked rows. The collection editor restricts new items to one type and relabels
 * the standard collection dialog. It also restores and saves the dialog's placement through
 * DesignStorage, and discards a saved placement when the dialog lies outside the development
 * environment's main window. The converter turns explorer item type flags into semicolon-separated
 * text and back.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using EnvDTE;
using Microsoft.Win32;  
using ObroVik.Extensions.Design;


namespace ObroVik.OL.Design
{
    #region class OBDELIXOlInspectorItemTypesEditor
    /// <summary>
    /// Editor for OBDELIXOlInspectorItemTypes values.
    /// </summary>
    public class OBDELIXOlInspectorItemTypesEditor : UITypeEditor
    {
        /// <summary>
        /// Editor service taken from the provider on each EditValue call; it hosts the drop-down
        /// list under the grid row.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Created once per editor instance and reused on every edit, so its check states are reset
        /// from the incoming value each time rather than carried over.
        /// </summary>
        private CheckedListBox listBox = null;

        /// <summary>
        /// Constructor for creating OBDELIXOlInspectorItemTypesEditor class.
        /// </summary>
        public OBDELIXOlInspectorItemTypesEditor()
        {
            // CheckOnClick makes a single click toggle a row, so the user needs no separate
            // select-then-check step inside the drop-down.
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            // BeginUpdate/EndUpdate suspend repainting while the twenty rows are added, so the
            // list is drawn once.
            listBox.BeginUpdate();
            // Row order is significant: EditValue addresses rows by index 0 to 19, so inserting or
            // reordering a row here needs the same change in both index blocks of EditValue.
            listBox.Items.Add("Recipient");
            listBox.Items.Add("Appointment");
            listBox.Items.Add("MeetingRequest");
            listBox.Items.Add("MeetingCancellation");
            listBox.Items.Add("MeetingResponseNegative");
            listBox.Items.Add("MeetingResponsePositive");
            listBox.Items.Add("MeetingResponseTentative");
            listBox.Items.Add("Contact");
            listBox.Items.Add("Journal");
            listBox.Items.Add("Mail");
            listBox.Items.Add("Post");
            listBox.Items.Add("Task");
            listBox.Items.Add("TaskRequest");
            listBox.Items.Add("TaskRequestUpdate");
            listBox.Items.Add("TaskRequestAccept");
            listBox.Items.Add("TaskRequestDecline");
            listBox.Items.Add("DistributionList");
            listBox.Items.Add("Report");
            listBox.Items.Add("Sharing");
            listBox.Items.Add("Mobile");
            listBox.EndUpdate();
            // Fixed size in pixels for the drop-down; the editor service shows the control at this
            // size.
            listBox.Height = 290;
            listBox.Width = 170;
        }

        /// <summary>
        /// Overrides UITypeEditor.EditValue.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Editing runs only with a real grid context, a selected instance and a provider;
            // otherwise the value is returned unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    // Without the Windows Forms editor service no drop-down can be shown, so the
                    // value passes through untouched.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // A null value is treated as no flags set, so every row starts unchecked.
                        OBDELIXOlInspectorItemTypes val = (OBDELIXOlInspectorItemTypes)0;
                        if (value != null)
                        {
                            // An object of any other type makes this cast throw; the catch below
                            // reports it and the original value is returned.
                            val = (OBDELIXOlInspectorItemTypes)value;
                        }
                        // A row is ticked when all bits of its flag are present in the value, for
                        // example a value of Mail|Task ticks rows 9 and 11 and leaves the rest
                        // unticked.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlInspectorItemTypes.Recipient) == OBDELIXOlInspectorItemTypes.Recipient ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlInspectorItemTypes.Appointment) == OBDELIXOlInspectorItemTypes.Appointment ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlInspectorItemTypes.MeetingRequest) == OBDELIXOlInspectorItemTypes.MeetingRequest ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlInspectorItemTypes.MeetingCancellation) == OBDELIXOlInspectorItemTypes.MeetingCancellation ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlInspectorItemTypes.MeetingResponseNegative) == OBDELIXOlInspectorItemTypes.MeetingResponseNegative ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(5, ((val & OBDELIXOlInspectorItemTypes.MeetingResponsePositive) == OBDELIXOlInspectorItemTypes.MeetingResponsePositive ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(6, ((val & OBDELIXOlInspectorItemTypes.MeetingResponseTentative) == OBDELIXOlInspectorItemTypes.MeetingResponseTentative ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(7, ((val & OBDELIXOlInspectorItemTypes.Contact) == OBDELIXOlInspectorItemTypes.Contact ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(8, ((val & OBDELIXOlInspectorItemTypes.Journal) == OBDELIXOlInspectorItemTypes.Journal ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(9, ((val & OBDELIXOlInspectorItemTypes.Mail) == OBDELIXOlInspectorItemTypes.Mail ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(10, ((val & OBDELIXOlInspectorItemTypes.Post) == OBDELIXOlInspectorItemTypes.Post ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(11, ((val & OBDELIXOlInspectorItemTypes.Task) == OBDELIXOlInspectorItemTypes.Task ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(12, ((val & OBDELIXOlInspectorItemTypes.TaskRequest) == OBDELIXOlInspectorItemTypes.TaskRequest ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(13, ((val & OBDELIXOlInspectorItemTypes.TaskRequestUpdate) == OBDELIXOlInspectorItemTypes.TaskRequestUpdate ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(14, ((val & OBDELIXOlInspectorItemTypes.TaskRequestAccept) == OBDELIXOlInspectorItemTypes.TaskRequestAccept ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(15, ((val & OBDELIXOlInspectorItemTypes.TaskRequestDecline) == OBDELIXOlInspectorItemTypes.TaskRequestDecline ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(16, ((val & OBDELIXOlInspectorItemTypes.DistributionList) == OBDELIXOlInspectorItemTypes.DistributionList ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(17, ((val & OBDELIXOlInspectorItemTypes.Report) == OBDELIXOlInspectorItemTypes.Report ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(18, ((val & OBDELIXOlInspectorItemTypes.Sharing) == OBDELIXOlInspectorItemTypes.Sharing ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(19, ((val & OBDELIXOlInspectorItemTypes.Mobile) == OBDELIXOlInspectorItemTypes.Mobile ? CheckState.Checked : CheckState.Unchecked));
                        // DropDownControl blocks until the user closes the drop-down, so the check
                        // states read below are the user's final choice.
                        edSvc.DropDownControl(listBox);
                        // The result is rebuilt from zero, so only flags with a ticked row
                        // survive; bits of the incoming value that have no row here are not
                        // carried into the result.
                        val = (OBDELIXOlInspectorItemTypes)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Recipient;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Appointment;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.MeetingRequest;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.MeetingCancellation;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.MeetingResponseNegative;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.MeetingResponsePositive;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.MeetingResponseTentative;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Contact;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Journal;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Mail;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Post;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Task;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.TaskRequest;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.TaskRequestUpdate;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.TaskRequestAccept;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.TaskRequestDecline;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.DistributionList;
                        if (listBox.GetItemCheckState(17) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Report;
                        if (listBox.GetItemCheckState(18) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Sharing;
                        if (listBox.GetItemCheckState(19) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.Mobile;
                        // Replacing the argument makes the rebuilt flags the return value; on the
                        // early-exit paths the original value is returned instead.
                        value = val;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during the edit is shown in a message box instead of reaching
                    // the property grid, and the unchanged value is then returned.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }

        /// <summary>
        /// Overrides UITypeEditor.GetEditStyle.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down arrow is offered only when a context with an instance exists, the same
            // condition EditValue needs before it will edit.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
    #endregion

    #region class OBDELIXOlInspectorAllowedDropRegionsEditor
    /// <summary>
    /// Editor for OBDELIXOlInspectorAllowedDropRegions values.
    /// </summary>
    public class OBDELIXOlInspectorAllowedDropRegionsEditor : UITypeEditor
    {
        /// <summary>
        /// Same roles as in the item types editor: the service is fetched per call and the list is
        /// built once and reused.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        private CheckedListBox listBox = null;

        /// <summary>
        /// Constructor for creating OBDELIXOlInspectorAllowedDropRegionsEditor class.
        /// </summary>
        public OBDELIXOlInspectorAllowedDropRegionsEditor()
        {
            // Builds the five-row list for the inspector drop regions; row indices 0 to 4 are
            // relied on by EditValue.
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            listBox.BeginUpdate();
            // Row order here differs from the explorer drop regions editor, so index mappings must
            // not be copied between the two editors.
            listBox.Items.Add("BottomSubpane");
            listBox.Items.Add("LeftSubpane");
            listBox.Items.Add("RightSubpane");
            listBox.Items.Add("TopSubpane");
            listBox.Items.Add("InspectorRegion");
            listBox.EndUpdate();
            listBox.Height = 290;
            listBox.Width = 170;
        }

        /// <summary>
        /// Overrides UITypeEditor.EditValue.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // Null is read as no regions selected, so the list opens with every row
                        // unticked.
                        OBDELIXOlInspectorAllowedDropRegions val = (OBDELIXOlInspectorAllowedDropRegions)0;
                        if (value != null)
                        {
                            val = (OBDELIXOlInspectorAllowedDropRegions)value;
                        }
                        // Each row is ticked when the value contains all bits of its region flag,
                        // for example LeftSubpane|TopSubpane ticks rows 1 and 3.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlInspectorAllowedDropRegions.BottomSubpane) == OBDELIXOlInspectorAllowedDropRegions.BottomSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlInspectorAllowedDropRegions.LeftSubpane) == OBDELIXOlInspectorAllowedDropRegions.LeftSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlInspectorAllowedDropRegions.RightSubpane) == OBDELIXOlInspectorAllowedDropRegions.RightSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlInspectorAllowedDropRegions.TopSubpane) == OBDELIXOlInspectorAllowedDropRegions.TopSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlInspectorAllowedDropRegions.InspectorRegion) == OBDELIXOlInspectorAllowedDropRegions.InspectorRegion ? CheckState.Checked : CheckState.Unchecked));
                        // Blocks until the drop-down closes; the ticked rows are then read back as
                        // the new value.
                        edSvc.DropDownControl(listBox);
                        // Starting again from zero means a region is in the result only when its
                        // row is ticked, for example ticking rows 0 and 4 yields
                        // BottomSubpane|InspectorRegion.
                        val = (OBDELIXOlInspectorAllowedDropRegions)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.BottomSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.LeftSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.RightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.TopSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.InspectorRegion;
                        value = val;
                    }
                }
                catch (Exception ex)
                {
                    // Errors such as a value of the wrong type are reported here, and the caller
                    // gets the value it passed in.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }

        /// <summary>
        /// Overrides UITypeEditor.GetEditStyle.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
    #endregion

    #region class OBDELIXOlExplorerAllowedDropRegionsEditor
    /// <summary>
    /// Editor for OBDELIXOlExplorerAllowedDropRegions values.
    /// </summary>
    public class OBDELIXOlExplorerAllowedDropRegionsEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc = null;
        private CheckedListBox listBox = null;

        /// <summary>
        /// Constructor for creating OBDELIXOlExplorerAllowedDropRegionsEditor class.
        /// </summary>
        public OBDELIXOlExplorerAllowedDropRegionsEditor()
        {
            // Builds the seventeen-row list for explorer drop regions; EditValue reads and writes
            // rows by index 0 to 16 in exactly this order.
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            listBox.BeginUpdate();
            // TopSubpane comes first here but BottomSubpane comes first in the inspector list, so
            // the two editors are not interchangeable.
            listBox.Items.Add("TopSubpane");
            listBox.Items.Add("BottomSubpane");
            listBox.Items.Add("RightSubpane");
            listBox.Items.Add("LeftSubpane");
            listBox.Items.Add("BottomOutlookBar");
            listBox.Items.Add("BottomNavigationPane");
            listBox.Items.Add("BottomTodoBar");
            listBox.Items.Add("TopReadingPane");
            listBox.Items.Add("BottomReadingPane");
            listBox.Items.Add("LeftReadingPane");
            listBox.Items.Add("RightReadingPane");
            listBox.Items.Add("ReadingPane");
            listBox.Items.Add("FolderView");
            listBox.Items.Add("DockTop");
            listBox.Items.Add("DockBottom");
            listBox.Items.Add("DockRight");
            listBox.Items.Add("DockLeft");
            listBox.EndUpdate();
            listBox.Height = 290;
            listBox.Width = 170;
        }

        /// <summary>
        /// Overrides UITypeEditor.EditValue.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // A null value opens the list with no region ticked.
                        OBDELIXOlExplorerAllowedDropRegions val = (OBDELIXOlExplorerAllowedDropRegions)0;
                        if (value != null)
                        {
                            val = (OBDELIXOlExplorerAllowedDropRegions)value;
                        }
                        // A region's row is ticked only when every bit of its flag is set, for
                        // example ReadingPane|DockLeft ticks rows 11 and 16.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlExplorerAllowedDropRegions.TopSubpane) == OBDELIXOlExplorerAllowedDropRegions.TopSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlExplorerAllowedDropRegions.BottomSubpane) == OBDELIXOlExplorerAllowedDropRegions.BottomSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlExplorerAllowedDropRegions.RightSubpane) == OBDELIXOlExplorerAllowedDropRegions.RightSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlExplorerAllowedDropRegions.LeftSubpane) == OBDELIXOlExplorerAllowedDropRegions.LeftSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar) == OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(5, ((val & OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane) == OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(6, ((val & OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar) == OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(7, ((val & OBDELIXOlExplorerAllowedDropRegions.TopReadingPane) == OBDELIXOlExplorerAllowedDropRegions.TopReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(8, ((val & OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane) == OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(9, ((val & OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane) == OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(10, ((val & OBDELIXOlExplorerAllowedDropRegions.RightReadingPane) == OBDELIXOlExplorerAllowedDropRegions.RightReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(11, ((val & OBDELIXOlExplorerAllowedDropRegions.ReadingPane) == OBDELIXOlExplorerAllowedDropRegions.ReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(12, ((val & OBDELIXOlExplorerAllowedDropRegions.FolderView) == OBDELIXOlExplorerAllowedDropRegions.FolderView ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(13, ((val & OBDELIXOlExplorerAllowedDropRegions.DockTop) == OBDELIXOlExplorerAllowedDropRegions.DockTop ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(14, ((val & OBDELIXOlExplorerAllowedDropRegions.DockBottom) == OBDELIXOlExplorerAllowedDropRegions.DockBottom ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(15, ((val & OBDELIXOlExplorerAllowedDropRegions.DockRight) == OBDELIXOlExplorerAllowedDropRegions.DockRight ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(16, ((val & OBDELIXOlExplorerAllowedDropRegions.DockLeft) == OBDELIXOlExplorerAllowedDropRegions.DockLeft ? CheckState.Checked : CheckState.Unchecked));
                        // The call returns only after the user closes the drop-down, so the reads
                        // below see the final ticks.
                        edSvc.DropDownControl(listBox);
                        // The new value holds exactly the ticked regions; bits of the old value
                        // without a row are dropped.
                        val = (OBDELIXOlExplorerAllowedDropRegions)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.TopSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.BottomSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.RightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.LeftSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.BottomOutlookBar;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.BottomNavigationPane;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.BottomTodoBar;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.TopReadingPane;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.LeftReadingPane;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.RightReadingPane;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ReadingPane;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.FolderView;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.DockTop;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.DockBottom;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.DockRight;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.DockLeft;
                        value = val;
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the message is shown and the original value is returned
                    // unchanged.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }

        /// <summary>
        /// Overrides UITypeEditor.GetEditStyle.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
    #endregion

    #region class OBDELIXOlFormsCollectionEditor
    /// <summary>
    /// Editor for the OBDELIXOlFormsCollection collection.
    /// </summary>
    public class OBDELIXOlFormsCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Win32 GetWindowRect fills a RECT of left, top, right and bottom; marshalled into a
        /// Rectangle, X and Y get left and top while Width and Height get the right and bottom
        /// edges.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern int GetWindowRect(IntPtr hWnd, out Rectangle lpRect);

        /// <summary>
        /// The dialog most recently created by this editor; EditValue checks whether it is still
        /// shown to decide whether a new editor is needed.
        /// </summary>
        private CollectionForm collectionForm = null;
        /// <summary>
        /// Kept so that a second editor for the same collection type can be created while this
        /// one's dialog is open.
        /// </summary>
        private Type collectionType = null;
        /// <summary>
        /// The only item type offered by the Add button.
        /// </summary>
        private Type[] types = new Type[] { typeof(OBDELIXOlFormsCollectionItem) };

        /// <summary>
        /// Constructor for creating OBDELIXOlFormsCollectionEditor class.
        /// </summary>
        public OBDELIXOlFormsCollectionEditor(Type type)
            : base(type)
        {
            // Stores the edited collection type for use when EditValue has to start a separate
            // editor.
            collectionType = type;
        }
        
        /// <summary>
        /// Returning a single type makes the Add button create OBDELIXOlFormsCollectionItem objects
        /// only, with no choice of item type.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }

        /// <summary>
        /// New items get UseOfficeThemeForBackground set to true as their starting value before
        /// they appear in the dialog.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            OBDELIXOlFormsCollectionItem item = base.CreateInstance(itemType) as OBDELIXOlFormsCollectionItem;
            item.UseOfficeThemeForBackground = true;
            return item;
        }
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If this editor's dialog is already on screen, a second edit request gets a fresh
            // editor with its own dialog instead of reusing the one in use.
            if (collectionForm != null && collectionForm.Visible)
            {
                OBDELIXOlFormsCollectionEditor addForm = new OBDELIXOlFormsCollectionEditor(collectionType);
                return addForm.EditValue(context, provider, value);
            }
            else
                return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Removes the three handlers added in CreateCollectionForm when the dialog is disposed, so
        /// the form holds no further references to this editor.
        /// </summary>
        internal void FormDisposed(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                form.Disposed -= new EventHandler(this.FormDisposed);
                form.Load -= new EventHandler(this.FormLoad);
                form.VisibleChanged -= new EventHandler(this.VisibleChanged);
            }
        }

        /// <summary>
        /// Reads the screen rectangle of the development environment's main window through the
        /// ProjectItem service and its DTE object.
        /// </summary>
        private Rectangle GetMainWindowRect()
        {
            Rectangle rect = new Rectangle();
            // When no ProjectItem is available the rectangle stays all zero, which makes the
            // bounds test in CheckSecondMonitor treat nearly any position with a positive Left or
            // Top as outside.
            ProjectItem item = this.GetService(typeof(ProjectItem)) as ProjectItem;
            if (item != null)
            {
                // After the call rect.Width and rect.Height hold the right and bottom screen
                // coordinates, not a size.
                GetWindowRect(item.DTE.MainWindow.HWnd, out rect);
            }
            return rect;
        }
        
        /// <summary>
        /// Returns true when the form overlaps the main window's screen rectangle; when it does
        /// not, the saved placement under the form's title is deleted and false is returned.
        /// </summary>
        private bool CheckSecondMonitor(Form form)
        {
            bool res = true;
            Rectangle rect = GetMainWindowRect();

            // Uses rect.Width and rect.Height as the right and bottom edges, for example with the
            // main window at 0,0 to 1920,1080 a form at Left 2000 is past the right edge and
            // counts as outside.
            if ((form.Left > rect.Width)
                || (form.Left + form.Width < rect.Left)
                || (form.Top > rect.Height)
                || (form.Top + form.Height < rect.Top)
                )
            {
                // The root key comes from DesignStorage; when it is null nothing is deleted but
                // the form still counts as outside.
                RegistryKey rootKey = DesignStorage.GetRootKey();
                if (rootKey != null)
                {
                    // The subkey is named after the form's title, which CreateCollectionForm sets;
                    // the false argument keeps a missing subkey from raising an error.
                    rootKey.DeleteSubKey(form.Text, false);
                    rootKey.Close();
                    rootKey = null;
                }
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Saves the placement when the dialog is hidden, but only while it still overlaps the main
        /// window, so an off-screen position is not stored.
        /// </summary>
        internal void VisibleChanged(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                // The handler also fires when the dialog is shown; only the hide transition leads
                // to a save.
                if (!form.Visible)
                {
                    if (this.CheckSecondMonitor(form))
                    {
                        DesignStorage.SaveFormSetings(form);
                    }
                }
            }
        }

        /// <summary>
        /// Applies saved placement on load and falls back to the original position and size when
        /// the saved one lies outside the main window.
        /// </summary>
        internal void FormLoad(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                // The position and size are captured before LoadFormSetings changes them, so they
                // can be put back.
                Int32 top = form.Top;
                Int32 left = form.Left;
                Int32 width = form.Size.Width;
                Int32 height = form.Size.Height;
                DesignStorage.LoadFormSetings(form);
                // For example, a placement saved on a monitor at Left 2500 while the main window
                // ends at 1920 is rejected, and the form returns to its pre-load bounds.
                if (!this.CheckSecondMonitor(form))
                {
                    form.Size = new Size(width, height);
                    form.Top = top;
                    form.Left = left;
                }
            }
        }
        /// <summary>
        /// CreateCollectionForm override
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            // Keeps the created dialog so EditValue can tell whether it is visible.
            CollectionForm form = base.CreateCollectionForm();
            collectionForm = form;
            Form frm = form as Form;
            if (frm != null)
            {
                // Hooks disposal, load and visibility, giving the dialog its placement handling;
                // FormDisposed removes the same three handlers.
                frm.Disposed += new EventHandler(this.FormDisposed);
                frm.Load += new EventHandler(this.FormLoad);
                frm.VisibleChanged += new EventHandler(this.VisibleChanged);
            }
            // The title is set before the dialog loads, and it names the registry subkey that
            // CheckSecondMonitor deletes.
            frm.Text = typeof(OBDELIXOlFormsCollection).Name + " Editor";
            // Controls are matched by the names used inside the standard collection dialog; a name
            // that is not present is simply not adjusted.
            foreach (Control control in frm.Controls)
            {
                switch (control.Name)
                {
                    // Hides Help and Cancel, so the dialog's single remaining button closes it.
                    case "helpButton":
                        {
                            control.Visible = false;
                            break;
                        }
                    case "cancelButton":
                        {
                            control.Visible = false;
                            break;
                        }
                    // The OK button is relabelled Close and shifted 130 pixels to the right.
                    case "okButton":
                        {
                            control.Text = "Close";
                            control.Left += 130;
                            break;
                        }
                    // These standard controls are kept as they are; listing them makes that choice
                    // explicit.
                    case "groupBox1":
                    case "addDownButton":
                    case "removeButton":
                    case "addButton":
                    case "propertyBrowser":
                    case "propertiesLabel":
                    case "downButton":
                    case "upButton":
                    case "listbox":
                        break;
                    // The member list is labelled Pages.
                    case "membersLabel":
                        {
                            control.Text = "Pages";
                            break;
                        }
                }
            }
            // A sizable tool window border lets the user resize the dialog, and its size is then
            // saved and restored with its position.
            frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            return form;
        }
    }
    #endregion

    #region public class OBDELIXOlExplorerItemTypesConvertor : TypeConverter
    /// <summary>
    /// Converter for OBDELIXOlExplorerItemTypes values.
    /// </summary>
    public class OBDELIXOlExplorerItemTypesConvertor : TypeConverter
    {
        /// <summary>
        /// Overrides TypeConverter.CanConvertTo.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            // Text is the only added target; every other target is left to the base converter.
            return sourceType == typeof(string) || base.CanConvertTo(context, sourceType);
        }

        /// <summary>
        /// Overrides TypeConverter.ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The text is built from the value argument, so no context is needed.
                OBDELIXOlExplorerItemTypes val = (OBDELIXOlExplorerItemTypes)value;

                // Names are appended in a fixed order, each with a trailing semicolon, for example
                // Mail|Task gives "Mail;Task;".
                string el = ((val & OBDELIXOlExplorerItemTypes.Mail) ==
                    OBDELIXOlExplorerItemTypes.Mail ? "Mail;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Appointment) ==
                    OBDELIXOlExplorerItemTypes.Appointment ? "Appointment;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Contact) ==
                    OBDELIXOlExplorerItemTypes.Contact ? "Contact;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Task) ==
                    OBDELIXOlExplorerItemTypes.Task ? "Task;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Journal) ==
                    OBDELIXOlExplorerItemTypes.Journal ? "Journal;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Note) ==
                    OBDELIXOlExplorerItemTypes.Note ? "Note;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.Post) ==
                    OBDELIXOlExplorerItemTypes.Post ? "Post;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.DistributionList) ==
                    OBDELIXOlExplorerItemTypes.DistributionList ? "DistributionList;" : "");
                // The trailing semicolon is removed, so "Mail;Task;" becomes "Mail;Task"; when no
                // flag matched, the text is "Unknown".
                if (el.Length > 0)
                {
                    if (el[el.Length - 1] == ';')
                        el = el.Remove(el.Length - 1, 1);
                }
                else
                    el = "Unknown";
                return el;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Overrides TypeConverter.CanConvertFrom.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, 
            Type sourceType)
        {
            // Text is the only added source; every other source is left to the base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Overrides TypeConverter.ConvertFrom.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, 
            System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                OBDELIXOlExplorerItemTypes types = (OBDELIXOlExplorerItemTypes)0;
                // Upper-casing makes parsing case-insensitive, so "mail" and "Mail" give the same
                // flag.
                string el = ((string)value).ToUpper();
                // Each part between semicolons is tried as a name, for example "mail; Task ;Foo"
                // gives the parts "MAIL", " TASK " and "FOO".
                string[] els = el.Split(';');
                if (els.Length > 0)
                {
                    for (int i = 0; i < els.Length; i++)
                    {
                        // Parts are trimmed before matching and any unknown name is skipped, so
                        // the example gives Mail|Task; "Unknown" matches nothing and gives zero.
                        if (els[i].Trim() == "MAIL") types |= OBDELIXOlExplorerItemTypes.Mail;
                        else if (els[i].Trim() == "APPOINTMENT") types |= OBDELIXOlExplorerItemTypes.Appointment;
                        else if (els[i].Trim() == "CONTACT") types |= OBDELIXOlExplorerItemTypes.Contact;
                        else if (els[i].Trim() == "TASK") types |= OBDELIXOlExplorerItemTypes.Task;
                        else if (els[i].Trim() == "JOURNAL") types |= OBDELIXOlExplorerItemTypes.Journal;
                        else if (els[i].Trim() == "NOTE") types |= OBDELIXOlExplorerItemTypes.Note;
                        else if (els[i].Trim() == "POST") types |= OBDELIXOlExplorerItemTypes.Post;
                        else if (els[i].Trim() == "DISTRIBUTIONLIST") types |= OBDELIXOlExplorerItemTypes.DistributionList;
                    }
                }
                // The result is the union of every recognised name, with repeated names adding
                // nothing; empty text yields zero.
                return types;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
    #endregion
}
