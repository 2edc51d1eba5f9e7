// Plays the Teamplan host's part for trying the add-in: the host is not on these machines.
// Host.exe <project.xml> [Assembly:Function ...] loads the stand-in project file as the open
// project, runs each function as the host's macro buttons do, then prints the tasks and milestones.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        var app = new Teamplan.Application { ActiveProject = Teamplan.Project.Load(args[0]) };
        foreach (string target in args.Skip(1))
        {
            // "Assembly:Function": the public static function of that name in that assembly.
            string[] parts = target.Split(':');
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, parts[0] + ".dll"));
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
    }
}
