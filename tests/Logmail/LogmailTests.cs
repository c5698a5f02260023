/*
 * Exercises the mail-logging add-in against the mail-log service hosted in this process. The class
 * fixture opens the service once for all tests, on a free loopback port over maillog-data.xml with
 * a temp folder for stored mails, and hands out channels. One test sends a mail through the add-in
 * module, clicks OK on the properties form from a timer, and checks the stored message, attachment
 * and console output. Others load EmailPropertiesForm or ComboBoxSearch directly to check lookups,
 * search results and highlighting. The last two cover MailSerializer storing messages and
 * FileUtils building file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Windows.Forms;
using LannoLin.Logmail.Addin;
using LannoLin.Logmail.Business.Entities;
using LannoLin.Logmail.Business.Utils;
using LannoLin.Logmail.MailService;
using LannoLin.Logmail.Presentation;
using LannoLin.Logmail.Presentation.Forms;
using LannoLin.Logmail.Utils;
using Xunit;

namespace Enterprise.Tests.Logmail
{
    /// <summary>
    /// The mail-log service stand-in, hosted in this process on a free port of 127.0.0.1 over its
    /// data file, with a folder of its own for stored mails.
    /// </summary>
    public sealed class MailLogServiceFixture : IDisposable
    {
        /// <summary>
        /// Kept only so Dispose can abort it.
        /// </summary>
        private readonly ServiceHost host;

        public MailLogServiceFixture()
        {
            // Port 0 lets the OS choose a free loopback port. The listener is stopped before the
            // service binds the address built from it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/MailLogService";
            listener.Stop();
            Folder = Path.Combine(Path.GetTempPath(), "maillog-" + Guid.NewGuid());
            // Every test in LogmailTests shares this host and folder, so files stored by one test
            // remain for the rest of the run.
            host = MailLogService.MailLogService.Open(Address, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "maillog-data.xml"), Folder);
            // The form calls the service from the test's thread, as the add-in module sets up.
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public string Address { get; private set; }
        public string Folder { get; private set; }

        /// <summary>
        /// Each call builds a new factory and channel over basic HTTP, so a form and a search box
        /// never share one.
        /// </summary>
        public IGalbemexBusinessExchangeSynchronizerMailLogService Channel()
        {
            return new ChannelFactory<IGalbemexBusinessExchangeSynchronizerMailLogService>(new BasicHttpBinding(), new EndpointAddress(Address)).CreateChannel();
        }

        public void Dispose()
        {
            // Abort stops the host at once, without waiting for calls in progress.
            host.Abort();
        }
    }

    /// <summary>
    /// xUnit creates one MailLogServiceFixture for the whole class and passes it to each test
    /// instance's constructor.
    /// </summary>
    public class LogmailTests : IClassFixture<MailLogServiceFixture>
    {
        private readonly MailLogServiceFixture service;

        public LogmailTests(MailLogServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// Searches child controls recursively by name. Single throws if the name is missing or
        /// found more than once.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Builds the state the form is loaded with: each recipient as a To entry plus the current
        /// user as Owner, kept both as entries and as plain strings. Firms are then fetched from
        /// the service before loadInitialData runs.
        /// </summary>
        private EmailPropertiesForm LoadForm(params string[] recipients)
        {
            var entries = recipients.Select(r => new MailItemAddressEntry(r, MailItemAddressEntry.AddressType.To))
                .Concat(new[] { new MailItemAddressEntry("uma@galbemex.example", MailItemAddressEntry.AddressType.Owner) }).ToList();
            var form = new EmailPropertiesForm
            {
                Channel = service.Channel(),
                CurrentUserMailAddress = "uma@galbemex.example",
                initialEmailAddresses = entries,
                initialEmailAddressesString = entries.Select(e => e.Address).ToList(),
                ShowLinkedLists = true,
                PreloadLinkedLists = true,
            };
            form.Firms = form.Channel.GetFirms("uma@galbemex.example");
            form.loadInitialData();
            return form;
        }

        [Fact]
        public void SentMailOpensTheFormAndOnOkIsStoredAndLogged()
        {
            // The add-in takes its service address from AddinSettings, so it is pointed at the
            // fixture before the module connects.
            AddinSettings.ServiceAddress = service.Address;
            var outlook = new Outlook.Application("Uma User", "uma@galbemex.example");
            var module = new AddinModule();
            module.ConnectToHost(outlook);
            var attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "spec");
            var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
            mail.Subject = "Offer 7";
            mail.Recipients.Add("Alice Archer <alice@acme.example>");
            mail.Attachments.Add(attachment);
            EmailPropertiesForm shown = null;
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured to check the lines printed while sending. It is restored
            // after Send returns.
            Console.SetOut(output);

            // Send does not return while the properties form is open. This WinForms timer ticks on
            // the same thread's message loop, finds the visible form and clicks OK so that Send
            // can finish.
            using (var clicker = new Timer { Interval = 200, Enabled = true })
            {
                clicker.Tick += (sender, e) =>
                {
                    shown = Application.OpenForms.OfType<EmailPropertiesForm>().FirstOrDefault(f => f.Visible);
                    if (shown != null)
                    {
                        // The timer is stopped before the click, so a later tick cannot click
                        // another form.
                        clicker.Stop();
                        Find<Button>(shown, "btnOk").PerformClick();
                    }
                };
                mail.Send();
            }
            Console.SetOut(console);

            // shown is set only by the timer. If the form never appeared, shown is null and this
            // line throws.
            Assert.Equal("Offer 7", shown.Subject);
            // The message is stored as the subject plus .msg under the firm1 folder. Its
            // attachment goes in a subfolder named after the subject.
            var stored = Path.Combine(service.Folder, "firm1", "Offer 7.msg");
            Assert.Contains("To: Alice Archer <alice@acme.example>", File.ReadAllText(stored));
            Assert.Equal("spec", File.ReadAllText(Path.Combine(service.Folder, "firm1", "Offer 7", Path.GetFileName(attachment))));
            Assert.Contains("Offer 7 -> " + stored, output.ToString());
            // The printed line records the associate id 10 and contact id 20 matched from the
            // recipient, with sending true.
            Assert.Contains("associate 10 Acme Construction, contact 20 Alice Archer, sending True", output.ToString());
        }

        [Fact]
        public void FormLoadsFirmsLabelsListsAndMatchesTheKnownRecipient()
        {
            using (var form = LoadForm("alice@acme.example"))
            {
                // The data file has two firms for this user, and the form selects index 1.
                Assert.Equal(2, form.Firms.Count);
                Assert.Equal(1, form.SelectedFirmIndex);
                // The user label combines the id 30 and the user's name from the data.
                Assert.Equal("30 - Uma User", Find<Label>(form, "lblUser").Text);
                Assert.Equal("Project", Find<Label>(form, "lblR1").Text);
                // The first linked list is labelled Project, and cbbR1 offers 4 items for it.
                Assert.Equal(4, Find<ComboBox>(form, "cbbR1").Items.Count);
                Assert.Equal("Acme Construction", form.Associate.Name);
                Assert.Equal("Alice Archer", form.Contact.Name);
                // A known recipient fills both associate and contact. So OverwriteInfo stays off
                // and the associate box is disabled.
                Assert.False(form.OverwriteInfo);
                Assert.False(Find<ComboBox>(form, "cbbAssociate").Enabled);
            }
        }

        [Fact]
        public void UnknownRecipientLeavesEditModeOnWithAllCompaniesToChoose()
        {
            using (var form = LoadForm("nobody@unknown.example"))
            {
                var associates = Find<ComboBox>(form, "cbbAssociate");

                // With no match, OverwriteInfo turns on and the associate box is enabled. It lists
                // an empty first entry followed by the two companies.
                Assert.True(form.OverwriteInfo);
                Assert.True(associates.Enabled);
                Assert.Equal(new[] { "", "Acme Construction", "Bolt Suppliers" }, associates.Items.Cast<Associate>().Select(a => a.Name));
                Assert.Null(form.Associate);
            }
        }

        [Fact]
        public void SupplierRecipientFillsOnlyTheAssociateAndMissingUserShowsNotFound()
        {
            // Firms are not loaded here and the user address is unknown. The user label reads Not
            // found, and a second label shows the address.
            using (var form = new EmailPropertiesForm { Channel = service.Channel(), CurrentUserMailAddress = "someone@else.example" })
            {
                // Only the associate is set from this address; Contact stays null and
                // OverwriteInfo stays false.
                form.initialEmailAddresses = new List<MailItemAddressEntry> { new MailItemAddressEntry("ORDERS@bolt.example", MailItemAddressEntry.AddressType.To) };
                form.initialEmailAddressesString = new List<string> { "ORDERS@bolt.example" };
                form.loadInitialData();

                Assert.Equal("Not found", Find<Label>(form, "lblUser").Text);
                Assert.Equal("someone@else.example", Find<Label>(form, "lblNotFoundMailAddress").Text);
                Assert.Null(form.Contact);
                Assert.Equal("Bolt Suppliers", form.Associate.Name);
                Assert.False(form.OverwriteInfo);
            }
        }

        /// <summary>
        /// Exposes the protected key handlers, so a test can simulate typed text followed by a
        /// finishing key.
        /// </summary>
        private class TypedSearchBox : ComboBoxSearch
        {
            public void Type(string text, Keys finish)
            {
                Text = text;
                OnKeyDown(new KeyEventArgs(finish));
                OnKeyUp(new KeyEventArgs(Keys.A));
                var until = DateTime.Now.AddSeconds(3);
                // The loop runs while the box has focus or nothing past the empty first item is
                // selected, giving up after 3 seconds. DoEvents lets queued search work run
                // meanwhile.
                while (DateTime.Now < until && (Focused || SelectedIndex <= 0))
                {
                    Application.DoEvents();
                }
            }
        }

        [Fact]
        public void SearchBoxFindsDocLinksAndCompletesTheTypedText()
        {
            using (var form = new Form())
            {
                var box = new TypedSearchBox();
                form.Controls.Add(box);
                box.setChannel(service.Channel());
                // Tag 0 with Doclinks content, together with firm index 1, makes the box search
                // that firm's doc links.
                box.setTag(0, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
                box.SelectedFirmIndex = 1;

                // fillComboBox returns the number of matches: three for HARB, and zero for a text
                // that matches nothing.
                Assert.Equal(3, box.fillComboBox("HARB"));
                Assert.Equal(0, box.fillComboBox("no such link"));
                // A partial name plus Return selects the completed item, whose id in the data is
                // 102.
                box.Type("harbour t", Keys.Return);

                Assert.Equal("Harbour Tunnel", ((DocLinkItem)box.SelectedItem).Text);
                Assert.Equal(102, box.SelectedId);
            }
        }

        [Fact]
        public void PersonSearchFollowsTheCompanyBoxAndEmptyBoxesAreHighlighted()
        {
            using (var form = new Form())
            {
                var company = new ComboBoxSearch();
                // The person box depends on the company box, so its search follows the selected
                // company. HighlightWhenEmpty colours it orange while nothing is chosen.
                var person = new ComboBoxSearch { DependingOnComboBox = company, HighlightWhenEmpty = true };
                form.Controls.Add(company);
                form.Controls.Add(person);
                foreach (var box in new[] { company, person })
                    box.setChannel(service.Channel());
                company.setTag(-1, ComboBoxSearch.ComboboxTag.ComboContent.Companies);
                person.setTag(-1, ComboBoxSearch.ComboboxTag.ComboContent.Persons);
                form.Show();

                // Searching companies for bolt and selecting the first real item gives id 11. The
                // empty person search then lists an empty entry and that company's one person.
                company.searchAssociates("bolt", null, false, Associate.AssociateType.Company);
                company.SelectedIndex = 1;
                person.searchAssociates(string.Empty, null, false, Associate.AssociateType.Person);

                Assert.Equal(11, company.SelectedId);
                Assert.Equal(new[] { "", "Bob Bolton" }, person.Items.Cast<Associate>().Select(a => a.Name));
                // Colours are compared as ARGB values, because Color equality also compares colour
                // names.
                person.checkHighlights();
                Assert.Equal(System.Drawing.Color.Orange.ToArgb(), person.BackColor.ToArgb());
                person.SelectedIndex = 1;
                Assert.NotEqual(System.Drawing.Color.Orange.ToArgb(), person.BackColor.ToArgb());
            }
        }

        /// <summary>
        /// The body contains &amp;, so the HTML output can be checked for escaping.
        /// </summary>
        private static Outlook.MailItem Mail(string subject, params string[] attachments)
        {
            var mail = (Outlook.MailItem)new Outlook.Application("Uma User", "uma@galbemex.example").CreateItem(Outlook.OlItemType.olMailItem);
            mail.Subject = subject;
            mail.Body = "body & more";
            mail.Recipients.Add("alice@acme.example");
            foreach (var attachment in attachments)
                mail.Attachments.Add(attachment);
            return mail;
        }

        [Fact]
        public void StoresMessageWithAndWithoutAttachmentsAndAsHtml()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid())).FullName;
            var attachment = Path.Combine(folder, "plan.txt");
            File.WriteAllText(attachment, "plan");
            var mail = Mail("Plan", attachment);

            // The same mail is stored three times in one folder. The copy without attachments gets
            // _1 because Plan.msg is already taken. The HTML copy's .htm name does not clash with
            // the .msg files.
            var withAttachments = MailSerializer.StoreMessageToDisk(mail, true, false, folder).Single();
            var without = MailSerializer.StoreMessageToDisk(mail, false, false, folder).Single();
            var html = MailSerializer.StoreMessageToDisk(mail, true, true, folder).Single();

            Assert.Equal(Path.Combine(folder, "Plan.msg"), withAttachments.FilePath);
            // Attachments are written to a folder named after the message file and returned as its
            // Childs.
            Assert.Equal(Path.Combine(folder, "Plan", "plan.txt"), withAttachments.Childs.Single().FilePath);
            Assert.Equal("plan", File.ReadAllText(withAttachments.Childs.Single().FilePath));
            Assert.Equal(Path.Combine(folder, "Plan_1.msg"), without.FilePath);
            Assert.Empty(without.Childs);
            Assert.Equal(Path.Combine(folder, "Plan.htm"), html.FilePath);
            Assert.Empty(html.Childs);
            Assert.Contains("body &amp; more", File.ReadAllText(html.FilePath));
            Assert.Equal(-1, MarshalUtils.MaybeReleaseComObject(mail));
        }

        [Fact]
        public void FileNamesAreValidTruncatedPlainAndUnique()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "names-" + Guid.NewGuid())).FullName;

            // Spaces around the subject are trimmed and / becomes _. A null subject becomes 'empty
            // subject'.
            Assert.Equal(Path.Combine(folder, "a_b.msg"), FileUtils.GetMailFilePath(folder, " a/b "));
            Assert.Equal(Path.Combine(folder, "empty subject.msg"), FileUtils.GetMailFilePath(folder, null));
            // The attachment folder is the message path without its extension; accented letters in
            // that folder name stay.
            Assert.Equal(Path.Combine(folder, "Offre reçue", "x_y.pdf"), FileUtils.GetAttachmentMailFilePath(Path.Combine(folder, "Offre reçue.msg"), " x/y.pdf"));
            // PrepareFileName strips accents from the file name, so Café déjà vu becomes Cafe deja
            // vu.
            Assert.Equal(Path.Combine(folder, "Cafe deja vu.msg"), FileUtils.PrepareFileName(Path.Combine(folder, "Café déjà vu.msg")));
            var longName = FileUtils.PrepareFileName(Path.Combine(folder, new string('s', 100) + ".msg"));
            // Names are cut to 64 characters before the extension, so 100 s become 64.
            Assert.Equal(64, Path.GetFileNameWithoutExtension(longName).Length);
            // The cut does not split a character that takes two UTF-16 units.
            Assert.Equal(Path.Combine(folder, new string('s', 63) + ".msg"), FileUtils.PrepareFileName(Path.Combine(folder, new string('s', 63) + "\U0001F600.msg")));
            // With same.msg and same_1.msg present, the next free name is same_2.msg, so the
            // suffix counts up from 1.
            File.WriteAllText(Path.Combine(folder, "same.msg"), "");
            File.WriteAllText(Path.Combine(folder, "same_1.msg"), "");
            Assert.Equal(Path.Combine(folder, "same_2.msg"), FileUtils.PrepareFileName(Path.Combine(folder, "same.msg")));
        }
    }
}
