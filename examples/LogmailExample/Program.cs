using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LannoLin.Logmail.Addin;

namespace LogmailExample
{
    /// <summary>
    /// Does the mail client's and the framework's part, and no more: starts the mail-client
    /// stand-in, loads the add-in module, then sends a mail, which lands in Sent Items.
    /// Arguments: SUBJECT RECIPIENTS [ATTACHMENT...], recipients separated by ';'.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LogmailExample.exe SUBJECT \"RECIPIENT[;RECIPIENT...]\" [ATTACHMENT...]");
                return 2;
            }
            Application.EnableVisualStyles();

            var outlook = new Outlook.Application(ConfigurationManager.AppSettings["UserName"], ConfigurationManager.AppSettings["UserAddress"]);
            var module = new AddinModule();
            module.ConnectToHost(outlook);

            var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
            mail.Subject = args[0];
            mail.Body = "Sent by the Logmail example.";
            foreach (var recipient in args[1].Split(';').Where(r => r.Trim().Length > 0))
            {
                mail.Recipients.Add(recipient);
            }
            foreach (var file in args.Skip(2))
            {
                mail.Attachments.Add(Path.GetFullPath(file));
            }
            Console.WriteLine("Sending '{0}' to {1} with {2} attachment(s)", mail.Subject, mail.To, mail.Attachments.Count);
            mail.Send();
            Console.WriteLine("Done");
            return 0;
        }
    }
}
