/*
 * Collects properties and links for one mail item and hands them back to the caller through
 * MailLogData and the other public properties. The caller sets Channel, the firm list and the
 * initial addresses, then calls loadInitialData. That call queries the channel, resolves who sent
 * and who received the mail into Associate objects, and seeds the associate and contact boxes.
 * Checking the edit box unlocks the mail fields and reloads both associate lists. Changing the
 * firm pushes the new firm id into every search combobox and repeats the whole load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using LannoLin.Logmail.Business.Logic;
using LannoLin.Logmail.Utils;
using LannoLin.Logmail.MailService;
using LannoLin.Logmail.Logging;
using LannoLin.Logmail.Business.Entities;
using LannoLin.Logmail.Presentation.Utils;

namespace LannoLin.Logmail.Presentation.Forms
{
    public partial class EmailPropertiesForm : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Header labels for the link comboboxes, as last fetched for the selected firm.
        /// </summary>
        private IList<AssociateWithLabelItem> unitsData;
        /// <summary>
        /// Address entries whose ContactPerson links were filled in by loadInitialData;
        /// UpdateUIFromMailAddresses reads them.
        /// </summary>
        private IList<MailItemAddressEntry> mailAddresses;

        /// <summary>
        /// Service used for every lookup; loadInitialData does nothing while it is null.
        /// </summary>
        private IGalbemexBusinessExchangeSynchronizerMailLogService m_channel;
        public IGalbemexBusinessExchangeSynchronizerMailLogService Channel
        {
            get { return m_channel; }
            set
            {
                // The same channel is handed to all eight search comboboxes, so set it before any
                // load or search runs.
                m_channel = value;
                this.cbbR1.setChannel(this.Channel);
                this.cbbR2.setChannel(this.Channel);
                this.cbbR3.setChannel(this.Channel);
                this.cbbProduct.setChannel(this.Channel);
                this.cbbOrder.setChannel(this.Channel);
                this.cbbDocGroup.setChannel(this.Channel);
                this.cbbAssociate.setChannel(this.Channel);
                this.cbbContact.setChannel(this.Channel);
            }
        }
        /// <summary>
        /// When true together with ShowLinkedLists, loadInitialData fills the six link boxes right
        /// away instead of leaving them empty.
        /// </summary>
        public bool PreloadLinkedLists
        {
            get;
            set;
        }

        private bool _ShowLinkedLists;
        public bool ShowLinkedLists
        {
            get { return _ShowLinkedLists; }
            set
            {
                // Only false changes the layout: the form shrinks to a fixed height and the link
                // panel is hidden. Setting it back to true stores the flag but does not show the
                // panel again.
                this._ShowLinkedLists = value;
                if (!this._ShowLinkedLists)
                {
                    this.Height = 256;
                    pnlLinkMail.Visible = false;
                }
            }
        }

        /// <summary>
        /// True when the user chose to edit the mail properties.
        /// </summary>
        public bool OverwriteInfo { get { return this.chbEdit.Checked; } }

        public string CurrentUserMailAddress
        {
            get;
            set;
        }

        #region Mail properties
        public string Subject
        {
            get { return this.tbSubject.Text; }
            set { this.tbSubject.Text = value; }
        }
        #endregion

        #region Firm combobox
        private IList<DocLinkItem> m_firms = null;
        public IList<DocLinkItem> Firms
        {
            get { return this.m_firms; }
            set
            {
                // Assigning DataSource can select the first firm and so fire
                // cbbFirms_SelectedIndexChanged, which reloads data if Channel is already set.
                this.m_firms = value;
                this.cbbFirms.ValueMember = "Id";
                this.cbbFirms.DisplayMember = "Text";
                this.cbbFirms.DataSource = this.m_firms;
            }
        }

        public int SelectedFirmBoxIndex
        {
            get { return this.cbbFirms.SelectedIndex; }
            set
            {
                // Out-of-range values are ignored; with 3 firms, 3 or -1 leaves the selection as
                // it was.
                if (cbbFirms.Items.Count > value && value >= 0)
                    this.cbbFirms.SelectedIndex = value;

            }
        }
        #endregion

        #region Association for Galbemex Business
        public Associate Contact
        {
            get
            {
                // Null when nothing is selected or the selected item is not an Associate.
                return this.cbbContact.SelectedItem as Associate;
            }
        }

        public Associate Associate
        {
            get
            {
                return this.cbbAssociate.SelectedItem as Associate;
            }
        }

        public Associate CreatedByAssociate
        {
            get;
            set;
        }

        /// <summary>
        /// The other party of the mail: the sender for received mail, the first recipient for sent
        /// mail.
        /// </summary>
        private Associate LoadedExternal
        {
            get;
            set;
        }

        public DateTime CreateDate
        {
            get { return this.dtCreated.Value; }
        }

        public DateTime ModifyDate
        {
            get { return this.dtModified.Value; }
        }

        /// <summary>
        /// Chooses whether LoadedExternal comes from the From entry (true) or the To entry (false).
        /// </summary>
        public bool mailWasReceived
        {
            get;
            set;
        }

        public bool Sending
        {
            get;
            set;
        }

        public bool TransferAttachments
        {
            get;
            set;
        }

        public List<MailItemAddressEntry> initialEmailAddresses
        {
            get;
            set;
        }

        // Mail addresses used by loadInitialData to look up the associates
        public List<String> initialEmailAddressesString
        {
            get;
            set;
        }
        
        #endregion
        #region Ret-values and object to retriev from outside

        public int SelectedFirmIndex
        {
            get
            {
                // Returns the bound Id of the selected firm, not its position in the list. With no
                // selection SelectedValue is null and Convert.ToInt32 gives 0; a negative Id is
                // also raised to 0.
                int temp = Convert.ToInt32(this.cbbFirms.SelectedValue);
                if (temp < 0)
                    temp = 0;
                return temp;
            }
        }

        public MailLogDataItem MailLogData
        {
            get
            {
                // Each link box yields null when it has no selection. The edit checkbox state is
                // passed on, so the receiver can tell whether the mail fields were changed by
                // hand.
                return (
                    new MailLogDataItem(
                        this.cbbR1.SelectedItem as DocLinkItem,
                        this.cbbR2.SelectedItem as DocLinkItem,
                        this.cbbR3.SelectedItem as DocLinkItem,
                        this.cbbProduct.SelectedItem as DocLinkItem,
                        this.cbbOrder.SelectedItem as DocLinkItem,
                        this.cbbDocGroup.SelectedItem as DocLinkItem,
                        this.TransferAttachments,
                        0,
                        this.Contact,
                        this.Associate,
                        this.Subject,
                        this.CreateDate,
                        this.ModifyDate,
                        this.chbEdit.Checked,
                        this.Sending));
            }
        }

        public IList<AssociateWithLabelItem> UnitsData
        {
            set
            {
                // A null list is stored, but the labels keep their current text.
                this.unitsData = value;
                if (this.unitsData != null)
                    UpdateUIFromUnitsData(unitsData);
            }
        }

        internal IList<MailItemAddressEntry> MailAddresses
        {
            set
            {
                // Setting a non-null list re-derives the creator and the external party and resets
                // both associate boxes.
                this.mailAddresses = value;
                if (mailAddresses != null)
                    UpdateUIFromMailAddresses(mailAddresses);
            }
        }

        // Keeps the contact combobox from being cleared while the associate lists are reloaded
        private bool NotClearOnCompanyChange
        {
            get;
            set;
        }
        #endregion

        #region Constructor, Form Event Handlers, Event Handlers
        public EmailPropertiesForm()
        {
            InitializeComponent();

            this.lblVersion.Text = "v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            this.dtCreated.Value = DateTime.Now;
            this.dtModified.Value = DateTime.Now;

            // Tags must be set before any fill or search runs, because they tell each box which
            // slot or list it serves.
            this.initComboBoxes();
        }

        private void EmailPropertiesForm_Shown(object sender, EventArgs e)
        {
            // Runs once the window is visible; only the associate and contact boxes are set to
            // highlight when empty.
            this.cbbAssociate.checkHighlights();
            this.cbbContact.checkHighlights();
        }

        private void cbbAssociate_SelectedValueChanged(object sender, EventArgs e)
        {
            // During editPressed this flag is set, so reloading the company list leaves the
            // contact box alone. Any other change of associate clears the contact and searches
            // persons again.
            if (NotClearOnCompanyChange == false)
            {
                cbbContact.SelectedItem = null;
                cbbContact.SelectedText = String.Empty;
                cbbContact.searchAssociates(String.Empty, null, true, Associate.AssociateType.Person);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal dialog and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.clear();
        }

        private void cbbFirms_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every search box gets the firm id before the reload, so its later searches use the
            // new firm.
            cbbR1.SelectedFirmIndex = SelectedFirmIndex;
            cbbR2.SelectedFirmIndex = SelectedFirmIndex;
            cbbR3.SelectedFirmIndex = SelectedFirmIndex;
            cbbProduct.SelectedFirmIndex = SelectedFirmIndex;
            cbbOrder.SelectedFirmIndex = SelectedFirmIndex;
            cbbDocGroup.SelectedFirmIndex = SelectedFirmIndex;
            cbbAssociate.SelectedFirmIndex = SelectedFirmIndex;
            cbbContact.SelectedFirmIndex = SelectedFirmIndex;

            this.loadInitialData();
        }

        private void chbEdit_CheckedChanged(object sender, EventArgs e)
        {
            this.editPressed();
        }
        #endregion

        #region External functions / events (used from other classes / forms)
        /// <summary>
        /// Steps run in a fixed order. Unchecking the edit box resets the associate boxes, and the
        /// labels are cleared before new headers arrive. Contacts are then matched to addresses,
        /// and the MailAddresses setter fills lblUser before the "Not found" test reads it. The
        /// form stays disabled until the finally block runs, even if a channel call throws.
        /// </summary>
        public void loadInitialData()
        {
            if (this.Channel == null)
                return;

            // Retrieve and "prepare" data
            this.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.clear();
                // If the box was checked, this fires CheckedChanged and editPressed, which locks
                // the fields and runs setStartupAssociates.
                this.chbEdit.Checked = false;
                this.lblR1.Text = String.Empty;
                this.lblR2.Text = String.Empty;
                this.lblR3.Text = String.Empty;
                this.lblOrder.Text = String.Empty;
                this.lblProduct.Text = String.Empty;
                if (this.ShowLinkedLists == true)
                {
                    this.UnitsData = this.Channel.GetAssociateWith(this.SelectedFirmIndex);
                    if (this.PreloadLinkedLists == true)
                        this.UpdateUIDocLinks();
                }

                // Contacts are looked up by the plain address strings, while the linking below
                // works on the richer address entries, so both initial lists should describe the
                // same addresses.
                List<Associate> contacts = this.Channel.FindAssociateByEmails(this.initialEmailAddressesString, this.SelectedFirmIndex);

                // A null result is treated as an empty list for logging.
                foreach (Associate contact in contacts ?? new List<Associate>())
                {
                    Logger.Log(LoggingLevel.Debug, "Retrieved Galbemex Business contact: " + contact.EMail + " (Id: " + contact.SoId + ")");
                }

                MailItemAddressEntry.LinkWithContactPersons(this.initialEmailAddresses, contacts);
                this.MailAddresses = this.initialEmailAddresses;

                // Runs after the MailAddresses setter, because that setter is what sets
                // CreatedByAssociate and LoadedExternal.
                this.checkDuplicates(contacts, this.CreatedByAssociate, this.LoadedExternal);
                
                if (this.lblUser.Text.Equals(String.Empty))
                {
                    // An empty lblUser means no mailbox owner with an employee number was found;
                    // the label takes the red color, and the user's address is shown beside it.
                    this.lblUser.Text = "Not found";
                    this.lblUser.ForeColor = this.lblNotFoundMailAddress.ForeColor;
                    this.lblNotFoundMailAddress.Text = this.CurrentUserMailAddress;
                }
                else
                {
                    this.lblUser.ForeColor = System.Drawing.SystemColors.ControlText;
                    this.lblNotFoundMailAddress.Text = String.Empty;
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.Enabled = true;
            }
        }

        public void UpdateUIDocLinks()
        {
            // An empty search text is passed to every link box.
            this.cbbR1.fillComboBox(String.Empty);
            this.cbbR2.fillComboBox(String.Empty);
            this.cbbR3.fillComboBox(String.Empty);
            this.cbbProduct.fillComboBox(String.Empty);
            this.cbbOrder.fillComboBox(String.Empty);
            this.cbbDocGroup.fillComboBox(String.Empty);
        }
        #endregion

        #region Internal functions
        private void initComboBoxes()
        {
            // The first argument is the slot index, 0 to 5, of each link box; the associate and
            // contact boxes use -1.
            this.cbbR1.setTag(0, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
            this.cbbR2.setTag(1, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
            this.cbbR3.setTag(2, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
            this.cbbProduct.setTag(3, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
            this.cbbOrder.setTag(4, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);
            this.cbbDocGroup.setTag(5, ComboBoxSearch.ComboboxTag.ComboContent.Doclinks);

            this.cbbAssociate.setTag(-1, ComboBoxSearch.ComboboxTag.ComboContent.Companies);
            this.cbbContact.setTag(-1, ComboBoxSearch.ComboboxTag.ComboContent.Persons);
            // Ties the person list to the company chosen in cbbAssociate.
            this.cbbContact.DependingOnComboBox = cbbAssociate;
        }

        /// <summary>
        /// An empty list disables the box and its label; any entry enables both.
        /// </summary>
        private void CheckForDisabled(ComboBox combo, Label label, List<DocLinkItem> list)
        {
            if (list.Count == 0)
                combo.Enabled = false;
            else
                combo.Enabled = true;

            label.Enabled = combo.Enabled;
        }

        /// <summary>
        /// Only entries whose contact person has an e-mail count. For each type the first match
        /// wins, and an Owner entry is only taken when its address equals CurrentUserMailAddress
        /// exactly, case included. With entries From a@x, To b@y, To c@z, a received mail gets a@x
        /// as the external party and a sent mail gets b@y.
        /// </summary>
        private void UpdateUIFromMailAddresses(IList<MailItemAddressEntry> addresses)
        {
            // Created by:
            Associate from = null;
            Associate to = null;
            Associate ownerOfMailBox = null;
            foreach (MailItemAddressEntry entry in addresses)
            {
                if (entry.ContactPerson != null && !String.IsNullOrEmpty(entry.ContactPerson.EMail))
                {
                    Logger.Log(LoggingLevel.Debug, "Found Galbemex Business item with contact person. Type: " + entry.Type + " - ContactPerson: " + entry.ContactPerson + " - Email: " + entry.ContactPerson.EMail);
                    switch (entry.Type)
                    {
                        case MailItemAddressEntry.AddressType.From:
                            if (from == null)
                                from = entry.ContactPerson;
                            break;
                        case MailItemAddressEntry.AddressType.To:
                            if (to == null)
                                to = entry.ContactPerson;
                            break;
                        case MailItemAddressEntry.AddressType.Owner:
                            if (ownerOfMailBox == null && entry.ContactPerson.EMail.Equals(this.CurrentUserMailAddress))
                                ownerOfMailBox = entry.ContactPerson;
                            break;
                        default:
                            break;
                    }
                }
            }

            if (this.mailWasReceived)
                this.LoadedExternal = from;
            else
                this.LoadedExternal = to;

            this.CreatedByAssociate = ownerOfMailBox;

            this.setStartupAssociates();
        }

        /// <summary>
        /// Warns when another contact has the same address but a different SoId. With contacts 5
        /// and 7 both at a@x and the creator being 5, contact 7 triggers the first line. Trim
        /// removes the leading newline when only the second line is present.
        /// </summary>
        private void checkDuplicates(List<Associate> contacts, Associate createdByAssociate, Associate loadedExternal)
        {
            string text = "";
            if (createdByAssociate != null && contacts.Where(x => x.EMail == createdByAssociate.EMail && x.SoId != createdByAssociate.SoId).Count() > 0)
                text += "Multiple associates found with mail address '" + createdByAssociate.EMail + "'.";
            if (loadedExternal != null && contacts.Where(x => x.EMail == loadedExternal.EMail && x.SoId != loadedExternal.SoId).Count() > 0)
                text += "\nMultiple associates found with mail address '" + loadedExternal.EMail + "'.";

            if (!String.IsNullOrEmpty(text))
            {
                text += "\n\nPlease check the data in your Galbemex Business database.";
                MessageBox.Show(this, text.Trim(), "Duplicate email addresses", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void setStartupAssociates()
        {
            // Both boxes are emptied first, so no earlier selection survives a reload.
            Associate external = this.LoadedExternal;

            this.cbbAssociate.SelectedIndex = -1;
            this.cbbContact.SelectedIndex = -1;

            // The user label is only filled for an associate with an employee number above 0;
            // otherwise it is left empty for loadInitialData to mark.
            if (this.CreatedByAssociate != null && this.CreatedByAssociate.EmployeeNo > 0)
                this.lblUser.Text = this.CreatedByAssociate.SoId + " - " + this.CreatedByAssociate.Name;
            else
                this.lblUser.Text = String.Empty;

            if (external != null)
            {
                Logger.Log(LoggingLevel.Debug, "Setting external contact. Id: " + external.SoId + " - ContactFor: " + external.ContactFor + " - SupplierNo: " + external.SupplierNo + " - CustomerNo: " + external.CustomerNo);
                // A person who is a contact for a company fills both boxes: the company in the
                // associate box and the person in the contact box. The associate box is set first,
                // because selecting it fires the handler that clears the contact box.
                if (external.ContactFor > 0)
                {
                    // DataSource is cleared first because Items cannot be added to a combobox
                    // while it is data bound; Items are cleared for a box that was not bound.
                    this.cbbAssociate.DataSource = null;
                    this.cbbAssociate.Items.Clear();
                    this.cbbAssociate.Items.Add(external.ContactForAssociate);
                    this.cbbAssociate.SelectedItem = external.ContactForAssociate;
                    this.cbbContact.DataSource = null;
                    this.cbbContact.Items.Clear();
                    this.cbbContact.Items.Add(external);
                    this.cbbContact.SelectedItem = external;
                }
				else if (external.SupplierNo > 0 || external.CustomerNo > 0)
                {
                    // A supplier or customer with no parent company goes into the associate box
                    // itself, and the contact box stays empty.
                    this.cbbAssociate.DataSource = null;
                    this.cbbAssociate.Items.Clear();
                    this.cbbAssociate.Items.Add(external);
                    this.cbbAssociate.SelectedItem = external;
                } else
                {
                    // With no usable external party, editing is switched on so the user can pick
                    // one. This fires editPressed, whose checked branch does not call back here.
                    chbEdit.Checked = true;
                }
            } else
            {
                Logger.Log(LoggingLevel.Debug, "External contact is null");
                chbEdit.Checked = true;
            }
        }

        private void UpdateUIFromUnitsData(IList<AssociateWithLabelItem> unitsData)
        {
            // Each header is trimmed into the label for its type. A later entry of the same type
            // overwrites an earlier one, and unknown types are skipped.
            foreach (AssociateWithLabelItem item in unitsData)
            {
                switch (item.AssociateWith)
                {
                    case AssociateWithLabelItem.AssociateWithType.R1:
                        this.lblR1.Text = item.Header.Trim();
                        break;
                    case AssociateWithLabelItem.AssociateWithType.R2:
                        this.lblR2.Text = item.Header.Trim();
                        break;
                    case AssociateWithLabelItem.AssociateWithType.R3:
                        this.lblR3.Text = item.Header.Trim();
                        break;
                    case AssociateWithLabelItem.AssociateWithType.DocGroup:
                        this.lblDocGroup.Text = item.Header.Trim();
                        break;
                    case AssociateWithLabelItem.AssociateWithType.Order:
                        this.lblOrder.Text = item.Header.Trim();
                        break;
                    case AssociateWithLabelItem.AssociateWithType.Product:
                        this.lblProduct.Text = item.Header.Trim();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Only the six link boxes are reset; associate, contact, dates and subject keep their
        /// values.
        /// </summary>
        private void clear()
        {
            this.cbbR1.SelectedIndex = -1;
            this.cbbR2.SelectedIndex = -1;
            this.cbbR3.SelectedIndex = -1;
            this.cbbProduct.SelectedIndex = -1;
            this.cbbOrder.SelectedIndex = -1;
            this.cbbDocGroup.SelectedIndex = -1;
        }

        private void editPressed()
        {
            // The five mail fields follow the checkbox state.
            this.cbbAssociate.Enabled = this.chbEdit.Checked;
            this.cbbContact.Enabled = this.chbEdit.Checked;
            this.dtCreated.Enabled = this.chbEdit.Checked;
            this.dtModified.Enabled = this.chbEdit.Checked;
            this.tbSubject.Enabled = this.chbEdit.Checked;
            if (this.chbEdit.Checked)
            {
                using (new ScopedCursor(this, Cursors.WaitCursor))
                {
                    if (this.Channel != null)
                    {
                        // The flag is raised around both searches, so a change in the company list
                        // does not wipe the contact list being filled next.
                        this.NotClearOnCompanyChange = true;
                        cbbAssociate.searchAssociates(String.Empty, null, true, Associate.AssociateType.Company);
                        cbbContact.searchAssociates(String.Empty, null, true, Associate.AssociateType.Person);
                        this.NotClearOnCompanyChange = false;
                    }
                }
            }
            else
            {
                // Unchecking throws away manual picks and restores the associates derived from the
                // mail addresses.
                this.setStartupAssociates();
            }
        }
        #endregion
    }
}
