using System;
using MK3SLINK;

/// <summary>
/// Example of another program using MK3SLINK's MeridianInterface: sends two cows to the in-parlour
/// controller on COM1, gets the controller's herd back, then the out-of-parlour attention list.
/// </summary>
class Program
{
	static void Main()
	{
		Cow herd = new Cow();
		herd.CreateCow(12).Name = "Daisy";
		herd.GetCow(new Cow.Data(12)).Group = 3;
		herd.CreateCow(7).Name = "Buttercup";

		MeridianInterface link = new MeridianInterface();
		Console.WriteLine("Send to the in-parlour controller: " + link.Micro("COM1", MeridianInterface.IODirection.Send, herd, 2, false));
		Console.WriteLine("Get from the in-parlour controller: " + link.Micro("COM1", MeridianInterface.IODirection.Get, new Cow(), 2, false));
		for (int i = 0; i < link.GetCows().NumCows(); i++)
			Console.WriteLine("  cow " + link.GetCows().GetCow(i).Cow + ", group " + link.GetCows().GetCow(i).Group);

		Console.WriteLine("Get the attention list: " + link.OutOfParlour("COM1", MeridianInterface.IO_OutofParlourDataRequest.Attentions, MeridianInterface.IODirection.Get, null, 2, false));
		foreach (oopAttention.Attn attention in link.GetAttnetionList())
			if (attention.Error != 0)
				Console.WriteLine("  " + attention.Message);
	}
}
