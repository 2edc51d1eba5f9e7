/*
 * Checks two things. Addin.Run must open FrmMain at the size and location stored in
 * Properties.Settings, and closing it must save the new values. Logging must count messages by
 * type. ShowDialog blocks, so a WinForms timer ticking inside the dialog's message loop finds the
 * form, records its bounds, moves it and closes it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TaldaNex.Tests
{
    public class AddinTests
    {
        [Fact]
        public void RunOpensFrmMainWhereSettingsSayAndClosingSavesIt()
        {
            // Stored before Run so that FrmMain_Load finds them; the test relies on Shared.ST
            // reading and saving Properties.Settings.Default.
            Properties.Settings.Default.FrmMainSize = new Size(420, 380);
            Properties.Settings.Default.FrmMainLocation = new Point(30, 40);
            Properties.Settings.Default.Save();
            Size openedSize = Size.Empty;
            Point openedLocation = Point.Empty;
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    FrmMain frm = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                    // Ticks before the dialog is open find no form and leave the timer running.
                    if (frm == null) return;
                    timer.Stop();
                    openedSize = frm.Size;
                    openedLocation = frm.Location;
                    frm.Size = new Size(510, 450);
                    frm.Location = new Point(60, 70);
                    frm.Close();
                };
                timer.Start();
                Addin.Run(new Teamplan.Application { ActiveProject = new Teamplan.Project() });
            }
            Assert.Equal(new Size(420, 380), openedSize);
            Assert.Equal(new Point(30, 40), openedLocation);
            // Reload reads the stored values again, so the asserts see what closing saved and not
            // values still held in memory.
            Properties.Settings.Default.Reload();
            Assert.Equal(new Size(510, 450), Properties.Settings.Default.FrmMainSize);
            Assert.Equal(new Point(60, 70), Properties.Settings.Default.FrmMainLocation);
        }

        [Fact]
        public void LoggingCountsEachMessageType()
        {
            var log = new Logging();
            // One message of each type: seven in all. Two count as errors (eSeriousError, eError),
            // one as a warning and one as a change; the remaining three only raise MessageCount.
            foreach (MessageType mType in Enum.GetValues(typeof(MessageType)))
                log.AddMsg("Message", "Detail", mType);
            Assert.Equal(7, log.Stats.MessageCount);
            Assert.Equal(2, log.Stats.ErrorCount);
            Assert.Equal(1, log.Stats.WarningCount);
            Assert.Equal(1, log.Stats.ChangeCount);
        }
    }
}
