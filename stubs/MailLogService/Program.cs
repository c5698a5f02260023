// Stand-in for the Galbemex Business mail-log server, which is not part of this project: it hosts
// IGalbemexBusinessExchangeSynchronizerMailLogService (WCF, BasicHttpBinding) on 127.0.0.1 over a
// data file of its own (maillog-data.xml). Searches filter that data; each list a search box shows
// starts with a blank entry, its "no choice"; MailLogFilePath creates and names a folder for the
// stored mails; MailLogLogItems prints what it is given.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using LannoLin.Logmail.MailService;

namespace MailLogService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class MailLogService : IGalbemexBusinessExchangeSynchronizerMailLogService
    {
        private readonly XElement data;
        private readonly string mailFolder;

        public MailLogService(string dataFile, string mailFolder)
        {
            this.data = XElement.Load(dataFile);
            this.mailFolder = Path.GetFullPath(mailFolder);
        }

        public static ServiceHost Open(string address, string dataFile, string mailFolder)
        {
            var host = new ServiceHost(new MailLogService(dataFile, mailFolder), new Uri(address));
            host.AddServiceEndpoint(typeof(IGalbemexBusinessExchangeSynchronizerMailLogService), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        private static bool Matches(string searchVal, params string[] texts)
        {
            return string.IsNullOrEmpty(searchVal) || texts.Any(t => t != null && t.IndexOf(searchVal, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static int Number(XElement element, string name)
        {
            return (int?)element.Attribute(name) ?? 0;
        }

        private Associate ToAssociate(XElement element)
        {
            var associate = new Associate
            {
                SoId = Number(element, "id"),
                Name = (string)element.Attribute("name"),
                EMail = (string)element.Attribute("email"),
                Type = (Associate.AssociateType)Enum.Parse(typeof(Associate.AssociateType), (string)element.Attribute("type")),
                EmployeeNo = Number(element, "employeeNo"),
                CustomerNo = Number(element, "customerNo"),
                SupplierNo = Number(element, "supplierNo"),
                ContactFor = Number(element, "contactFor"),
            };
            if (associate.ContactFor > 0)
            {
                associate.ContactForAssociate = ToAssociate(data.Elements("associate").First(a => Number(a, "id") == associate.ContactFor));
            }
            return associate;
        }

        private List<Associate> Associates()
        {
            return data.Elements("associate").Select(ToAssociate).ToList();
        }

        private static List<T> WithBlank<T>(T blank, IEnumerable<T> items)
        {
            return new[] { blank }.Concat(items).ToList();
        }

        private List<DocLinkItem> DocLinks(int index, string searchVal)
        {
            var items = data.Elements("list").Where(l => Number(l, "index") == index).Elements("item")
                .Select(i => new DocLinkItem { Id = (string)i.Attribute("id"), Text = (string)i.Attribute("text") })
                .Where(i => Matches(searchVal, i.Id, i.Text));
            return WithBlank(new DocLinkItem { Id = string.Empty, Text = string.Empty }, items);
        }

        public string MailLogFilePath(int clientIndex)
        {
            var folder = Path.Combine(mailFolder, "firm" + clientIndex);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public bool MailLogLogItems(List<MailLogTransferItem> items, MailLogDataItem data, int clientIndex)
        {
            Console.WriteLine("[mail-log] firm {0}: logged {1} item(s)", clientIndex, items.Count);
            foreach (var item in items)
            {
                Console.WriteLine("[mail-log]   {0} -> {1}", item.Subject, item.FilePath);
                foreach (var child in item.Childs ?? new List<MailLogTransferItem>())
                {
                    Console.WriteLine("[mail-log]     attachment {0}", child.FilePath);
                }
            }
            Console.WriteLine("[mail-log]   subject '{0}', associate {1}, contact {2}, sending {3}, overwrite {4}, attachments {5}",
                data.Subject, Describe(data.Associate), Describe(data.Contact), data.Sending, data.OverwriteInfo, data.TransferAttachments);
            Console.WriteLine("[mail-log]   links R1 {0}, R2 {1}, R3 {2}, product {3}, order {4}, group {5}",
                Describe(data.R1), Describe(data.R2), Describe(data.R3), Describe(data.Product), Describe(data.Order), Describe(data.DocGroup));
            return true;
        }

        private static string Describe(Associate associate)
        {
            return associate == null ? "-" : associate.SoId + " " + associate.Name;
        }

        private static string Describe(DocLinkItem item)
        {
            return item == null || string.IsNullOrEmpty(item.Id) ? "-" : item.Id + " " + item.Text;
        }

        public List<AssociateWithLabelItem> GetAssociateWith(int clientIndex)
        {
            return data.Elements("label").Select(l => new AssociateWithLabelItem
            {
                AssociateWith = (AssociateWithLabelItem.AssociateWithType)Enum.Parse(typeof(AssociateWithLabelItem.AssociateWithType), (string)l.Attribute("list")),
                Header = (string)l.Attribute("header"),
            }).ToList();
        }

        public List<DocLinkItem> FindDocLinkItems(string searchVal, int index, int clientIndex)
        {
            return DocLinks(index, searchVal);
        }

        public List<List<DocLinkItem>> GetDocLinkItems(int clientIndex)
        {
            return Enumerable.Range(0, 6).Select(index => DocLinks(index, null)).ToList();
        }

        public List<Associate> FindAssociateByEmails(List<string> emails, int clientIndex)
        {
            return Associates().Where(a => a.EMail != null && (emails ?? new List<string>()).Contains(a.EMail, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        public List<Associate> GetAllAssociates(int clientIndex)
        {
            return Associates();
        }

        /// <summary>
        /// Persons of a company when companyId is above 0; a name or an id that contains the text.
        /// </summary>
        public List<Associate> FindAssociates(string searchNameOrId, int clientIndex, Associate.AssociateType type, int companyId)
        {
            var found = Associates().Where(a => a.Type == type && Matches(searchNameOrId, a.Name, a.SoId.ToString())
                && (type != Associate.AssociateType.Person || companyId <= 0 || a.ContactFor == companyId));
            return WithBlank(new Associate { Name = string.Empty, Type = type }, found);
        }

        public List<DocLinkItem> GetFirms(string loggingAssociateAddress)
        {
            return data.Elements("firm").Select(f => new DocLinkItem { Id = (string)f.Attribute("id"), Text = (string)f.Attribute("text") }).ToList();
        }
    }

    public static class Program
    {
        private static string Setting(string[] args, string argument, string key)
        {
            var given = args.FirstOrDefault(a => a.StartsWith(argument + "="));
            return given != null ? given.Substring(argument.Length + 1) : ConfigurationManager.AppSettings[key];
        }

        public static void Main(string[] args)
        {
            string address = Setting(args, "address", "Address");
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting(args, "data", "DataFile"));
            string folder = Setting(args, "folder", "MailFolder");

            MailLogService.Open(address, dataFile, folder);
            Console.WriteLine("[mail-log] service at {0}, data {1}, mails under {2}; press Enter to end", address, dataFile, Path.GetFullPath(folder));
            Console.ReadLine();
            Environment.Exit(0);
        }
    }
}
