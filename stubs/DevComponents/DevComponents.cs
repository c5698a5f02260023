// Stand-in for the DevComponents control suite, which is not part of this project: each control
// derives from its Windows Forms counterpart and holds the members that the forms' designer code
// sets. Styling members keep their values and change nothing else; the highlighter really colours
// the control it is given.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eCornerType { Inherit, Square }

    public enum eDotNetBarStyle { Office2007, StyleManagerControlled }

    public enum eButtonColor { Flat, OrangeWithBackground }

    public enum eStyleBorderType { None, Solid }

    public enum eShortcut { None, AltDown }

    public enum eColorSchemePart { None, BarBackground, BarBackground2, BarDockedBorder, PanelBackground, PanelBackground2 }

    public enum eStyle { Office2007Blue, Metro }

    /// <summary>
    /// The look of a part of a control.
    /// </summary>
    public class ElementStyle
    {
        public string Class { get; set; }
        public eCornerType CornerType { get; set; }
        public Color BackColor { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eColorSchemePart BorderTopColorSchemePart { get; set; }
        public int BorderTopWidth { get; set; }
    }

    public class Office2007Form : Form
    {
        public bool EnableGlass { get; set; }
    }

    public class LabelX : Label
    {
        public LabelX()
        {
            BackgroundStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public StringAlignment TextAlignment { get; set; }
        public StringAlignment TextLineAlignment { get; set; }
        public bool WordWrap { get; set; }
    }

    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    public class StyleManager : Component
    {
        public StyleManager(IContainer container)
        {
            container.Add(this);
        }

        public eStyle ManagerStyle { get; set; }
        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    public class MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; private set; }
        public Color BaseColor { get; private set; }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }

        /// <summary>
        /// Draws the items itself when the designer sets an owner-draw mode, as the suite does.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    public class TextBoxX : TextBox
    {
        public TextBoxX()
        {
            Border = new ElementStyle();
        }

        public ElementStyle Border { get; private set; }
    }

    public class CheckBoxX : CheckBox
    {
        public CheckBoxX()
        {
            BackgroundStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public eDotNetBarStyle Style { get; set; }
    }
}

namespace DevComponents.DotNetBar.Validator
{
    public enum eHighlightColor { None, Orange }

    /// <summary>
    /// Colours a control's background to draw the eye to it; None gives back its own colour.
    /// </summary>
    public class Highlighter : Component
    {
        private readonly Dictionary<Control, Color> ownColors = new Dictionary<Control, Color>();

        public Control ContainerControl { get; set; }

        public string LicenseKey { get; set; }

        /// <summary>
        /// This stub changes the control's BackColor and never uses ContainerControl. The suite's
        /// Highlighter instead draws a coloured highlight around the control.
        /// </summary>
        public void SetHighlightColor(Control control, eHighlightColor color)
        {
            if (!ownColors.ContainsKey(control))
            {
                ownColors[control] = control.BackColor;
            }
            control.BackColor = color == eHighlightColor.None ? ownColors[control] : Color.FromName(color.ToString());
        }
    }
}

namespace DevComponents.Editors.DateTimeAdv
{
    using DevComponents.DotNetBar;

    public class DropDownButton
    {
        public eShortcut Shortcut { get; set; }
        public bool Visible { get; set; }
    }

    public class MonthCalendarSettings
    {
        public MonthCalendarSettings()
        {
            BackgroundStyle = new ElementStyle();
            CommandsBackgroundStyle = new ElementStyle();
            NavigationBackgroundStyle = new ElementStyle();
        }

        public DateTime[] AnnuallyMarkedDates { get; set; }
        public DateTime[] MarkedDates { get; set; }
        public DateTime[] MonthlyMarkedDates { get; set; }
        public DayOfWeek[] WeeklyMarkedDays { get; set; }
        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle CommandsBackgroundStyle { get; private set; }
        public ElementStyle NavigationBackgroundStyle { get; private set; }
        public Size CalendarDimensions { get; set; }
        public bool ClearButtonVisible { get; set; }
        public bool TodayButtonVisible { get; set; }
        public DateTime DisplayMonth { get; set; }
        public DayOfWeek FirstDayOfWeek { get; set; }
    }

    public class DateTimeInput : DateTimePicker, ISupportInitialize
    {
        public DateTimeInput()
        {
            BackgroundStyle = new ElementStyle();
            ButtonDropDown = new DropDownButton();
            MonthCalendar = new MonthCalendarSettings();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public DropDownButton ButtonDropDown { get; private set; }
        public MonthCalendarSettings MonthCalendar { get; private set; }
        /// <summary>
        /// In this stub the flag is only stored. In the suite, setting it opens or closes the
        /// drop-down calendar.
        /// </summary>
        public bool IsPopupCalendarOpen { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
