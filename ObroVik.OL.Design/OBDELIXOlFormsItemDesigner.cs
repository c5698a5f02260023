using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    /// <summary>
    /// Designer for form items; new items get the office-theme background turned on by default.
    /// </summary>
    public class OBDELIXOlFormsItemDesigner : ADXXFormsItemDesigner
    {
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Runs after the base initialisation so that this default replaces whatever the base
            // sets. The cast yields null, and the assignment throws, if instance is not an
            // OBDELIXOlFormsCollectionItem.
            base.InitializeNewComponent(defaultValues);
            (instance as OBDELIXOlFormsCollectionItem).UseOfficeThemeForBackground = true;
        }

        internal override Type FormType()
        {
            return typeof(OBDELIXOlForm);
        }
    }
}
