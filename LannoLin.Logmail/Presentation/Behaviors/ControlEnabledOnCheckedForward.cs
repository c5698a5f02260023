using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LannoLin.Logmail.Presentation.Behaviors
{
    public partial class ControlEnabledOnCheckedForward : Component
    {
        private CheckBox checkBox;
        /// <summary>
        /// Gets or sets the control which 'Checked' property should be forwarded to <see cref="Control"/>'s 'Enabled' property.
        /// </summary>
        public CheckBox CheckBox
        {
            get
            {
                return checkBox;
            }
            set
            {
                // The old checkbox is unhooked first, so a replaced checkbox no longer toggles
                // Control.
                Unlink(checkBox);
                this.checkBox = value;
                Link(checkBox);
                UpdateControl(control, checkBox);
            }
        }

        private Control control;
        /// <summary>
        /// Gets or sets the control which 'Enabled' property should be set to the 'Checked' property of <see cref="CheckBox"/>.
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
                UpdateControl(control, checkBox);
            }
        }

        /// <summary>
        /// Does nothing until both CheckBox and Control are set, so the order in which they are
        /// assigned does not matter.
        /// </summary>
        private void UpdateControl(Control control, CheckBox checkBox)
        {
            if (control != null && checkBox != null)
            {
                // With Invert on, a checked box disables Control; with it off, a checked box
                // enables it.
                control.Enabled = invert ? !checkBox.Checked : checkBox.Checked;
            }
        }

        private bool invert;
        /// <summary>
        /// Gets or sets whether set the inverted value of a source property to the target property or not.
        /// </summary>
        public bool Invert
        {
            get
            {
                return invert;
            }
            set
            {
                this.invert = value;
                UpdateControl(control, checkBox);
            }
        }

        private void Unlink(CheckBox checkBox)
        {
            if (checkBox != null)
            {
                checkBox.CheckedChanged -= checkBox_CheckedChanged;
            }
        }

        private void Link(CheckBox checkBox)
        {
            if (checkBox != null)
            {
                checkBox.CheckedChanged += checkBox_CheckedChanged;
            }
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for programmatic changes, so Control follows those too.
            UpdateControl(control, checkBox);
        }

        #region constructors

        public ControlEnabledOnCheckedForward()
        {
            InitializeComponent();
        }

        public ControlEnabledOnCheckedForward(IContainer container)
        {
            // Registering with the container lets the component be disposed together with its
            // owner.
            container.Add(this);
            InitializeComponent();
        }

        #endregion
    }
}
