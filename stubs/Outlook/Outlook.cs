// Stand-in for the mail client's object model (namespace Outlook, as a type-library import names
// it), which is not part of this project: an application with one session and its default
// folders, folder items that raise an item-added event, mail items with recipients and
// attachments that really write their files, and the session's current user. Only what the
// project's code calls is here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Outlook
{
    public enum OlDefaultFolders { olFolderSentMail = 5 }

    public enum OlSaveAsType { olMSG = 3, olHTML = 5 }

    public enum OlAttachmentType { olByValue = 1, olOLE = 6 }

    public enum OlItemType { olMailItem = 0 }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);

    public class Application
    {
        public Application(string userName, string userAddress)
        {
            Session = new NameSpace(this, new Recipient(userName, userAddress));
        }

        public NameSpace Session { get; private set; }

        /// <summary>
        /// The item type is ignored: every call returns a new MailItem, where Outlook creates an
        /// item of the requested type.
        /// </summary>
        public object CreateItem(OlItemType itemType)
        {
            return new MailItem(this);
        }
    }

    public class NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> folders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal NameSpace(Application application, Recipient currentUser)
        {
            Application = application;
            CurrentUser = currentUser;
        }

        public Application Application { get; private set; }

        public Recipient CurrentUser { get; private set; }

        /// <summary>
        /// Each folder type gets one empty in-memory folder, made on first request and reused
        /// later, where Outlook returns the folder of the default store.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            MAPIFolder folder;
            if (!folders.TryGetValue(folderType, out folder))
            {
                folders[folderType] = folder = new MAPIFolder();
            }
            return folder;
        }
    }

    public class MAPIFolder
    {
        internal MAPIFolder()
        {
            Items = new Items();
        }

        public Items Items { get; private set; }
    }

    /// <summary>
    /// A folder's items; only adding raises an event here.
    /// </summary>
    public class Items
    {
        private readonly List<object> items = new List<object>();

        public event ItemsEvents_ItemAddEventHandler ItemAdd;

        internal void Add(object item)
        {
            items.Add(item);
            var handler = ItemAdd;
            if (handler != null)
            {
                handler(item);
            }
        }
    }

    public class Recipient
    {
        internal Recipient(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; private set; }

        public string Address { get; private set; }
    }

    public class Recipients
    {
        private readonly List<Recipient> recipients = new List<Recipient>();

        public int Count
        {
            get { return recipients.Count; }
        }

        public Recipient Item(int index)
        {
            return recipients[index - 1];
        }

        /// <summary>
        /// "Name &lt;address&gt;" or a bare address.
        /// </summary>
        public Recipient Add(string name)
        {
            var open = name.IndexOf('<');
            var recipient = open < 0
                ? new Recipient(name.Trim(), name.Trim())
                : new Recipient(name.Substring(0, open).Trim(), name.Substring(open + 1).TrimEnd('>', ' '));
            recipients.Add(recipient);
            return recipient;
        }
    }

    public class Attachment
    {
        private readonly string source;

        internal Attachment(string source, OlAttachmentType type)
        {
            this.source = source;
            FileName = Path.GetFileName(source);
            Type = type;
        }

        public string FileName { get; private set; }

        public OlAttachmentType Type { get; private set; }

        public void SaveAsFile(string path)
        {
            // The file is read from the source path only now, so a source changed or deleted after
            // Add shows here, where Outlook keeps the attached content in the item.
            File.Copy(source, path);
        }
    }

    public class Attachments
    {
        private readonly List<Attachment> attachments = new List<Attachment>();

        public int Count
        {
            get { return attachments.Count; }
        }

        public Attachment Item(int index)
        {
            return attachments[index - 1];
        }

        /// <summary>
        /// Attaches the file as it is now.
        /// </summary>
        public Attachment Add(string source, OlAttachmentType type = OlAttachmentType.olByValue)
        {
            var attachment = new Attachment(source, type);
            attachments.Add(attachment);
            return attachment;
        }
    }

    public class MailItem
    {
        private readonly Application application;

        internal MailItem(Application application)
        {
            this.application = application;
            Recipients = new Recipients();
            Attachments = new Attachments();
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public Recipients Recipients { get; private set; }

        public Attachments Attachments { get; private set; }

        public string SenderName { get; private set; }

        public string SenderEmailAddress { get; private set; }

        public DateTime SentOn { get; private set; }

        public string To
        {
            // Read-only here, where Outlook's To can also be set.
            get { return string.Join("; ", Enumerable.Range(1, Recipients.Count).Select(i => Recipients.Item(i).Name)); }
        }

        /// <summary>
        /// Sends as the session's user: the item is stamped and lands in Sent Items.
        /// </summary>
        public void Send()
        {
            var user = application.Session.CurrentUser;
            SenderName = user.Name;
            SenderEmailAddress = user.Address;
            SentOn = DateTime.Now;
            // The same object lands in Sent Items at once, so ItemAdd handlers run inside Send and
            // get this item.
            application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail).Items.Add(this);
        }

        /// <summary>
        /// Writes the message as headers and body: plain text for olMSG and olTXT, a page for
        /// olHTML.
        /// </summary>
        public void SaveAs(string path, OlSaveAsType type)
        {
            var headers = new[]
            {
                "From: " + SenderName + " <" + SenderEmailAddress + ">",
                "To: " + string.Join("; ", Enumerable.Range(1, Recipients.Count).Select(i => Recipients.Item(i).Name + " <" + Recipients.Item(i).Address + ">")),
                "Sent: " + SentOn.ToString("s"),
                "Subject: " + Subject,
                "Attachments: " + string.Join("; ", Enumerable.Range(1, Attachments.Count).Select(i => Attachments.Item(i).FileName)),
            };
            // For olMSG this writes the same plain text, not Outlook's binary message format.
            var text = type == OlSaveAsType.olHTML
                ? "<html><body><pre>" + WebUtility.HtmlEncode(string.Join("\n", headers)) + "</pre><p>" + WebUtility.HtmlEncode(Body) + "</p></body></html>"
                : string.Join("\r\n", headers) + "\r\n\r\n" + Body;
            File.WriteAllText(path, text, Encoding.UTF8);
        }
    }
}
