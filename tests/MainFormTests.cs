using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cowculator;
using MK3SLINK;
using Xunit;

public class MainFormTests
{
	static readonly string HerdFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELLETIA Cowculator\\CowData.ccf";

	static MainForm Start()
	{
		MainForm main = new MainForm();
		main.Show();
		return main;
	}

	static ListView CowList(Form main)
	{
		return Ui.Find<ListView>(main, "listView1");
	}

	static void AddCow(Form newCows, string number, string name)
	{
		Ui.Find<ComboBox>(newCows, "CowNum").Text = number;
		Ui.Find<TextBox>(newCows, "CowName").Text = name;
		Ui.Find<TextBox>(newCows, "TagCode").Text = number.PadLeft(16, '0');
		Ui.Click(newCows, "AddButton");
	}

	[Fact]
	public void NewCowsAreSavedAndListedAtTheNextStart()
	{
		File.Delete(HerdFile);
		MainForm main = Start();
		Assert.Equal(0, CowList(main).Items.Count);

		Ui ui = Ui.Run(() => Ui.Menu(main, "Cows", "New Cows"), newCows =>
		{
			AddCow(newCows, "12", "Daisy");
			AddCow(newCows, "7", "Buttercup");
			AddCow(newCows, "12", "Again");
			Ui.Click(newCows, "button1");
		});
		Assert.Contains("Warning Cow Already Exists, Please change the Cow Number", ui.Messages);
		Assert.Equal(2, CowList(main).Items.Count);
		Ui.Menu(main, "File", "Save");
		main.Dispose();

		MainForm again = Start();
		Assert.Equal(2, CowList(again).Items.Count);
		Assert.Equal("Daisy", CowList(again).Items[0].SubItems[2].Text);
		Assert.Equal("0012", CowList(again).Items[0].Text);
		again.Dispose();
	}
}
