// Stand-in for the ObroVik design helpers (namespace ObroVik.Extensions.Design), which are not part
// of this project: the base classes and helpers that ObroVik.OL.Design derives from or calls. The
// development environment (its automation object and solution) is not here, so there is none.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.Extensions.Design
{
    public static class Globals
    {
        /// <summary>
        /// Names, types and typed-in text compare without regard to case.
        /// </summary>
        public static bool CompareOBDELIXStrings(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The form-region registry keys: the shared form add-ins key and one key per add-in module,
    /// under the current user (true) or the machine (false).
    /// </summary>
    public static class Utils
    {
        public const string FormAddinsKeyPath = @"Software\ObroVik\OL\FormAddins";
        public const string FormAddinModulesKeyPath = @"Software\ObroVik\OL\FormAddinModules";

        private static RegistryKey Root(bool currentUser)
        {
            return currentUser ? Registry.CurrentUser : Registry.LocalMachine;
        }

        /// <summary>
        /// Null when the key does not exist.
        /// </summary>
        public static RegistryKey OutlookFormAddinsRegistryKey(bool currentUser)
        {
            return Root(currentUser).OpenSubKey(FormAddinsKeyPath, true);
        }

        public static RegistryKey OutlookFormAddinModuleRegistryKey(bool currentUser, string progId)
        {
            return Root(currentUser).OpenSubKey(FormAddinModulesKeyPath + @"\" + progId, true);
        }

        public static void DeleteAllValuesForTheRegistryKey(RegistryKey key)
        {
            foreach (string name in key.GetValueNames())
            {
                key.DeleteValue(name);
            }
        }

        /// <summary>
        /// Deletes the subkeys whose names begin with the prefix, with all they hold.
        /// </summary>
        public static void DeleteAllKeysForTheRegistryKey(RegistryKey key, string prefix)
        {
            foreach (string name in key.GetSubKeyNames())
            {
                if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    key.DeleteSubKeyTree(name);
                }
            }
        }
    }

    /// <summary>
    /// A design form's bounds, kept per caption under the current user.
    /// </summary>
    public static class DesignStorage
    {
        public static RegistryKey GetRootKey()
        {
            return Registry.CurrentUser.CreateSubKey(@"Software\ObroVik\Design\Forms");
        }

        public static void SaveFormSetings(Form form)
        {
            using (RegistryKey root = GetRootKey())
            using (RegistryKey key = root.CreateSubKey(form.Text))
            {
                key.SetValue("Left", form.Left);
                key.SetValue("Top", form.Top);
                key.SetValue("Width", form.Width);
                key.SetValue("Height", form.Height);
            }
        }

        public static void LoadFormSetings(Form form)
        {
            using (RegistryKey root = GetRootKey())
            using (RegistryKey key = root.OpenSubKey(form.Text))
            {
                if (key != null)
                {
                    form.SetBounds((int)key.GetValue("Left"), (int)key.GetValue("Top"), (int)key.GetValue("Width"), (int)key.GetValue("Height"));
                }
            }
        }
    }

    /// <summary>
    /// The development environment's current solution. None is open here: there is no project
    /// name, no assembly name and no class to process.
    /// </summary>
    public class OBDELIXSolutionUtilites : IDisposable
    {
        public delegate void OnProcessClass(object processedClass);

        public string CurrentProjectName
        {
            get { return null; }
        }

        public static string GetAssemblyName()
        {
            return string.Empty;
        }

        public static void ProcessClasses(OnProcessClass onProcessClass)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Designer of a form-region item; FormType names the form class its regions show.
    /// </summary>
    public abstract class ADXXFormsItemDesigner : ComponentDesigner
    {
        protected IComponent instance;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            instance = component;
        }

        internal abstract Type FormType();

        /// <summary>
        /// The development environment's automation object; there is none here.
        /// </summary>
        public static void GetDTE(out object dte)
        {
            dte = null;
        }
    }

    /// <summary>
    /// Drop-down editor of a class-name property: lists the classes of the current solution.
    /// </summary>
    public abstract class OBDELIXProgIdEditor : UITypeEditor
    {
        public abstract string PropertyName();

        public abstract string GetWizardName();

        public abstract string GetDefaultItemName(string ProjectKind);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            if (service == null)
            {
                return value;
            }
            var names = new ListBox();
            OBDELIXSolutionUtilites.ProcessClasses(processed => names.Items.Add(processed.ToString()));
            names.Click += (sender, e) => service.CloseDropDown();
            service.DropDownControl(names);
            return names.SelectedItem ?? value;
        }
    }
}
