using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace LannoLin.Logmail.Presentation.Behaviors
{
    public partial class ComboboxItemToTextForward : Component
    {
        private ComboBox comboBox;
        /// <summary>
        /// Gets or sets the combobox which selected item should be forwarded to Control's text.
        /// </summary>
        public ComboBox ComboBox
        {
            get
            {
                return comboBox;
            }
            set
            {
                // The old combobox is unhooked before the field changes, so only the current one
                // drives Control.
                Unlink(comboBox);
                this.comboBox = value;
                Link(comboBox);
                // Syncs immediately so Control shows the current selection without waiting for a
                // change event.
                UpdateControl(control, comboBox);
            }
        }
        
        private Control control;
        /// <summary>
        /// Gets or sets the control which text should be equal to the selected item of <see cref="ComboBox"/>.
        /// </summary>
        public Control Control
        {
            get
            {
                return control;
            }
            set
            {
                this.control = value;
                UpdateControl(control, comboBox);
            }
        }

        private string displayMember;
        /// <summary>
        /// Gets or sets the name (property name) of the property which value should be shown in the control <see cref="Control"/>.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return displayMember;
            }
            set
            {
                this.displayMember = value;
                UpdateControl(control, comboBox);
            }
        }

        private void UpdateControl(Control control, ComboBox comboBox)
        {
            if (control != null && comboBox != null)
            {
                // Control gets an empty string when nothing is selected, the property is absent,
                // or its value is null.
                control.Text = GetDisplayText(comboBox, displayMember);
            }
        }

        private void Unlink(ComboBox comboBox)
        {
            if (comboBox != null)
            {
                comboBox.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
            }
        }

        private void Link(ComboBox comboBox)
        {
            if (comboBox != null)
            {
                comboBox.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            }
        }

        private string GetDisplayText(ComboBox comboBox, string displayMember)
        {
            object selected = comboBox.SelectedItem;
            if (selected != null)
            {
                Type type = selected.GetType();
                // The property is looked up by name on the runtime type of the selected item; with
                // no DisplayMember there is none.
                PropertyInfo property = displayMember == null ? null : type.GetProperty(displayMember);
                if (property != null)
                {
                    object value = property.GetValue(selected, null);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            return string.Empty;
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (control != null)
            {
                // Reads the comboBox field rather than sender. These are the same object because
                // Link subscribes only the current combobox.
                control.Text = GetDisplayText(comboBox, displayMember);
            }
        }

        public ComboboxItemToTextForward()
        {
            InitializeComponent();
        }

        public ComboboxItemToTextForward(IContainer container)
        {
            // Registering with the container lets the component be disposed together with its
            // owner.
            container.Add(this);
            InitializeComponent();
        }
    }
}
