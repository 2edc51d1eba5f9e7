/*
 * The add-in's main window works on the project handed to its constructor. On load it restores
 * size and location through Shared.ST and lists the messages already in Shared.LG. On closing it
 * writes them back and saves. Export asks for a folder and writes TaldavikAsta.csv there; Import
 * asks for a CSV file and runs on a worker thread while the progress bar follows it. Each result
 * is added to Shared.LG, and the list box is rebuilt from all of its messages.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TaldaNex
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Set once by the constructor. Export and import both work on this project, which
        /// Addin.Run takes from App.ActiveProject.
        /// </summary>
        private readonly Teamplan.Project Prj;

        public FrmMain(Teamplan.Project Prj)
        {
            InitializeComponent();
            this.Prj = Prj;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Settings are loaded before the two reads below, so the form opens at the stored
            // bounds; the designer's Manual start position keeps the Location given here.
            Shared.ST.LoadSettings();
            this.Size = Shared.ST.FrmMainSize;
            this.Location = Shared.ST.FrmMainLocation;
            ShowMessages();
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // AddinTests reloads the settings after closing and expects these values, so the save
            // has to follow both assignments.
            Shared.ST.FrmMainSize = this.Size;
            Shared.ST.FrmMainLocation = this.Location;
            Shared.ST.SaveSettings();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                bool ok = TeamplanFunctions.exportScheduleToCsv(dlg.SelectedPath, Prj);
                // The logged path only names the file that the export writes into the chosen
                // folder.
                LogResult(ok, "Export", Path.Combine(dlg.SelectedPath, "TaldavikAsta.csv"));
            }
        }

        /// <summary>
        /// The using block spans the await, so the dialog and its FileName stay alive until the
        /// import returns.
        /// </summary>
        private async void btnImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // Both buttons stay disabled while the import runs, so no second job can start on
                // the same project.
                btnExport.Enabled = btnImport.Enabled = false;
                // Progress<int> captures the UI thread's context when it is created here, so
                // progressBar is always set on that thread even though reports come from the
                // worker.
                Progress<int> progress = new Progress<int>(value => progressBar.Value = value);
                // The import runs off the UI thread; progress reports come back to it.
                bool ok = await System.Threading.Tasks.Task.Run(() => TeamplanFunctions.importScheduleFromCSV(dlg.FileName, Prj, progress));
                btnExport.Enabled = btnImport.Enabled = true;
                LogResult(ok, "Import", dlg.FileName);
            }
        }

        /// <summary>
        /// Logs a job's result: the file on success, TeamplanFunctions.LastError on failure.
        /// </summary>
        private void LogResult(bool ok, string job, string file)
        {
            if (ok) Shared.LG.AddMsg(job + " done.", file, MessageType.eSummary);
            else Shared.LG.AddMsg(job + " failed.", TeamplanFunctions.LastError, MessageType.eError);
            ShowMessages();
        }

        private void ShowMessages()
        {
            // The list is cleared and refilled from every logged message, so it mirrors Shared.LG
            // in order, for example "eSummary: Export done. C:\Out\TaldavikAsta.csv".
            lstMessages.Items.Clear();
            foreach (var (mType, Message, Detail) in Shared.LG.Messages)
                lstMessages.Items.Add(mType + ": " + Message + " " + Detail);
        }
    }
}
