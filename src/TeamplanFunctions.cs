/*
 * Moves task progress between a Teamplan project and CSV files. For export, GetAllTasksFast reads
 * every task and milestone with one TQL query, builds a readable path for each, and sorts the rows
 * by the numbers in their task order string. exportScheduleToCsv then splits each path into an
 * area and an activity, and ranks activities in the order they first appear. For import,
 * importScheduleFromCSV parses id and percent pairs and hands them to updateTasks, which applies
 * them inside one project transaction against the latest progress period dated before today.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace TaldaNex
{
    internal static class TeamplanFunctions
    {
        /// <summary>
        /// The log is in the user's temp folder and is appended to by every logged failure, never
        /// overwritten.
        /// </summary>
        private static readonly string LogFilePath = Path.Combine(Path.GetTempPath(), "TaldaNex.log");

        /// <summary>
        /// Set before the log write is tried, so it holds the latest message even when writing the
        /// log file fails; nothing shown here clears it.
        /// </summary>
        public static string LastError = "";

        /// <summary>
        /// Each entry is a timestamp and context line, then the full exception text with its stack
        /// trace, then a blank line; any failure to write the entry is swallowed.
        /// </summary>
        private static void LogException(string context, Exception ex)
        {
            LastError = ex.Message;

            try
            {
                string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{context}]{Environment.NewLine}{ex}{Environment.NewLine}{Environment.NewLine}";
                File.AppendAllText(LogFilePath, line);
            }
            catch
            {
                // avoid throwing inside the COM add-in
            }
        }

        /// <summary>
        /// Sends the message to the shared message list, as a serious error unless another type is
        /// given.
        /// </summary>
        private static void LogInternal(string Message, string Details = "", MessageType mType= MessageType.eSeriousError)
        {
            Shared.LG.AddMsg(Message, Details, mType);
        }

        /// <summary>
        /// Reports progress at 5 after the period lookup, at 10 after the task query, then rising
        /// to 100 across the task loop; a repeated uniqueID in values throws inside the
        /// transaction, which is still ended by the finally block.
        /// </summary>
        public static void updateTasks(Teamplan.Project Prj, List<(int uniqueID, int overallProgress)> values, IProgress<int> progress)
        {
            // 1) select all progress period ids with report/data date before today
            string tql = "select id from progressperiod where reportdate < date 'today 00:00:00'";
            dynamic progrID = Prj.ExecuteTQL(tql, Teamplan.ppTqlQueryOption.ppNoExpansion, Teamplan.ppExecLocale.ppExecuteOnServer);

            // Stays null when the query returns no period, and that null is what gets passed to
            // MarkOverallPercentComplete.
            Teamplan.ProgressPeriod pp = null;
            

            foreach (Teamplan.ProgressPeriod prog in Prj.ObjectsFromID(progrID))
            {
                if (pp == null)
                { // case of first element
                    pp = prog;
                }
                // Only a strictly later date replaces the choice, so between periods with equal
                // report dates the first one returned is kept.
                if (pp.ReportDate < prog.ReportDate) // if have found new latest element
                {
                    pp = prog;
                }
            }

            progress?.Report(5);

            // 2) build tql for tasks
            string tql2 =
                @"
                select ID
                from taskbase
                where (objecttype ~ 'task' or objecttype ~ 'milestone')
            ";
            dynamic taskStruct = Prj.ExecuteTQL(tql2, Teamplan.ppTqlQueryOption.ppNoExpansion, Teamplan.ppExecLocale.ppExecuteOnServer);

            progress?.Report(10);

            // 3) process in transaction
            Prj.StartTransaction("updating values");

            try
            {
                List<int> listIds = new List<int>();
                Dictionary<int, int> lut = new Dictionary<int, int>();

                foreach (var (uniqueId, perc) in values)
                {
                    listIds.Add(uniqueId);
                    // Dictionary.Add throws ArgumentException on a duplicate id, so the CSV must
                    // not list a task twice.
                    lut.Add(uniqueId, perc);
                }

                dynamic tasks = Prj.ObjectsFromID(taskStruct);

                int totalTasks = tasks.Length;
                int done = 0;

                foreach (Teamplan.TaskBase taskbase in tasks)
                {
                    done++;
                    // For example, with 200 tasks and done at 50 this gives 10 + (int)(0.25 * 90)
                    // = 32, and the last task gives 100; with no tasks the loop never runs, so
                    // there is no division by zero.
                    int pct = 10 + (int)((done / (double)totalTasks) * 90);
                    progress?.Report(pct);

                    // Tasks whose ID is not in the CSV are skipped and keep their current
                    // progress.
                    bool exists = lut.TryGetValue(taskbase.ID, out int perValue);

                    if (!exists)
                        continue;

                    if (taskbase.ObjectType == Teamplan.ppObjectType.ppTask)
                    {
                        Teamplan.Task task = (Teamplan.Task)taskbase;
                        task.MarkOverallPercentComplete(perValue, pp);
                    }
                    else if (taskbase.ObjectType == Teamplan.ppObjectType.ppMilestone)
                    {
                        // A milestone is only marked complete at exactly 100; any lower value
                        // leaves it as it is rather than clearing it.
                        if (perValue == 100)
                        {
                            Teamplan.Milestone milestone = (Teamplan.Milestone)taskbase;
                            milestone.MarkComplete(true);
                        }
                    }
                }
            }
            finally
            {
                // The transaction is ended even when the import fails part way.
                Prj.EndTransaction();
            }
        }

        /// <summary>
        /// Returns all tasks and milestones of the project, ordered by their task order
        /// </summary>
        /// <param name="Prj"></param>
        /// <returns></returns>
        public static List<(string uniqueID, string Path, string Start, string End)> GetTasksFromProject(Teamplan.Project Prj)
        {

            return GetAllTasksFast(Prj);
        }

        /// <summary>
        /// Reads all tasks and milestones with a single TQL query
        /// </summary>
        /// <param name="Prj"></param>
        /// <returns></returns>
        public static List<(string uniqueID, string Path, string Start, string End)> GetAllTasksFast(Teamplan.Project Prj)
        {
            // Column order matters: the loop below reads the columns by index 0 to 6 in this
            // order.
            string tql =
                @"
                select UniqueTaskId, pathname, barname, name, start, end, TaskOrderString
                from taskbase
                where (objecttype ~ 'task' or objecttype ~ 'milestone')
            ";

            dynamic outcome = Prj.ExecuteTQL(tql, Teamplan.ppTqlQueryOption.ppNoExpansion, Teamplan.ppExecLocale.ppExecuteOnServer);

            // collect into list of task rows
            var rows = new List<TaskRow>();

            foreach (dynamic row in outcome)
            {
                // For example, "\Plant\Area A  " becomes "Plant -> Area A"; only leading
                // backslashes are stripped.
                string path = row[1]
                    .TrimEnd()
                    .TrimStart('\\')
                    .Replace("\\", " -> ");

                string barname = (string)row[2];
                string name = (string)row[3];

                string display = name;
                // Rows whose name or path is empty are dropped from the export altogether, not
                // exported with a shorter label.
                if (name.Length>0 && path.Length!=0) {
                    // With path "Plant -> Area A", barname "Bar1" and name "Pour", the label is
                    // "Plant -> Area A -> Bar1 -> Pour"; an empty bar name, or one equal to the
                    // name, is left out.
                    if (barname.Length != 0 && barname != name)
                    {
                        display = path + " -> " + barname + " -> " + name;
                    }
                    else
                    {
                        display = path + " -> " + name;
                    }

                    var t = new TaskRow();
                    t.uniqueID = (string)row[0];
                    t.FullPath = display;
                    // Dates are formatted as day/month/year with a fixed pattern and '/', whatever the
                    // current culture.
                    t.Start = row[4].ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    t.End = row[5].ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    string orderString = (string)row[6];
                    t.NaturalOrderPath = CleanOrderStringToInts(orderString);

                    rows.Add(t);
                }
            }

            // sort using IComparable<TaskRow> (no extra closures)
            rows.Sort();

            // convert to tuple format expected by exporters
            return rows
                .Select(t => (t.uniqueID, t.FullPath, t.Start, t.End))
                .ToList();
        }

        /// <summary>
        /// Holds one exported row plus its numeric order key, so that List.Sort can order rows by
        /// the key alone.
        /// </summary>
        private class TaskRow : IComparable<TaskRow>
        {
            public string uniqueID;
            public string FullPath;
            public string Start;
            public string End;
            public int[] NaturalOrderPath;

            /// <summary>
            /// Any row sorts before a null row.
            /// </summary>
            public int CompareTo(TaskRow other)
            {
                if (other == null) return -1;
                return ComparePaths(NaturalOrderPath, other.NaturalOrderPath);
            }

            /// <summary>
            /// Compares segment by segment, numerically: [1,10] sorts after [1,9], unlike the
            /// string "1.10", and [1,2] sorts before [1,2,3] because a prefix comes first;
            /// List.Sort is unstable, so equal keys may end up in either order.
            /// </summary>
            private static int ComparePaths(int[] a, int[] b)
            {
                int aLen = a.Length;
                int bLen = b.Length;
                int min = aLen < bLen ? aLen : bLen;

                for (int i = 0; i < min; i++)
                {
                    int cmp = a[i].CompareTo(b[i]);
                    if (cmp != 0) return cmp;
                }

                if (aLen < bLen) return -1;
                if (aLen > bLen) return 1;

                return 0; // identical paths → rare
            }
        }

        public static bool importScheduleFromCSV(string filePath, Teamplan.Project Prj, IProgress<int> progress)
        {
            try
            {
                string[] lines = File.ReadAllLines(filePath);

                List<(int uniqueID, int overallProgress)> values = new List<(int, int)>();

                // Starts at 1 because the first line is treated as a header.
                for (int i = 1; i < lines.Length; i++)
                {
                    // Splits on every comma with no handling of quoted fields; quotes are only
                    // trimmed from the ends of each field.
                    string[] parts = lines[i].Split(',');

                    if (parts.Length < 2)
                        continue;

                    string uniqueId = parts[0].Trim('"');
                    // Uses the invariant culture, so "42.6" parses and rounds to 43; Math.Round
                    // rounds halves to even, so 42.5 gives 42; lines whose value does not parse
                    // are skipped.
                    if (double.TryParse(parts[1].Trim('"'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double outValue))
                    {
                        int progressValue = (int)Math.Round(outValue);
                        // A non-numeric id makes int.Parse throw, which ends the whole import in
                        // the catch block before any task is updated.
                        values.Add((int.Parse(uniqueId), progressValue));
                    }
                }

                // Exceptions thrown by updateTasks are caught and logged here too, and the method
                // returns false.
                updateTasks(
                    Prj,
                    values,
                    progress
                );

                return true;
            }
            catch (Exception ex)
            {
                LogException("importScheduleFromCSV", ex);
                return false;
            }
        }

        public static bool exportScheduleToCsv(string folderPath, Teamplan.Project Prj)
        {
            // Maps each distinct activity name to a rank, starting at 1, in the order of first
            // appearance in the sorted task list; the same name under different areas shares one
            // rank.
            var ActivityRanks = new Dictionary<string, int>();
            int count = 1;

            try
            {
                var Tasks = GetTasksFromProject(Prj);
                // The file name is fixed, so each export replaces the previous file in the folder.
                string filePath = Path.Combine(folderPath, "TaldavikAsta.csv");
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("task_id,taldavik_area_name,taldavik_activity_name,taldavik_activity_order_rank,taldavik_activity_schedule_start,taldavik_activity_schedule_end");

                foreach (var tr in Tasks)
                {
                    // Doubles embedded quotes so that each value stays valid inside the quoted CSV
                    // fields written below.
                    string uniqueID = tr.uniqueID.Replace("\"", "\"\"");
                    string FullPath = tr.Path.Replace("\"", "\"\"");
                    string StartDate = tr.Start.Replace("\"", "\"\"");
                    string EndDate = tr.End.Replace("\"", "\"\"");


                    // the last path segment is the activity name, everything before it is the area name
                    var parts = FullPath.Split(new[] { "->" }, StringSplitOptions.None)
                                                .Select(p => p.Trim())
                                                .ToArray();

                    // For "Plant -> Area A -> Pour", this is "Pour", and firstPart becomes "Plant
                    // -> Area A".
                    var lastItem = parts[parts.Length - 1];

                    if (!ActivityRanks.ContainsKey(lastItem))
                    {
                        ActivityRanks[lastItem] = count++;
                    }

                    var firstPart = string.Join(" -> ", parts.Take(parts.Length - 1));

                    sb.AppendLine($"\"{uniqueID}\",\"{firstPart}\",\"{lastItem}\",\"{ActivityRanks[lastItem]}\",\"{StartDate}\",\"{EndDate}\"");
                }

                File.WriteAllText(filePath, sb.ToString());

                return true;
            }
            catch (Exception ex)
            {
                LogException("exportScheduleToCsv", ex);
                return false;
            }
        }

        /// <summary>
        /// Turns "1.2.10" into [1,2,10]; ".1..4." becomes [1,4], because outer dots are trimmed and
        /// empty segments skipped; non-numeric segments are dropped; a null or empty string gives
        /// an empty key, which sorts before every non-empty one.
        /// </summary>
        private static int[] CleanOrderStringToInts(string order)
        {
            if (string.IsNullOrEmpty(order))
                return Array.Empty<int>();

            // split only by '.', skip empty ones ("1..4")
            var parts = order
                .Trim('.')
                .Split('.');

            var result = new List<int>(parts.Length);

            foreach (var p in parts)
            {
                if (string.IsNullOrWhiteSpace(p))
                    continue;

                if (int.TryParse(p, out int n))
                    result.Add(n);
            }

            return result.ToArray();
        }

    }
}
