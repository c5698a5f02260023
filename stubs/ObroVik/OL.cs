// Stand-in for the ObroVik form-regions runtime (namespace ObroVik.OL), which is not part of this
// project: the forms manager, its collection and items, the region form and the flag enums. As
// the framework does, the types name their design-time classes in ObroVik.OL.Design by attribute.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("ObroVik.OL.Design")]

namespace ObroVik.OL
{
    [Flags]
    public enum OBDELIXOlInspectorMode
    {
        Read = 1,
        Compose = 2
    }

    [Flags]
    public enum OBDELIXOlInspectorItemTypes
    {
        Recipient = 1 << 0, Appointment = 1 << 1, MeetingRequest = 1 << 2, MeetingCancellation = 1 << 3,
        MeetingResponseNegative = 1 << 4, MeetingResponsePositive = 1 << 5, MeetingResponseTentative = 1 << 6,
        Contact = 1 << 7, Journal = 1 << 8, Mail = 1 << 9, Post = 1 << 10, Task = 1 << 11, TaskRequest = 1 << 12,
        TaskRequestUpdate = 1 << 13, TaskRequestAccept = 1 << 14, TaskRequestDecline = 1 << 15,
        DistributionList = 1 << 16, Report = 1 << 17, Sharing = 1 << 18, Mobile = 1 << 19
    }

    [Flags]
    public enum OBDELIXOlInspectorAllowedDropRegions
    {
        TopSubpane = 1, BottomSubpane = 2, LeftSubpane = 4, RightSubpane = 8, InspectorRegion = 16
    }

    [Flags]
    public enum OBDELIXOlExplorerAllowedDropRegions
    {
        TopSubpane = 1 << 0, BottomSubpane = 1 << 1, RightSubpane = 1 << 2, LeftSubpane = 1 << 3,
        BottomOutlookBar = 1 << 4, BottomNavigationPane = 1 << 5, BottomTodoBar = 1 << 6, TopReadingPane = 1 << 7,
        BottomReadingPane = 1 << 8, LeftReadingPane = 1 << 9, RightReadingPane = 1 << 10, ReadingPane = 1 << 11,
        FolderView = 1 << 12, DockTop = 1 << 13, DockBottom = 1 << 14, DockRight = 1 << 15, DockLeft = 1 << 16
    }

    [Flags]
    public enum OBDELIXOlExplorerItemTypes
    {
        Mail = 1, Appointment = 2, Contact = 4, Task = 8, Journal = 16, Note = 32, Post = 64, DistributionList = 128
    }

    /// <summary>
    /// The component placed on an add-in module that manages its form regions.
    /// </summary>
    [Designer("ObroVik.OL.Design.OBDELIXOlFormsManagerDesigner, ObroVik.OL.Design")]
    [DesignerSerializer("ObroVik.OL.Design.OBDELIXOlFormsManagerCodeDomSerializer, ObroVik.OL.Design", typeof(CodeDomSerializer))]
    public class OBDELIXOlFormsManager : Component
    {
        private readonly OBDELIXOlFormsCollection items;

        public OBDELIXOlFormsManager()
        {
            items = new OBDELIXOlFormsCollection(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("ObroVik.OL.Design.OBDELIXOlFormsCollectionEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
        public OBDELIXOlFormsCollection Items
        {
            get { return items; }
        }

        [Browsable(false)]
        public object Owner { get; private set; }

        public void SetOwner(object owner)
        {
            Owner = owner;
        }
    }

    /// <summary>
    /// The manager's items; each added item gets the next ItemId.
    /// </summary>
    public class OBDELIXOlFormsCollection : Collection<OBDELIXOlFormsCollectionItem>
    {
        private readonly OBDELIXOlFormsManager manager;
        private int lastItemId;

        public OBDELIXOlFormsCollection(OBDELIXOlFormsManager manager)
        {
            this.manager = manager;
        }

        protected override void InsertItem(int index, OBDELIXOlFormsCollectionItem item)
        {
            if (item.ItemId == 0)
            {
                item.ItemId = ++lastItemId;
            }
            lastItemId = Math.Max(lastItemId, item.ItemId);
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// One form region: which form, where and for which items it shows.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [Designer("ObroVik.OL.Design.OBDELIXOlFormsItemDesigner, ObroVik.OL.Design")]
    [DesignerSerializer("ObroVik.OL.Design.OBDELIXOlFormsCollectionItemCodeDomSerializer, ObroVik.OL.Design", typeof(CodeDomSerializer))]
    public class OBDELIXOlFormsCollectionItem : Component
    {
        public OBDELIXOlFormsCollectionItem()
        {
            InspectorMode = OBDELIXOlInspectorMode.Read | OBDELIXOlInspectorMode.Compose;
            InspectorItemTypes = OBDELIXOlInspectorItemTypes.Mail;
            InspectorAllowedDropRegions = OBDELIXOlInspectorAllowedDropRegions.BottomSubpane;
            ExplorerAllowedDropRegions = OBDELIXOlExplorerAllowedDropRegions.BottomReadingPane;
            ExplorerItemTypes = OBDELIXOlExplorerItemTypes.Mail;
        }

        public int ItemId { get; set; }

        public bool UseOfficeThemeForBackground { get; set; }

        [Editor("ObroVik.OL.Design.OBDELIXOlProgIdEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
        public string FormClassName { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorModeConvertor, ObroVik.OL.Design")]
        public OBDELIXOlInspectorMode InspectorMode { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorItemTypesConvertor, ObroVik.OL.Design")]
        [Editor("ObroVik.OL.Design.OBDELIXOlInspectorItemTypesEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
        public OBDELIXOlInspectorItemTypes InspectorItemTypes { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlInspectorAllowedDropRegionsConvertor, ObroVik.OL.Design")]
        [Editor("ObroVik.OL.Design.OBDELIXOlInspectorAllowedDropRegionsEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
        public OBDELIXOlInspectorAllowedDropRegions InspectorAllowedDropRegions { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlExplorerAllowedDropRegionsConvertor, ObroVik.OL.Design")]
        [Editor("ObroVik.OL.Design.OBDELIXOlExplorerAllowedDropRegionsEditor, ObroVik.OL.Design", typeof(UITypeEditor))]
        public OBDELIXOlExplorerAllowedDropRegions ExplorerAllowedDropRegions { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlExplorerItemTypesConvertor, ObroVik.OL.Design")]
        public OBDELIXOlExplorerItemTypes ExplorerItemTypes { get; set; }

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlFolderNamesCollectionConverter, ObroVik.OL.Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Collection<string> FolderNames { get; } = new Collection<string>();

        [TypeConverter("ObroVik.OL.Design.OBDELIXOlMessageClassesCollectionConverter, ObroVik.OL.Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Collection<string> MessageClasses { get; } = new Collection<string>();
    }

    /// <summary>
    /// The base of a form shown in a region.
    /// </summary>
    [Designer("ObroVik.OL.Design.OBDELIXOlFormDesigner, ObroVik.OL.Design", typeof(IRootDesigner))]
    public class OBDELIXOlForm : UserControl
    {
    }
}
