/*
 * Supplies the form-specific settings to OBDELIXProgIdEditor: the property name it edits, a wizard
 * name, and a default file name chosen by the kind of project.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    public class OBDELIXOlProgIdEditor : OBDELIXProgIdEditor
    {
        public override string PropertyName()
        {
            return  "FormClassName";
        }

        public override string GetWizardName()
        {
            return "OBDELIX Outlook Form";
        }

        public override string GetDefaultItemName(string ProjectKind)
        {
            // The kind is upper-cased before matching, so the literals must stay upper-case; any
            // other kind yields an empty name.
            switch (ProjectKind.ToUpper())
            {
                case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                    return "OBDELIXOlForm.cs";
                case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                    return "OBDELIXOlForm.vb";
            }
            return string.Empty;
        }
    }
}
