using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;
using System.IO;
using Serilog;
using TELLETIA.Localization;
using TELLETIA.Micro.Data;
using TELLETIA.Micro.Settings;
using TELLETIA.Cowculator.ScheduledTasks;
using TELLETIA.Cowculator.DataImporters;
using TELLETIA.Cowculator.Settings;
using TELLETIA.Cowculator.Helpers;
using TELLETIA.Cowculator.HelperForms;
using TELLETIA.Cowculator.UserInterface;
using TELLETIA.Cowculator.IPC;

namespace TELLETIA.Cowculator.Bootstrapper
{
    /// <summary>
    /// This class performs the task of initialising the application.
    /// </summary>
    public class ProgramLoader
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        private Splash splashScreen;
        private MainForm iMainForm;
        private AnimalCollection iAnimalCollection;
        private System.Threading.Timer iBackupTimer;
        private TELLETIACowculatorServiceHost ipcMessageQueue;
        private BackgroundWorker loaderThread = new BackgroundWorker();
        private bool iCancelLoading;
        private bool iRestoreFromBackup;

        /// <summary>
        /// Returns the active Animal Collection object.
        /// </summary>
        public AnimalCollection AnimalCollection
        {
            get { return iAnimalCollection; }
        }

        /// <summary>
        /// Gets or sets the Main Form object.
        /// </summary>
        public MainForm MainForm
        {
            get { return iMainForm; }
            set { iMainForm = value; }
        }

        /// <summary>
        /// Initially shows the Splash Screen and then initialises the program off the main UI thread via the LoaderThread
        /// worker thread.  After the thread has initialised, the main program Cow Calculator form is displayed and a Timer
        /// is initialised which will automatically save the data at regular intervals.
        /// </summary>
        public void Run()
        {
            splashScreen = new Splash();
            splashScreen.Show();

            iMainForm = new MainForm();

            loaderThread.DoWork += new DoWorkEventHandler(loaderThread_DoWork);
            loaderThread.WorkerSupportsCancellation = true;
            loaderThread.RunWorkerAsync();

            // The UI thread pumps messages while the worker runs so the splash stays responsive
            // and the worker's Invoke calls on the splash can complete; a plain wait here would
            // deadlock on those Invoke calls.
            while (loaderThread.IsBusy)
            {
                Application.DoEvents();
            }

            // When loading was cancelled the method returns without showing the main form, so the
            // process exits after Main returns.
            if (!iCancelLoading)
            {
                if (iRestoreFromBackup)
                {
                    // The worker asked for a manual restore; the restore form runs here on the UI
                    // thread because it needs user interaction, and it fills this empty
                    // collection.
                    iAnimalCollection = new AnimalCollection();

                    BackupRestoreForm.RestoreFromBackup(iAnimalCollection);
                }

                // backup timer must not be active is editing a backup file so test for the file type
                // before starting
                if (!iAnimalCollection.IsBackupPackage)
                {
                    // Auto-save every 120000 ms (two minutes), first firing two minutes after
                    // start. The callback runs on a thread-pool thread, not the UI thread.
                    iBackupTimer = new System.Threading.Timer(new TimerCallback(iMainForm.Save), null, 120000, 120000);
                }

                // Handlers are attached only after loading succeeds, so scheduled tasks and IPC
                // requests never see a missing collection.
                ScheduledTaskCollection.Tasks.ExecuteScheduledTask += new ScheduledTaskCollection.ExecuteTaskEventHandler(iMainForm.ExecuteScheduledTask);
                ipcMessageQueue = new TELLETIACowculatorServiceHost(iMainForm, iAnimalCollection);

                iMainForm.InitialiseMainForm(iAnimalCollection);
                iMainForm.Show();
                splashScreen.Hide();

                // looks like there might be a timing windows issue where opening a form using the 
                // Application.Run method give focus to an already open form - adding the following
                // vode forces the already loaded form to loose focus thereby stopping the second form
                // opening over a fullscreen form
                Application.DoEvents();
                // Forces this window to the front so a second form cannot open over a fullscreen
                // window that already holds focus.
                SetForegroundWindow(iMainForm.Handle);

                Application.Run(iMainForm);
            }
        }

        /// <summary>
        /// Stop Timer Event handler, handles an event raised by another object requesting that the 
        /// save timer should be stopped.
        /// </summary>
        private void iMainForm_StopBackupTimer(object sender, EventArgs e)
        {
            if (iBackupTimer != null)
            {
                // Setting the due time and period to int.MaxValue milliseconds (about 24.8 days)
                // effectively halts the timer without disposing it, so Resume can restart it.
                iBackupTimer.Change(int.MaxValue, int.MaxValue);
            }
        }

        /// <summary>
        /// Pause Timer Event handler, handles an event raised by another object requesting that the 
        /// save timer should be stopped.
        /// </summary>
        private void iMainForm_PauseBackupTimer(object sender, EventArgs e)
        {
            if (iBackupTimer != null)
            {
                iBackupTimer.Change(int.MaxValue, int.MaxValue);
            }
        }

        /// <summary>
        /// Resume backup timer event handler, handles an event raised by another object requesting that 
        /// the save timer should be restarted.
        /// </summary>
        private void iMainForm_ResumeBackupTimer(object sender, EventArgs e)
        {
            if (iBackupTimer != null)
            {
                // Restores the same two-minute interval used when the timer was created; keep both
                // values in step.
                iBackupTimer.Change(120000, 120000);
            }
        }

        /// <summary>
        /// Initialises the list of scheduled tasks and software settings from disk.
        /// </summary>
        private void InitialiseOtherCollections()
        {
            // Scheduled tasks are loaded before settings; the backup-package path calls the same
            // pair with the package path instead.
            ScheduledTaskCollection.Initialise();
            CowculatorSettings.Initialise();
        }

        /// <summary>
        /// Event delegate function that processes in another thread.  This function initialises the
        /// data model by loading the various files from disk.
        /// </summary>
        private void loaderThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // load the file data
            string[] arguments = Environment.GetCommandLineArgs();
            AnimalDataSerializer cowData = new AnimalDataSerializer();

            // if arguments count == 3 then it's very likely loading a file
            if ((arguments.Length >= 3) && (arguments[1] == "-open"))
            {
                try
                {
                    // The warning is shown for every external open request, before the file type
                    // is checked.
                    MessageBox.Show(LocaleManager.GetUIString("ProgramLoader_ExternalFileMessage"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (arguments[2] == "-dos")
                    {
                        cowData = new AnimalDataSerializer(new AnimalCollection());
                        DosCowDataImportFilterCollection filterCollection = DosCowDataImportFilterCollection.FromFile();

                        iAnimalCollection = cowData.LoadFromDos(arguments[3], filterCollection.ExternalApplicationDefault);
                        InitialiseOtherCollections();
                    }
                    else if (arguments[2] == "-win")
                    {
                        // The extension check ignores case, so ".CCF" is a data file too.
                        if (Path.GetExtension(arguments[3]).ToLower() == ".ccf")
                        {
                            iAnimalCollection = cowData.LoadFromSerialization(arguments[3]);
                            string lactationFilePath = Path.Combine(Path.GetDirectoryName(arguments[3]), Paths.GetFolderPath(Paths.FolderPaths.LactationDataFileName));

                            // Lactation data exists only from file version 2.5; an older version
                            // or a missing lactation file both give the same error message, and
                            // loading still continues.
                            if (iAnimalCollection.FileVersion >= new Version(2, 5)
                                && File.Exists(lactationFilePath))
                            {
                                cowData.LoadLactationDataFromBinary(lactationFilePath);
                            }
                            else
                            {
                                MessageBox.Show(LocaleManager.GetUIString("ProgramLoader_MissingLactationsFile", iAnimalCollection.FileVersion.ToString()), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            InitialiseOtherCollections();
                        }
                        else if (Path.GetExtension(arguments[3]).ToLower() == ".ccfz")
                        {
                            // A backup package loads its own tasks and settings from the package
                            // path; elsewhere this marks IsBackupPackage, which stops the
                            // auto-save timer from starting.
                            iAnimalCollection = cowData.OpenBackupPackage(arguments[3]);
                            ScheduledTaskCollection.Initialise(true, iAnimalCollection.FilePath);
                            CowculatorSettings.Initialise(true, iAnimalCollection.FilePath);
                        }
                        else
                        {
                            MessageBox.Show(LocaleManager.GetUIString("ProgramLoader_UnknownFileType"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            iCancelLoading = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(LocaleManager.GetUIString("ProgramLoader_UnknownOpenFunction"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        iCancelLoading = true;
                    }
                }
                catch (Exception ex)
                {
                    EventLogWriter.WriteEntry("COWCULATOR: Error could not open the requested file.\r\nException:\r\n\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                    MessageBox.Show(LocaleManager.GetUIString("ProgramLoader_UnknownError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    iCancelLoading = true;
                }
            }
            else
            {
                // Tasks and settings load before the data file, so they are available even when
                // the data file later fails and falls back to backup or a new file.
                string DataFilePath = Paths.GetFolderPath(Paths.FolderPaths.CalvingData);
                InitialiseOtherCollections();

                try
                {
                    // standard load animal data
                    iAnimalCollection = cowData.LoadFromSerialization(DataFilePath);

                    if (iAnimalCollection.FileVersion >= new System.Version(2, 5))
                    {
                        cowData.LoadLactationDataFromBinary(Paths.GetFolderPath(Paths.FolderPaths.LactationData));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Program Loader Exception: {@ec}", ex);

                    // something went wrong loading the the data file, this file might need to be restored from backup.
                    // close the Splash Screen so that the user can see the error message
                    splashScreen.Invoke(new MethodInvoker(this.splashScreen.Hide));

                    // A missing data file means a first run, so a new file is created without
                    // asking; an existing but unreadable file goes to the backup route.
                    if (File.Exists(DataFilePath))
                    {
                        CowDataLoadErrorMessageForm loadError = new CowDataLoadErrorMessageForm();
                        loadError.ExceptionInfo = ex.Message;
                        loadError.ShowDialog();
                        loadError.Dispose();

                        // show the splash form against
                        splashScreen.Invoke(new MethodInvoker(this.splashScreen.Show));

                        try
                        {
                            // rebuild collection from backup
                            iAnimalCollection = cowData.LoadFromSerialization(Paths.GetFolderPath(Paths.FolderPaths.BackupData));
                            // The backup is loaded from the backup path, but its FilePath is
                            // pointed at the main data file so later saves overwrite the broken
                            // file, not the backup.
                            iAnimalCollection.FilePath = DataFilePath;

                            if (iAnimalCollection.FileVersion >= new System.Version(2, 5))
                            {
                                cowData.LoadLactationDataFromBinary(Paths.GetFolderPath(Paths.FolderPaths.LactationDataBackup));
                            }
                        }
                        catch (Exception retryEx)
                        {
                            Log.Error("Program Loader Retry Exception: {@rt}", retryEx);

                            // drop the splash form against, the form to load backup requires user interaction
                            splashScreen.Invoke(new MethodInvoker(this.splashScreen.Hide));

                            BackupDataRequiredForm loadBackup = new BackupDataRequiredForm();
                            DialogResult userRequestedOption = loadBackup.ShowDialog();
                            loadBackup.Dispose();

                            // show the splash form against
                            splashScreen.Invoke(new MethodInvoker(this.splashScreen.Show));

                            // OK defers a manual restore to the UI thread in Run; Cancel starts an
                            // empty file; any other result cancels loading.
                            if (userRequestedOption == DialogResult.OK)
                            {
                                iRestoreFromBackup = true;
                            }
                            else if (userRequestedOption == DialogResult.Cancel)
                            {
                                iAnimalCollection = cowData.CreateNewFile();
                            }
                            else
                            {
                                iCancelLoading = true;
                            }
                        }
                    }
                    else
                    {
                        iAnimalCollection = cowData.CreateNewFile();
                    }
                }
            }
        }
    }
}
