/*
 * Hands every item reported as added to the add-in module's sentFolderAdd, and accepts change and
 * remove notifications without doing anything.
 */
namespace LannoLin.Logmail.Business.Events
{
    using ObroVik.MSO;

    public class OutlookItemsEvents : OBDELIXOutlookItemsEvents
    {
        /// <summary>
        /// Set once at construction so ProcessItemAdd can forward items to it.
        /// </summary>
        private Logmail.Addin.AddinModule addinModule;

        public OutlookItemsEvents(OBDELIXAddinModule module, Logmail.Addin.AddinModule addinModule) : base(module)
        {
            this.addinModule = addinModule;
        }

        public override void ProcessItemAdd(object item)
        {
            addinModule.sentFolderAdd(item);
        }

        public override void ProcessItemChange(object item)
        {
        }

        public override void ProcessItemRemove()
        {
        }
    }
}
