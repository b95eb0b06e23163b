using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Cowculator;
using MK3SLINK;

/// <summary>
/// Runs one of the stand-ins in stubs/ (a python3 script) for the tests of one class.
/// </summary>
public class StandIn : IDisposable
{
	private readonly Process Script;

	protected StandIn(string script, string argument)
	{
		string top = AppDomain.CurrentDomain.BaseDirectory;
		while (!Directory.Exists(Path.Combine(top, "stubs")))
			top = Path.GetDirectoryName(top.TrimEnd('/'));
		ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(top, script) + "\" " + argument);
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		Script = Process.Start(start);
		// The script says where it listens once it is ready.
		Script.StandardOutput.ReadLine();
	}

	public void Dispose()
	{
		Script.Kill();
		Script.WaitForExit();
	}
}

/// <summary>The Meridian bus stand-in, on a folder that COWCULATOR_SERIAL_DIR points at.</summary>
public class MeridianBus : StandIn
{
	static readonly string Folder = Path.Combine(Path.GetTempPath(), "cowculator-bus-" + Process.GetCurrentProcess().Id);

	public MeridianBus() : base("stubs/meridian/meridian.py", "\"" + Folder + "\"")
	{
		Environment.SetEnvironmentVariable("COWCULATOR_SERIAL_DIR", Folder);
	}
}

/// <summary>The MK4 stand-in on 127.0.0.1 port 23.</summary>
public class MK4 : StandIn
{
	public MK4() : base("stubs/mk4/mk4.py", "23")
	{
	}
}

/// <summary>The main window, started on a herd file holding the given herd.</summary>
public static class Herds
{
	public static readonly string HerdFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELLETIA Cowculator\\CowData.ccf";

	public static MainForm Start()
	{
		MainForm main = new MainForm();
		main.Show();
		return main;
	}

	public static MainForm StartWith(Cow herd)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(HerdFile.Replace('\\', '/')));
		new CowSerializer().SaveCowSerialization(HerdFile, herd);
		return Start();
	}

	public static Cow Of(MainForm main)
	{
		return (Cow)typeof(MainForm).GetField("CowData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
	}
}
