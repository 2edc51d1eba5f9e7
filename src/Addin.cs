namespace TaldaNex;

/// <summary>
/// The functions that the host runs by the name "TaldaNex:Function", each handed the host's application.
/// </summary>
public class Addin
{
	/// <summary>
	/// Shows the main window for the host's open project.
	/// </summary>
	public static void Run(Teamplan.Application App)
	{
		using (FrmMain Frm = new FrmMain(App.ActiveProject))
		{
			Frm.ShowDialog();
		}
	}

	/// <summary>
	/// Puts a "TaldaNex" button for "TaldaNex:Run" on the host's ribbon and a link to README.md
	/// into a "TaldaNex" group of the host's help pane.
	/// </summary>
	public static void Install(Teamplan.Application App)
	{
		ToolbarHelper Helper = new ToolbarHelper();
		string AddinsPath = Helper.GetCSharpAddonsPath();
		Helper.UpdateShortcut(App, new ToolbarHelper.ToolbarHelperArguments
		{
			AddinsPath = AddinsPath,
			ShortcutText = "TaldaNex",
			ShortCutTooltip = "Export the schedule to CSV and import progress from CSV",
			AssemblyFileName = "TaldaNex",
			FunctionName = "Run",
		});
		// The build copies README.md beside TaldaNex.dll.
		Helper.AddHelptoBackstage(new ToolbarHelper.XMLHelpItem
		{
			Caption = "TaldaNex",
			Description = "How to export the schedule and import progress",
			Type = "link",
			Filename = AddinsPath + "README.md",
		}, "TaldaNex");
	}
}
