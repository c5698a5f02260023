using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using LannoLin.Logmail.Business.Events;
using LannoLin.Logmail.Business.Logic;
using LannoLin.Logmail.Logging;
using LannoLin.Logmail.MailService;
using LannoLin.Logmail.Presentation.Forms;
using LannoLin.Logmail.Utils;
using ObroVik.MSO;

namespace LannoLin.Logmail.Addin
{
    /// <summary>
    /// The add-in the framework starts in the mail client: once started it opens a channel to the
    /// mail-log service and watches Sent Items; each mail sent opens the Mail Properties form, and
    /// on OK the mail is stored and logged.
    /// </summary>
    public class AddinModule : OBDELIXAddinModule
    {
        private IGalbemexBusinessExchangeSynchronizerMailLogService channel;
        private OutlookItemsEvents sentItemsEvents;

        public AddinModule()
        {
            this.AddinStartupComplete += AddinModule_AddinStartupComplete;
        }

        public Outlook.Application OutlookApp
        {
            get { return (Outlook.Application)this.HostApplication; }
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            // The form calls the service from its own thread; under Mono a WCF reply waits for
            // the Windows Forms context of that busy thread, so none is installed.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Logger.Log(LoggingLevel.Info, "Connecting to the mail-log service at " + AddinSettings.ServiceAddress);
            this.channel = new ChannelFactory<IGalbemexBusinessExchangeSynchronizerMailLogService>(
                new BasicHttpBinding(), new EndpointAddress(AddinSettings.ServiceAddress)).CreateChannel();
            this.sentItemsEvents = new OutlookItemsEvents(this, this);
            this.sentItemsEvents.ConnectTo(Outlook.OlDefaultFolders.olFolderSentMail, true);
        }

        public void sentFolderAdd(object item)
        {
            Outlook.MailItem mail = item as Outlook.MailItem;
            if (mail == null)
                return;

            string currentUser = this.OutlookApp.Session.CurrentUser.Address;
            var addresses = MailLogging.GetAddressEntries(mail, currentUser);
            using (var form = new EmailPropertiesForm())
            {
                form.Channel = this.channel;
                form.CurrentUserMailAddress = currentUser;
                form.Subject = mail.Subject;
                form.Sending = true;
                form.mailWasReceived = false;
                form.TransferAttachments = mail.Attachments.Count > 0;
                form.initialEmailAddresses = addresses;
                form.initialEmailAddressesString = addresses.Select(a => a.Address).Distinct().ToList();
                form.ShowLinkedLists = true;
                form.PreloadLinkedLists = true;
                form.Firms = this.channel.GetFirms(currentUser);
                form.loadInitialData();

                if (form.ShowDialog() == DialogResult.OK)
                {
                    bool logged = MailLogging.StoreAndLog(this.channel, mail, form.MailLogData, form.SelectedFirmIndex);
                    Logger.Log(LoggingLevel.Info, "Mail '" + mail.Subject + "' " + (logged ? "logged" : "not logged"));
                }
            }
        }
    }
}
