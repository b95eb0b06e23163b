using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Starts the Meridian bus stand-in (stubs/meridian) on a folder of its own and points the
/// serial port's COMn files there, for the tests of one class.
/// </summary>
public class MeridianBus : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "cowculator-bus-" + Process.GetCurrentProcess().Id);
	private readonly Process Bus;

	public MeridianBus()
	{
		string top = AppDomain.CurrentDomain.BaseDirectory;
		while (!Directory.Exists(Path.Combine(top, "stubs")))
			top = Path.GetDirectoryName(top.TrimEnd('/'));
		ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(top, "stubs/meridian/meridian.py") + "\" \"" + Folder + "\"");
		start.UseShellExecute = false;
		start.RedirectStandardOutput = true;
		Bus = Process.Start(start);
		Bus.StandardOutput.ReadLine();
		Environment.SetEnvironmentVariable("COWCULATOR_SERIAL_DIR", Folder);
	}

	public void Dispose()
	{
		Bus.Kill();
	}
}
