// Plays the Teamplan host's part for trying the add-in: the host is not on these machines.
// Host.exe <project.xml> [Assembly:Function ...] sets the registry values of an installed host,
// pointing at this folder, loads the stand-in project file as the open project, runs each
// function as the host's macro buttons do, then prints the tasks, milestones and ribbon.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        Registry.CurrentUser.CreateSubKey("Software\\Asta\\Powerproject Teamplan\\1.0\\Paths7").SetValue("CSharpAddinPath", folder);
        Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\AstaPowerproject.exe").SetValue("Path", folder);
        Registry.LocalMachine.CreateSubKey("SOFTWARE\\Asta\\PowerProject TeamPlan\\1.0\\Misc").Close();

        var app = new Teamplan.Application { ActiveProject = Teamplan.Project.Load(args[0]) };
        foreach (string target in args.Skip(1))
        {
            // "Assembly:Function": the public static function of that name in that assembly.
            string[] parts = target.Split(':');
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, parts[0] + ".dll"));
            MethodInfo function = assembly.GetExportedTypes()
                .Select(t => t.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Static))
                .First(m => m != null);
            function.Invoke(null, new object[] { app });
        }
        foreach (Teamplan.TaskBase task in app.ActiveProject.Tasks)
        {
            string state = task is Teamplan.Task t ? t.OverallPercentComplete + "%"
                : ((Teamplan.Milestone)task).Complete ? "complete" : "not complete";
            Console.WriteLine($"{task.ID}\t{task.Name}\t{state}");
        }
        foreach (Teamplan.RibbonTab tab in app.CommandBars.Item(0).RibbonTabs)
            foreach (Teamplan.RibbonGroup group in tab.RibbonGroups)
                foreach (Teamplan.CommandBarControl button in group.Controls)
                    Console.WriteLine($"{tab.Name}\t{group.Name}\t{button.Caption}\t{button.Parameter}");
    }
}
