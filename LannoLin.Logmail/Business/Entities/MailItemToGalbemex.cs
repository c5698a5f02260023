/*
 * Models a stored mail file together with the files stored with it, and turns that tree into the
 * service's transfer items.
 */
using System.Collections.Generic;
using System.Linq;
using LannoLin.Logmail.MailService;

namespace LannoLin.Logmail.Business.Entities
{
    /// <summary>
    /// A file stored from a mail, with the attachments stored beside it.
    /// </summary>
    public class MailItemToGalbemex
    {
        public MailItemToGalbemex(string subject, string filePath)
        {
            Subject = subject;
            FilePath = filePath;
            // Childs starts empty, never null, so ToTransferItem can always enumerate it.
            Childs = new List<MailItemToGalbemex>();
        }

        public string Subject { get; private set; }

        public string FilePath { get; private set; }

        public List<MailItemToGalbemex> Childs { get; private set; }

        public MailLogTransferItem ToTransferItem()
        {
            // Children are converted recursively, so each nesting level becomes a nested
            // MailLogTransferItem list, rebuilt on every call.
            return new MailLogTransferItem { Subject = Subject, FilePath = FilePath, Childs = Childs.Select(c => c.ToTransferItem()).ToList() };
        }
    }
}
