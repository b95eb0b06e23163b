using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using Cowculator;
using TELLETIA.Cowculator.MK4LINK;
using System.Windows.Forms;
using MK3SLINK;
using Xunit;

public class ControllerTests : IClassFixture<MeridianBus>
{
	static Cow Herd()
	{
		Cow herd = new Cow();
		Cow.Data daisy = herd.CreateCow(12);
		daisy.Group = 3;
		daisy.TagCode = "0000000000001234";
		daisy.IP_Feed.InParlourFeed = 5;
		daisy.Milk.MilkYield = 22.5f;
		daisy.Warnings.Vet = true;
		daisy.Warnings.Bull = true;
		Cow.Data buttercup = herd.CreateCow(7);
		buttercup.Group = 1;
		buttercup.TagCode = "0000000000000007";
		buttercup.Warnings.Dry = true;
		return herd;
	}

	static Cow Download()
	{
		MeridianInterface link = new MeridianInterface();
		Ui.Run(() => Assert.True(link.Micro("COM1", MeridianInterface.IODirection.Get, new Cow(), 2, false)));
		return link.GetCows();
	}

	[Fact]
	public void TheMainWindowSendsTheHerdWithItsDeletionsAndGetsItBack()
	{
		Cow herd = Herd();
		herd.CreateCow(99).TagCode = "0000000000000099";
		MainForm main = Herds.StartWith(herd);
		Ui ui = Ui.Run(() => Ui.Menu(main, "Controllers", "Send to In Parlour"), micro => Ui.Click(micro, "MicroUploadButton"));
		Assert.Empty(ui.Messages);
		Assert.True(Download().CowExists(99));

		Ui.Find<ListView>(main, "listView1").Items[2].Selected = true;
		Ui.Run(DialogResult.Yes, () => Ui.Menu(main, "Cows", "Delete Cow"));
		Assert.False(Herds.Of(main).CowExists(99));
		Ui.Menu(main, "Controllers", "Delete Cows on Send");
		Herds.Of(main).GetCow(new Cow.Data(12)).Group = 9;
		Ui.Run(() => Ui.Menu(main, "Controllers", "Send to In Parlour"), micro => Ui.Click(micro, "MicroUploadButton"));
		Assert.False(Download().CowExists(99));

		Herds.Of(main).GetCow(new Cow.Data(12)).Group = 5;
		Ui.Run(() => Ui.Menu(main, "Controllers", "Get from In Parlour"), micro => Ui.Click(micro, "MicroUploadButton"));
		Assert.Equal(9, Herds.Of(main).GetCow(new Cow.Data(12)).Group);
		main.Dispose();
	}

	[Fact]
	public void LeadFeedInformationIsSentAndReadBack()
	{
		Cow herd = Herd();
		Micro send = new Micro("COM1", Micro.SerialDirections.SendLeadFeedInfo, herd);
		send.LeadFeedInformation = new LeadFeedInfo(true, 4, 1.5m, 8m);
		send.LeadFeedInformation.EnabledMigration = true;
		send.LeadFeedInformation.MigratoryGroup = 5;
		Micro get = new Micro("COM1", Micro.SerialDirections.GetLeadFeedInfo, herd);
		Ui ui = Ui.Run(() =>
		{
			send.SendLeadFeedInfo();
			get.GetLeadFeedInfo();
		});
		Assert.Empty(ui.Messages);
		LeadFeedInfo back = get.LeadFeedInformation;
		Assert.True(back.Enabled);
		Assert.Equal(4, back.Group);
		Assert.Equal(1.5m, back.IncrementPerDay);
		Assert.Equal(8m, back.Maximum);
		Assert.True(back.EnabledMigration);
		Assert.Equal(5, back.MigratoryGroup);
	}

	[Fact]
	public void MicroLiteUploadsAndDownloads()
	{
		// Cow 1005 comes first and is not sent: 4 digit numbers are off.
		Cow herd = new Cow();
		herd.CreateCow(1005);
		herd.Merge(Herd(), Cow.MergePrimary.Argument);
		Cow.Data daisy = herd.GetCow(new Cow.Data(12));
		daisy.IP_Feed.InParlourFeed = 4.6f;
		daisy.IP_Feed.TotalInParlourFeed = 150;
		daisy.Milk.Milkings[0].Morning = 10.3f;
		daisy.Milk.Milkings[0].Evening = 11.2f;
		daisy.Milk.Milkings[1].Morning = 12.4f;
		daisy.Milk.Milkings[1].Evening = 13.5f;
		Cow back = new Cow();
		Ui ui = Ui.Run(() =>
		{
			Assert.True(new MicroLite("COM1", MicroLite.SerialDirections.Send, herd).UploadData());
			Assert.True(new MicroLite("COM1", MicroLite.SerialDirections.Get, back).DownloadData());
		});
		Assert.Empty(ui.Messages);
		Assert.Equal(2, back.NumCows());
		Assert.Equal(3, back.GetCow(new Cow.Data(12)).Group);
		Assert.Equal("0000000000001234", back.GetCow(new Cow.Data(12)).TagCode);
		Assert.True(back.GetCow(new Cow.Data(7)).Warnings.Dry);
		Cow.Data milk = back.GetCow(new Cow.Data(12));
		Assert.Equal(5f, milk.IP_Feed.InParlourFeed);
		Assert.Equal(150f, milk.IP_Feed.TotalInParlourFeed);
		Assert.Equal(new float[] {10.3f, 11.2f, 12.4f, 13.5f}, new float[] {milk.Milk.MilkRecording3, milk.Milk.MilkRecording2, milk.Milk.MilkRecording1, milk.Milk.MilkRecording0});
		Assert.Equal(10.3f, milk.Milk.ConvMilkYield(back.Settings.MilkingsPerDAY)[0]);
	}

	[Fact]
	public void MeridianInterfaceSendsAndGetsTheOutOfParlourCowsAndTheirAttentions()
	{
		Cow herd = Herd();
		herd.GetCow(new Cow.Data(12)).OOP_Feed.FeedA = 2.5f;
		herd.GetCow(new Cow.Data(12)).OOP_Feed.UneatenA = 1.5f;
		herd.GetCow(new Cow.Data(7)).OOP_Feed.UneatenB = 0.5f;
		MeridianInterface link = new MeridianInterface();
		Ui ui = Ui.Run(() =>
		{
			Assert.True(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.CowData, MeridianInterface.IODirection.Send, herd, 2, false));
			Assert.True(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.CowData, MeridianInterface.IODirection.Get, new Cow(), 2, false));
		});
		Assert.Empty(ui.Messages);
		Cow back = link.GetCows();
		Assert.Equal(2, back.NumCows());
		Assert.Equal(2.5f, back.GetCow(new Cow.Data(12)).OOP_Feed.FeedA);
		Assert.Equal(3, back.GetCow(new Cow.Data(12)).Group);

		Ui.Run(() => Assert.True(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.Attentions, MeridianInterface.IODirection.Get, null, 2, false)));
		oopAttention.Attn[] attentions = link.GetAttnetionList();
		Assert.Equal("Cow 7 Has 0000.5 of Feed Left (Bin B)", attentions[1].Message);
		Assert.Equal("Cow 12 Has 0001.5 of Feed Left (Bin A)", attentions[2].Message);
		Assert.Equal(0, attentions[3].Error);
	}

	[Fact]
	public void TheMainWindowSendsAndGetsTheOutOfParlourCowsAndKeepsTheAttentionList()
	{
		Cow herd = Herd();
		herd.GetCow(new Cow.Data(12)).OOP_Feed.UneatenA = 3f;
		herd.GetCow(new Cow.Data(12)).OOP_Feed.TotalA = 25;
		herd.GetCow(new Cow.Data(12)).OOP_Feed.TotalB = 12;
		MainForm main = Herds.StartWith(herd);
		Ui.Run(() => Ui.Menu(main, "Controllers", "Send to Out of Parlour"), oop => Ui.Click(oop, "MicroUploadButton"));
		Ui.Run(() => Ui.Menu(main, "Controllers", "Get from Out of Parlour"), oop => Ui.Click(oop, "MicroUploadButton"));
		Assert.Equal(25f, Herds.Of(main).GetCow(new Cow.Data(12)).OOP_Feed.TotalA);
		Assert.Equal(12f, Herds.Of(main).GetCow(new Cow.Data(12)).OOP_Feed.TotalB);
		Ui.Run(() => Ui.Menu(main, "Controllers", "Attentions"), attention => Ui.Click(attention, "MicroUploadButton"));
		Assert.Equal(12, Herds.Of(main).AttentionList[1].Cow);
		Assert.Equal(30, Herds.Of(main).AttentionList[1].Extra);
		main.Dispose();
	}

	[Fact]
	public void TheMeridianMonitorFindsTheBusAndShowsItsTraffic()
	{
		MainForm main = Herds.StartWith(Herd());
		string traffic = null;
		Ui ui = Ui.Run(DialogResult.Yes, () => Ui.Menu(main, "Controllers", "Meridian Monitor"), monitor =>
		{
			Timer stop = new Timer();
			stop.Interval = 1500;
			stop.Tick += delegate
			{
				stop.Stop();
				traffic = Ui.Find<RichTextBox>(monitor, "richTextBox1").Text;
				Ui.Click(monitor, "button_Stop");
			};
			stop.Start();
			Ui.Click(monitor, "button_Start");
		});
		Assert.Contains("Meridian Bus found on COM1:", ui.Messages[0]);
		Assert.Contains("208, 9, 255", traffic);

		// Closing the window while it runs ends the monitor too.
		Ui.Run(DialogResult.Yes, () => Ui.Menu(main, "Controllers", "Meridian Monitor"), monitor =>
		{
			Timer close = new Timer();
			close.Interval = 500;
			close.Tick += delegate
			{
				close.Stop();
				monitor.Close();
			};
			close.Start();
			Ui.Click(monitor, "button_Start");
		});
		main.Dispose();
	}

	[Fact]
	public void ASendWithNoControllerOnAnyPortSaysSo()
	{
		string empty = Path.Combine(Path.GetTempPath(), "cowculator-no-bus");
		Directory.CreateDirectory(empty);
		string bus = Environment.GetEnvironmentVariable("COWCULATOR_SERIAL_DIR");
		Environment.SetEnvironmentVariable("COWCULATOR_SERIAL_DIR", empty);
		try
		{
			Ui ui = Ui.Run(() => Assert.False(new Micro("COM1", Micro.SerialDirections.Send, Herd()).UploadData()));
			Assert.Equal(new string[] {"Error: Could not find a vaild com port connected to the meridian bus."}, ui.Messages);
		}
		finally
		{
			Environment.SetEnvironmentVariable("COWCULATOR_SERIAL_DIR", bus);
		}
	}

	[Fact]
	public void AnMK4DownloadWithNothingOnPort23EndsWithTheConnectionError()
	{
		// Twice: the first attempt lets go of the port it listens on for the Micro.
		for (int attempt = 0; attempt < 2; attempt++)
		{
			ConnectionControl mk4 = new ConnectionControl(Micro.SerialDirections.Get, new Cow());
			Ui ui = Ui.Run(() => mk4.ShowDialog(), form => Ui.Click(form, "MicroUploadButton"));
			Assert.Equal("Error: Could not connect to the Micro Marque 4.", ui.Messages[ui.Messages.Count - 1]);
			Assert.Equal(DialogResult.Cancel, mk4.DialogResult);
		}
	}

	// A Micro Marque 4 on port 23 that answers each line it is sent with the next reply, and hangs
	// up after a reply without a line end or when none is left.
	static TcpListener MK4Replying(params string[] replies)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 23);
		listener.Start();
		System.Threading.Thread device = new System.Threading.Thread(() =>
		{
			int next = 0;
			try
			{
				while (true)
					using (TcpClient pc = listener.AcceptTcpClient())
					{
						StreamReader lines = new StreamReader(pc.GetStream());
						while (next < replies.Length && lines.ReadLine() != null)
						{
							byte[] reply = Encoding.ASCII.GetBytes(replies[next++]);
							pc.GetStream().Write(reply, 0, reply.Length);
							if (!replies[next - 1].EndsWith("\r\n"))
								break;
						}
					}
			}
			catch (SocketException)
			{
			}
		});
		device.IsBackground = true;
		device.Start();
		return listener;
	}

	static void TransferEndsWith(string message, Micro.SerialDirections direction, params string[] replies)
	{
		TcpListener device = MK4Replying(replies);
		Cow herd = new Cow();
		herd.CreateCow(12);
		ConnectionControl mk4 = new ConnectionControl(direction, herd);
		Ui ui = Ui.Run(() => mk4.ShowDialog(), form => Ui.Click(form, "MicroUploadButton"));
		device.Stop();
		Assert.StartsWith(message, ui.Messages[ui.Messages.Count - 1]);
		Assert.Equal(DialogResult.Cancel, mk4.DialogResult);
	}

	[Fact]
	public void AnMK4ThatHangsUpOrLeavesOutACowsFeedEndsTheTransferWithAnError()
	{
		// Hangs up in the middle of its list of cows, and again when asked once more.
		TransferEndsWith("Error: Could not download the cows from the Micro Marque 4.", Micro.SerialDirections.Get, "12#", "12#");
		TransferEndsWith("Error: Could not download the cows from the Micro Marque 4.", Micro.SerialDirections.Get, "12#\r\n", "#TELLETIA CowData File#Group=1#END#\r\n");
		// Takes each cow and hangs up without an answer.
		TransferEndsWith("Error: Could not send cow 0012 to the Micro Marque 4.", Micro.SerialDirections.Send);
	}

	// Clicks the dialog's button, and Cancel as soon as its label starts with the given text.
	static Action<Form> CancelOn(string label)
	{
		return form =>
		{
			Timer cancel = new Timer();
			cancel.Interval = 20;
			cancel.Tick += delegate
			{
				if (Ui.Find<Label>(form, "label1").Text.StartsWith(label))
				{
					cancel.Stop();
					Ui.Click(form, "MicroCancelButton");
				}
			};
			cancel.Start();
			Ui.Click(form, "MicroUploadButton");
		};
	}

	[Fact]
	public void CancelDuringATransferStopsQuietlyAndIsNotTakenForAFinishedOne()
	{
		Cow herd = Herd();
		herd.GetCow(new Cow.Data(12)).OOP_Feed.UneatenA = 1.5f;
		herd.GetCow(new Cow.Data(7)).OOP_Feed.UneatenB = 0.5f;
		MeridianInterface link = new MeridianInterface();
		MicroLite liteSend = new MicroLite("COM1", MicroLite.SerialDirections.Send, herd);
		MicroLite liteGet = new MicroLite("COM1", MicroLite.SerialDirections.Get, new Cow());
		Ui ui = Ui.Run(() =>
		{
			Assert.True(link.Micro("COM1", MeridianInterface.IODirection.Send, herd, 2, false));
			Assert.False(link.Micro("COM1", MeridianInterface.IODirection.Send, herd, 2, true));
			Assert.False(link.Micro("COM1", MeridianInterface.IODirection.Get, new Cow(), 2, true));
			Assert.Equal(DialogResult.Cancel, liteSend.ShowDialog());
			Assert.Equal(DialogResult.Cancel, liteGet.ShowDialog());
			Assert.True(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.CowData, MeridianInterface.IODirection.Send, herd, 2, false));
			Assert.False(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.CowData, MeridianInterface.IODirection.Send, herd, 2, true));
			Assert.False(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.CowData, MeridianInterface.IODirection.Get, new Cow(), 2, true));
			Assert.False(link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.Attentions, MeridianInterface.IODirection.Get, null, 2, true));
		}, CancelOn("Sending Cow"), CancelOn("Cow Number"), CancelOn("Sending Cow"), CancelOn("Cow Number"), CancelOn("Cow "), CancelOn("Cow Number"), CancelOn("Attention "));
		Assert.Empty(ui.Messages);
	}

	[Fact]
	public void MeridianInterfaceSendsTheHerdToTheInParlourControllerAndGetsItBack()
	{
		MeridianInterface link = new MeridianInterface();
		Ui ui = Ui.Run(() =>
		{
			link.Micro("COM1", MeridianInterface.IODirection.Send, Herd(), 2, false);
			link.Micro("COM1", MeridianInterface.IODirection.Get, new Cow(), 2, false);
		});
		Assert.Empty(ui.Messages);
		Cow back = link.GetCows();
		Assert.Equal(2, back.NumCows());
		Cow.Data daisy = back.GetCow(new Cow.Data(12));
		Assert.Equal(3, daisy.Group);
		Assert.Equal("0000000000001234", daisy.TagCode);
		Assert.Equal(5f, daisy.IP_Feed.InParlourFeed);
		Assert.Equal(22.5f, daisy.Milk.MilkYield);
		Assert.True(daisy.Warnings.Vet && daisy.Warnings.Bull && !daisy.Warnings.Dry);
		Assert.True(back.GetCow(new Cow.Data(7)).Warnings.Dry);
	}
}
