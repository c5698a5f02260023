/*
 * Exercises the design-time support of the OBDELIX forms components: converters and drop-down
 * editors for flag properties, the forms collection editor, CodeDom serialization, component
 * designers with their verbs, and a wizard-name editor. GridContext stands in for a property grid.
 * It gives converters the edited instance and property descriptor, and acts as the editor service:
 * it ticks a drop-down CheckedListBox from a list of names and hands a modal form to a callback.
 * Designer tests create components on DesignSurface hosts rooted in an add-in module or a form.
 * The Reset Regions tests seed registry keys at paths from Utils, run the verb, then read the keys
 * back.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using ObroVik.Extensions.Design;
using ObroVik.MSO;
using ObroVik.OL;
using ObroVik.OL.Design;
using Xunit;

namespace Enterprise.Tests.Design
{
    /// <summary>
    /// What a property grid hands converters and editors: the edited item and property, and an
    /// editor service whose drop-down checks the given entries, as a user would.
    /// </summary>
    internal class GridContext : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        /// <summary>
        /// Texts of the drop-down entries to tick. Entries not listed end up unticked, and listed
        /// names with no matching entry are ignored.
        /// </summary>
        private readonly string[] check;

        public GridContext(object instance, string property, params string[] check)
        {
            Instance = instance;
            // TypeDescriptor returns null for an unknown property name, and later converter calls
            // would then fail.
            PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
            this.check = check;
        }

        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public IContainer Container { get { return null; } }
        /// <summary>
        /// Only IWindowsFormsEditorService is served, and by this object itself. Any other service
        /// request gets null.
        /// </summary>
        public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        /// <summary>
        /// Returning true lets the edit go ahead as if the change had been allowed.
        /// </summary>
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
        public void CloseDropDown() { }
        public Action<Form> Dialog { get; set; }
        /// <summary>
        /// Dialog has to be set before a modal editor runs, since it is invoked unguarded. OK is
        /// returned whatever the callback did, so the editor keeps its result.
        /// </summary>
        public DialogResult ShowDialog(Form dialog) { Dialog(dialog); return DialogResult.OK; }

        public void DropDownControl(Control control)
        {
            // The cast expects the drop-down to be a CheckedListBox of strings. Every entry is
            // set, so flags in the starting value that are not listed get cleared.
            var list = (CheckedListBox)control;
            for (var i = 0; i < list.Items.Count; i++)
            {
                list.SetItemChecked(i, check.Contains((string)list.Items[i]));
            }
        }
    }

    public class DesignTests
    {
        /// <summary>
        /// Converts the current value as a grid row would show it. The context is passed so
        /// converters that use Instance or PropertyDescriptor have them.
        /// </summary>
        private static string Text(object item, string property)
        {
            var context = new GridContext(item, property);
            return context.PropertyDescriptor.Converter.ConvertToString(context, context.PropertyDescriptor.GetValue(item));
        }

        /// <summary>
        /// Only converts the text; the result is not written back to the item.
        /// </summary>
        private static object Parse(object item, string property, string text)
        {
            var context = new GridContext(item, property);
            return context.PropertyDescriptor.Converter.ConvertFromString(context, text);
        }

        [Fact]
        public void FlagConvertersShowAndParseEachProperty()
        {
            var item = new OBDELIXOlFormsCollectionItem
            {
                InspectorMode = OBDELIXOlInspectorMode.Read | OBDELIXOlInspectorMode.Compose,
                InspectorItemTypes = OBDELIXOlInspectorItemTypes.Mail | OBDELIXOlInspectorItemTypes.Recipient,
                InspectorAllowedDropRegions = OBDELIXOlInspectorAllowedDropRegions.TopSubpane | OBDELIXOlInspectorAllowedDropRegions.InspectorRegion,
                ExplorerAllowedDropRegions = OBDELIXOlExplorerAllowedDropRegions.DockLeft | OBDELIXOlExplorerAllowedDropRegions.ReadingPane,
                ExplorerItemTypes = OBDELIXOlExplorerItemTypes.Mail | OBDELIXOlExplorerItemTypes.Task,
            };

            // Each of the five properties holds two flags, so its text must join names with ';'.
            // Parsing that text must give back the same enum value.
            foreach (var property in new[] { "InspectorMode", "InspectorItemTypes", "InspectorAllowedDropRegions", "ExplorerAllowedDropRegions", "ExplorerItemTypes" })
            {
                var text = Text(item, property);
                Assert.Contains(";", text);
                var descriptor = TypeDescriptor.GetProperties(item)[property];
                // The value given is converted, with or without a context; only text is offered.
                Assert.Equal(text, descriptor.Converter.ConvertToString(descriptor.GetValue(item)));
                Assert.False(descriptor.Converter.CanConvertTo(typeof(InstanceDescriptor)));
                Assert.Equal(TypeDescriptor.GetProperties(item)[property].GetValue(item), Parse(item, property, text));
            }
            // The exact texts: names in this order, with no spaces around ';'.
            Assert.Equal("Read;Compose", Text(item, "InspectorMode"));
            Assert.Equal("Mail;Task", Text(item, "ExplorerItemTypes"));
        }

        [Fact]
        public void CollectionConvertersShowAFixedSummary()
        {
            var item = new OBDELIXOlFormsCollectionItem();

            // The converters show a fixed label and ignore the contents; a new, empty item still
            // gives these texts.
            Assert.Equal("(Folders)", new OBDELIXOlFolderNamesCollectionConverter().ConvertToString(item.FolderNames));
            Assert.Equal("(Classes)", new OBDELIXOlMessageClassesCollectionConverter().ConvertToString(item.MessageClasses));
        }

        [Fact]
        public void DropDownEditorsReturnTheCheckedFlags()
        {
            var item = new OBDELIXOlFormsCollectionItem();

            // The same GridContext serves as both descriptor context and service provider. It
            // ticks Contact and Mobile, so the result holds exactly those two flags.
            Assert.Equal(OBDELIXOlInspectorItemTypes.Contact | OBDELIXOlInspectorItemTypes.Mobile,
                new OBDELIXOlInspectorItemTypesEditor().EditValue(new GridContext(item, "InspectorItemTypes", "Contact", "Mobile"), new GridContext(item, "InspectorItemTypes", "Contact", "Mobile"), item.InspectorItemTypes));
            var regions = new GridContext(item, "InspectorAllowedDropRegions", "LeftSubpane", "InspectorRegion");
            Assert.Equal(OBDELIXOlInspectorAllowedDropRegions.LeftSubpane | OBDELIXOlInspectorAllowedDropRegions.InspectorRegion,
                new OBDELIXOlInspectorAllowedDropRegionsEditor().EditValue(regions, regions, item.InspectorAllowedDropRegions));
            var explorer = new GridContext(item, "ExplorerAllowedDropRegions", "FolderView", "DockRight");
            Assert.Equal(OBDELIXOlExplorerAllowedDropRegions.FolderView | OBDELIXOlExplorerAllowedDropRegions.DockRight,
                new OBDELIXOlExplorerAllowedDropRegionsEditor().EditValue(explorer, explorer, item.ExplorerAllowedDropRegions));
            // The edit style does not depend on the context; here another property's context is
            // passed.
            Assert.Equal(UITypeEditorEditStyle.DropDown, new OBDELIXOlInspectorItemTypesEditor().GetEditStyle(explorer));
        }

        /// <summary>
        /// Exposes the protected CreateNewItemTypes and CreateInstance. Single also checks that the
        /// editor offers exactly one item type.
        /// </summary>
        private class CollectionEditorUnderTest : OBDELIXOlFormsCollectionEditor
        {
            public CollectionEditorUnderTest() : base(typeof(OBDELIXOlFormsCollection)) { }
            public object NewItem() { return CreateInstance(CreateNewItemTypes().Single()); }
        }

        [Fact]
        public void CollectionEditorMakesThemedItemsAndTitlesItsForm()
        {
            var editor = new CollectionEditorUnderTest();
            var manager = new OBDELIXOlFormsManager();
            object item = null;
            Form shown = null;
            // The form is shown as a property grid shows it, so its stored bounds are checked on load.
            var context = new GridContext(manager, "Items") { Dialog = form =>
            {
                shown = form;
                // A Windows Forms timer ticks on this thread while ShowDialog runs its message
                // loop. After about 300 ms it makes an item through the open editor and closes the
                // form, which ends ShowDialog. Stop comes first so the handler runs only once.
                using (var closer = new Timer { Interval = 300, Enabled = true })
                {
                    closer.Tick += (sender, e) => { closer.Stop(); item = editor.NewItem(); form.Close(); };
                    form.ShowDialog();
                }
            } };

            // EditValue reaches GridContext.ShowDialog, which runs the Dialog callback; it returns
            // only after the timer has closed the form.
            editor.EditValue(context, context, manager.Items);

            // Items the editor makes come with the theme flag on. The form is titled with the
            // collection type name plus " Editor" and uses the sizable tool-window border.
            Assert.True(Assert.IsType<OBDELIXOlFormsCollectionItem>(item).UseOfficeThemeForBackground);
            Assert.Equal("OBDELIXOlFormsCollection Editor", shown.Text);
            Assert.Equal(FormBorderStyle.SizableToolWindow, shown.FormBorderStyle);
        }

        /// <summary>
        /// Each call makes a new surface rooted in an OBDELIXAddinModule, so components created
        /// through the returned host are sited as in the designer.
        /// </summary>
        private static IDesignerHost ModuleSurface()
        {
            return (IDesignerHost)new DesignSurface(typeof(OBDELIXAddinModule)).GetService(typeof(IDesignerHost));
        }

        /// <summary>
        /// A session must be open while serializers are requested and run. The CodeDom
        /// serialization provider is created by type name through reflection, with non-public
        /// constructors allowed. Each resulting statement is then rendered as C#.
        /// </summary>
        private static List<string> Serialize(IDesignerHost host, IComponent component)
        {
            var manager = new DesignerSerializationManager(host);
            using (manager.CreateSession())
            {
                ((IDesignerSerializationManager)manager).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
                    Type.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider, System.Design"), true));
                var serializer = (CodeDomSerializer)manager.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
                var statements = (CodeStatementCollection)serializer.Serialize(manager, component);
                // Comment lines are dropped, so the assertions see code statements only.
                return statements.Cast<CodeStatement>().Select(s =>
                {
                    var writer = new System.IO.StringWriter();
                    new Microsoft.CSharp.CSharpCodeProvider().GenerateCodeFromStatement(s, writer, new System.CodeDom.Compiler.CodeGeneratorOptions());
                    return writer.ToString().Trim();
                }).Where(s => !s.StartsWith("//")).ToList();
            }
        }

        [Fact]
        public void ManagerSerializesWithSetOwnerLastAndItemWithItemIdLast()
        {
            var host = ModuleSurface();
            // Explicit names make the generated code refer to this.formsManager1 and
            // this.formsItem1.
            var manager = (OBDELIXOlFormsManager)host.CreateComponent(typeof(OBDELIXOlFormsManager), "formsManager1");
            var item = (OBDELIXOlFormsCollectionItem)host.CreateComponent(typeof(OBDELIXOlFormsCollectionItem), "formsItem1");
            manager.Items.Add(item);
            item.FormClassName = "Regions.Mail";

            var managerCode = Serialize(host, manager);
            var itemCode = Serialize(host, item);

            // The serializer must put SetOwner after every other manager statement, and ItemId
            // after every other item statement. The first item added gets ItemId 1.
            Assert.Equal("this.formsManager1.SetOwner(this);", managerCode.Last());
            Assert.Contains("this.formsManager1.Items.Add(this.formsItem1);", managerCode);
            Assert.Equal("this.formsItem1.ItemId = 1;", itemCode.Last());
            Assert.Contains("this.formsItem1.FormClassName = \"Regions.Mail\";", itemCode);
        }

        [Fact]
        public void ManagerDesignerPlacementVerbsAndAssociatedComponents()
        {
            var host = ModuleSurface();
            var manager = (OBDELIXOlFormsManager)host.CreateComponent(typeof(OBDELIXOlFormsManager));
            var item = (OBDELIXOlFormsCollectionItem)host.CreateComponent(typeof(OBDELIXOlFormsCollectionItem));
            manager.Items.Add(item);
            var designer = (ComponentDesigner)host.GetDesigner(manager);

            Assert.Equal(new[] { "Reset Regions" }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
            Assert.Equal(new object[] { item }, designer.AssociatedComponents.Cast<object>());
            // A second manager on the same root is refused. Creation errors may arrive wrapped, so
            // the inner exception's message is read when there is one.
            var second = Assert.ThrowsAny<Exception>(() => host.CreateComponent(typeof(OBDELIXOlFormsManager)));
            Assert.Contains("It isn't possible to place second OBDELIXOlFormsManager component!", (second.InnerException ?? second).Message);
            // A host rooted in OBDELIXOlForm is the wrong kind of root for the manager, and
            // creating one there fails.
            var formHost = (IDesignerHost)new DesignSurface(typeof(OBDELIXOlForm)).GetService(typeof(IDesignerHost));
            var wrong = Assert.ThrowsAny<Exception>(() => formHost.CreateComponent(typeof(OBDELIXOlFormsManager)));
            Assert.Contains("inappropriate type. AddinModuleType: OBDELIXOlForm.", (wrong.InnerException ?? wrong).Message);
        }

        [Fact]
        public void ResetRegionsClearsFormAddinValuesAndItemKeysOfBothVariants()
        {
            var host = ModuleSurface();
            var designer = (ComponentDesigner)host.GetDesigner(host.CreateComponent(typeof(OBDELIXOlFormsManager)));
            // Seeds a value and a subkey under FormAddinsKeyPath in the current-user hive. Under
            // FormAddinModulesKeyPath in both hives it adds a value, a subkey named like an item
            // key, and an unrelated subkey. After the verb runs, the values must be gone, "Kept"
            // and "Other" must stay, and the item subkey must be removed.
            using (var key = Registry.CurrentUser.CreateSubKey(Utils.FormAddinsKeyPath))
            {
                key.SetValue("Region", "x");
                key.CreateSubKey("Kept").Close();
            }
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var key = root.CreateSubKey(Utils.FormAddinModulesKeyPath))
                {
                    key.SetValue("Region", "x");
                    key.CreateSubKey("obdelixolformscollectionitem7").Close();
                    key.CreateSubKey("Other").Close();
                }
            }

            // The verb ends in a message box; a timer on this thread closes it.
            using (var closer = new Timer { Interval = 300, Enabled = true })
            {
                closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                designer.Verbs[0].Invoke();
            }

            using (var key = Registry.CurrentUser.OpenSubKey(Utils.FormAddinsKeyPath))
            {
                Assert.Equal(0, key.ValueCount);
                // Names are lowercased before comparing, so the check does not depend on the case
                // in which the key names come back.
                Assert.Equal(new[] { "kept" }, key.GetSubKeyNames().Select(n => n.ToLowerInvariant()));
            }
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var key = root.OpenSubKey(Utils.FormAddinModulesKeyPath))
                {
                    Assert.Equal(0, key.ValueCount);
                    Assert.Equal(new[] { "other" }, key.GetSubKeyNames().Select(n => n.ToLowerInvariant()));
                }
                // Removes the seeded module keys from both hives so the next run starts without
                // them.
                root.DeleteSubKeyTree(Utils.FormAddinModulesKeyPath);
            }
        }

        [Fact]
        public void ItemDesignerThemesNewItems()
        {
            var host = ModuleSurface();
            var item = (OBDELIXOlFormsCollectionItem)host.CreateComponent(typeof(OBDELIXOlFormsCollectionItem));

            ((ComponentDesigner)host.GetDesigner(item)).InitializeNewComponent(null);

            Assert.True(item.UseOfficeThemeForBackground);
        }

        [Fact]
        public void FormDesignerVerbsAndItsResetRegions()
        {
            var host = (IDesignerHost)new DesignSurface(typeof(OBDELIXOlForm)).GetService(typeof(IDesignerHost));
            var designer = (ComponentDesigner)host.GetDesigner(host.RootComponent);
            using (var key = Registry.CurrentUser.CreateSubKey(Utils.FormAddinsKeyPath))
            {
                key.SetValue("Region", "x");
            }

            // The form designer offers three verbs in this order. Getting Started runs with no
            // timer, so the test relies on it returning without waiting for a window.
            Assert.Equal(new[] { "Getting Started", "Reset Regions", "About..." }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
            designer.Verbs[0].Invoke();
            using (var closer = new Timer { Interval = 300, Enabled = true })
            {
                closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                designer.Verbs[1].Invoke();
            }
            using (var key = Registry.CurrentUser.OpenSubKey(Utils.FormAddinsKeyPath))
            {
                Assert.Equal(0, key.ValueCount);
            }
        }

        [Fact]
        public void ProgIdEditorNamesTheFormClassAndItsWizardFiles()
        {
            var editor = new OBDELIXOlProgIdEditor();

            Assert.Equal("FormClassName", editor.PropertyName());
            Assert.Equal("OBDELIX Outlook Form", editor.GetWizardName());
            // The default item name depends on the id passed; these two ids give the form's .cs
            // and .vb file names.
            Assert.Equal("OBDELIXOlForm.cs", editor.GetDefaultItemName("{fae04ec0-301f-11d3-bf4b-00c04f79efbc}"));
            Assert.Equal("OBDELIXOlForm.vb", editor.GetDefaultItemName("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"));
            Assert.Equal(string.Empty, editor.GetDefaultItemName("{00000000-0000-0000-0000-000000000000}"));
        }

        [Fact]
        public void ConvertersShowUnknownForNoFlagsAndParseTrimmedTextInAnyCase()
        {
            // All three properties are zero, which must show as "Unknown" and parse back to zero.
            // Parsing trims each name, ignores case and skips names that are not flags. For
            // example, " read ; COMPOSE ;bogus" gives Read | Compose.
            var item = new OBDELIXOlFormsCollectionItem { InspectorMode = 0, ExplorerItemTypes = 0, InspectorAllowedDropRegions = 0 };

            Assert.Equal("Unknown", Text(item, "InspectorMode"));
            Assert.Equal("Unknown", Text(item, "ExplorerItemTypes"));
            Assert.Equal("Unknown", Text(item, "InspectorAllowedDropRegions"));
            Assert.Equal((OBDELIXOlInspectorMode)0, Parse(item, "InspectorMode", "Unknown"));
            Assert.Equal(OBDELIXOlInspectorMode.Read | OBDELIXOlInspectorMode.Compose, Parse(item, "InspectorMode", " read ; COMPOSE ;bogus"));
            Assert.Equal(OBDELIXOlExplorerItemTypes.Note | OBDELIXOlExplorerItemTypes.DistributionList, Parse(item, "ExplorerItemTypes", "note; distributionlist "));
            Assert.Equal(OBDELIXOlExplorerAllowedDropRegions.DockTop, Parse(item, "ExplorerAllowedDropRegions", " docktop"));
            Assert.Equal(OBDELIXOlInspectorItemTypes.TaskRequestAccept, Parse(item, "InspectorItemTypes", "taskrequestaccept"));
        }
    }
}
