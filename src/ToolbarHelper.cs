namespace TaldaNex;
using Teamplan;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;

public class ToolbarHelper
{



	Teamplan.Application? App = null;

	/// <summary>
	/// This contains a dictionary of arguments that describe the controls function, Icon and shortcut button
	/// </summary>
	public class ToolbarHelperArguments
	{
		public string AddinsPath = "";      // Folder holding the add-in files, used to locate the icon
		public string ShortcutText = "";        // Text for shortcut button
		public string ShortCutTooltip = "";     // Tool tip for shortcut button
		public string IconFileName = "";        // Only a .ico File will be used.
		public string IconFilePathOptional = ""; // May be skipped.If you skip it the icon file will be taken from AddinsPath
		// If you provide it and the path has relative form (starts from '..\') it will be combined with AddinsPath.

		public string TabName = "Add-Ins";  //The name of the tab under which the button will be added. There is an standard tab in the PP ribbon called "Add-ins"
		public string TabGroupName = "Add-Ins"; // The name of the group on the tab in which the button will be created

		public string AssemblyFileName = ""; // The name of the assembly as it lives in the Addins folder withou an extension
		public string FunctionName = "";    // Initial function to be called


	}

	/// <summary>
	/// A public method to add or update the functions loaded into powerpropject.
	/// It diplays both an Icon and shortcut into a tab to invoke the add-in function.
	/// </summary>
	/// <param name="APPApplication"></param>
	/// <param name="Args"></param>
	/// <returns></returns>
	/// 

	public CommandBarControl UpdateShortcut(Teamplan.Application APPApplication, ToolbarHelperArguments Args)
	{
		// App is kept here for AssertShortcut, which needs the application to find or add the tab.
		App = APPApplication;
		return AssertShortcut(Args);

	}

	public class XMLHelpItem
	{
		public string Caption = "";      // The caption as an sring
		public string Description = "";  // Description of the help item
		public string Type = "";    //  Pane or "link" - A link can be either filename,url or mail
		public string Help = "";        // Possible connection to a Powerproject user guide section
		public string Filename = "";    // A path or URL if it's a link
		public string MailTo = "";
		public string IconID = "1"; // some acceptable number from 1 to 8

		public string URL = "";

	}
	public void AddHelptoBackstage(XMLHelpItem HelpItem,string GroupName)
	{
		// A single item is wrapped in a list so that the file is read and saved only once.
		AddHelptoBackstage(new List<XMLHelpItem> { HelpItem }, GroupName);

	}
	public void AddHelptoBackstage(List< XMLHelpItem> HelpItems,string GroupName)
	{
		bool Updated = false;
		string XMLHelpPath = string.Empty;
		XmlDocument? xmlHelpDoc = null;
		try
		{
			// Passing true allows the help file to be moved to the shared folder and registered
			// when no alternate location exists yet.
			XMLHelpPath = GetXMLHelpFilePath(true);
			xmlHelpDoc = GetHelpXMLDocument(XMLHelpPath);
			XmlElement? PPhelpGroup = AssertHelpPaneGroup(xmlHelpDoc, GroupName);
			foreach(XMLHelpItem HelpItem in HelpItems)
			{
				if (AssertHelpPanelItem(PPhelpGroup, HelpItem, xmlHelpDoc)) Updated = true;

			}

		}
		catch (Exception ex) { ShowMessage(ex.Message, "Error modifying help panel", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		try 
		{ 
		// The file is only written when at least one item was added or changed. A failure here is
		// reported separately from a failure in reading the file.
		if(Updated) xmlHelpDoc.Save(XMLHelpPath); 
		}
		catch (Exception ex) { 
			ShowMessage("The add-in was unable to save a custom help file.\n You may not have file permissions.\nThe Add-in will work as normal but you will have to locate the user guide manually", 
			
			
			"Tool bar Helper Message", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		xmlHelpDoc = null;
	}


	private XmlDocument? GetHelpXMLDocument(string xmlHelpPath)
	{
		if (!File.Exists(xmlHelpPath))
		{
			ShowMessage("Invalid help file path. \n'" + xmlHelpPath + "'", "Tool bar Helper Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null ;
		}
		XmlDocument xmldoc = new XmlDocument();
		  xmldoc.Load(xmlHelpPath);
		return xmldoc;

	}
	private XmlElement AssertHelpPaneGroup(XmlDocument? xmlDoc,string GroupName)
	{
		// The new group is added under the first taskpanel element in the document.
		XmlNode? xmlRibbon = xmlDoc.GetElementsByTagName("taskpanel")[0];
		XmlNodeList Groups = xmlDoc.GetElementsByTagName("group");
		foreach (XmlElement group in Groups)
		{
			// GetElementsByTagName searches the whole document, and the first group whose Caption
			// matches is reused. Two groups with the same caption are never created by this
			// method.
			if (group.Attributes["Caption"].Value == GroupName) return group;
		}
		XmlElement NewGroup = xmlDoc.CreateElement("group");
		NewGroup.SetAttribute("ContentType", "static");
		NewGroup.SetAttribute("Caption", GroupName);
		xmlRibbon.AppendChild(NewGroup);
		return NewGroup;
	}

	private XmlElement? RenameGroup(XmlDocument? xmlDoc, string OldGroupName, string NewGroupName)
	{
		XmlNode? xmlRibbon = xmlDoc.GetElementsByTagName("taskpanel")[0];
		XmlNodeList Groups = xmlDoc.GetElementsByTagName("group");
		foreach (XmlElement group in Groups)
		{
			if (group.Attributes["Caption"].Value == OldGroupName) 
			{ 
				group.SetAttribute("Caption", NewGroupName);
				return group; 
			}
		}
		return null ;
		
	}

	private bool AssertHelpPanelItem(XmlElement helpGroup, XMLHelpItem helpItem, XmlDocument? xmlDoc)
	{
		bool Updated = false;
		// Items are matched by Caption only, and only the first match in the group is updated.
		foreach (XmlElement item in helpGroup)
		{
			if (item.Attributes["Caption"].Value == helpItem.Caption)
			{
				if (item.Attributes["Description"].Value != helpItem.Description)
				{
					item.SetAttribute("Description", helpItem.Description);
					Updated = true;
				}
				if (item.Attributes["Type"].Value != helpItem.Type)
				{
					item.SetAttribute("Type", helpItem.Type);
					Updated = true;
				}
				// An empty Help, Filename, URL or MailTo leaves any existing value in place rather
				// than clearing it.
				if (helpItem.Help != string.Empty)
					if (item.GetAttribute("Help") != helpItem.Help)
				{
					item.SetAttribute("Help", helpItem.Help);
					Updated = true;
				}
				if (helpItem.Filename != string.Empty)
					if (item.GetAttribute("Filename") != helpItem.Filename)
					{
						item.SetAttribute("Filename", helpItem.Filename );
						Updated = true;
					}
					if (helpItem.URL != string.Empty)
					if (item.GetAttribute("Url") != helpItem.URL)
					{
						item.SetAttribute("Url", helpItem.URL);
						Updated = true;
					}
					if (helpItem.MailTo != string.Empty)
					if (item.GetAttribute("MailTo") != helpItem.MailTo)
					{
						item.SetAttribute("MailTo", helpItem.MailTo);
						Updated = true;
					}

				// IconId is always compared, so an item defaults back to "1" unless the caller
				// sets IconID.
				if (item.Attributes["IconId"].Value != helpItem.IconID)
				{
					item.SetAttribute("IconId", helpItem.IconID);
					Updated = true;
				}
				return Updated;
			}
		}
		// A new item is appended at the end of the group, with optional attributes written only
		// when they are not empty.
		XmlElement NewItem = xmlDoc.CreateElement("HelpItem");
		NewItem.SetAttribute("Caption", helpItem.Caption);
		NewItem.SetAttribute("Description", helpItem.Description);
		NewItem.SetAttribute("Type", helpItem.Type);
		if (helpItem.Filename != string.Empty) NewItem.SetAttribute("Filename", helpItem.Filename);
		if (helpItem.Help != string.Empty) NewItem.SetAttribute("Help", helpItem.Help);
		if (helpItem.URL != string.Empty) NewItem.SetAttribute("Url", helpItem.URL);
		if (helpItem.MailTo != string.Empty) NewItem.SetAttribute("MailTo", helpItem.MailTo);
		NewItem.SetAttribute("IconId", helpItem.IconID);
		helpGroup.AppendChild(NewItem);

		return true;
	}

	private DialogResult ShowMessage(string text, string caption= "Tool bar Helper Message", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error)
	{
		return MessageBox.Show(text, caption, buttons, icon);

	}


	/// <summary>
	/// Uses the registry to find the correct path for the CSharp Add-ins directory 
	/// </summary>
	/// <returns>CSharp Add-ins Directory</returns>
	public string GetCSharpAddonsPath()
	{


		try
		{
			RegistryKey? key = Registry.CurrentUser.OpenSubKey("Software\\Asta\\Powerproject Teamplan\\1.0\\Paths7");

			// The stored value may lack a trailing separator, so one is added when missing.
			string? value = key.GetValue("CSharpAddinPath").ToString(); // 'Asta Powerproject\AddOns' 
			key.Close();
			return AddFinalPathSeparator(value);

		}
		catch (Exception ex)
		{
			ShowMessage(ex.Message, "Unable to read user registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
			// This fallback is used whenever the key or the value is missing, because either case
			// throws here.
			return AddFinalPathSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + "Asta Powerproject\\Addons\\";
		}



	}

	/// <summary>
	/// Checks that the supplied path ends with a Seperator marker (i.e.a "\\") if not adds it in 
	/// </summary>
	/// <param name="Path">Supplied path</param>
	/// <returns>Path with a final Seperator marker</returns>
	private string AddFinalPathSeparator(string Path)
	{
		// This appends "\" only when it is missing, so "C:\Data" and "C:\Data\" both give
		// "C:\Data\".
		return Path+ (Path.EndsWith("\\") ? "" : "\\");
	}
	/// <summary>
	/// Locates the help ribbon path for the help pane. If no alternate location is registered,
	/// a copy in the common application data folder can be registered instead.
	/// </summary>
	/// <returns></returns>
	private string GetXMLHelpFilePath(bool Redirect)
	{	string Path = string.Empty;
		try
		{

			// The file name is appended directly, so the registry path must already end with a
			// separator. If the lookup fails it is empty and this becomes a bare file name.
			Path= GetPowerprojectApplicationPath() + "ribbon_help.xml";
			// The key is opened for writing under LocalMachine. Without enough rights this throws,
			// and the catch below returns the path of the original file in the application folder.
			RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Asta\\PowerProject TeamPlan\\1.0\\Misc\\", true);
			// RegEntryExists returns false for a null key, so a missing Misc key is handled here
			// as an absent entry.
			if(!RegEntryExists(key,"DynHelpRibbon") )
			{
				// if the user account has insufficient privileges then no reg entry is configured for the alternate xml help file
				// crate a  location in commonApplications and then add the user help entry into the key.
				if (Redirect)
				{ // CommonApplicationData
					try
					{
						string SharedFolder = AddFinalPathSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + "Asta Powerproject";
					 SharedFolder = AddFinalPathSeparator(SharedFolder);
					if (!Directory.Exists(SharedFolder))Directory.CreateDirectory(SharedFolder);
						
						

						// The copy is made only when no file exists at the shared location, so
						// entries already added there are not overwritten.
						if (!File.Exists(SharedFolder + "ribbon_help.xml")) File.Copy(Path, SharedFolder + "ribbon_help.xml"); // just need to make the original file visible
						// Once this value is registered, later calls skip this branch and use the
						// shared copy.
						key.SetValue("DynHelpRibbon", SharedFolder + "ribbon_help.xml", RegistryValueKind.String);


					} catch (Exception ex) 
					{
						ShowMessage("Unable to set alternate location for ribbon_Help.xml",
							ex.Message , MessageBoxButtons.OK, MessageBoxIcon.Error);
						key?.Close();
						return Path;
					}
					

					
				}
				else
				{
					key?.Close();
					return Path;
				}

			}
			string? value = key.GetValue("DynHelpRibbon").ToString(); 
			key.Close();
			// If the registered file has been deleted, it is recreated from the original before
			// being returned.
			if(!File.Exists(value)) File.Copy(Path, value);

			return value;

		}
		catch (Exception ex)
		{
			ShowMessage(ex.Message, "Unable to read user registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return Path;
		}



	}

	bool CurrentUserHasWritePermission(string path)
	{
		var permissionSet = new PermissionSet(PermissionState.None);

		var writePermission = new FileIOPermission(
			FileIOPermissionAccess.AllAccess, path);

		permissionSet.AddPermission(writePermission);

		return permissionSet.IsSubsetOf(AppDomain.CurrentDomain.PermissionSet);
	}

	private bool RegEntryExists(RegistryKey Key, string Name)
	{
		if (Key == null) return false;

		string[] Vals = Key.GetValueNames();
		foreach (string val in Vals)
		{
			if (val == Name) return true;

		}
		return false;

	}
	/// <summary>
	/// Uses the registy to find the Poperproject app path
	/// </summary>
	/// <returns>Returns the path with a final Seperator marker all the way up to the PowerProject App Folder</returns>

	public string GetPowerprojectApplicationPath()
	{


		try
		{
			RegistryKey? key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\AstaPowerproject.exe");
			string? value = key.GetValue("Path").ToString();
			key.Close();
			return value;

		}
		catch (Exception ex)
		{
			ShowMessage(ex.Message, "Unable to read user registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return string.Empty;
		}



	}


	private CommandBarControl AssertShortcut(ToolbarHelperArguments Args)
	{ 
		RibbonTab Ta = AssertNamedTab(Args.TabName, App);
		Ta.Visible = true;
		RibbonGroup MyGroup = AssertNamedGroup(Args.TabGroupName, Ta);

		MyGroup.Visible = true;
		// This is the assembly name and function name joined by a colon, for example "MyAddin" and
		// "Run" give "MyAddin:Run". The same string identifies the button on later runs.
		string TargetName = Args.AssemblyFileName + ":" + Args.FunctionName;
		
	
		
		// Searching first keeps repeated calls from adding a second button for the same function.
		CommandBarControl? butn = FindExistingShortcut(TargetName, MyGroup);
		if (butn == null)
		{
			// If the control is new
			butn = MyGroup.Controls.AddMacroButton(ppMacroButtonType.ppCSAddInMacroFile, TargetName, 1);
			butn.Caption = Args.ShortcutText;
			butn.DescriptionText = Args.ShortCutTooltip;
			AddOrUpdateIcon(Args, butn);
			butn.Visible = true;
			// A message is shown on every call, whether the button was created or updated.
			ShowMessage(string.Format("New addon '{0}' has been added to the {1} tool bar",Args.ShortcutText,Args.TabName), "New addon function available", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		else
		{
			// For an existing control, Overwrite the details
			butn.Caption = Args.ShortcutText;
			butn.DescriptionText = Args.ShortCutTooltip;
			AddOrUpdateIcon(Args, butn);
			ShowMessage(string.Format("Addon '{0}' shortcut has been updated in the {1} tool bar", Args.ShortcutText, Args.TabName), "Macro updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		return butn;

	}
	private RibbonTab? AssertNamedTab(string Name, Teamplan.Application App) {
		foreach (RibbonTab Ta in App.CommandBars.Item(0).RibbonTabs)
		{
			if (Ta.Name == Name) return Ta;
		}
		// Adding at index Count places the new tab after all existing ones.
		RibbonTab? Rt = App.CommandBars.Item(0).RibbonTabs.Add(App.CommandBars.Item(0).RibbonTabs.Count);
		Rt.Name = Name;
		Rt.Visible = true;
		return Rt;
	}
	private RibbonGroup? AssertNamedGroup(string Name,RibbonTab ParentTab)
	{
		foreach (RibbonGroup Grp in ParentTab.RibbonGroups)
		{
			if (Grp.Name == Name) return Grp;
		}
		

		// Adding at index Count places the new group last on the tab.
		RibbonGroup Grp2 = ParentTab.RibbonGroups.Add(ParentTab.RibbonGroups.Count);
		Grp2.Name = Name;
		Grp2.Visible = true;
		return Grp2;

	}
	private CommandBarControl? FindExistingShortcut(string TargetName,RibbonGroup Grp)
	{
		foreach(CommandBarControl Cntrl in Grp.Controls)
		{
			// A button is matched by its Parameter, which is the target name prefixed with "!".
			// For example, "MyAddin:Run" matches a Parameter of "!MyAddin:Run". Changing the
			// format of TargetName stops existing buttons being found, and duplicates get added
			// instead.
			if (Cntrl.Parameter == "!"+ TargetName) return Cntrl;

		}
		return null;
	}

	private void AddOrUpdateIcon(ToolbarHelperArguments Args, CommandBarControl butn)
	{
		try
		{
			if (Args.IconFileName == string.Empty) return;
			// The suffix check is case-sensitive, so a name ending ".ICO" is skipped silently.
			if (!Args.IconFileName.EndsWith(".ico")) return;
			
			string Path = ConstructValidPath (Args.IconFilePathOptional,Args.AddinsPath);
			Path += Args.IconFileName;
			// A missing icon file is not reported. The button keeps whatever icon it already had.
			if (!File.Exists(Path)) return;
			butn.SetIconFromFile(Path);

		}
		catch (Exception ex) { ShowMessage(ex.Message, "Error adding icon to shortcut", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		
	}

	private string ConstructValidPath(string OptionPath,string StandardPath)
	{
		string Path = ConstructPath(OptionPath, StandardPath);
		// An empty result stays empty rather than becoming "\", so the icon file name is then used
		// on its own.
		if (Path == string.Empty) return string.Empty;
		else return AddFinalPathSeparator(Path);
		
	}
	private string  ConstructPath(string OptionPath, string StandardPath)
	{
		// When no optional path is given, the icon is looked for in AddinsPath.
		if (OptionPath == string.Empty) return StandardPath;
		else
			if (!isRelativePath(OptionPath)) return OptionPath;
				else return RemoveFinalPathSeperator (StandardPath) + ConvertRelativeToAbsolute (OptionPath);


	}
	private string ConvertRelativeToAbsolute(string Path)
	{
		// This does not go up a folder. It only turns the leading "..\" into "\", so "C:\Addins\"
		// with "..\Icons" becomes "C:\Addins" + "\Icons" = "C:\Addins\Icons". The result is then a
		// subfolder of AddinsPath.
		return  Path.Replace ("..\\", "\\");
	}
	private string RemoveFinalPathSeperator (string Path)
	{
		if (!Path.EndsWith("\\")) return Path;
		// This drops exactly one trailing backslash, for example "C:\Addins\" gives "C:\Addins".
		return Path.Substring(0, Path.Length - 1);

		
	}
	private bool isRelativePath(string Path)
	{
		return Path.StartsWith("..\\");
	}

}
