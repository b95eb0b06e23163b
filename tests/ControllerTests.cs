using System;
using System.IO;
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
