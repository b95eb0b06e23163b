/*
 * Prints herd listings end to end and checks the PDFs. Each test builds a herd in memory, and
 * Herds.StartWith saves it and opens the main window. Ui.Run then drives File > Print and the
 * Print screen's menus. PrintListing waits for a new PDF under $HOME/PDF and reads it back with
 * pdftotext and pdfinfo. Tests assert on titles, cow numbers, watermark fragments and page counts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cowculator;
using MK3SLINK;
using Xunit;

public class PrintTests
{
	static readonly string Output = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

	/// <summary>
	/// Cows are numbered from 101, each with a 16-digit zero-padded tag (101 gives
	/// "0000000000000101") and FeedA of 2.
	/// </summary>
	static Cow Herd(int cows)
	{
		Cow herd = new Cow();
		for (int i = 1; i <= cows; i++)
		{
			Cow.Data cow = herd.CreateCow(100 + i);
			cow.Name = "Cow " + (100 + i);
			cow.TagCode = (100 + i).ToString("0000000000000000");
			cow.OOP_Feed.FeedA = 2;
		}
		return herd;
	}

	// Prints the listing that the Print screen's File menu item chooses, from the main window's
	// File > Print, and returns the PDF's text and page count.
	static string[] PrintListing(Cow herd, string listing)
	{
		Directory.CreateDirectory(Output);
		// The new PDF is later found as any file absent from this snapshot.
		string[] before = Directory.GetFiles(Output);
		MainForm main = Herds.StartWith(herd);
		Ui printed = null;
		// The nested Run answers the print dialog with OK and records each message box shown
		// meanwhile.
		Ui.Run(() => Ui.Menu(main, "File", "Print"), print =>
		{
			Ui.Menu(print, "File", "Print Out Type", listing);
			printed = Ui.Run(() => Ui.Menu(print, "File", "Print"), dialog => ((Button)dialog.Controls.Cast<Control>().First(c => c.Text == "OK")).PerformClick());
			print.Close();
		});
		main.Dispose();
		Assert.Contains("TELLETIA Cowculator is Unregistered\n\rThe Print Function will not print correctly until you regester", printed.Messages);
		Assert.All(printed.Messages, message => Assert.StartsWith("TELLETIA Cowculator is Unregistered", message));
		string pdf = null;
		// Polls every 100 ms, up to 300 tries (about 30 seconds).
		for (int wait = 0; wait < 300 && pdf == null; wait++)
		{
			Thread.Sleep(100);
			pdf = Directory.GetFiles(Output).Except(before).FirstOrDefault();
		}
		Assert.NotNull(pdf);
		Thread.Sleep(500);
		// Element 0 is pdftotext's layout text read from standard output ("-"); element 1 is
		// pdfinfo's report.
		return new string[] {Run("pdftotext", "-layout \"" + pdf + "\" -"), Run("pdfinfo", "\"" + pdf + "\"")};
	}

	static string Run(string program, string arguments)
	{
		ProcessStartInfo start = new ProcessStartInfo(program, arguments);
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		Process run = Process.Start(start);
		// Standard output is read fully before waiting, so a filled pipe cannot stall the child.
		string text = run.StandardOutput.ReadToEnd();
		run.WaitForExit();
		return text;
	}

	[Theory]
	[InlineData("In Parlour", "In Parlour Listing", "Mastitis")]
	[InlineData("Out of Parlour", "Out of Parlour Listing", "Average")]
	[InlineData("Electronic Identity", "Electronic Identity Listing", "Electronic Identity")]
	public void EachListingPrintsTheHerdWithTheWatermark(string listing, string title, string lastColumn)
	{
		string text = PrintListing(Herd(3), listing)[0];
		Assert.Contains(title, text);
		// The header line holding "Group" must end with the listing's last column.
		Assert.Matches(lastColumn + @"\s*$", text.Split('\n').First(line => line.Contains("Group")));
		Assert.Contains("Page : 1", text);
		// The watermark runs leftward from near the page's left edge, which cuts its start off.
		Assert.Contains("tered", text);
		Assert.Matches(@"(?m)^\s*101\s", text);
		Assert.Matches(@"(?m)^\s*103\s", text);
	}

	[Fact]
	public void TheAttentionListPrintsTheHerdsAttentionsAndAnEmptyOne()
	{
		Cow herd = Herd(2);
		Assert.Contains("tered", PrintListing(herd, "Attention List")[0]);

		// Entry 1 gets cow 102, error 1 and extra 15. The private SetMessage is invoked by
		// reflection, and the expected text shows 15 as 0001.5.
		herd.AttentionList = new oopAttention.Attn[105];
		for (int i = 0; i < 105; i++)
			herd.AttentionList[i] = new oopAttention.Attn();
		herd.AttentionList[1].Cow = 102;
		herd.AttentionList[1].Error = 1;
		herd.AttentionList[1].Extra = 15;
		typeof(oopAttention.Attn).GetMethod("SetMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(herd.AttentionList[1], null);
		Assert.Contains("Cow 102 Has 0001.5 of Feed Left (Bin A)", PrintListing(herd, "Attention List")[0]);
	}

	[Fact]
	public void AHerdOfTwoPagesPrintsEveryCowAndEachPagesFooter()
	{
		// Thirty cows span two pages, so both the text footer and pdfinfo must report 2.
		string[] printed = PrintListing(Herd(30), "In Parlour");
		for (int cow = 101; cow <= 130; cow++)
			Assert.Matches(@"(?m)^\s*" + cow + @"\s", printed[0]);
		Assert.Contains("Page : 2", printed[0]);
		Assert.Matches(@"Pages:\s+2\s", printed[1]);
	}
}
