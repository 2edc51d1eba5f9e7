/*
 * Tests ToolbarHelper and Addin.Install against the stub Application and the real registry and
 * files. Host keys under HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE are pointed at a fresh temp
 * folder; writing the machine keys needs administrator rights. The help tests start from the
 * ribbon_help.xml in the test's working folder and read the shared copy back from
 * CommonApplicationData. Helper calls run inside ClosingMessages so that any forms they open get
 * closed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Teamplan;
using Xunit;

namespace TaldaNex.Tests
{
    public class ToolbarHelperTests
    {
        private const string AddinsKey = "Software\\Asta\\Powerproject Teamplan\\1.0\\Paths7";
        private const string AppPathsKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\AstaPowerproject.exe";
        /// <summary>
        /// The same keys that the Host program writes; the help registration is read from this one.
        /// </summary>
        private const string MiscKey = "SOFTWARE\\Asta\\PowerProject TeamPlan\\1.0\\Misc\\";

        /// <summary>
        /// A new folder for each test instance, so the copied help file and icons never clash
        /// between tests.
        /// </summary>
        private readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly ToolbarHelper Helper = new ToolbarHelper();

        /// <summary>Runs action, closing each message box that it shows.</summary>
        private static void ClosingMessages(Action action)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // WinForms timers tick on the thread's message loop, modal loops included. Each
                // tick closes every form in OpenForms, copied to a list first because closing
                // changes that collection.
                timer.Tick += (s, e) => { foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
                timer.Start();
                action();
            }
        }

        /// <summary>Points the host's registry values at Folder, as before a first install; returns the shared help file's path.</summary>
        private string PointRegistryAtFolder()
        {
            // Copying from the working folder means the test output has to contain
            // ribbon_help.xml.
            File.Copy("ribbon_help.xml", Path.Combine(Folder, "ribbon_help.xml"));
            Registry.CurrentUser.CreateSubKey(AddinsKey).SetValue("CSharpAddinPath", Folder);
            // Unlike CSharpAddinPath, the App Paths value ends in a separator.
            Registry.LocalMachine.CreateSubKey(AppPathsKey).SetValue("Path", Folder + Path.DirectorySeparatorChar);
            // Passing false means no error if the value is missing. With it removed and the shared
            // file deleted below, the test starts as before any install.
            Registry.LocalMachine.CreateSubKey(MiscKey).DeleteValue("DynHelpRibbon", false);
            string shared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Asta Powerproject", "ribbon_help.xml");
            File.Delete(shared);
            return shared;
        }

        private static XmlElement[] HelpItems(string file, string groupName)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            // Assert.Single fails unless exactly one group has that caption, so a repeated add
            // would show up here.
            XmlElement group = Assert.Single(doc.SelectNodes("/taskpanel/group[@Caption='" + groupName + "']").Cast<XmlElement>());
            return group.ChildNodes.Cast<XmlElement>().ToArray();
        }

        [Fact]
        public void InstallAddsTheRunButtonAndTheHelpLink()
        {
            string shared = PointRegistryAtFolder();
            var app = new Teamplan.Application();
            ClosingMessages(() => Addin.Install(app));
            // Exactly one tab, one group and one button. The stub's AddMacroButton puts "!" before
            // the macro, hence "!TaldaNex:Run".
            CommandBarControl button = Assert.Single(Assert.Single(Assert.Single(app.CommandBars.Item(0).RibbonTabs).RibbonGroups).Controls);
            Assert.Equal("TaldaNex", button.Caption);
            Assert.Equal("!TaldaNex:Run", button.Parameter);
            XmlElement item = Assert.Single(HelpItems(shared, "TaldaNex"));
            // AddinsPath comes from GetCSharpAddonsPath, which appends the separator, so Folder
            // plus "\README.md" is expected.
            Assert.Equal(Folder + "\\README.md", item.GetAttribute("Filename"));
        }

        private ToolbarHelper.ToolbarHelperArguments Arguments(string caption)
        {
            // No icon fields are set, so this button has no icon.
            return new ToolbarHelper.ToolbarHelperArguments { AddinsPath = Folder, ShortcutText = caption, AssemblyFileName = "TaldaNex", FunctionName = "Run" };
        }

        [Fact]
        public void UpdateShortcutAddsOneButtonThenUpdatesIt()
        {
            var app = new Teamplan.Application();
            CommandBarControl added = null, updated = null;
            ClosingMessages(() => added = Helper.UpdateShortcut(app, Arguments("First")));
            // The second call, for the same assembly and function, must find the first button and
            // change its caption. The "Add-Ins" tab and group made by the first call are reused.
            ClosingMessages(() => updated = Helper.UpdateShortcut(app, Arguments("Second")));
            RibbonTab tab = Assert.Single(app.CommandBars.Item(0).RibbonTabs);
            RibbonGroup group = Assert.Single(tab.RibbonGroups);
            Assert.Equal("Add-Ins", tab.Name);
            Assert.Equal("Add-Ins", group.Name);
            Assert.Same(added, Assert.Single(group.Controls));
            Assert.Same(added, updated);
            Assert.Equal("Second", updated.Caption);
            Assert.Equal("!TaldaNex:Run", updated.Parameter);
        }

        [Theory]
        [InlineData("", "app.ico", true)]
        [InlineData("..\\Icons", "app.ico", true)]
        [InlineData("", "app.icon", false)]
        public void UpdateShortcutSetsOnlyAnIcoFileAsIcon(string optionalPath, string fileName, bool isSet)
        {
            // With an optional path, the icon goes into an Icons subfolder of Folder, and the test
            // expects it to be found there.
            string iconFolder = optionalPath == "" ? Folder : Directory.CreateDirectory(Path.Combine(Folder, "Icons")).FullName;
            using (FileStream file = File.Create(Path.Combine(iconFolder, fileName)))
                SystemIcons.Application.Save(file);
            ToolbarHelper.ToolbarHelperArguments args = Arguments("Icon");
            args.IconFilePathOptional = optionalPath;
            args.IconFileName = fileName;
            CommandBarControl button = null;
            ClosingMessages(() => button = Helper.UpdateShortcut(new Teamplan.Application(), args));
            Assert.Equal(isSet, button.Icon != null);
        }

        [Fact]
        public void AddHelptoBackstageRegistersTheSharedFileAndUpdatesItsItem()
        {
            string shared = PointRegistryAtFolder();
            var item = new ToolbarHelper.XMLHelpItem { Caption = "TaldaNex", Description = "First", Type = "link", Filename = "README.md" };
            ClosingMessages(() => Helper.AddHelptoBackstage(item, "TaldaNex"));
            item.Description = "Second";
            item.Help = "userguide";
            // A second call with the same caption and group must update the one item in place.
            // Description changes, Filename stays, and a Help attribute appears.
            ClosingMessages(() => Helper.AddHelptoBackstage(item, "TaldaNex"));

            // DynHelpRibbon was deleted beforehand, so the helper must have written it again.
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(MiscKey).GetValue("DynHelpRibbon"));
            XmlElement helpItem = Assert.Single(HelpItems(shared, "TaldaNex"));
            Assert.Equal("Second", helpItem.GetAttribute("Description"));
            Assert.Equal("README.md", helpItem.GetAttribute("Filename"));
            Assert.Equal("userguide", helpItem.GetAttribute("Help"));
        }

        [Fact]
        public void GetCSharpAddonsPathAddsTheFinalSeparator()
        {
            Registry.CurrentUser.CreateSubKey(AddinsKey).SetValue("CSharpAddinPath", "C:\\Addins");
            // A registry value without a final separator comes back with "\" appended.
            Assert.Equal("C:\\Addins\\", Helper.GetCSharpAddonsPath());
        }
    }
}
