/*
 * Tests the file logger and two WinForms forwarding behaviours. The logger test fills logfile.txt
 * past 100 MiB and logs at several levels. It then checks that the big file was rolled to
 * logfile.txt.old, that only enabled messages at Info or above were written, and each line's
 * format. The behaviour tests change the source control, the forwarded member and the wired
 * source, and check the target control after each change.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LannoLin.Logmail.Logging;
using LannoLin.Logmail.Presentation.Behaviors;
using Xunit;

namespace Enterprise.Tests.Logmail
{
    public class LoggingAndBehaviorTests
    {
        /// <summary>
        /// Reads the log file the sink writes into the given folder.
        /// </summary>
        private static string[] Lines(string folder)
        {
            return File.ReadAllLines(Path.Combine(folder, "logfile.txt"));
        }

        [Fact]
        public void FileLoggerKeepsLevelsWritesRemoteLinesAndRollsOver()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid())).FullName;
            using (var big = File.Create(Path.Combine(folder, "logfile.txt")))
            {
                // The file is one byte over 100 MiB (104857601 bytes), and the assert on
                // logfile.txt.old shows the sink rolls such a file over.
                big.SetLength(100 * 1024 * 1024 + 1);
            }
            var sink = new FileLoggerSink { LogMessagesAboveOrEqualToLevel = LoggingLevel.Info };
            sink.SetDirectory(folder);

            sink.Log(LoggingLevel.Warning, "Module", "Part", "kept", false);
            // Debug is below the Info threshold, so this message must not appear.
            sink.Log(LoggingLevel.Debug, "Module", null, "dropped", false);
            sink.Log(LoggingLevel.Error, "Module", null, "from afar", true);
            sink.Log(LoggingLevel.Error, new InvalidOperationException("broken"), "Module", null, false);
            // Once disabled, even an Always message is left out. SetDirectory is called again
            // before the file is read.
            sink.Enabled = false;
            sink.Log(LoggingLevel.Always, "Module", null, "disabled", false);
            sink.SetDirectory(folder);

            // Lines not starting with 20 are ignored, so any extra lines an entry spans do not
            // change the count of 3.
            var lines = Lines(folder).Where(l => l.StartsWith("20")).ToArray();
            Assert.True(File.Exists(Path.Combine(folder, "logfile.txt.old")));
            Assert.Equal(3, lines.Length);
            // Expected shape: an ISO timestamp, T followed by 8 or more digits with an optional
            // minus, the level, then Module[Part]: message.
            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d T-?\d{8,} WARNING Module\[Part\]: kept$", lines[0]);
            // A remote entry has REMOTE after the first field and no module name.
            Assert.Matches(@"^\S+ REMOTE ERROR from afar$", lines[1]);
            Assert.Contains("ERROR Module: Exception thrown: System.InvalidOperationException message: broken", lines[2]);
        }

        [Fact]
        public void ComboboxItemToTextForwardShowsTheSelectedItemsMember()
        {
            var combo = new ComboBox();
            combo.Items.AddRange(new object[] { new Version(1, 2), new Version(3, 4) });
            var label = new Label();
            var forward = new ComboboxItemToTextForward { DisplayMember = "Minor", Control = label, ComboBox = combo };

            // Index 1 holds Version 3.4, and its Minor member, 4, is shown as text.
            combo.SelectedIndex = 1;
            Assert.Equal("4", label.Text);
            // A member name the item lacks blanks the label; a null member does the same below.
            forward.DisplayMember = "Missing";
            Assert.Equal(string.Empty, label.Text);
            forward.DisplayMember = null;
            combo.SelectedIndex = 0;
            Assert.Equal(string.Empty, label.Text);
            // After the ComboBox is swapped, selection changes on the old box no longer update the
            // label.
            forward.ComboBox = new ComboBox();
            forward.DisplayMember = "Major";
            combo.SelectedIndex = 0;
            Assert.Equal(string.Empty, label.Text);
        }

        [Fact]
        public void ControlEnabledOnCheckedForwardFollowsTheCheckBox()
        {
            var check = new CheckBox();
            var text = new TextBox();
            var forward = new ControlEnabledOnCheckedForward { Control = text, CheckBox = check };

            // A new CheckBox is unchecked, so the text box is disabled as soon as the forward is
            // wired.
            Assert.False(text.Enabled);
            check.Checked = true;
            Assert.True(text.Enabled);
            // Setting Invert flips the mapping at once, so checked now means disabled.
            forward.Invert = true;
            Assert.False(text.Enabled);
            // The new box is checked and Invert is on, so the text box stays disabled. Unchecking
            // the old box has no effect.
            forward.CheckBox = new CheckBox { Checked = true };
            check.Checked = false;
            Assert.False(text.Enabled);
        }
    }
}
