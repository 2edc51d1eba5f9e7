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
}
