using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design {

	/// <summary>
	/// Designer for the Add-in Express Form Regions Manager component.
	/// </summary>
	public class OBDELIXOlFormsManagerDesigner : ComponentDesigner {

		/// <summary>
		/// Verbs returns this collection unchanged, so Reset Regions is the only command this
		/// designer offers.
		/// </summary>
		public OBDELIXOlFormsManagerDesigner() {
			dVerbs.Add(new DesignerVerb("Reset Regions", new EventHandler(OnResetRegions)));
		}

		#region Implementation

		private OBDELIXOlFormsManager formsManager = null;
		private IComponentChangeService iComponentChangeService = null;
		private DesignerVerbCollection dVerbs = new DesignerVerbCollection();
		private string AddinModuleType = String.Empty;
		private string FullNameAddinModuleBaseClass = String.Empty;
		private string addinProgID = String.Empty;
		private string assemblyName = String.Empty;

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The IComponent to associate the designer with.</param>
		public override void Initialize(IComponent component) {
			base.Initialize(component);
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			this.formsManager = component as OBDELIXOlFormsManager;

			// If the root component can't be read, the type name falls back to empty, which fails
			// the check below and rejects placement.
			try {
				AddinModuleType = host.RootComponent.GetType().Name;
				FullNameAddinModuleBaseClass = host.RootComponent.GetType().FullName;
			} catch {
				AddinModuleType = String.Empty;
			}

			// Placement is allowed only on a root whose type name matches one of these four module
			// names; any other root throws, so the component can't be dropped there.
			if(!Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddinModule") && 
				!Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXOutlookModule") &&
				!Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXOutlookAddin") &&
				!Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddin")) 
				throw new Exception(
					"It isn't possible to place the component on the module of an inappropriate type. AddinModuleType: " + AddinModuleType + ".");

			OBDELIXSolutionUtilites utilites = new OBDELIXSolutionUtilites();
			try {
				if (utilites.CurrentProjectName != String.Empty) {
					int countOBDELIXOlFormsManager = 0;
					// Components are matched by type name only, and the second match throws. The
					// check runs only when a current project name is known.
					for (int i = 0; i < host.Container.Components.Count; i++) {
						Type tOBDELIXOlFormsManager = typeof(OBDELIXOlFormsManager);
						if (Globals.CompareOBDELIXStrings(host.Container.Components[i].GetType().Name, tOBDELIXOlFormsManager.Name)) {
							countOBDELIXOlFormsManager ++;
							if(countOBDELIXOlFormsManager == 2) {
								throw new Exception("It isn't possible to place second " + tOBDELIXOlFormsManager.Name + " component!");
							}
						}
					}
				}
				// The service may be absent. When it is present, the handler is attached here and
				// detached in Dispose.
				iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if(iComponentChangeService != null) {
					iComponentChangeService.ComponentChanged +=
						new ComponentChangedEventHandler(this.ComponentPropertyChanged);
				}
				
			if(utilites.CurrentProjectName != String.Empty) {
			}
			}
			finally
			{
				// The utilities object is disposed even when the checks above throw.
				utilites.Dispose();
				utilites = null;
			}

		}

		/// <summary>
		/// Notification that the given event occurred for the given component.
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Information about the event</param>
		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e) {

		}

		/// <summary>
		/// Disposes of the resources (other than memory) used by this instance.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if(iComponentChangeService != null) {
				iComponentChangeService.ComponentChanged -=
					new ComponentChangedEventHandler(this.ComponentPropertyChanged);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the design-time verbs supported by the component that is associated with the designer.
		/// </summary>
		/// <returns>A <see cref="T:System.ComponentModel.Design.DesignerVerbCollection"></see> of verbs.</returns>
		public override DesignerVerbCollection Verbs { get { return dVerbs; } }

		/// <summary>
		/// Gets the component objects associated with this designer.
		/// </summary>
		/// <returns>A collection of components associated with this designer. By default, <see cref="P:System.ComponentModel.Design.ComponentDesigner.AssociatedComponents"></see> returns an empty collection.</returns>
		public override ICollection AssociatedComponents {
			get {
				// Each item is reported as an associated component of the manager. Null is
				// returned when the component was not a forms manager.
				if(formsManager != null) {
					ArrayList nestedControls = 
						new ArrayList(formsManager.Items.Count);

					foreach(OBDELIXOlFormsCollectionItem control in formsManager.Items) {
						nestedControls.Add(control);
					}
					
					return nestedControls;
				}
				Trace.WriteLine("AssociatedComponents: formsManager is null");
				return null;
			}
		}

		/// <summary>
		/// Verb
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		protected void onVerb(object sender, EventArgs e) {
		}

		/// <summary>
		/// About
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		protected void onAbout(object sender, EventArgs e) {
		}

		private void OnSetAddinProgID(System.Object processedClass) {
			// This is called per class, and only classes derived from the module's type count. A
			// class with no attributes sets the ProgID to its full name. Otherwise the last ProgId
			// attribute wins, with quotes stripped. If none of its attributes is ProgId, the
			// earlier value is kept.
			if(((EnvDTE.CodeClass)processedClass).get_IsDerivedFrom(FullNameAddinModuleBaseClass)) {
				string fullNameClass = ((EnvDTE.CodeClass)processedClass).FullName;
				EnvDTE.CodeElements attributes = ((EnvDTE.CodeClass)processedClass).Attributes;
				if (attributes.Count == 0) {
					addinProgID = fullNameClass;
				} else {
					foreach (EnvDTE.CodeAttribute attribute in attributes) {
						if(Globals.CompareOBDELIXStrings(attribute.Name, "ProgId")) {
							addinProgID = attribute.Value.Trim('\"');
						}
					}
				}
			}
		}

		private void SetAddinProgID() {
			OBDELIXSolutionUtilites.ProcessClasses(new OBDELIXSolutionUtilites.OnProcessClass(this.OnSetAddinProgID));
		}

		private void SetProjectAssemblyName() {
			this.assemblyName = OBDELIXSolutionUtilites.GetAssemblyName();
		}

		protected void OnResetRegions(object sender, EventArgs e) {
			// The ProgID must be resolved first, because the two module keys below are opened with
			// it.
			this.SetAddinProgID();

			// Any key may fail to open; only keys that open are cleared and closed. The shared key
			// loses only its values. The module keys also pass the collection item type name to
			// the key deletion.
			RegistryKey RemoteKey = Utils.OutlookFormAddinsRegistryKey(true);
			if(RemoteKey != null) {
				Utils.DeleteAllValuesForTheRegistryKey(RemoteKey);
				RemoteKey.Close();
			}

			RemoteKey = Utils.OutlookFormAddinModuleRegistryKey(true, addinProgID);
			if(RemoteKey != null) {
				Utils.DeleteAllValuesForTheRegistryKey(RemoteKey);
				Utils.DeleteAllKeysForTheRegistryKey(RemoteKey, typeof(OBDELIXOlFormsCollectionItem).Name);
				RemoteKey.Close();
			}

			// The same clearing runs for both the true and false variants of the module key.
			RemoteKey = Utils.OutlookFormAddinModuleRegistryKey(false, addinProgID);
			if(RemoteKey != null) {
				Utils.DeleteAllValuesForTheRegistryKey(RemoteKey);
				Utils.DeleteAllKeysForTheRegistryKey(RemoteKey, typeof(OBDELIXOlFormsCollectionItem).Name);
				RemoteKey.Close();
			}

			MessageBox.Show( 
				"Add-in Express Regions data have been reset.",
				"Add-in Express for Microsoft Office and .NET" 
			);

		}

		#endregion
	}
}
