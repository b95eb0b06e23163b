using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cowculator;
using MK3SLINK;
using Xunit;

public class MainFormTests
{
	// Cows 12 (Daisy) and 7 (Buttercup), group 0.
	static Cow TwoCows()
	{
		Cow herd = new Cow();
		herd.CreateCow(12).Name = "Daisy";
		herd.GetCow(new Cow.Data(12)).TagCode = "0000000000000012";
		herd.CreateCow(7).Name = "Buttercup";
		herd.GetCow(new Cow.Data(7)).TagCode = "0000000000000007";
		return herd;
	}

	// Starts the main window on a herd file holding TwoCows.
	static MainForm StartWithHerd()
	{
		return Herds.StartWith(TwoCows());
	}

	static ListView CowList(Form main)
	{
		// listView1 is the main window's cow list.
		return Ui.Find<ListView>(main, "listView1");
	}

	static void AddCow(Form newCows, string number, string name)
	{
		Ui.Find<ComboBox>(newCows, "CowNum").Text = number;
		Ui.Find<TextBox>(newCows, "CowName").Text = name;
		// The tag is the cow number padded to 16 digits, e.g. "12" becomes "0000000000000012".
		Ui.Find<TextBox>(newCows, "TagCode").Text = number.PadLeft(16, '0');
		Ui.Click(newCows, "AddButton");
	}

	[Fact]
	public void NewCowsAreSavedAndListedAtTheNextStart()
	{
		// With no herd file, Start opens on an empty list.
		File.Delete(Herds.HerdFile);
		MainForm main = Herds.Start();
		Assert.Equal(0, CowList(main).Items.Count);

		Ui ui = Ui.Run(() => Ui.Menu(main, "Cows", "New Cows"), newCows =>
		{
			AddCow(newCows, "12", "Daisy");
			AddCow(newCows, "7", "Buttercup");
			// A second cow 12 raises the duplicate warning and is not added, so the list ends with
			// three cows: 12, 7 and 3.
			AddCow(newCows, "12", "Again");
			// A letter in the cow number is dropped.
			AddCow(newCows, "3o", "Rosie");
			Ui.Click(newCows, "button1");
		});
		Assert.Contains("Warning Cow Already Exists, Please change the Cow Number", ui.Messages);
		Assert.Equal(3, CowList(main).Items.Count);
		Ui.Menu(main, "File", "Save");
		main.Dispose();

		MainForm again = Herds.Start();
		Assert.Equal(3, CowList(again).Items.Count);
		// The list keeps the order the cows were added in, not number order, and shows numbers
		// padded to four digits.
		Assert.Equal("Daisy", CowList(again).Items[0].SubItems[2].Text);
		Assert.Equal("0012", CowList(again).Items[0].Text);
		Assert.Equal("0003", CowList(again).Items[2].Text);
		again.Dispose();
	}

	// TwoCows, cow 7 with feeds, out-of-parlour feeds, warnings, recordings and a journal entry.
	static MainForm StartWithAFedCow()
	{
		Cow herd = TwoCows();
		Cow.Data cow = herd.GetCow(new Cow.Data(7));
		// 1200 days is past the Days In Milk box's limit, which shows 999.
		cow.CalvingDate = DateTime.Today.AddDays(-1200).ToShortDateString();
		cow.IP_Feed.InParlourFeed = 4;
		cow.OOP_Feed.FeedA = 2.5f;
		cow.OOP_Feed.FeedB = 1.25f;
		cow.Warnings.Dry = true;
		cow.Warnings.Slow = true;
		cow.Milk.MilkRecording0 = 20;
		cow.Milk.MilkRecording1 = 21;
		cow.Milk.MilkRecording2 = 22;
		cow.Milk.MilkRecording3 = 23;
		cow.Journal.Add(new Cow.Data.JournalEvent("Calved", "Heifer calf", 1));
		return Herds.StartWith(herd);
	}

	[Fact]
	public void CowInformationShowsACowAndKeepsItWhenClosedWithoutEdits()
	{
		MainForm main = StartWithAFedCow();
		// Items[1] is cow 7, since the list keeps the herd's order.
		CowList(main).Items[1].Selected = true;
		Ui ui = Ui.Run(() => Ui.Menu(main, "Cows", "Cow Information"), cowInfo =>
		{
			Assert.Equal(4m, Ui.Find<NumericUpDown>(cowInfo, "LactIPF").Value);
			Assert.Equal(999m, Ui.Find<NumericUpDown>(cowInfo, "DaysInMilk").Value);
			Assert.Equal(1.25m, Ui.Find<NumericUpDown>(cowInfo, "LactOOPFB").Value);
			Assert.True(Ui.Find<CheckBox>(cowInfo, "checkBox_DRY").Checked);
			// The newest recording, MilkRecording3, is listed first, with one decimal.
			Assert.Equal("23.0", Ui.Find<ListView>(cowInfo, "CurrentRecordingsListView").Items[0].SubItems[1].Text);
			Assert.Equal(2, Ui.Find<TreeView>(cowInfo, "treeView1").Nodes.Count);
			cowInfo.Close();
		});
		// Closing without edits raises no message box.
		Assert.Empty(ui.Messages);
		// Closing writes the herd file, which is loaded below to show that nothing changed.
		main.Close();
		CowSerializer saved = new CowSerializer();
		Assert.True(saved.LoadCowSerialization(Herds.HerdFile));
		Cow.Data cow = saved.GetCows().GetCow(new Cow.Data(7));
		Assert.Equal(4f, cow.IP_Feed.InParlourFeed);
		Assert.Equal(2.5f, cow.OOP_Feed.FeedA);
		Assert.Equal(1.25f, cow.OOP_Feed.FeedB);
		Assert.True(cow.Warnings.Dry && cow.Warnings.Slow);
		Assert.False(cow.Warnings.Vet);
		Assert.Equal(23f, cow.Milk.MilkRecording3);
	}

	[Fact]
	public void CowInformationKeepsEditsAndEditsAndAddsJournalEntries()
	{
		MainForm main = StartWithAFedCow();
		CowList(main).Items[1].Selected = true;
		Ui ui = Ui.Run(() => Ui.Menu(main, "Cows", "Cow Information"), cowInfo =>
		{
			Ui.Find<TextBox>(cowInfo, "CowName").Text = "Buttercup II";
			Ui.Find<CheckBox>(cowInfo, "checkBox_VET").Checked = true;
			Ui.Find<NumericUpDown>(cowInfo, "LactIPF").Value = 6;
			// The Milk Yield row (13) sets the yield whichever milking time the combo shows.
			Ui.Find<TabControl>(cowInfo, "tabControl1").SelectedTab = Ui.Find<TabPage>(cowInfo, "tabPage2");
			Ui.Find<TabControl>(cowInfo, "tabControl2").SelectedTab = Ui.Find<TabPage>(cowInfo, "tabPage4");
			Ui.Find<ComboBox>(cowInfo, "comboBox1").SelectedIndex = 1;
			Ui.Find<ListView>(cowInfo, "listView1").Items[13].Selected = true;
			Ui.Find<NumericUpDown>(cowInfo, "numericUpDown1").Value = 18.5m;
			Ui.Click(cowInfo, "button1");
			TreeView journal = Ui.Find<TreeView>(cowInfo, "treeView1");
			journal.SelectedNode = journal.Nodes[1];
			// On the journal's tab the Edit picture lies inside the window, where the user clicks it.
			Ui.Find<TabControl>(cowInfo, "tabControl1").SelectedTab = Ui.Find<TabPage>(cowInfo, "tabPage8");
			PictureBox edit = Ui.Find<PictureBox>(cowInfo, "pictureBox2");
			Assert.True(cowInfo.RectangleToScreen(cowInfo.ClientRectangle).Contains(edit.RectangleToScreen(edit.ClientRectangle)));
			// OnClick is protected, so it is invoked through reflection to raise Click as a user's
			// click would.
			Ui.Run(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] {EventArgs.Empty}), entry =>
			{
				Assert.Equal("Calved", Ui.Find<TextBox>(entry, "EntryTitle").Text);
				Ui.Find<TextBox>(entry, "EntryText").Text = "Bull calf";
				Ui.Click(entry, "OKButton");
			});
			journal.SelectedNode = journal.Nodes[0];
			// A double-click on the journal opens the entry dialog for a new entry, which is
			// appended as Journal[1].
			Ui.Run(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(journal, new object[] {EventArgs.Empty}), entry =>
			{
				Ui.Find<TextBox>(entry, "EntryTitle").Text = "Lame";
				Ui.Find<TextBox>(entry, "EntryText").Text = "Front left foot\r\nSee vet";
				Ui.Click(entry, "OKButton");
			});
			cowInfo.Close();
		});
		Assert.Empty(ui.Messages);
		// The main list shows the new name as soon as Cow Information closes.
		Assert.Equal("Buttercup II", CowList(main).Items[1].SubItems[2].Text);
		Cow.Data cow = Herds.Of(main).GetCow(new Cow.Data(7));
		Assert.True(cow.Warnings.Vet && cow.Warnings.Dry);
		Assert.Equal(6f, cow.IP_Feed.InParlourFeed);
		Assert.Equal(18.5f, cow.Milk.MilkYield);
		Assert.Equal("Bull calf", ((Cow.Data.JournalEvent)cow.Journal[0]).Text);
		Assert.Equal("Calved", ((Cow.Data.JournalEvent)cow.Journal[0]).Title);
		Assert.Equal("Lame", ((Cow.Data.JournalEvent)cow.Journal[1]).Title);
		Assert.Equal("Front left foot\r\nSee vet", ((Cow.Data.JournalEvent)cow.Journal[1]).Text);
		main.Dispose();
	}

	[Fact]
	public void CowOperationsMovesCowsAndFindsOneByTagCode()
	{
		MainForm main = StartWithHerd();
		Ui.Run(() => Ui.Menu(main, "Cows", "Cow Operations"), cowOp =>
		{
			ListView cows = Ui.Find<ListView>(cowOp, "listView2");
			foreach (ListViewItem item in cows.Items)
				item.Selected = true;
			cows.ContextMenu.MenuItems[3].PerformClick();
			Ui.Find<ListView>(cowOp, "listView1").Items[0].Selected = true;
			Ui.Find<RadioButton>(cowOp, "GoSearch_TagCode").Checked = true;
			Ui.Find<TextBox>(cowOp, "textBox1").Text = "0000000000000007";
			Ui.Click(cowOp, "GoSearchButton");
			Assert.Equal(3, Ui.Find<ListView>(cowOp, "listView1").SelectedIndices[0]);
			Assert.Equal("0007", cows.SelectedItems[0].Text);
			cowOp.Close();
		});
		// The context menu item moved both selected cows into group 3.
		Assert.Equal("3", CowList(main).Items[0].SubItems[1].Text);
		Assert.Equal("3", CowList(main).Items[1].SubItems[1].Text);
		main.Dispose();
	}

	[Fact]
	public void NewCowsKeepsTheOopFeedsApartFromTheirTotals()
	{
		MainForm main = StartWithHerd();
		Ui.Run(() => Ui.Menu(main, "Cows", "New Cows"), newCows =>
		{
			Ui.Find<NumericUpDown>(newCows, "OOPFA").Value = 2.5m;
			// OOPFA is a per-cow feed and TotOOPFB a total, so FeedB must stay 0 while TotalB
			// takes the 40.
			Ui.Find<NumericUpDown>(newCows, "TotOOPFB").Value = 40;
			AddCow(newCows, "30", "Rosie");
			Ui.Click(newCows, "button1");
		});
		Cow.Data added = Herds.Of(main).GetCow(new Cow.Data(30));
		Assert.Equal(2.5f, added.OOP_Feed.FeedA);
		Assert.Equal(0f, added.OOP_Feed.FeedB);
		Assert.Equal(40f, added.OOP_Feed.TotalB);
		main.Dispose();
	}

	[Fact]
	public void CowOperationsYieldSearchIncludesDryCowsOnlyWhenTicked()
	{
		MainForm main = StartWithHerd();
		Herds.Of(main).GetCow(new Cow.Data(12)).Milk.MilkYield = 20;
		Herds.Of(main).GetCow(new Cow.Data(7)).Milk.MilkYield = 25;
		Herds.Of(main).GetCow(new Cow.Data(7)).Warnings.Dry = true;
		Ui ui = Ui.Run(() => Ui.Menu(main, "Cows", "Cow Operations"), cowOp =>
		{
			ListView found = Ui.Find<ListView>(cowOp, "listView2");
			Ui.Find<RadioButton>(cowOp, "GoSearch_AboveMY").Checked = true;
			Ui.Find<TextBox>(cowOp, "textBox1").Text = "10";
			Ui.Find<CheckBox>(cowOp, "checkBox_IncDryCows").Checked = true;
			Ui.Click(cowOp, "GoSearchButton");
			Assert.Equal(2, found.Items.Count);
			Ui.Find<CheckBox>(cowOp, "checkBox_IncDryCows").Checked = false;
			Ui.Click(cowOp, "GoSearchButton");
			// Without the tick, dry cow 7 is left out although its yield of 25 is above 10.
			Assert.Equal("0012", found.Items[0].Text);
			Assert.Equal(1, found.Items.Count);
			// An empty box finds nothing.
			Ui.Find<TextBox>(cowOp, "textBox1").Text = "";
			// An empty box gives "Could not find any Cows" here and the cow number message below,
			// in that order.
			Ui.Click(cowOp, "GoSearchButton");
			Ui.Find<RadioButton>(cowOp, "GoSearch_CowNumber").Checked = true;
			Ui.Find<TextBox>(cowOp, "textBox1").Text = "";
			Ui.Click(cowOp, "GoSearchButton");
			cowOp.Close();
		});
		Assert.Equal(new string[] {"Could not find any Cows", "Could not find the Entered Cow number"}, ui.Messages);
		main.Dispose();
	}

	[Fact]
	public void GroupOperationsSetsAWarningOnAGroup()
	{
		MainForm main = StartWithHerd();
		Herds.Of(main).GetCow(new Cow.Data(7)).Group = 2;
		Ui.Run(() => Ui.Menu(main, "Cows", "Group Operations"), groupOp =>
		{
			Ui.Find<CheckedListBox>(groupOp, "checkedListBox1").SetItemChecked(2, true);
			((CheckBox)Ui.Find<ListView>(groupOp, "listView1").Controls[1]).Checked = true;
			Ui.Click(groupOp, "button2");
			groupOp.Close();
		});
		Assert.True(Herds.Of(main).GetCow(new Cow.Data(7)).Warnings.Vet);
		Assert.False(Herds.Of(main).GetCow(new Cow.Data(12)).Warnings.Vet);
		main.Dispose();
	}

	[Fact]
	public void GroupOperationsOnAllCowsChangesTheFeedOfEachCowOfTheHerd()
	{
		Cow herd = new Cow();
		herd.CreateCow(12);
		herd.CreateCow(7);
		herd.CreateCow(30).Group = 1;
		herd.Settings.MilkingsPerDAY = 3;
		// Expected feed per milking, e.g. with a FeedPerUnit of 1: 6 / 1 / 3 = 2.
		float feed = 6f / herd.Settings.FeedPerUnit / herd.Settings.MilkingsPerDAY;
		// The dialog is given only group 1's cows, yet checking item 16 changes every cow of the
		// herd.
		Ui.Run(() => new GroupOp(herd.FilterCows(Cow.SearchCol.Group, 1)).ShowDialog(), groupOp =>
		{
			Ui.Find<CheckedListBox>(groupOp, "checkedListBox1").SetItemChecked(16, true);
			Ui.Find<CheckBox>(groupOp, "checkMod_Feed").Checked = true;
			Ui.Find<RadioButton>(groupOp, "radioSetTo").Checked = true;
			Ui.Find<NumericUpDown>(groupOp, "FeedValue").Value = 6;
			Ui.Click(groupOp, "button2");
			foreach (int cow in new int[] {12, 7, 30})
				Assert.Equal(feed, herd.GetCow(new Cow.Data(cow)).IP_Feed.InParlourFeed);
			// Then up by 10 percent of each cow's feed.
			Ui.Find<CheckBox>(groupOp, "checkBox1_ModByPercent").Checked = true;
			Ui.Find<RadioButton>(groupOp, "radioIncrease").Checked = true;
			Ui.Find<NumericUpDown>(groupOp, "FeedValue").Value = 10;
			Ui.Click(groupOp, "button2");
			groupOp.Close();
		});
		foreach (int cow in new int[] {12, 7, 30})
			Assert.Equal(feed * 1.1f, herd.GetCow(new Cow.Data(cow)).IP_Feed.InParlourFeed, 2);
	}

	[Fact]
	public void EditGroupsChangesAGroupsRations()
	{
		MainForm main = StartWithHerd();
		// DialogResult.Yes answers the save prompt raised when another group is chosen.
		Ui ui = Ui.Run(DialogResult.Yes, () => Ui.Menu(main, "Cows", "Edit Groups"), editGroups =>
		{
			// A change of the split alone is offered for saving when another group is chosen.
			Ui.Find<ComboBox>(editGroups, "groupSelectionComboBox").SelectedIndex = 4;
			Ui.Find<CheckBox>(editGroups, "checkBox_IP_OOP_Percentage_Split_Enable").Checked = true;
			Ui.Find<NumericUpDown>(editGroups, "numericUpDown_IP_OOP_Percentage_Split_Value").Value = 30;
			Ui.Find<ComboBox>(editGroups, "groupSelectionComboBox").SelectedIndex = 2;
			Ui.Find<NumericUpDown>(editGroups, "Min0").Value = 3;
			Ui.Find<NumericUpDown>(editGroups, "Max0").Value = 12;
			Ui.Click(editGroups, "OkButton");
		});
		Assert.Equal(3f, Herds.Of(main).Settings.GetGroup(2).minFeed);
		Assert.Equal(12f, Herds.Of(main).Settings.GetGroup(2).maxFeed);
		Assert.Equal(new string[] {"Do you which to save changes?"}, ui.Messages);
		Assert.True(Herds.Of(main).Settings.GetGroup(4).EnablePercentageSplit);
		Assert.Equal(30, Herds.Of(main).Settings.GetGroup(4).PercentageSplit);
		main.Dispose();
	}

	static void Choose(Form import, string which, string file)
	{
		Ui.Find<CheckBox>(import, "CheckBox_" + which).Checked = true;
		ComboBox files = Ui.Find<ComboBox>(import, "ComboBox_" + which);
		// The file goes to the top of the list and is selected, so the import reads this path.
		files.Items.Insert(0, file);
		files.SelectedIndex = 0;
	}

	[Fact]
	public void ImportReadsCowDataSettingsAndNmrFiles()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cowculator-import");
		Directory.CreateDirectory(dir);
		string cowData = Path.Combine(dir, "CowData.telletia");
		File.WriteAllText(cowData, "21,4.5,22.5,120,0,0,1,0,0,0,0,0,0,1,0000000000000021,Rosie,01/03/2024,2,0,0,0,0,0,0,0,0,20,21,22,23,0,0,0,0,0,0,0,0,0\n");
		string settings = Path.Combine(dir, "CowData.cfg");
		StringWriter cfg = new StringWriter();
		cfg.Write("TELLETIA Cowculator Configuration File\n[CONFIG]\n");
		string[] values = new string[30];
		for (int i = 0; i < 30; i++)
			values[i] = "0";
		values[0] = "15"; values[15] = "3"; values[16] = "4"; values[19] = "2"; values[20] = "3";
		for (int i = 0; i < 30; i++)
			cfg.Write(("Setting " + i).PadRight(20) + values[i] + "\n");
		for (int i = 0; i < 16; i++)
			cfg.Write("01,002,009,0000.4,Imported group " + i + "\n");
		File.WriteAllText(settings, cfg.ToString());
		string nmr = Path.Combine(dir, "DSMEMBER.DAT");
		// Two youngstock follow Rosie; their name, yield and calving date are not hers.
		File.WriteAllText(nmr, "HD,240315,x\nS1,0,21,0,x,2,3,x\nC3,Rosie Red,x\nS3,240315,a,b,c,253,x\nS5,950312,x\n" +
			"S1,5,22,0,x\nC3,Calf,x\nS3,240315,a,b,c,100,x\nS1,0,23,1,x\nS5,050312,x\n");

		MainForm main = StartWithHerd();
		Ui.Run(() => Ui.Menu(main, "File", "Import"), import =>
		{
			Choose(import, "CowData", cowData);
			Choose(import, "Settings", settings);
			Choose(import, "NMR", nmr);
			Ui.Click(import, "button2");
			import.Close();
		});

		Cow herd = Herds.Of(main);
		// The import replaces the herd, so only Rosie is left of the cows.
		Assert.Equal(1, CowList(main).Items.Count);
		// The NMR name replaces the one from CowData.
		Assert.Equal("Rosie Red", CowList(main).Items[0].SubItems[2].Text);
		// The S3 yield of 253 reads as 25.3.
		Assert.Equal(25.3f, herd.GetCow(0).Milk.MilkYield, 3);
		// The S5 date 950312 is year, month, day and becomes 12/03/1995, replacing CowData's
		// calving date.
		Assert.Equal("12/03/1995", herd.GetCow(0).CalvingDate);
		Assert.Equal("COM3", herd.Settings.IP_Comm);
		Assert.Equal(3, herd.Settings.MilkingsPerDAY);
		Assert.Equal("Imported group 5", herd.Settings.GetGroup(5).Name);

		// NMR ticked with no file chosen fails the import.
		string action = null;
		Ui ui = Ui.Run(() => Ui.Menu(main, "File", "Import"), import =>
		{
			Ui.Find<CheckBox>(import, "CheckBox_NMR").Checked = true;
			Ui.Click(import, "button2");
			action = Ui.Find<Label>(import, "CurrentAction").Text;
			import.Close();
		});
		// No file was chosen, so the message ends after the colon.
		Assert.Equal(new string[] {"Error: Could Not Read the File : "}, ui.Messages);
		Assert.Equal("Import Failed, Click Close to Exit the Wizard", action);
		main.Dispose();
	}

	[Fact]
	public void AStartCountsTheDaysInMilkFromTheCalvingDate()
	{
		Cow herd = new Cow();
		herd.CreateCow(12).CalvingDate = DateTime.Today.AddDays(-100).ToShortDateString();
		MainForm main = Herds.StartWith(herd);
		Assert.Equal(100, Herds.Of(main).GetCow(new Cow.Data(12)).Milk.LactationDays);
		main.Dispose();
	}

	[Fact]
	public void AnUnreadableHerdFileIsNotWrittenOverWhenTheWindowCloses()
	{
		// HerdFile may hold backslashes, which GetDirectoryName does not split on outside Windows.
		Directory.CreateDirectory(Path.GetDirectoryName(Herds.HerdFile.Replace('\\', '/')));
		File.WriteAllText(Herds.HerdFile, "not a herd");
		MainForm main = null;
		// Start runs under Ui.Run to catch the load error's message box.
		Ui ui = Ui.Run(() => main = Herds.Start());
		Assert.StartsWith("Error: Could not load the herd file", ui.Messages[0]);
		// Closing must not save the empty herd over the unreadable file.
		main.Close();
		Assert.Equal("not a herd", File.ReadAllText(Herds.HerdFile));
	}

	[Fact]
	public void AboutShowsTheVersionAndThatTheCopyIsUnregistered()
	{
		Cow herd = new Cow();
		herd.Settings.Farmer = "Home Farm";
		MainForm main = Herds.StartWith(herd);
		string registration = null;
		Ui.Run(() => Ui.Menu(main, "Help", "About"), about => registration = Ui.Find<Label>(about, "label2").Text);
		Assert.Equal("Unregistered", registration);
		Assert.Equal("1.0.0", typeof(MainForm).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
		main.Dispose();
	}

	// Raises an unhandled error and clicks Send on its crash report.
	static Ui CrashAndSend()
	{
		// The handler is private and static, so it is called through reflection with a null
		// sender.
		MethodInfo handler = typeof(MainForm).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static);
		return Ui.Run(() => handler.Invoke(null, new object[] {null, new ThreadExceptionEventArgs(new InvalidOperationException("the herd is on fire"))}), crash => Ui.Click(crash, "button2"));
	}

	[Fact]
	public void AnUnhandledErrorsReportIsMailedWhenSendIsClicked()
	{
		// With nothing listening on port 25, Send reports that the report could not be sent.
		Assert.StartsWith("Error: Could not send the crash report", CrashAndSend().Messages[0]);

		// Python's smtpd DebuggingServer prints each mail it receives; -u keeps the output
		// unbuffered so it can be read after the kill.
		ProcessStartInfo start = new ProcessStartInfo("python3", "-u -m smtpd -n -c DebuggingServer 127.0.0.1:25");
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		Process smtp = Process.Start(start);
		// Waits up to 50 × 100 ms = 5 s for the server to accept connections.
		for (int wait = 0; wait < 50 && !Listening(); wait++)
			Thread.Sleep(100);
		Assert.Empty(CrashAndSend().Messages);
		smtp.Kill();
		string received = smtp.StandardOutput.ReadToEnd();
		Assert.Contains("To: crashreports@localhost", received);
		Assert.Contains("has crashed", received);
		Assert.Contains("the herd is on fire", received);
	}

	static bool Listening()
	{
		try
		{
			// The connection succeeds only once the server is listening; until then it throws
			// SocketException.
			new System.Net.Sockets.TcpClient("localhost", 25).Close();
			return true;
		}
		catch (System.Net.Sockets.SocketException)
		{
			return false;
		}
	}
}
