using System;
using EnvDTE;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.Extensions.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.ComponentModel;
using Globals = ObroVik.Extensions.Design.Globals;
using Process = System.Diagnostics.Process;
 
namespace ObroVik.OL.Design {

	/// <summary>
	/// Summary description for OBDELIXOlFormDesigner.
	/// </summary>
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class OBDELIXOlFormDesigner : DocumentDesigner  {

		public OBDELIXOlFormDesigner() {
		}

		#region Implementation

		private OBDELIXOlForm form = null;
		private IComponentChangeService iComponentChangeService = null;
		private DesignerVerbCollection verbCollection = null;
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
			this.form = component as OBDELIXOlForm;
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
		public override DesignerVerbCollection Verbs {
			get {
				// The verbs are built on the first request and reused after that.
				if (verbCollection == null) {
					verbCollection = new DesignerVerbCollection(new DesignerVerb[]
					{
						new DesignerVerb("Getting Started", new EventHandler(this.OnGettingStarted)),
						new DesignerVerb("Reset Regions", new EventHandler(this.OnResetRegions)),
						new DesignerVerb("About...", new EventHandler(this.onAbout))
					});
				}
				return verbCollection;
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

		/// <summary>
		/// Unlike the forms manager designer, a class without a ProgId attribute leaves the ProgID
		/// unchanged rather than using the class name.
		/// </summary>
		private void OnSetAddinProgID(System.Object processedClass) {
			if(((EnvDTE.CodeClass)processedClass).get_IsDerivedFrom(this.FullNameAddinModuleBaseClass)) {
				string fullNameClass = ((EnvDTE.CodeClass)processedClass).FullName;
				EnvDTE.CodeElements attributes = ((EnvDTE.CodeClass)processedClass).Attributes;
				foreach (EnvDTE.CodeAttribute attribute in attributes) {
					if(Globals.CompareOBDELIXStrings(attribute.Name, "ProgId")) {
						addinProgID = attribute.Value.Trim('\"');
					}
				}
			}
		}

		private void SetProjectAssemblyName() {
			this.assemblyName = OBDELIXSolutionUtilites.GetAssemblyName();
		}

		// commands
		//---------------------------------------------------------------
		protected void OnGettingStarted(object sender, EventArgs e) {
			object dteObject = null;
			// If no DTE is obtained, dteObject stays null and no help is shown.
			ADXXFormsItemDesigner.GetDTE(out dteObject);
			if(dteObject != null) {
				// The DTE version string, such as "10.0", selects which help viewer is launched.
				OBDELIXOlFormDesigner.ShowHelp(((DTE)dteObject).Version);
			}
		}

		internal void ThrowError(string err) {
			throw new Exception(err);
		}

		protected void OnResetRegions(object sender, EventArgs e) {
			// The ProgID is resolved first, as the module keys below are opened with it.
			OBDELIXSolutionUtilites.ProcessClasses(new OBDELIXSolutionUtilites.OnProcessClass(this.OnSetAddinProgID));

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

		#region Private Methods (4) 

		protected enum VisualStudioVersion {

			vUnknown, 

			v2008, 

			v2010, 

			v11

		}

		/// <summary>
		/// Gets the Visual Studio version.
		/// </summary>
		/// <param name="visualStudioVersion">Visual studio version</param>
		/// <returns><see cref="VisualStudioVersion"/></returns>
		protected static VisualStudioVersion GetVisualStudioVersion(string visualStudioVersion) {

			// Only these exact strings are recognized. Any other value, including null, gives
			// vUnknown.
			switch(visualStudioVersion) {
				case "9.0":
					return VisualStudioVersion.v2008;
				case "10.0":
					return VisualStudioVersion.v2010;
				case "11.0":
					return VisualStudioVersion.v11;
			}

			Trace.WriteLine("Wizard.VisualStudioVersion: Unknown Visual Studio version." + visualStudioVersion);
			return VisualStudioVersion.vUnknown;

		}


		/// <summary>
		/// Shows the help from the specified visual studio version.
		/// </summary>
		/// <param name="VisualStudioVersion">The visual studio version</param>
		protected static void ShowHelp(string VisualStudioVersion) {
			ShowHelp(GetVisualStudioVersion(VisualStudioVersion));
		}


		/// <summary>
		/// Shows the help from the specified visual studio version.
		/// </summary>
		/// <param name="Version">The visual studio version</param>
		protected static void ShowHelp(VisualStudioVersion Version) {

			// vUnknown has no case here, so nothing is launched for an unrecognized version.
			switch (Version) {
				case VisualStudioVersion.v2008:

					Process process = null;

					try {
						process = new Process();

						// The Document Explorer path comes from the MSDN install directory. If the
						// key, the value or the executable is missing, nothing starts.
						using(RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSDN\9.0")) {

							if (rk != null) {
								string helpPath = (string) rk.GetValue("InstallDir", String.Empty);
								if(!String.IsNullOrEmpty(helpPath)) {
									process.StartInfo.FileName = 
										System.IO.Path.Combine(helpPath, "dexplore.exe");
								}
							}
						}

						if(!String.IsNullOrEmpty(process.StartInfo.FileName)) {
							if(System.IO.File.Exists(process.StartInfo.FileName)) {
								process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
								process.StartInfo.Arguments =
									"/HelpCol ms-help://obrovik.vsto.panes.outlook " +
									"/LaunchFKeywordTopic ObdelixOlVstoSample";
								process.StartInfo.UseShellExecute = true;
								process.Start();
							}
						}
					} finally 	{
						// Close and Dispose release only this Process object; the help window that
						// was started keeps running.
						if(process != null) {
							process.Close();
							process.Dispose();
						}
					}

					break;
				case VisualStudioVersion.v2010:

					// The URL is handed to whatever is registered for the ms-xhelp scheme.
					// Exceptions here are not caught, unlike in the other branches.
					Process.Start("ms-xhelp:///?method=f1&query=ObdelixOlVstoSample&product=VS&productVersion=100");

					break;
				case VisualStudioVersion.v11:

					try {
						// The key is opened read-only. If the key, AppRoot or HlpViewer.exe is
						// missing, nothing is launched.
						using (RegistryKey rkLocalKey = Registry.LocalMachine.OpenSubKey(
							@"SOFTWARE\Microsoft\Help\v2.0", false)) {

							if (rkLocalKey != null) {
								string HlpViewerPath = (string)rkLocalKey.GetValue("AppRoot", String.Empty);
								if(!String.IsNullOrEmpty(HlpViewerPath)) {
									HlpViewerPath = System.IO.Path.Combine(
										HlpViewerPath, "HlpViewer.exe");
									if(System.IO.File.Exists(HlpViewerPath)) {
										process = new Process();
										if (process != null) {
											try {
												process.StartInfo.FileName = HlpViewerPath;
												process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
												process.StartInfo.Arguments = 
													"/catalogName VisualStudio11 /helpQuery \"ms-xhelp:///?method=toc&id=06657c88-6a7f-4f82-8173-209d6186f65e&product=vs&productversion=100&locale=en-us\"";
												process.Start();
											} finally {
												process.Close();
												process.Dispose();
											}
										}
									}
								}
							}
						}
					} catch(Exception exc) {
						// Any failure in this branch is only traced, so the command gives the user
						// no message.
						Trace.WriteLine("*** Help error (VS11): " + exc.Message);
					}
					break;
			}

		}
		#endregion Private Methods

	}

}
