/*
 * A Windows Forms combo box that searches a mail-log service as the user types and fills itself
 * with companies, persons or document links. Each key release other than the arrow keys restarts a
 * 200 ms timer. When it fires, the control queries the service for its configured content type,
 * rebinds the list and its autocomplete entries, opens the drop-down and puts back the typed text
 * and caret. Enter or Tab pressed before the tick makes the tick complete the entry from a
 * lower-cased lookup. setTag and setChannel must be called before typing, because the tick and the
 * doc-link query dereference both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using LannoLin.Logmail.MailService;
using DevComponents.DotNetBar.Validator;

namespace LannoLin.Logmail.Presentation
{
    public class ComboBoxSearch : ComboBoxEx
    {
        #region [P-Invoke declarations]
        /// <summary>
        /// Win32 SendMessage, used only to send WM_SETCURSOR (0x20) to this control after its list
        /// drops down.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg,
            IntPtr wParam, IntPtr lParam);
        const uint WM_SETCURSOR = 0x20;
        #endregion

        /// <summary>
        /// Debounce timer: each qualifying key release restarts it, so the service is queried once
        /// typing pauses for 200 ms.
        /// </summary>
        private Timer timerKeyDown;
        private IContainer components;
        private IGalbemexBusinessExchangeSynchronizerMailLogService Channel { get; set; }
        private Highlighter highlighter1;

        /// <summary>
        /// Set by Enter or Tab and consumed by the next timer tick, which then runs
        /// FinishSuggestion.
        /// </summary>
        private bool finishPressed = false;

        private int _SelectedFirmIndex;
        /// <summary>
        /// Changing the firm also drops the bound list, autocomplete entries and lookup, so the
        /// next search starts empty.
        /// </summary>
        public int SelectedFirmIndex { get { return _SelectedFirmIndex; } set { _SelectedFirmIndex = value; clearLists(); } }

        /// <summary>
        /// When true, checkHighlights marks the control orange whenever its text is empty.
        /// </summary>
        public bool HighlightWhenEmpty { get; set; }

        /// <summary>
        /// Returns -1 when nothing is selected, no ComboboxTag is set, or a doc-link Id does not
        /// parse as an integer. Otherwise it returns the associate's SoId or the parsed doc-link
        /// Id.
        /// </summary>
        public int SelectedId
        {
            get
            {
                int id = -1;
                ComboboxTag tag = this.Tag as ComboboxTag;
                if (this.SelectedItem != null && tag != null)
                {
                    if (tag.ComboType == ComboboxTag.ComboContent.Companies || tag.ComboType == ComboboxTag.ComboContent.Persons)
                    {
                        id = ((Associate)this.SelectedItem).SoId;
                    }
                    else if (tag.ComboType == ComboboxTag.ComboContent.Doclinks)
                    {
                        if (!int.TryParse(((DocLinkItem)this.SelectedItem).Id, out id))
                        {
                            id = -1;
                        }
                    }
                }
                return id;
            }
        }

        /// <summary>
        /// Another combo whose SelectedId is passed as the organisation number when searching
        /// associates; with none set, -1 is passed.
        /// </summary>
        public ComboBoxSearch DependingOnComboBox { get; set; }

        public ComboBoxSearch()
        {
            InitializeComponent();
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerKeyDown = new System.Windows.Forms.Timer(components);
            this.highlighter1 = new DevComponents.DotNetBar.Validator.Highlighter();
            this.SuspendLayout();
            // 
            // timerKeyDown
            // 
            this.timerKeyDown.Interval = 200;
            this.timerKeyDown.Tick += new System.EventHandler(this.timerKeyDown_Tick);
            // 
            // highlighter1
            // 
            this.highlighter1.ContainerControl = this;
            this.highlighter1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            // 
            // ComboBoxSearch
            // 
            this.SelectedValueChanged += new System.EventHandler(this.ComboBoxSearch_SelectedValueChanged);
            this.KeyDown += cbb_KeyDown;
            this.KeyUp += cbb_KeyUp;
            this.Leave += cbb_Leave;
            this.PreviewKeyDown += cbb_PreviewKeyDown;
            this.ResumeLayout(false);
        }
         
        public void setChannel(IGalbemexBusinessExchangeSynchronizerMailLogService channel)
        {
            Channel = channel;
        }

        /// <summary>
        /// Queries doc links for the tag's ID and the current firm. The list is rebound only when
        /// more than one link comes back; otherwise the old list stays and 0 is returned.
        /// </summary>
        public int fillComboBox(String searchVal)
        {
            List<DocLinkItem> docLinks = Channel.FindDocLinkItems(searchVal, (Tag as ComboboxTag).ID, this.SelectedFirmIndex);
            if (docLinks != null && docLinks.Count > 1)
            {
                this.DataSource = docLinks;
                AddAutoCompletions(docLinks);
                return docLinks.Count;
            }
            return 0;
        }

        public void clearLists()
        {
            this.DataSource = null;
            this.AutoCompleteCustomSource.Clear();
            if (Tag is ComboboxTag)
            {
                Dictionary<string, int> dic = ((ComboboxTag)Tag).CaseInsensitiveDictionary;
                dic.Clear();
            }

        }

        /// <summary>
        /// Adds all Ids first, then all Texts, so with n items index i &lt; n is item i's Id and
        /// index i &gt;= n is item i-n's Text. The lookup maps each lower-cased entry to its index,
        /// and a later duplicate overwrites an earlier one.
        /// </summary>
        private void AddAutoCompletions(List<DocLinkItem> list)
        {
            this.AutoCompleteCustomSource.Clear();
            Dictionary<string, int> dic = ((ComboboxTag)Tag).CaseInsensitiveDictionary;
            dic.Clear();

            list.ForEach(x => this.AutoCompleteCustomSource.Add(x.Id));
            list.ForEach(x => this.AutoCompleteCustomSource.Add(x.Text));
            for (int i = 0; i < this.AutoCompleteCustomSource.Count; i++)
            {
                string key = this.AutoCompleteCustomSource[i].ToLower();
                dic[key] = i;
            }
        }

        /// <summary>
        /// Same Id-then-name layout as the doc-link overload: with 3 associates, index 4 is the
        /// name of associate 1.
        /// </summary>
        private void AddAutoCompletions(List<Associate> list)
        {
            this.AutoCompleteCustomSource.Clear();
            Dictionary<string, int> dic = ((ComboboxTag)Tag).CaseInsensitiveDictionary;
            dic.Clear();

            list.ForEach(x => this.AutoCompleteCustomSource.Add(x.SoId.ToString()));
            list.ForEach(x => this.AutoCompleteCustomSource.Add(x.Name));
            for(int i=0;i<this.AutoCompleteCustomSource.Count;i++)
            {
                string key = this.AutoCompleteCustomSource[i].ToLower();
                dic[key] = i;
            }
        }

        /// <summary>
        /// Per-control settings kept in Tag: the search ID, the content type, and the lower-cased
        /// autocomplete lookup used by FinishSuggestion.
        /// </summary>
        public class ComboboxTag
        {
            public enum ComboContent { Companies, Persons, Doclinks }
            public int ID { get; set; }
            public ComboContent ComboType { get; set; }
            public Dictionary<String, int> CaseInsensitiveDictionary = new Dictionary<string, int>();

            public ComboboxTag(int id, ComboContent contentType)
            {
                ID = id;
                ComboType = contentType;
            }
        }

        public void setTag(int id, ComboboxTag.ComboContent contentType)
        {
            // A new tag also brings an empty lookup, so completions from the previous tag are
            // dropped.
            this.Tag = new ComboboxTag(id, contentType);
        }


        /// <summary>
        /// Tab is normally handled as a dialog key and may not reach KeyDown, so it is also caught
        /// here.
        /// </summary>
        private void cbb_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
                finishPressed = true;
        }

        private void cbb_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                finishPressed = true;
        }

        /// <summary>
        /// If there is only one caseinsensitive string that mathes given letters or exctly one case insensitiv string fits then it should be selected
        /// </summary>
        private void FinishSuggestion()
        {
            ComboboxTag tag = this.Tag as ComboboxTag;
            if (tag != null)
            {
                string str;
                Dictionary<String, int> dic = tag.CaseInsensitiveDictionary;
                // Counts lookup keys that start with the typed text, lower-cased.
                int count = dic.Keys.Count(s => s.StartsWith(this.Text.ToLower()));
                if (this.Items.Count == 2 && count > 0)
                    count = 1; // there is always title and empty row in combobox
                // The Items.Count offset undoes the Id-then-text layout. With 3 items, an exact
                // match on the text at index 4 selects Items[1]. An exact match always counts
                // itself as a prefix, so count is at least 1 on that path.
                string comboText = this.Text.ToLower();
                if (dic.ContainsKey(comboText))
                {
                    this.DroppedDown = false;
                    if (dic[comboText] >= this.Items.Count)
                    {
                        this.SelectedItem = this.Items[dic[comboText] - this.Items.Count];
                    }
                    else if (count > 0)
                    {
                        this.SelectedItem = this.Items[dic[comboText]];
                    }
                }
                else if (count == 1)
                {
                    this.DroppedDown = false;
                    str = dic.Keys.First(s => s.StartsWith(comboText));
                    if (dic[str] >= this.Items.Count)
                    {
                        this.SelectedItem = this.Items[dic[str] - this.Items.Count];
                    }
                    else if (count > 0)
                    {
                        this.SelectedItem = this.Items[dic[str]];
                    }
                }
            }
        }
        
        private void ComboBoxSearch_SelectedValueChanged(Object sender, EventArgs e)
        {
            checkHighlights();
        }

        /// <summary>
        /// Uses listToUse if given, otherwise fetches associates for the firm, type and dependent
        /// organisation. It rebinds only when more than one result exists and returns 0 when there
        /// is no channel. When resetPrevAssociate is set, the prior selection is appended if no
        /// entry has its SoId and is reselected by SoId after binding. The returned count includes
        /// that appended entry.
        /// </summary>
        public int searchAssociates(String val, List<Associate> listToUse, bool resetPrevAssociate, Associate.AssociateType type)
        {
            int count = 0;
            if (Channel != null)
            {
                List<Associate> assocList = listToUse;
                int orgNr = -1;
                if (DependingOnComboBox != null)
                {
                    orgNr = DependingOnComboBox.SelectedId;
                }
                if (listToUse == null)
                {
                    assocList = Channel.FindAssociates(val, SelectedFirmIndex, type, orgNr);
                }
                if (assocList != null && assocList.Count > 1)
                {
                    Associate prevSelectedAssoc = this.SelectedItem as Associate;
                    if (resetPrevAssociate && prevSelectedAssoc != null && !associateListContain(assocList, prevSelectedAssoc))
                    {
                        assocList.Add(prevSelectedAssoc);
                    }
                    this.DataSource = assocList;
                    AddAutoCompletions(assocList);
                    if (resetPrevAssociate)
                    {
                        this.SelectedItem = findAssociateInList(this.DataSource as List<Associate>, prevSelectedAssoc);
                    }
                    count = assocList.Count;
                }
            }
            return count;
        }

        private bool associateListContain(List<Associate> list, Associate itemToFind)
        {
            return findAssociateInList(list, itemToFind) != null;
        }

        /// <summary>
        /// Matches by SoId, not by reference; a null associate yields null.
        /// </summary>
        private Associate findAssociateInList(List<Associate> list, Associate assoc)
        {
            if (assoc == null)
            {
                return null;
            }
            Associate item = list.Find(a => a.SoId == assoc.SoId);
            return item;
        }

        private void cbb_KeyUp(Object sender, KeyEventArgs e)
        {
            // Arrow keys move through the list without starting a new search.
            if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right)
            {
                this.timerKeyDown.Stop();
                this.timerKeyDown.Tag = sender;
                this.timerKeyDown.Start();
            }
        }

        private void timerKeyDown_Tick(object sender, EventArgs e)
        {
            this.timerKeyDown.Stop();
            ComboboxTag tag = this.Tag as ComboboxTag;
            // Text, caret and selection are saved before rebinding, which can replace the edit
            // text with the first item.
            String s = this.Text;
            int selStart = this.SelectionStart;
            int selLen = this.SelectionLength;
            int count = 0;
            if (tag.ComboType == ComboboxTag.ComboContent.Doclinks)
            {
                count = this.fillComboBox(this.Text);
            }
            else if (tag.ComboType == ComboboxTag.ComboContent.Persons)
            {
                count = this.searchAssociates(this.Text, null, false, Associate.AssociateType.Person);
            }
            else if (tag.ComboType == ComboboxTag.ComboContent.Companies)
            {
                count = this.searchAssociates(this.Text, null, false, Associate.AssociateType.Company);
            }
            // The list opens only for two or more results, matching the fill methods, which rebind
            // only above one.
            if (count > 1)
            {
                this.DroppedDown = true;
                SendMessage(this.Handle, WM_SETCURSOR, IntPtr.Zero, IntPtr.Zero);
            }
            // Restores what the user typed so rebinding does not overwrite it mid-entry.
            this.Text = s;
            this.SelectionStart = selStart;
            this.SelectionLength = selLen;
            // Completion runs after the rebind so it works on the fresh list and lookup.
            if (finishPressed)
            {
                finishPressed = false;
                FinishSuggestion();
            }
        }


        /// <summary>
        /// Index 0 counts as no selection. In that case the text must exactly and case-sensitively
        /// equal an item's string, or the text is cleared. With a real selection, the text is reset
        /// to that item's string.
        /// </summary>
        private void cbb_Leave(object sender, EventArgs e)
        {
            if (this.SelectedItem == null || this.SelectedIndex == 0)
            {
                bool found = false;
                foreach (object item in this.Items)
                {
                    if (item != null && item.ToString() == this.Text)
                    {
                        this.SelectedItem = item;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    this.Text = string.Empty;
                }
            }
            else
            {
                this.Text = this.SelectedItem.ToString();
            }
            checkHighlights();
        }


        /// <summary>
        /// The highlighter is moved to the current form each call, because the form can change
        /// after construction. Colour is set only while that form is visible and not disposed.
        /// </summary>
        public void checkHighlights()
        {
            if (this.HighlightWhenEmpty)
            {
                var form = this.FindForm();
                if (this.highlighter1.ContainerControl != form)
                {
                    this.highlighter1.ContainerControl = form;
                }
                if (form != null && !form.IsDisposed && form.Visible)
                {
                    if (string.IsNullOrEmpty(this.Text))
                    {
                        this.highlighter1.SetHighlightColor(this, eHighlightColor.Orange);
                    }
                    else
                    {
                        this.highlighter1.SetHighlightColor(this, eHighlightColor.None);
                    }
                }
            }
        }
    }

}
