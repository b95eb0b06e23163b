/*
 * Starts the desktop application by enforcing a single instance and routing any command-line
 * request. Startup configures a rolling file log, copies older data into the current data folder
 * when needed, initialises licensing and inspects the arguments. Data commands are either run
 * headlessly against the data on disk or forwarded over the IPC channel to the instance already
 * running. Otherwise the process either loads the UI through ProgramLoader or asks the holder of
 * the named mutex to come to the front. The static mutex is shared by both methods.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Serilog;
using Serilog.Events;
using TELLETIA.Localization;
using TELLETIA.Micro.Setup;
using TELLETIA.Micro.Settings;
using TELLETIA.Micro.Data;
using TELLETIA.Cowculator.HelperForms;
using TELLETIA.Cowculator.UserInterface;
using TELLETIA.Cowculator.IPC;

namespace TELLETIA.Cowculator.Bootstrapper
{
    /// <summary>
    /// This class encapsulates the main entry point for the application.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Named, machine-wide mutex created at type initialisation with initial ownership
        /// requested. Ownership goes to this thread only if no other process already holds the
        /// name, so later zero-timeout waits decide whether this process is the primary instance.
        /// </summary>
        private static Mutex mutex = new Mutex(true, Paths.TELLETIACowculatorGUID);

        /// <summary>
        /// The main entry point for the application, this function is used to initialise some windows system features, IPC activity
        /// and the main program.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Visual styles are enabled before any window is created, including the migration
            // splash screen.
            Application.EnableVisualStyles();

            loadCowculator();
        }

        #region User Feedback
        /// <summary>
        /// The order of steps matters: logging is set up first so later failures are recorded, and
        /// data migration runs before licensing and before anything reads the data folder.
        /// </summary>
        private static void loadCowculator()
        {
            string v3DataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                @"\TELLETIA.Cowculator.v3";
            string v5DataPath = Paths.GetFolderPath(Paths.FolderPaths.ProgramData, false);
            string logFilePath = Path.Combine(Paths.GetFolderPath(Paths.FolderPaths.Logs), "Log.txt");

            // Each log file is capped at 1073741824 bytes (1 GiB), rolls daily and keeps 31 files,
            // so about a month of history.
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .WriteTo.File(logFilePath,
                              restrictedToMinimumLevel: LogEventLevel.Verbose,
                              outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                              fileSizeLimitBytes: 1073741824L,
                              rollingInterval: RollingInterval.Day,
                              retainedFileCountLimit: 31)
                .CreateLogger();

            // Migration happens only once: if the current folder exists it is left untouched even
            // when the old folder is also present.
            if (!Directory.Exists(v5DataPath)
                && Directory.Exists(v3DataPath))
            {
                using (Splash splash = new Splash())
                {
                    splash.Show();
                    // The entry is written before the copy, so it is logged even if CloneDirectory
                    // throws.
                    EventLogWriter.WriteEntry("Info: v5 folder did not exist, v3 did exist, v3 data copied into v5 folder.", System.Diagnostics.EventLogEntryType.Information);
                    Paths.CloneDirectory(v3DataPath, v5DataPath);
                    splash.Close();
                }
            }

            try
            {
                // A CancelLoadingException from licensing ends startup quietly, before any
                // argument is processed or the mutex is tested.
                Licensing.Initialise();
            }
            catch (CancelLoadingException)
            {
                return;
            }

            // Created outside the try so the general catch can still read MainForm and
            // AnimalCollection after a crash.
            ProgramLoader bootstrapper = new ProgramLoader();

            try
            {
                string[] arguments = Environment.GetCommandLineArgs();

                // Element 0 is the executable path, so at least two user arguments are needed
                // before they are treated as a command.
                if (arguments.Length >= 3)
                {
                    // A false result means the command was fully handled here or in the running
                    // instance, or it failed, so no UI is started.
                    if (!ProcessArguments(arguments))
                    {
                        return;
                    }
                }
                else if ((arguments.Length == 2) && (arguments[1] == "/?"))
                {
                    // After the usage text is shown, startup continues normally.
                    MessageBox.Show(LocaleManager.GetUIString("Program_Messages_Usage"), Application.ProductName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // A zero timeout makes this a non-blocking test. Because the mutex is re-entrant,
                // it also succeeds when this thread already took ownership at creation or in
                // ProcessArguments.
                if (mutex.WaitOne(TimeSpan.Zero, true))
                {
                    EventLogWriter.WriteEntry("Program Lock Achieved, running main interface", System.Diagnostics.EventLogEntryType.Information);

                    try
                    {
                        bootstrapper.Run();
                    }
                    catch (CancelLoadingException)
                    {
                        // Cancellation during loading is swallowed so the exit entry below is
                        // still written.
                        ;
                    }
                }
                else
                {
                    // Another process holds the mutex, so that instance is asked over IPC to show
                    // itself rather than starting a second UI.
                    EventLogWriter.WriteEntry("Program failed gain mutex lock, running program already running form", System.Diagnostics.EventLogEntryType.Information);
                    try
                    {
                        using (ChannelFactory<IATLCowculator> factory = new ChannelFactory<IATLCowculator>("TELLETIACowculatorIPC"))
                        {
                            IATLCowculator feedback = factory.CreateChannel();

                            // channel nodes need special treatment to change the operation timeouts
                            (feedback as IClientChannel).OperationTimeout = TimeSpan.FromMinutes(20);

                            // The factory is disposed when the using block ends, after this single
                            // call.
                            feedback.BringToFront();
                        }
                    }
                    catch (Exception ex)
                    {
                        EventLogWriter.WriteEntry(string.Format("Program error whilst invoking factory channel for bring to front call.\r\n\r\nException: {0}",
                                                                ex.ToString()), System.Diagnostics.EventLogEntryType.Error);

                        // When the running instance cannot be reached, a message form runs its own
                        // message loop and blocks until it is closed.
                        Application.Run(new AnotherInstanceMessageForm());
                    }
                }

                EventLogWriter.WriteEntry("Program Exiting", System.Diagnostics.EventLogEntryType.Information);
            }
            catch (System.Security.SecurityException)
            {
                // Security failures show a short message only, without the crash report below.
                MessageBox.Show(LocaleManager.GetUIString("Program_Error_FileSecurityError", Application.ProductName),
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // MainForm is set only once Run has started, so data is saved only if the UI was
                // created. Save takes a state argument, and null is passed here.
                if (bootstrapper.MainForm != null)
                {
                    bootstrapper.MainForm.Save(null);
                }

                // AnimalCollection is null if the loader never assigned it. The report body is the
                // product name, "- Crash Report:" and the full exception text.
                AssistanceEmailForm reportFormDialog = new AssistanceEmailForm(bootstrapper.AnimalCollection,
                                                                               string.Format("{0} - Crash Report:\r\n\r\n{1}",
                                                                               Application.ProductName,
                                                                               ex.ToString()));

                // The dialog is modal, and it is disposed only after it closes.
                reportFormDialog.ShowDialog();
                reportFormDialog.Dispose();
            }
        }
        #endregion

        #region ProcessArguments
        /// <summary>
        /// Returns false when the arguments named one of the six data commands or when an error
        /// occurred, and true otherwise, so options such as -open fall through to the normal UI
        /// load.
        /// </summary>
        private static bool ProcessArguments(string[] arguments)
        {
            string logArguments = string.Empty;

            // build the argument list for the log
            for (int argumentIndex = 0; argumentIndex < arguments.Length; argumentIndex++)
            {

                // Appends one line per argument, for example "[1] \"-get\"".
                logArguments = string.Format("{0}[{1}] \"{2}\"\r\n", logArguments, argumentIndex, arguments[argumentIndex]);
                // Lower-cases each element in place. The caller's array is changed too, so the
                // comparisons below ignore case and every later consumer sees lower-cased values,
                // paths included.
                arguments[argumentIndex] = arguments[argumentIndex].ToLower();
            }

            try
            {
                EventLogWriter.WriteEntry(string.Format("Program has been invoked with the following arguments:\r\n{0}",
                                                        logArguments), System.Diagnostics.EventLogEntryType.Information);

                // Find the caller process info and test whether the -get or -send commands are being used, if so that means an external
                // application needs to access this applications data
                Process callerProcess = ProcessExtensions.GetParentProcess();

                // Any failure reading the parent process, such as access to its main module, is
                // caught below, shown to the user, and returns false.
                EventLogWriter.WriteEntry(string.Format("Program was invoked by {0}", callerProcess.MainModule.FileName),
                                          System.Diagnostics.EventLogEntryType.Information);

                if ((arguments[1] == "-get") || (arguments[1] == "-send") || (arguments[1] == "-dump")
                    || (arguments[1] == "-clean") || (arguments[1] == "-taurus") || (arguments[1] == "-archive"))
                {
                    // The handler receives the parent process id in slot 0 in place of the
                    // executable path.
                    arguments[0] = callerProcess.Id.ToString();

                    // If this succeeds, this process now holds the lock, but loadCowculator
                    // returns straight after, so no UI ever runs under it.
                    if (mutex.WaitOne(TimeSpan.Zero, true))
                    {
                        // if the mutex lock can be gotten then no file has been opened so the command needs to be processed by this instance
                        EventLogWriter.WriteEntry("The program is not open so the command line will be processed by this instance.", System.Diagnostics.EventLogEntryType.Information);

                        // retreive the location of the shared data
                        AnimalDataSerializer cowData = new AnimalDataSerializer();
                        AnimalCollection data = cowData.LoadFromSerialization(Paths.GetFolderPath(Paths.FolderPaths.CalvingData));

                        if (data.FileVersion >= new System.Version(2, 5))
                        {
                            cowData.LoadLactationDataFromBinary(Paths.GetFolderPath(Paths.FolderPaths.LactationData));
                        }

                        // the program has not opened AND a command is passing a command, just do the transaction and
                        // close down
                        TELLETIACowculatorServiceHost.ProcessArguments(data, arguments, true);
                    }
                    else
                    {
                        EventLogWriter.WriteEntry("The program is already open so the command line will be passed to the running instance.", System.Diagnostics.EventLogEntryType.Information);

                        try
                        {
                            // the program is already open in another window so we are going to have to connect to the service to 
                            // get the data
                            using (ChannelFactory<IATLCowculator> factory = new ChannelFactory<IATLCowculator>("TELLETIACowculatorIPC"))
                            {
                                IATLCowculator feedback = factory.CreateChannel();

                                // channel nodes need special treatment to change the operation timeouts
                                (feedback as IClientChannel).OperationTimeout = TimeSpan.FromMinutes(20);

                                // A false reply is only logged, and the method still returns false
                                // so this process exits.
                                if (!feedback.InvokeCommandLineArgument(arguments))
                                {
                                    // some error occured
                                    EventLogWriter.WriteEntry("Error: Could not execute the command message in the remote application.",
                                                              System.Diagnostics.EventLogEntryType.Error);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EventLogWriter.WriteEntry(string.Format("Program error whilst invoking factory channel.\r\n\r\nException: {0}",
                                                                    ex.ToString()), System.Diagnostics.EventLogEntryType.Error);
                        }
                    }

                    // Both branches end here, so a recognised command never opens the UI in this
                    // process.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The same localised text, built from the exception, goes to the event log and to
                // the message box.
                EventLogWriter.WriteEntry(LocaleManager.GetUIString("Program_ProcessArguments_Exception", ex.ToString()), System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show(LocaleManager.GetUIString("Program_ProcessArguments_Exception", ex.ToString()), Application.ProductName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Reached for arguments that are not among the six data commands.
            return true;
        }
        #endregion
    }
}
