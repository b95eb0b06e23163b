using System;
using Cowculator;
using MK3SLINK;
using Xunit;

/// <summary>
/// xUnit builds one MK4 for all the tests of this class and hands the same instance to each.
/// </summary>
public class MK4Tests : IClassFixture<MK4>
{
	// Starts the main window on the herd and selects the MK4 through its menu item.
	static MainForm StartOnMK4(Cow herd)
	{
		MainForm main = Herds.StartWith(herd);
		Ui.Menu(main, "Controllers", "MK4 (LAN) Controller");
		return main;
	}

	[Fact]
	public void TheMainWindowSendsTheHerdToTheMK4AndGetsItBackIntoANewHerd()
	{
		Cow herd = new Cow();
		Cow.Data daisy = herd.CreateCow(12);
		daisy.Name = "Daisy";
		daisy.Group = 3;
		daisy.TagCode = "0000000000001234";
		daisy.CalvingDate = "01/03/2024";
		daisy.IP_Feed.InParlourFeed = 4.5f;
		daisy.Warnings.Mas = true;
		daisy.Warnings.Vet = true;
		Cow.Data buttercup = herd.CreateCow(7);
		buttercup.Name = "Buttercup";
		buttercup.Warnings.Slow = true;
		buttercup.Warnings.Test = true;
		MainForm main = StartOnMK4(herd);
		Ui sent = Ui.Run(() => Ui.Menu(main, "Controllers", "Send to In Parlour"), mk4 => Ui.Click(mk4, "MicroUploadButton"));
		Assert.Equal(new string[] {"Upload Complete"}, sent.Messages);
		main.Dispose();

		// The second window starts on an empty herd, so any cow it holds after the download came
		// from the MK4.
		MainForm other = StartOnMK4(new Cow());
		Ui got = Ui.Run(() => Ui.Menu(other, "Controllers", "Get from In Parlour"), mk4 => Ui.Click(mk4, "MicroUploadButton"));
		Assert.Equal(new string[] {"Download Complete"}, got.Messages);
		Cow back = Herds.Of(other);
		Assert.Equal(2, back.NumCows());
		Cow.Data again = back.GetCow(new Cow.Data(12));
		Assert.Equal("Daisy", again.Name);
		Assert.Equal(3, again.Group);
		Assert.Equal("0000000000001234", again.TagCode);
		Assert.Equal("01/03/2024", again.CalvingDate);
		Assert.Equal(4.5f, again.IP_Feed.InParlourFeed);
		// Slow is checked false so the warnings of the two cows cannot have been mixed up on the
		// way back.
		Assert.True(again.Warnings.Mas && again.Warnings.Vet && !again.Warnings.Slow);
		Cow.Data buttercupAgain = back.GetCow(new Cow.Data(7));
		Assert.True(buttercupAgain.Warnings.Slow && buttercupAgain.Warnings.Test && !buttercupAgain.Warnings.Mas);
		other.Dispose();
	}

	[Fact]
	public void AnMK4MilkRecordingReadsBackItsOwnTextWhereTheDecimalSeparatorIsAComma()
	{
		// The thread culture is saved and restored in finally, so later tests on this thread keep
		// their own culture.
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// de-DE writes 1234.5 as "1234,5", so ToString and Parse must agree on the comma.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			MK4MilkRecording recording = new MK4MilkRecording();
			recording.LactationTotal = 1234.5f;
			recording.MilkRecords[0] = 12.5f;
			recording.ProductionRates[0] = 1.5f;
			MK4MilkRecording back = MK4MilkRecording.Parse(recording.ToString());
			Assert.Equal(1234.5f, back.LactationTotal);
			Assert.Equal(12.5f, back.MilkRecords[0]);
			Assert.Equal(1.5f, back.ProductionRates[0]);
		}
		finally
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
