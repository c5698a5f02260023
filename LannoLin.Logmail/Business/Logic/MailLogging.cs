using System.Collections.Generic;
using System.Linq;
using LannoLin.Logmail.Business.Entities;
using LannoLin.Logmail.Business.Utils;
using LannoLin.Logmail.MailService;

namespace LannoLin.Logmail.Business.Logic
{
    /// <summary>
    /// Reads a mail's addresses for the Mail Properties form, and stores and logs a mail to the
    /// Galbemex Business mail-log service.
    /// </summary>
    public static class MailLogging
    {
        /// <summary>
        /// The sender, each recipient, and the mailbox owner (the session's user).
        /// </summary>
        public static List<MailItemAddressEntry> GetAddressEntries(Outlook.MailItem mail, string currentUserAddress)
        {
            var entries = new List<MailItemAddressEntry>();
            if (!string.IsNullOrEmpty(mail.SenderEmailAddress))
                entries.Add(new MailItemAddressEntry(mail.SenderEmailAddress, MailItemAddressEntry.AddressType.From));
            var recipients = mail.Recipients;
            for (int i = 1; i <= recipients.Count; i++)
                entries.Add(new MailItemAddressEntry(recipients.Item(i).Address, MailItemAddressEntry.AddressType.To));
            entries.Add(new MailItemAddressEntry(currentUserAddress, MailItemAddressEntry.AddressType.Owner));
            return entries;
        }

        /// <summary>
        /// Stores the mail into the folder the service names for the firm and logs the stored
        /// files with the data; false when nothing could be stored or the service refused.
        /// </summary>
        public static bool StoreAndLog(IGalbemexBusinessExchangeSynchronizerMailLogService channel, Outlook.MailItem mail, MailLogDataItem data, int clientIndex)
        {
            string folder = channel.MailLogFilePath(clientIndex);
            List<MailItemToGalbemex> stored = MailSerializer.StoreMessageToDisk(mail, data.TransferAttachments, false, folder);
            if (stored == null)
                return false;
            return channel.MailLogLogItems(stored.Select(item => item.ToTransferItem()).ToList(), data, clientIndex);
        }
    }
}
