// Stand-in for the ObroVik add-in runtime (namespace ObroVik.MSO), which is not part of this
// project: the add-in module that the mail client loads (and that form designers use as their
// root), and the events of the items in a mail folder.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    [Designer(typeof(OBDELIXAddinModuleRootDesigner), typeof(IRootDesigner))]
    public class OBDELIXAddinModule : Component
    {
        /// <summary>
        /// The mail client's application object the module is loaded into.
        /// </summary>
        public object HostApplication { get; private set; }

        public event EventHandler AddinStartupComplete;

        /// <summary>
        /// What the framework does when the host has loaded the add-in: hands it the host's
        /// application object, then tells it that start-up is complete.
        /// </summary>
        public void ConnectToHost(object hostApplication)
        {
            HostApplication = hostApplication;
            var handler = AddinStartupComplete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Lets a design surface take an add-in module as its root; its view is an empty panel.
    /// </summary>
    public class OBDELIXAddinModuleRootDesigner : ComponentDesigner, IRootDesigner
    {
        private Control view;

        public ViewTechnology[] SupportedTechnologies
        {
            get { return new[] { ViewTechnology.Default }; }
        }

        public object GetView(ViewTechnology technology)
        {
            return view ?? (view = new Panel());
        }
    }

    /// <summary>
    /// The events of the items of one mail folder: ProcessItemAdd is called for each item added to
    /// the folder it is connected to.
    /// </summary>
    public abstract class OBDELIXOutlookItemsEvents
    {
        private Outlook.Items items;

        protected OBDELIXOutlookItemsEvents(OBDELIXAddinModule module)
        {
            Module = module;
        }

        public OBDELIXAddinModule Module { get; private set; }

        /// <summary>
        /// Connects to one of the session's default folders; a later call moves the connection.
        /// </summary>
        public void ConnectTo(Outlook.OlDefaultFolders folder, bool eventClassReleasesComObjects)
        {
            RemoveConnection();
            items = ((Outlook.Application)Module.HostApplication).Session.GetDefaultFolder(folder).Items;
            items.ItemAdd += ItemAdd;
        }

        public void RemoveConnection()
        {
            if (items != null)
            {
                items.ItemAdd -= ItemAdd;
                items = null;
            }
        }

        private void ItemAdd(object item)
        {
            ProcessItemAdd(item);
        }

        public abstract void ProcessItemAdd(object item);

        public abstract void ProcessItemChange(object item);

        public abstract void ProcessItemRemove();
    }
}
