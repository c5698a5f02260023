/*
 * Each step runs in a fixed order and prints its outcome. It places the forms manager, then tries
 * two further placements that Refused reports on, and adds an item. It seeds registry entries
 * under the current user, invokes the first designer verb and counts what is left. It then shows a
 * property grid for the item and serializes the manager and the item to C#. Setting
 * DESIGN_EXAMPLE_CLOSE lets the run end without a user, because both the timer and the form's
 * Shown handler close the forms.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.Win32;
using ObroVik.Extensions.Design;
using ObroVik.MSO;
using ObroVik.OL;

namespace DesignExample
{
    /// <summary>
    /// Does the designer host's part for the form-region design types: a design surface rooted on
    /// an add-in module, the forms manager and an item on it, the Reset Regions verb, a property
    /// grid and the CodeDom serializers.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var surface = new DesignSurface(typeof(OBDELIXAddinModule));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var manager = (OBDELIXOlFormsManager)host.CreateComponent(typeof(OBDELIXOlFormsManager), "formsManager1");
            Console.WriteLine("Placed {0} on {1}", manager.Site.Name, host.RootComponent.GetType().Name);
            Refused(() => host.CreateComponent(typeof(OBDELIXOlFormsManager), "formsManager2"));
            var formSurface = new DesignSurface(typeof(OBDELIXOlForm));
            Refused(() => ((IDesignerHost)formSurface.GetService(typeof(IDesignerHost))).CreateComponent(typeof(OBDELIXOlFormsManager)));

            // The item is created through the host so that it gets a site, whose Name Print writes
            // later. It is then added to the manager's Items.
            var item = (OBDELIXOlFormsCollectionItem)host.CreateComponent(typeof(OBDELIXOlFormsCollectionItem), "formsItem1");
            manager.Items.Add(item);
            item.FormClassName = "Regions.MailRegion";
            var designer = (ComponentDesigner)host.GetDesigner(manager);
            Console.WriteLine("Items: {0} (ItemId {1}); associated components: {2}", manager.Items.Count, item.ItemId, designer.AssociatedComponents.Count);

            // These registry entries are seeded before the verb runs, so the counts printed
            // afterwards show what the verb left. They are one value under FormAddinsKeyPath and
            // one module subkey named after the item type plus "1".
            using (var key = Registry.CurrentUser.CreateSubKey(Utils.FormAddinsKeyPath))
            {
                key.SetValue("MailRegion", "Regions.MailRegion");
            }
            using (var key = Registry.CurrentUser.CreateSubKey(Utils.FormAddinModulesKeyPath + @"\" + typeof(OBDELIXOlFormsCollectionItem).Name + "1"))
            {
                key.SetValue("Region", "stale");
            }
            Console.WriteLine("Verbs: {0}", string.Join(", ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));
            // The timer is enabled only when DESIGN_EXAMPLE_CLOSE is set. If the verb opens a
            // form, that form's modal loop still runs Tick every 500 ms, and Tick closes every
            // open form.
            var closer = new Timer { Interval = 500, Enabled = Environment.GetEnvironmentVariable("DESIGN_EXAMPLE_CLOSE") != null };
            closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
            // The timer is disposed right after the verb returns, so it never fires during the
            // property-grid run below.
            designer.Verbs[0].Invoke();
            closer.Dispose();
            using (var key = Registry.CurrentUser.OpenSubKey(Utils.FormAddinsKeyPath))
            using (var modules = Registry.CurrentUser.OpenSubKey(Utils.FormAddinModulesKeyPath))
            {
                Console.WriteLine("After Reset Regions: {0} form add-in values, {1} module keys", key.ValueCount, modules.SubKeyCount);
            }

            var form = new Form { Text = "OBDELIXOlFormsCollectionItem", Width = 400, Height = 500 };
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = item };
            form.Controls.Add(grid);
            form.Shown += (sender, e) =>
            {
                // The grid's default categorized view puts category entries under the root.
                // Climbing from the selected entry to the root reaches every category, and each
                // category holds its property entries.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                Console.WriteLine("Property grid:");
                foreach (GridItem category in root.GridItems)
                {
                    foreach (GridItem property in category.GridItems.Cast<GridItem>().Where(p => p.PropertyDescriptor.Name.Contains("Inspector") || p.PropertyDescriptor.Name.Contains("Explorer")))
                    {
                        // The grid entry is handed to the converter as its context, so a converter
                        // that depends on the instance or descriptor sees them.
                        var context = (ITypeDescriptorContext)property;
                        var text = property.PropertyDescriptor.Converter.ConvertToString(context, property.Value);
                        // This round-trips the value through its converter. The output reads True
                        // only when parsing the converter's own text gives back a value equal to
                        // the current one.
                        var back = property.PropertyDescriptor.Converter.ConvertFromString(context, text);
                        Console.WriteLine("  {0} = {1} (parses back: {2})", property.Label, text, Equals(back, property.Value));
                    }
                }
                // Closing here ends Application.Run, so the serialization step runs next.
                if (Environment.GetEnvironmentVariable("DESIGN_EXAMPLE_CLOSE") != null)
                {
                    form.Close();
                }
            };
            Application.Run(form);

            var serializationManager = new DesignerSerializationManager(host);
            // Serialization through this manager happens inside the session, which ends when the
            // using block is disposed.
            using (serializationManager.CreateSession())
            {
                // As a designer loader does, the host registers the CodeDom serializers of the
                // framework's own types (Mono keeps their provider internal).
                ((IDesignerSerializationManager)serializationManager).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
                    Type.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider, System.Design"), true));
                Print(serializationManager, manager);
                Print(serializationManager, item);
            }
        }

        private static void Refused(Action place)
        {
            try
            {
                place();
                Console.WriteLine("Placed, not refused");
            }
            catch (Exception e)
            {
                // The inner exception's message is shown when there is one, so an error wrapped by
                // the call still shows its own cause.
                Console.WriteLine("Refused: " + (e.InnerException ?? e).Message);
            }
        }

        private static void Print(IDesignerSerializationManager manager, IComponent component)
        {
            // The cast assumes the manager finds a CodeDomSerializer for the component's type,
            // either from the type's own attributes or from the provider added above.
            var serializer = (CodeDomSerializer)manager.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
            var statements = (CodeStatementCollection)serializer.Serialize(manager, component);
            Console.WriteLine("{0} serializes as:", component.Site.Name);
            var writer = new StringWriter();
            foreach (CodeStatement statement in statements)
            {
                new CSharpCodeProvider().GenerateCodeFromStatement(statement, writer, new CodeGeneratorOptions());
            }
            // Indents every line by two spaces. A space pair is inserted at the start and after
            // each newline, and TrimEnd drops the pair left after the final newline: "a;\nb;\n"
            // becomes "  a;\n  b;\n  " and then "  a;\n  b;\n".
            Console.Write(writer.ToString().Replace("\n", "\n  ").Insert(0, "  ").TrimEnd(' '));
        }
    }
}
