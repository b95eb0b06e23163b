using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// Reads the older program's ASCII cow-data file (CowData.telletia or a .bak copy): one cow a
	/// line, its fields comma-separated in the order of FullImport's imported table. Flags are
	/// integers, any positive value true. A line that cannot be read is skipped.
	/// </summary>
	public class Export
	{
		private ProgressBar progressBar;

		public Export(Cow CowData, ProgressBar progressBar)
		{
			this.progressBar = progressBar;
		}

		public Cow LoadDosCowData(string path, Cow.settings settings)
		{
			Cow Cows = new Cow();
			Cows.Settings = settings;
			ArrayList lines = new ArrayList();
			StreamReader reader = new StreamReader(path, Encoding.ASCII);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length > 0)
					lines.Add(line);
			}
			reader.Close();

			progressBar.Maximum = lines.Count;
			progressBar.Minimum = 0;
			progressBar.Step = 1;
			progressBar.Value = 0;
			foreach (string record in lines)
			{
				try
				{
					Cows.CreateCow(ReadCow(record.Split(',')), "Imported from " + path);
				}
				catch
				{
				}
				progressBar.PerformStep();
				Application.DoEvents();
			}
			return Cows;
		}

		private Cow.Data ReadCow(string[] f)
		{
			Cow.Data CowInfo = new Cow.Data(int.Parse(f[0]));
			CowInfo.IP_Feed.InParlourFeed = float.Parse(f[1]);
			CowInfo.Milk.MilkYield = float.Parse(f[2]);
			CowInfo.Milk.LactationDays = int.Parse(f[3]);
			CowInfo.Warnings.Ai = int.Parse(f[6]) > 0;
			CowInfo.Warnings.Vet = int.Parse(f[7]) > 0;
			CowInfo.Warnings.Mas = int.Parse(f[8]) > 0;
			CowInfo.Warnings.Dry = int.Parse(f[9]) > 0;
			CowInfo.Warnings.MasDays = int.Parse(f[10]);
			CowInfo.Warnings.Test = int.Parse(f[11]) > 0;
			CowInfo.Warnings.Bull = int.Parse(f[12]) > 0;
			CowInfo.Group = int.Parse(f[13]);
			CowInfo.TagCode = f[14];
			CowInfo.Name = f[15];
			CowInfo.CalvingDate = f[16];
			CowInfo.Milk.Lactation = int.Parse(f[17]);
			CowInfo.OOP_Feed.FeedA = float.Parse(f[18]);
			CowInfo.OOP_Feed.FeedB = float.Parse(f[19]);
			CowInfo.OOP_Feed.UneatenA = float.Parse(f[20]);
			CowInfo.OOP_Feed.UneatenB = float.Parse(f[21]);
			CowInfo.OOP_Feed.TotalA = float.Parse(f[22]);
			CowInfo.OOP_Feed.TotalB = float.Parse(f[23]);
			CowInfo.OOP_Feed.Adjust = float.Parse(f[24]);
			CowInfo.OOP_Feed.Days = int.Parse(f[25]);
			CowInfo.Milk.MilkRecording0 = float.Parse(f[26]);
			CowInfo.Milk.MilkRecording1 = float.Parse(f[27]);
			CowInfo.Milk.MilkRecording2 = float.Parse(f[28]);
			CowInfo.Milk.MilkRecording3 = float.Parse(f[29]);
			CowInfo.Warnings.Slow = int.Parse(f[30]) > 0;
			CowInfo.OOP_Feed.Visits = int.Parse(f[32]);
			CowInfo.OOP_Feed.VisitLength = float.Parse(f[33]);
			// Fields 4, 5, 31 and 34 to 38 have no place in this herd's cows, but the line must
			// hold all 39.
			string last = f[38];
			return CowInfo;
		}
	}
}
