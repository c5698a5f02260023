// Stand-in for the ObroVik add-in runtime (namespace ObroVik.MSO), which is not part of this
// project: the add-in module that the host loads and that form designers use as their root.
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    [Designer(typeof(OBDELIXAddinModuleRootDesigner), typeof(IRootDesigner))]
    public class OBDELIXAddinModule : Component
    {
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
}
