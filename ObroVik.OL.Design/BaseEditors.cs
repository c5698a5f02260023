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
        private IWindowsFormsEditorService edSvc = null;
        private CheckedListBox listBox = null;

        /// <summary>
        /// Constructor for creating OBDELIXOlInspectorItemTypesEditor class.
        /// </summary>
        public OBDELIXOlInspectorItemTypesEditor()
        {
            // One list box is built per editor instance and reused on every edit, so its check
            // states are overwritten each time before it is shown.
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            listBox.BeginUpdate();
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
                        OBDELIXOlInspectorItemTypes val = (OBDELIXOlInspectorItemTypes)0;
                        if (value != null)
                        {
                            val = (OBDELIXOlInspectorItemTypes)value;
                        }
                        // Each index here must match the position at which the constructor added
                        // that name, so reordering the items or these lines alone would tie a
                        // check box to the wrong flag. A missing value gives zero, so every box
                        // starts unchecked.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlInspectorItemTypes.órecipient) == OBDELIXOlInspectorItemTypes.órecipient ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlInspectorItemTypes.óappointment) == OBDELIXOlInspectorItemTypes.óappointment ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlInspectorItemTypes.ómeetingRequest) == OBDELIXOlInspectorItemTypes.ómeetingRequest ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlInspectorItemTypes.ómeetingCancellation) == OBDELIXOlInspectorItemTypes.ómeetingCancellation ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlInspectorItemTypes.ómeetingResponseNegative) == OBDELIXOlInspectorItemTypes.ómeetingResponseNegative ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(5, ((val & OBDELIXOlInspectorItemTypes.ómeetingResponsePositive) == OBDELIXOlInspectorItemTypes.ómeetingResponsePositive ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(6, ((val & OBDELIXOlInspectorItemTypes.ómeetingResponseTentative) == OBDELIXOlInspectorItemTypes.ómeetingResponseTentative ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(7, ((val & OBDELIXOlInspectorItemTypes.ócontact) == OBDELIXOlInspectorItemTypes.ócontact ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(8, ((val & OBDELIXOlInspectorItemTypes.ójournal) == OBDELIXOlInspectorItemTypes.ójournal ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(9, ((val & OBDELIXOlInspectorItemTypes.ómail) == OBDELIXOlInspectorItemTypes.ómail ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(10, ((val & OBDELIXOlInspectorItemTypes.ópost) == OBDELIXOlInspectorItemTypes.ópost ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(11, ((val & OBDELIXOlInspectorItemTypes.ótask) == OBDELIXOlInspectorItemTypes.ótask ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(12, ((val & OBDELIXOlInspectorItemTypes.ótaskRequest) == OBDELIXOlInspectorItemTypes.ótaskRequest ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(13, ((val & OBDELIXOlInspectorItemTypes.ótaskRequestUpdate) == OBDELIXOlInspectorItemTypes.ótaskRequestUpdate ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(14, ((val & OBDELIXOlInspectorItemTypes.ótaskRequestAccept) == OBDELIXOlInspectorItemTypes.ótaskRequestAccept ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(15, ((val & OBDELIXOlInspectorItemTypes.ótaskRequestDecline) == OBDELIXOlInspectorItemTypes.ótaskRequestDecline ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(16, ((val & OBDELIXOlInspectorItemTypes.ódistributionList) == OBDELIXOlInspectorItemTypes.ódistributionList ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(17, ((val & OBDELIXOlInspectorItemTypes.óreport) == OBDELIXOlInspectorItemTypes.óreport ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(18, ((val & OBDELIXOlInspectorItemTypes.ósharing) == OBDELIXOlInspectorItemTypes.ósharing ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(19, ((val & OBDELIXOlInspectorItemTypes.ómobile) == OBDELIXOlInspectorItemTypes.ómobile ? CheckState.Checked : CheckState.Unchecked));
                        // DropDownControl blocks until the drop-down closes, so the check states
                        // read below are the user's final choice.
                        edSvc.DropDownControl(listBox);
                        // The result is rebuilt from zero using the check boxes alone, so any bit
                        // in the incoming value that has no box in the list is not carried into
                        // the returned value.
                        val = (OBDELIXOlInspectorItemTypes)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.órecipient;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.óappointment;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómeetingRequest;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómeetingCancellation;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómeetingResponseNegative;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómeetingResponsePositive;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómeetingResponseTentative;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ócontact;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ójournal;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómail;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ópost;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ótask;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ótaskRequest;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ótaskRequestUpdate;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ótaskRequestAccept;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ótaskRequestDecline;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ódistributionList;
                        if (listBox.GetItemCheckState(17) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.óreport;
                        if (listBox.GetItemCheckState(18) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ósharing;
                        if (listBox.GetItemCheckState(19) == CheckState.Checked) val |= OBDELIXOlInspectorItemTypes.ómobile;
                        value = val;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user instead of being passed to the designer, and
                    // the property keeps its previous value.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // When the editor service is missing, or an exception was shown, the caller gets the
            // original value back unchanged.
            return value;
        }

        /// <summary>
        /// Overrides UITypeEditor.GetEditStyle.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down is offered only when an instance is being edited; otherwise the base
            // edit style applies.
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
        private IWindowsFormsEditorService edSvc = null;
        private CheckedListBox listBox = null;

        /// <summary>
        /// Constructor for creating OBDELIXOlInspectorAllowedDropRegionsEditor class.
        /// </summary>
        public OBDELIXOlInspectorAllowedDropRegionsEditor()
        {
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            listBox.BeginUpdate();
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
                        OBDELIXOlInspectorAllowedDropRegions val = (OBDELIXOlInspectorAllowedDropRegions)0;
                        if (value != null)
                        {
                            val = (OBDELIXOlInspectorAllowedDropRegions)value;
                        }
                        // The indices follow the order of the names added in the constructor, and
                        // both must change together.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlInspectorAllowedDropRegions.óbottomSubpane) == OBDELIXOlInspectorAllowedDropRegions.óbottomSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlInspectorAllowedDropRegions.óleftSubpane) == OBDELIXOlInspectorAllowedDropRegions.óleftSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlInspectorAllowedDropRegions.órightSubpane) == OBDELIXOlInspectorAllowedDropRegions.órightSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlInspectorAllowedDropRegions.ótopSubpane) == OBDELIXOlInspectorAllowedDropRegions.ótopSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlInspectorAllowedDropRegions.óinspectorRegion) == OBDELIXOlInspectorAllowedDropRegions.óinspectorRegion ? CheckState.Checked : CheckState.Unchecked));
                        edSvc.DropDownControl(listBox);
                        // As in the other editors, the value is rebuilt from zero, so bits without
                        // a check box are not kept.
                        val = (OBDELIXOlInspectorAllowedDropRegions)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.óbottomSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.óleftSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.órightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.ótopSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlInspectorAllowedDropRegions.óinspectorRegion;
                        value = val;
                    }
                }
                catch (Exception ex)
                {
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
            listBox = new CheckedListBox();
            listBox.CheckOnClick = true;
            listBox.BorderStyle = BorderStyle.None;
            
            listBox.BeginUpdate();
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
                        OBDELIXOlExplorerAllowedDropRegions val = (OBDELIXOlExplorerAllowedDropRegions)0;
                        if (value != null)
                        {
                            val = (OBDELIXOlExplorerAllowedDropRegions)value;
                        }
                        // The names here are in a different order from the inspector regions
                        // editor, so the indices follow this class's own constructor and must not
                        // be copied from the other class.
                        listBox.SetItemCheckState(0, ((val & OBDELIXOlExplorerAllowedDropRegions.ótopSubpane) == OBDELIXOlExplorerAllowedDropRegions.ótopSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(1, ((val & OBDELIXOlExplorerAllowedDropRegions.óbottomSubpane) == OBDELIXOlExplorerAllowedDropRegions.óbottomSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(2, ((val & OBDELIXOlExplorerAllowedDropRegions.órightSubpane) == OBDELIXOlExplorerAllowedDropRegions.órightSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(3, ((val & OBDELIXOlExplorerAllowedDropRegions.óleftSubpane) == OBDELIXOlExplorerAllowedDropRegions.óleftSubpane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(4, ((val & OBDELIXOlExplorerAllowedDropRegions.óbottomOutlookBar) == OBDELIXOlExplorerAllowedDropRegions.óbottomOutlookBar ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(5, ((val & OBDELIXOlExplorerAllowedDropRegions.óbottomNavigationPane) == OBDELIXOlExplorerAllowedDropRegions.óbottomNavigationPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(6, ((val & OBDELIXOlExplorerAllowedDropRegions.óbottomTodoBar) == OBDELIXOlExplorerAllowedDropRegions.óbottomTodoBar ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(7, ((val & OBDELIXOlExplorerAllowedDropRegions.ótopReadingPane) == OBDELIXOlExplorerAllowedDropRegions.ótopReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(8, ((val & OBDELIXOlExplorerAllowedDropRegions.óbottomReadingPane) == OBDELIXOlExplorerAllowedDropRegions.óbottomReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(9, ((val & OBDELIXOlExplorerAllowedDropRegions.óleftReadingPane) == OBDELIXOlExplorerAllowedDropRegions.óleftReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(10, ((val & OBDELIXOlExplorerAllowedDropRegions.órightReadingPane) == OBDELIXOlExplorerAllowedDropRegions.órightReadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(11, ((val & OBDELIXOlExplorerAllowedDropRegions.óreadingPane) == OBDELIXOlExplorerAllowedDropRegions.óreadingPane ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(12, ((val & OBDELIXOlExplorerAllowedDropRegions.ófolderView) == OBDELIXOlExplorerAllowedDropRegions.ófolderView ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(13, ((val & OBDELIXOlExplorerAllowedDropRegions.ódockTop) == OBDELIXOlExplorerAllowedDropRegions.ódockTop ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(14, ((val & OBDELIXOlExplorerAllowedDropRegions.ódockBottom) == OBDELIXOlExplorerAllowedDropRegions.ódockBottom ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(15, ((val & OBDELIXOlExplorerAllowedDropRegions.ódockRight) == OBDELIXOlExplorerAllowedDropRegions.ódockRight ? CheckState.Checked : CheckState.Unchecked));
                        listBox.SetItemCheckState(16, ((val & OBDELIXOlExplorerAllowedDropRegions.ódockLeft) == OBDELIXOlExplorerAllowedDropRegions.ódockLeft ? CheckState.Checked : CheckState.Unchecked));
                        edSvc.DropDownControl(listBox);
                        val = (OBDELIXOlExplorerAllowedDropRegions)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ótopSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óbottomSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.órightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óleftSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óbottomOutlookBar;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óbottomNavigationPane;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óbottomTodoBar;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ótopReadingPane;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óbottomReadingPane;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óleftReadingPane;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.órightReadingPane;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.óreadingPane;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ófolderView;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ódockTop;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ódockBottom;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ódockRight;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) val |= OBDELIXOlExplorerAllowedDropRegions.ódockLeft;
                        value = val;
                    }
                }
                catch (Exception ex)
                {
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
        [DllImport("User32", SetLastError = true)]
        public static extern int GetWindowRect(IntPtr hWnd, out Rectangle lpRect);

        private CollectionForm collectionForm = null;
        private Type collectionType = null;
        /// <summary>
        /// This is the only item type offered when a new entry is added to the collection.
        /// </summary>
        private Type[] types = new Type[] { typeof(OBDELIXOlFormsCollectionItem) };

        /// <summary>
        /// Constructor for creating OBDELIXOlFormsCollectionEditor class.
        /// </summary>
        public OBDELIXOlFormsCollectionEditor(Type type)
            : base(type)
        {
            collectionType = type;
        }
        
        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }

        protected override object CreateInstance(Type itemType)
        {
            OBDELIXOlFormsCollectionItem item = base.CreateInstance(itemType) as OBDELIXOlFormsCollectionItem;
            // Every page created in the editor starts with the Office theme background turned on.
            item.UseOfficeThemeForBackground = true;
            return item;
        }
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // While the collection form is already visible, a nested edit goes to a separate
            // editor so it gets its own form instead of reusing the open one.
            if (collectionForm != null && collectionForm.Visible)
            {
                OBDELIXOlFormsCollectionEditor addForm = new OBDELIXOlFormsCollectionEditor(collectionType);
                return addForm.EditValue(context, provider, value);
            }
            else
                return base.EditValue(context, provider, value);
        }

        internal void FormDisposed(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                // Each handler attached in CreateCollectionForm is detached here, so the disposed
                // form no longer holds references to this editor.
                form.Disposed -= new EventHandler(this.FormDisposed);
                form.Load -= new EventHandler(this.FormLoad);
                form.VisibleChanged -= new EventHandler(this.VisibleChanged);
            }
        }

        /// <summary>
        /// Returns an empty rectangle when no ProjectItem service is available; otherwise it
        /// returns the screen rectangle of the development environment's main window.
        /// </summary>
        private Rectangle GetMainWindowRect()
        {
            Rectangle rect = new Rectangle();
            ProjectItem item = this.GetService(typeof(ProjectItem)) as ProjectItem;
            if (item != null)
            {
                GetWindowRect(((_DTE)item.DTE).MainWindow.HWnd, out rect);
            }
            return rect;
        }
        
        private bool CheckSecondMonitor(Form form)
        {
            bool res = true;
            Rectangle rect = GetMainWindowRect();

            // The form counts as outside when it lies beyond the main window's rectangle. For
            // example, with a main window at Left 0 and Width 1920, a form at Left 2000 is
            // outside, its stored settings are deleted and false is returned.
            if ((form.Left > rect.Width)
                || (form.Left + form.Width < rect.Left)
                || (form.Top > rect.Height)
                || (form.Top + form.Height < rect.Top)
                )
            {
                RegistryKey rootKey = DesignStorage.GetRootKey();
                if (rootKey != null)
                {
                    // Settings are keyed by the form caption, so the caption set in
                    // CreateCollectionForm must stay the same between saving and loading.
                    rootKey.DeleteSubKey(form.Text, false);
                    rootKey.Close();
                    rootKey = null;
                }
                res = false;
            }
            return res;
        }

        internal void VisibleChanged(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                if (!form.Visible)
                {
                    // Position and size are saved only when the form is hidden and still lies over
                    // the main window, so an outside position is never stored.
                    if (this.CheckSecondMonitor(form))
                    {
                        DesignStorage.SaveFormSetings(form);
                    }
                }
            }
        }

        internal void FormLoad(object sender, System.EventArgs args)
        {
            Form form = sender as Form;
            if (form != null)
            {
                // The bounds are captured before the stored settings are applied so they can be
                // restored if the stored position turns out to be outside the main window.
                Int32 top = form.Top;
                Int32 left = form.Left;
                Int32 height = form.Size.Width;
                Int32 width = form.Size.Height;
                DesignStorage.LoadFormSetings(form);
                // If the stored settings place the form outside, CheckSecondMonitor has already
                // deleted them, and the bounds captured above are put back.
                if (!this.CheckSecondMonitor(form))
                {
                    form.Size = new Size(height, width);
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
            CollectionForm form = base.CreateCollectionForm();
            collectionForm = form;
            Form frm = form as Form;
            if (frm != null)
            {
                // These handlers load the saved position on Load, save it when the form is hidden
                // and detach themselves on Disposed.
                frm.Disposed += new EventHandler(this.FormDisposed);
                frm.Load += new EventHandler(this.FormLoad);
                frm.VisibleChanged += new EventHandler(this.VisibleChanged);
            }
            Type tp = typeof(OBDELIXOlFormsCollection);
            frm.Text = tp.Name + " Editor";
            // Controls are matched by the names the base collection form gives them, and any name
            // not listed is left untouched.
            foreach (Control control in frm.Controls)
            {
                switch (control.Name)
                {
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
                    case "okButton":
                        {
                            control.Text = "Close";
                            // The OK button becomes Close and moves 130 pixels to the right into
                            // the space left by the hidden Cancel button.
                            control.Left += 130;
                            break;
                        }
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
                    case "membersLabel":
                        {
                            control.Text = "Pages";
                            break;
                        }
                }
            }
            // A sizable tool window lets the user resize the form, and the size is stored with the
            // position.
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

                string el = ((val & OBDELIXOlExplorerItemTypes.óMail) ==
                    OBDELIXOlExplorerItemTypes.óMail ? "Mail;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óAppointment) ==
                    OBDELIXOlExplorerItemTypes.óAppointment ? "Appointment;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óContact) ==
                    OBDELIXOlExplorerItemTypes.óContact ? "Contact;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óTask) ==
                    OBDELIXOlExplorerItemTypes.óTask ? "Task;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óJournal) ==
                    OBDELIXOlExplorerItemTypes.óJournal ? "Journal;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óNote) ==
                    OBDELIXOlExplorerItemTypes.óNote ? "Note;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óPost) ==
                    OBDELIXOlExplorerItemTypes.óPost ? "Post;" : "") +
                    ((val & OBDELIXOlExplorerItemTypes.óDistributionList) ==
                    OBDELIXOlExplorerItemTypes.óDistributionList ? "DistributionList;" : "");
                // Each flag name ends with a separator, and the last one is dropped. For example,
                // Mail with Task gives "Mail;Task", and a value with none of these flags gives
                // "Unknown".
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
                // Parsing ignores case, and tokens are trimmed. Unrecognised tokens, including
                // "Unknown", add no flags, so "Unknown" converts back to zero and the conversion
                // round-trips.
                string el = ((string)value).ToUpper();
                string[] els = el.Split(';');
                // Split always returns at least one element, so every string reaches the loop, and
                // an empty string yields zero.
                if (els.Length > 0)
                {
                    for (int i = 0; i < els.Length; i++)
                    {
                        if (els[i].Trim() == "MAIL") types |= OBDELIXOlExplorerItemTypes.óMail;
                        else if (els[i].Trim() == "APPOINTMENT") types |= OBDELIXOlExplorerItemTypes.óAppointment;
                        else if (els[i].Trim() == "CONTACT") types |= OBDELIXOlExplorerItemTypes.óContact;
                        else if (els[i].Trim() == "TASK") types |= OBDELIXOlExplorerItemTypes.óTask;
                        else if (els[i].Trim() == "JOURNAL") types |= OBDELIXOlExplorerItemTypes.óJournal;
                        else if (els[i].Trim() == "NOTE") types |= OBDELIXOlExplorerItemTypes.óNote;
                        else if (els[i].Trim() == "POST") types |= OBDELIXOlExplorerItemTypes.óPost;
                        else if (els[i].Trim() == "DISTRIBUTIONLIST") types |= OBDELIXOlExplorerItemTypes.óDistributionList;
                    }
                }
                return types;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
    #endregion
}
