/*
 * Tests TeamplanFunctions' CSV export and import against stub projects, built from XML or in
 * memory. Export output is read back from TaldavikAsta.csv. Imports write their lines to
 * progress.csv and return the function's bool result. Parallel runs are turned off for the whole
 * assembly because tests share static state such as TeamplanFunctions.LastError, the settings and
 * the registry keys.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Teamplan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaldaNex.Tests
{
    public class TeamplanFunctionsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID-named temp
        /// folder and its files don't collide.
        /// </summary>
        private readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// Read by Project.Load's XmlSerializer into one progress period, a task and a milestone.
        /// The trailing space in the task's PathName is there on purpose.
        /// </summary>
        private const string ProjectXml = @"<Project>
  <ProgressPeriod ID=""100"" ReportDate=""2000-01-31T00:00:00"" />
  <Task ID=""1"" Name=""Dig"" BarName=""Dig"" PathName=""\Site\Ground "" TaskOrderString=""1.1"" Start=""2026-01-05T00:00:00"" End=""2026-01-09T00:00:00"" />
  <Milestone ID=""2"" Name=""Handover"" BarName=""Keys"" PathName=""\Site"" TaskOrderString=""1.2"" Start=""2026-02-02T00:00:00"" End=""2026-02-02T00:00:00"" />
</Project>";

        private Project LoadProject(string xml)
        {
            string path = Path.Combine(Folder, "project.xml");
            File.WriteAllText(path, xml);
            return Project.Load(path);
        }

        private static Project ProjectOf(params TaskBase[] tasks)
        {
            var prj = new Project();
            prj.Tasks.AddRange(tasks);
            return prj;
        }

        private static Teamplan.Task NewTask(int id, string order, string name = "T", string barName = "B", string path = "\\P")
        {
            return new Teamplan.Task { ID = id, TaskOrderString = order, Name = name, BarName = barName, PathName = path };
        }

        private string[] Export(Project prj)
        {
            Assert.True(TeamplanFunctions.exportScheduleToCsv(Folder, prj));
            return File.ReadAllLines(Path.Combine(Folder, "TaldavikAsta.csv"));
        }

        private bool Import(Project prj, params string[] lines)
        {
            string path = Path.Combine(Folder, "progress.csv");
            File.WriteAllLines(path, lines);
            // A null progress argument checks that the import runs without a reporter.
            return TeamplanFunctions.importScheduleFromCSV(path, prj, null);
        }

        /// <summary>Runs action under a culture with a comma decimal and a dot date separator.</summary>
        private static void InGermanCulture(Action action)
        {
            // The finally block restores the culture even when an assertion inside fails, so later
            // tests keep it.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { action(); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void ExportWritesTasksAndMilestones()
        {
            string[] lines = null;
            // Under de-DE the dates still come out as dd/MM/yyyy with slashes (2026-01-05 gives
            // "05/01/2026"), so the format doesn't follow the culture. The area is PathName's
            // parts joined by " -> " and trimmed. A BarName unlike Name is appended to it ("\Site"
            // and "Keys" give "Site -> Keys").
            InGermanCulture(() => lines = Export(LoadProject(ProjectXml)));
            Assert.Equal(new[] {
                "task_id,taldavik_area_name,taldavik_activity_name,taldavik_activity_order_rank,taldavik_activity_schedule_start,taldavik_activity_schedule_end",
                "\"1\",\"Site -> Ground\",\"Dig\",\"1\",\"05/01/2026\",\"09/01/2026\"",
                "\"2\",\"Site -> Keys\",\"Handover\",\"2\",\"02/02/2026\",\"02/02/2026\"",
            }, lines);
        }

        [Fact]
        public void ImportMarksProgress()
        {
            Project prj = LoadProject(ProjectXml);
            // The header row is skipped. 40 becomes the task's percent, and 100 marks the
            // milestone complete.
            Assert.True(Import(prj, "task_id,percent", "1,40", "2,100"));
            Assert.Equal(40, ((Teamplan.Task)prj.Tasks[0]).OverallPercentComplete);
            Assert.True(((Milestone)prj.Tasks[1]).Complete);
        }

        [Fact]
        public void ExportSortsByTaskOrderNumerically()
        {
            // TaskOrderString is compared part by part as numbers: "1" < "1.2" < "1.10", where
            // plain string order would put "1.10" before "1.2".
            string[] lines = Export(ProjectOf(NewTask(3, "1.10"), NewTask(2, "1.2"), NewTask(1, "1")));
            Assert.Equal(new[] { "1", "2", "3" }, lines.Skip(1).Select(l => l.Split(',')[0].Trim('"')));
        }

        [Fact]
        public void ExportLabelsRowsAndLeavesOutIncompleteOnes()
        {
            // Task 4 (empty Name) and task 5 (empty PathName) are dropped, which leaves a header
            // and three rows. Task 2's quotes are doubled inside its quoted field. A BarName that
            // is equal to Name or empty adds nothing to the area.
            string[] lines = Export(ProjectOf(
                NewTask(1, "1", "Same", "Same", "\\A"),
                NewTask(2, "2", "Pour \"wet\"", "Bar", "\\A"),
                NewTask(3, "3", "T", "", "\\A"),
                NewTask(4, "4", "", "B", "\\A"),
                NewTask(5, "5", "T", "B", "")));
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("\"1\",\"A\",\"Same\",\"1\"", lines[1]);
            Assert.StartsWith("\"2\",\"A -> Bar\",\"Pour \"\"wet\"\"\",\"2\"", lines[2]);
            Assert.StartsWith("\"3\",\"A\",\"T\",\"3\"", lines[3]);
        }

        [Fact]
        public void ExportSplitsAreaAndActivityWithSharedRanks()
        {
            string[] lines = Export(ProjectOf(
                NewTask(1, "1", "X", "X", "\\A\\B"),
                NewTask(2, "2", "Y", "Y", "\\A"),
                NewTask(3, "3", "X", "X", "\\C")));
            // Fields 2 to 4 are area, activity and rank. A rank belongs to the activity name in
            // order of first appearance: X gets 1, Y gets 2, and X under C gets 1 again.
            Assert.Equal(new[] { "\"A -> B\",\"X\",\"1\"", "\"A\",\"Y\",\"2\"", "\"C\",\"X\",\"1\"" },
                lines.Skip(1).Select(l => string.Join(",", l.Split(',').Skip(1).Take(3))));
        }

        [Fact]
        public void ImportSkipsHeaderRoundsAndLeavesOutOtherTasks()
        {
            Teamplan.Task first = NewTask(1, "1"), second = NewTask(2, "2"), third = NewTask(3, "3");
            third.OverallPercentComplete = 7;
            // This file has no header, yet its first line is still skipped, so "first" keeps 0.
            // Under de-DE, "62.5" is still read with a dot and gives 62. A task missing from the
            // file keeps its 7.
            InGermanCulture(() => Assert.True(Import(ProjectOf(first, second, third), "1,99", "2,62.5")));
            Assert.Equal(0, first.OverallPercentComplete);
            Assert.Equal(62, second.OverallPercentComplete);
            Assert.Equal(7, third.OverallPercentComplete);
        }

        [Fact]
        public void ImportMarksMilestoneCompleteOnlyAt100()
        {
            Milestone almost = new Milestone { ID = 1 }, done = new Milestone { ID = 2 };
            // 99 leaves a milestone incomplete; only 100 marks it complete.
            Assert.True(Import(ProjectOf(almost, done), "task_id,percent", "1,99", "2,100"));
            Assert.False(almost.Complete);
            Assert.True(done.Complete);
        }

        [Fact]
        public void ImportHandsLatestProgressPeriodBeforeToday()
        {
            Teamplan.Task task = NewTask(1, "1");
            Project prj = ProjectOf(task);
            // Of the periods at -9, -2 and +3 days, the task must get the latest one dated before
            // today (ID 11); the future one is passed over.
            var latest = new ProgressPeriod { ID = 11, ReportDate = DateTime.Today.AddDays(-2) };
            prj.ProgressPeriods.Add(new ProgressPeriod { ID = 10, ReportDate = DateTime.Today.AddDays(-9) });
            prj.ProgressPeriods.Add(latest);
            prj.ProgressPeriods.Add(new ProgressPeriod { ID = 12, ReportDate = DateTime.Today.AddDays(3) });
            Assert.True(Import(prj, "task_id,percent", "1,30"));
            Assert.Same(latest, task.ProgressPeriod);
        }

        /// <summary>
        /// A non-numeric id, or the same id twice, must make the import fail. The second case also
        /// shows that the first "1,50" row is not applied before the duplicate turns up.
        /// </summary>
        [Theory]
        [InlineData("x,50")]
        [InlineData("1,50", "1,60")]
        public void ImportOfBadTaskIdsFailsAndChangesNothing(params string[] rows)
        {
            // Cleared first, so the NotEqual below proves that this run set the error.
            TeamplanFunctions.LastError = "";
            Teamplan.Task task = NewTask(1, "1");
            Project prj = ProjectOf(task);
            Assert.False(Import(prj, new[] { "task_id,percent" }.Concat(rows).ToArray()));
            Assert.NotEqual("", TeamplanFunctions.LastError);
            // Any transaction the import opened must be closed again on failure.
            Assert.Null(prj.Transaction);
            Assert.Equal(0, task.OverallPercentComplete);
        }

        [Fact]
        public void ExportIntoMissingFolderFails()
        {
            // The export must return false for a folder that doesn't exist rather than create it.
            Assert.False(TeamplanFunctions.exportScheduleToCsv(Path.Combine(Folder, "missing"), ProjectOf(NewTask(1, "1"))));
        }
    }
}
