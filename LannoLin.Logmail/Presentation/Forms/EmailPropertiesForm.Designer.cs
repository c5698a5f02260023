namespace LannoLin.Logmail.Presentation.Forms
{
    partial class EmailPropertiesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailPropertiesForm));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.cbbFirms = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.chbEdit = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.dtCreated = new DevComponents.Editors.DateTimeAdv.DateTimeInput();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.dtModified = new DevComponents.Editors.DateTimeAdv.DateTimeInput();
            this.tbSubject = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.lblR1 = new DevComponents.DotNetBar.LabelX();
            this.lblR2 = new DevComponents.DotNetBar.LabelX();
            this.lblR3 = new DevComponents.DotNetBar.LabelX();
            this.lblProduct = new DevComponents.DotNetBar.LabelX();
            this.lblOrder = new DevComponents.DotNetBar.LabelX();
            this.lblDocGroup = new DevComponents.DotNetBar.LabelX();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnClear = new DevComponents.DotNetBar.ButtonX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.lblUser = new DevComponents.DotNetBar.LabelX();
            this.lblNotFoundMailAddress = new DevComponents.DotNetBar.LabelX();
            this.lblVersion = new DevComponents.DotNetBar.LabelX();
            this.pnlLinkMail = new System.Windows.Forms.Panel();
            this.cbbAssociate = new ComboBoxSearch();
            this.cbbContact = new ComboBoxSearch();
            this.cbbR1 = new ComboBoxSearch();
            this.cbbR2 = new ComboBoxSearch();
            this.cbbDocGroup = new ComboBoxSearch();
            this.cbbR3 = new ComboBoxSearch();
            this.cbbOrder = new ComboBoxSearch();
            this.cbbProduct = new ComboBoxSearch();
            ((System.ComponentModel.ISupportInitialize)(this.dtCreated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtModified)).BeginInit();
            this.pnlLinkMail.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(12, 12);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(245, 32);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "Log an email to Galbemex Business and specify it's properties and links.";
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX1.WordWrap = true;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX2.Location = new System.Drawing.Point(283, 12);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(36, 18);
            this.labelX2.TabIndex = 1;
            this.labelX2.Text = "Firms:";
            // 
            // cbbFirms
            // 
            this.cbbFirms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbFirms.DisplayMember = "Text";
            this.cbbFirms.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbFirms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbFirms.FormattingEnabled = true;
            this.cbbFirms.ItemHeight = 14;
            this.cbbFirms.Location = new System.Drawing.Point(327, 12);
            this.cbbFirms.Name = "cbbFirms";
            this.cbbFirms.Size = new System.Drawing.Size(115, 20);
            this.cbbFirms.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbFirms.TabIndex = 0;
            this.cbbFirms.SelectedIndexChanged += new System.EventHandler(this.cbbFirms_SelectedIndexChanged);
            // 
            // chbEdit
            // 
            this.chbEdit.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbEdit.Location = new System.Drawing.Point(9, 63);
            this.chbEdit.Name = "chbEdit";
            this.chbEdit.Size = new System.Drawing.Size(123, 23);
            this.chbEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbEdit.TabIndex = 3;
            this.chbEdit.Text = "Edit Mail Properties";
            this.chbEdit.CheckedChanged += new System.EventHandler(this.chbEdit_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(138, 75);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(304, 2);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(71, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(370, 3);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Location = new System.Drawing.Point(12, 355);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(430, 3);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(11, -4);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(54, 23);
            this.labelX3.TabIndex = 15;
            this.labelX3.Text = "Link Mail";
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX4.Location = new System.Drawing.Point(12, 117);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(54, 18);
            this.labelX4.TabIndex = 5;
            this.labelX4.Text = "Contact:";
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX5.Location = new System.Drawing.Point(12, 91);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(57, 18);
            this.labelX5.TabIndex = 9;
            this.labelX5.Text = "Associate:";
            // 
            // dtCreated
            // 
            this.dtCreated.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dtCreated.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtCreated.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dtCreated.ButtonDropDown.Visible = true;
            this.dtCreated.Enabled = false;
            this.dtCreated.IsPopupCalendarOpen = false;
            this.dtCreated.Location = new System.Drawing.Point(327, 89);
            this.dtCreated.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dtCreated.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dtCreated.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtCreated.MonthCalendar.CalendarDimensions = new System.Drawing.Size(1, 1);
            this.dtCreated.MonthCalendar.ClearButtonVisible = true;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dtCreated.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtCreated.MonthCalendar.DisplayMonth = new System.DateTime(2012, 1, 1, 0, 0, 0, 0);
            this.dtCreated.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dtCreated.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dtCreated.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dtCreated.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dtCreated.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dtCreated.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dtCreated.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtCreated.MonthCalendar.TodayButtonVisible = true;
            this.dtCreated.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dtCreated.Name = "dtCreated";
            this.dtCreated.Size = new System.Drawing.Size(115, 20);
            this.dtCreated.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dtCreated.TabIndex = 4;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX6.Location = new System.Drawing.Point(271, 91);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(48, 18);
            this.labelX6.TabIndex = 7;
            this.labelX6.Text = "Created:";
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX7.Location = new System.Drawing.Point(271, 117);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(50, 18);
            this.labelX7.TabIndex = 11;
            this.labelX7.Text = "Modified:";
            // 
            // dtModified
            // 
            this.dtModified.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dtModified.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtModified.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dtModified.ButtonDropDown.Visible = true;
            this.dtModified.Enabled = false;
            this.dtModified.IsPopupCalendarOpen = false;
            this.dtModified.Location = new System.Drawing.Point(327, 115);
            this.dtModified.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dtModified.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dtModified.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtModified.MonthCalendar.CalendarDimensions = new System.Drawing.Size(1, 1);
            this.dtModified.MonthCalendar.ClearButtonVisible = true;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dtModified.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtModified.MonthCalendar.DisplayMonth = new System.DateTime(2012, 1, 1, 0, 0, 0, 0);
            this.dtModified.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dtModified.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dtModified.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dtModified.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dtModified.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dtModified.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dtModified.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dtModified.MonthCalendar.TodayButtonVisible = true;
            this.dtModified.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dtModified.Name = "dtModified";
            this.dtModified.Size = new System.Drawing.Size(115, 20);
            this.dtModified.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dtModified.TabIndex = 5;
            // 
            // tbSubject
            // 
            this.tbSubject.Border.Class = "TextBoxBorder";
            this.tbSubject.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tbSubject.Enabled = false;
            this.tbSubject.Location = new System.Drawing.Point(75, 141);
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.Size = new System.Drawing.Size(367, 20);
            this.tbSubject.TabIndex = 6;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX8.Location = new System.Drawing.Point(12, 141);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(57, 18);
            this.labelX8.TabIndex = 13;
            this.labelX8.Text = "Subject:";
            // 
            // lblR1
            // 
            this.lblR1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblR1.BackColor = System.Drawing.Color.Transparent;
            this.lblR1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblR1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblR1.Location = new System.Drawing.Point(11, 25);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(170, 18);
            this.lblR1.TabIndex = 17;
            // 
            // lblR2
            // 
            this.lblR2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblR2.BackColor = System.Drawing.Color.Transparent;
            this.lblR2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblR2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblR2.Location = new System.Drawing.Point(11, 51);
            this.lblR2.Name = "lblR2";
            this.lblR2.Size = new System.Drawing.Size(170, 18);
            this.lblR2.TabIndex = 19;
            // 
            // lblR3
            // 
            this.lblR3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblR3.BackColor = System.Drawing.Color.Transparent;
            this.lblR3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblR3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblR3.Location = new System.Drawing.Point(11, 77);
            this.lblR3.Name = "lblR3";
            this.lblR3.Size = new System.Drawing.Size(170, 18);
            this.lblR3.TabIndex = 21;
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProduct.BackColor = System.Drawing.Color.Transparent;
            this.lblProduct.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblProduct.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblProduct.Location = new System.Drawing.Point(11, 103);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(170, 18);
            this.lblProduct.TabIndex = 23;
            // 
            // lblOrder
            // 
            this.lblOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOrder.BackColor = System.Drawing.Color.Transparent;
            this.lblOrder.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOrder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblOrder.Location = new System.Drawing.Point(11, 129);
            this.lblOrder.Name = "lblOrder";
            this.lblOrder.Size = new System.Drawing.Size(170, 18);
            this.lblOrder.TabIndex = 25;
            // 
            // lblDocGroup
            // 
            this.lblDocGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDocGroup.BackColor = System.Drawing.Color.Transparent;
            this.lblDocGroup.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDocGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblDocGroup.Location = new System.Drawing.Point(11, 155);
            this.lblDocGroup.Name = "lblDocGroup";
            this.lblDocGroup.Size = new System.Drawing.Size(170, 18);
            this.lblDocGroup.TabIndex = 27;
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(163)))), ((int)(((byte)(26))))));
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOk.Location = new System.Drawing.Point(367, 375);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnOk.TabIndex = 15;
            this.btnOk.Text = "&OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(286, 375);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClear
            // 
            this.btnClear.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnClear.Location = new System.Drawing.Point(205, 375);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnClear.TabIndex = 13;
            this.btnClear.Text = "C&lear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelX9.Location = new System.Drawing.Point(283, 36);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(36, 18);
            this.labelX9.TabIndex = 33;
            this.labelX9.Text = "User:";
            // 
            // lblUser
            // 
            this.lblUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUser.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUser.Location = new System.Drawing.Point(327, 36);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(115, 18);
            this.lblUser.TabIndex = 1;
            // 
            // lblNotFoundMailAddress
            // 
            this.lblNotFoundMailAddress.BackColor = System.Drawing.Color.Transparent;
            this.lblNotFoundMailAddress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblNotFoundMailAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNotFoundMailAddress.Location = new System.Drawing.Point(221, 50);
            this.lblNotFoundMailAddress.Name = "lblNotFoundMailAddress";
            this.lblNotFoundMailAddress.Size = new System.Drawing.Size(221, 18);
            this.lblNotFoundMailAddress.TabIndex = 35;
            this.lblNotFoundMailAddress.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.Color.Gray;
            this.lblVersion.Location = new System.Drawing.Point(12, 380);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(36, 18);
            this.lblVersion.TabIndex = 36;
            this.lblVersion.Text = "v";
            // 
            // pnlLinkMail
            // 
            this.pnlLinkMail.Controls.Add(this.labelX3);
            this.pnlLinkMail.Controls.Add(this.groupBox2);
            this.pnlLinkMail.Controls.Add(this.lblR1);
            this.pnlLinkMail.Controls.Add(this.cbbR1);
            this.pnlLinkMail.Controls.Add(this.lblR2);
            this.pnlLinkMail.Controls.Add(this.cbbR2);
            this.pnlLinkMail.Controls.Add(this.lblR3);
            this.pnlLinkMail.Controls.Add(this.cbbDocGroup);
            this.pnlLinkMail.Controls.Add(this.cbbR3);
            this.pnlLinkMail.Controls.Add(this.lblDocGroup);
            this.pnlLinkMail.Controls.Add(this.lblProduct);
            this.pnlLinkMail.Controls.Add(this.cbbOrder);
            this.pnlLinkMail.Controls.Add(this.cbbProduct);
            this.pnlLinkMail.Controls.Add(this.lblOrder);
            this.pnlLinkMail.Location = new System.Drawing.Point(0, 174);
            this.pnlLinkMail.Name = "pnlLinkMail";
            this.pnlLinkMail.Size = new System.Drawing.Size(454, 176);
            this.pnlLinkMail.TabIndex = 37;
            // 
            // cbbAssociate
            // 
            this.cbbAssociate.DependingOnComboBox = null;
            this.cbbAssociate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbAssociate.Enabled = false;
            this.cbbAssociate.FormattingEnabled = true;
            this.cbbAssociate.HighlightWhenEmpty = true;
            this.cbbAssociate.ItemHeight = 14;
            this.cbbAssociate.Location = new System.Drawing.Point(75, 89);
            this.cbbAssociate.Name = "cbbAssociate";
            this.cbbAssociate.SelectedFirmIndex = 0;
            this.cbbAssociate.Size = new System.Drawing.Size(185, 20);
            this.cbbAssociate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbAssociate.TabIndex = 2;
            this.cbbAssociate.SelectedValueChanged += new System.EventHandler(this.cbbAssociate_SelectedValueChanged);
            // 
            // cbbContact
            // 
            this.cbbContact.DependingOnComboBox = null;
            this.cbbContact.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbContact.Enabled = false;
            this.cbbContact.FormattingEnabled = true;
            this.cbbContact.HighlightWhenEmpty = true;
            this.cbbContact.ItemHeight = 14;
            this.cbbContact.Location = new System.Drawing.Point(75, 115);
            this.cbbContact.Name = "cbbContact";
            this.cbbContact.SelectedFirmIndex = 0;
            this.cbbContact.Size = new System.Drawing.Size(185, 20);
            this.cbbContact.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbContact.TabIndex = 3;
            // 
            // cbbR1
            // 
            this.cbbR1.DependingOnComboBox = null;
            this.cbbR1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbR1.FormattingEnabled = true;
            this.cbbR1.HighlightWhenEmpty = false;
            this.cbbR1.ItemHeight = 14;
            this.cbbR1.Location = new System.Drawing.Point(187, 25);
            this.cbbR1.Name = "cbbR1";
            this.cbbR1.SelectedFirmIndex = 0;
            this.cbbR1.Size = new System.Drawing.Size(254, 20);
            this.cbbR1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbR1.TabIndex = 7;
            // 
            // cbbR2
            // 
            this.cbbR2.DependingOnComboBox = null;
            this.cbbR2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbR2.FormattingEnabled = true;
            this.cbbR2.HighlightWhenEmpty = false;
            this.cbbR2.ItemHeight = 14;
            this.cbbR2.Location = new System.Drawing.Point(187, 51);
            this.cbbR2.Name = "cbbR2";
            this.cbbR2.SelectedFirmIndex = 0;
            this.cbbR2.Size = new System.Drawing.Size(254, 20);
            this.cbbR2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbR2.TabIndex = 8;
            // 
            // cbbDocGroup
            // 
            this.cbbDocGroup.DependingOnComboBox = null;
            this.cbbDocGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbDocGroup.FormattingEnabled = true;
            this.cbbDocGroup.HighlightWhenEmpty = false;
            this.cbbDocGroup.ItemHeight = 14;
            this.cbbDocGroup.Location = new System.Drawing.Point(187, 155);
            this.cbbDocGroup.Name = "cbbDocGroup";
            this.cbbDocGroup.SelectedFirmIndex = 0;
            this.cbbDocGroup.Size = new System.Drawing.Size(254, 20);
            this.cbbDocGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbDocGroup.TabIndex = 12;
            // 
            // cbbR3
            // 
            this.cbbR3.DependingOnComboBox = null;
            this.cbbR3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbR3.FormattingEnabled = true;
            this.cbbR3.HighlightWhenEmpty = false;
            this.cbbR3.ItemHeight = 14;
            this.cbbR3.Location = new System.Drawing.Point(187, 77);
            this.cbbR3.Name = "cbbR3";
            this.cbbR3.SelectedFirmIndex = 0;
            this.cbbR3.Size = new System.Drawing.Size(254, 20);
            this.cbbR3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbR3.TabIndex = 9;
            // 
            // cbbOrder
            // 
            this.cbbOrder.DependingOnComboBox = null;
            this.cbbOrder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbOrder.FormattingEnabled = true;
            this.cbbOrder.HighlightWhenEmpty = false;
            this.cbbOrder.ItemHeight = 14;
            this.cbbOrder.Location = new System.Drawing.Point(187, 129);
            this.cbbOrder.Name = "cbbOrder";
            this.cbbOrder.SelectedFirmIndex = 0;
            this.cbbOrder.Size = new System.Drawing.Size(254, 20);
            this.cbbOrder.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbOrder.TabIndex = 11;
            // 
            // cbbProduct
            // 
            this.cbbProduct.DependingOnComboBox = null;
            this.cbbProduct.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbbProduct.FormattingEnabled = true;
            this.cbbProduct.HighlightWhenEmpty = false;
            this.cbbProduct.ItemHeight = 14;
            this.cbbProduct.Location = new System.Drawing.Point(187, 103);
            this.cbbProduct.Name = "cbbProduct";
            this.cbbProduct.SelectedFirmIndex = 0;
            this.cbbProduct.Size = new System.Drawing.Size(254, 20);
            this.cbbProduct.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbbProduct.TabIndex = 10;
            // 
            // EmailPropertiesForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(454, 410);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblNotFoundMailAddress);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.labelX9);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.labelX8);
            this.Controls.Add(this.tbSubject);
            this.Controls.Add(this.dtModified);
            this.Controls.Add(this.labelX7);
            this.Controls.Add(this.labelX6);
            this.Controls.Add(this.dtCreated);
            this.Controls.Add(this.cbbAssociate);
            this.Controls.Add(this.cbbContact);
            this.Controls.Add(this.labelX5);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chbEdit);
            this.Controls.Add(this.cbbFirms);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.pnlLinkMail);
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailPropertiesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Galbemex Business - Mail Properties";
            this.Shown += new System.EventHandler(this.EmailPropertiesForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dtCreated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtModified)).EndInit();
            this.pnlLinkMail.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbbFirms;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbEdit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private ComboBoxSearch cbbContact;
        private ComboBoxSearch cbbAssociate;
        private DevComponents.Editors.DateTimeAdv.DateTimeInput dtCreated;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.Editors.DateTimeAdv.DateTimeInput dtModified;
        private DevComponents.DotNetBar.Controls.TextBoxX tbSubject;
        private DevComponents.DotNetBar.LabelX labelX8;
        private ComboBoxSearch cbbR1;
        private DevComponents.DotNetBar.LabelX lblR1;
        private ComboBoxSearch cbbR2;
        private DevComponents.DotNetBar.LabelX lblR2;
        private ComboBoxSearch cbbR3;
        private DevComponents.DotNetBar.LabelX lblR3;
        private ComboBoxSearch cbbProduct;
        private DevComponents.DotNetBar.LabelX lblProduct;
        private ComboBoxSearch cbbOrder;
        private DevComponents.DotNetBar.LabelX lblOrder;
        private ComboBoxSearch cbbDocGroup;
        private DevComponents.DotNetBar.LabelX lblDocGroup;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX btnClear;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.LabelX lblUser;
        private DevComponents.DotNetBar.LabelX lblNotFoundMailAddress;
        private DevComponents.DotNetBar.LabelX lblVersion;
        private System.Windows.Forms.Panel pnlLinkMail;
    }
}
