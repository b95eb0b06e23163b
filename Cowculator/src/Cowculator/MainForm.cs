/*
 * Runs the application. Main installs a crash handler and opens the main window, which loads the
 * herd file when it is built and saves it when it closes. The window holds one herd object,
 * CowData, and passes it to every dialog it opens. Dialogs that return a herd through GetCows
 * replace it, and each handler then calls LoadCowList to rebuild the list and menu checkmarks. A
 * failed load sets HerdNotLoaded, so closing leaves the unreadable file alone until the user saves
 * explicitly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MK3SLINK;
using TELLETIA.Cowculator.MK4LINK;

namespace Cowculator
{
	/// <summary>
	/// The main window: lists the herd and opens each screen on it. The herd is loaded from and
	/// saved to the herd file that Micro also saves.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuImport;
		private System.Windows.Forms.MenuItem menuPrint;
		private System.Windows.Forms.MenuItem menuSave;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuCows;
		private System.Windows.Forms.MenuItem menuNewCows;
		private System.Windows.Forms.MenuItem menuCowInfo;
		private System.Windows.Forms.MenuItem menuCowOp;
		private System.Windows.Forms.MenuItem menuGroupOp;
		private System.Windows.Forms.MenuItem menuEditGroups;
		private System.Windows.Forms.MenuItem menuDeleteCow;
		private System.Windows.Forms.MenuItem menuControllers;
		private System.Windows.Forms.MenuItem menuSendIP;
		private System.Windows.Forms.MenuItem menuGetIP;
		private System.Windows.Forms.MenuItem menuSendOOP;
		private System.Windows.Forms.MenuItem menuGetOOP;
		private System.Windows.Forms.MenuItem menuAttentions;
		private System.Windows.Forms.MenuItem menuMonitor;
		private System.Windows.Forms.MenuItem menuMK4;
		private System.Windows.Forms.MenuItem menuDeleteOnSend;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnCow;
		private System.Windows.Forms.ColumnHeader columnGroup;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Drawing.Image Logo;
		/// <summary>
		/// The herd shared with every dialog. Import, New Cows, Cow Operations and Edit Groups
		/// replace this reference with the dialog's result whatever the dialog returns. Controller
		/// Get replaces it only on OK.
		/// </summary>
		private Cow CowData = new Cow();
		/// <summary>
		/// The herd file sits in a folder under the all-users application data folder. SaveHerd
		/// creates that folder, so a missing file on first start only means an empty herd.
		/// </summary>
		private string HerdFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELLETIA Cowculator\\CowData.ccf";
		// Set when the herd file could not be read, so that closing does not write over it.
		private bool HerdNotLoaded = false;

		[STAThread]
		static void Main()
		{
			// This handler must be attached before Application.Run, so that exceptions on the UI
			// thread reach the Crash dialog.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			Application.Run(new MainForm());
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			// ToString gives the message together with the stack trace.
			new Crash(e.Exception.ToString()).ShowDialog_void();
		}

		public MainForm()
		{
			InitializeComponent();
			// When no herd file exists, CowData stays the empty herd from its initializer and
			// HerdNotLoaded stays false, so closing creates the file.
			if (File.Exists(HerdFile))
			{
				CowSerializer mySerializer = new CowSerializer();
				if (mySerializer.LoadCowSerialization(HerdFile))
				{
					CowData = mySerializer.GetCows();
					// UpdateCowData follows each herd that comes from outside: the file, an
					// import, or a controller Get.
					CowData.UpdateCowData();
				}
				else
				{
					// This stays true until the user chooses Save, so closing does not write an
					// empty herd over the file that failed to load.
					HerdNotLoaded = true;
					MessageBox.Show("Error: Could not load the herd file " + HerdFile + "\r\n" + mySerializer.GetException().Message, "TELLETIA Cowculator");
				}
			}
			LoadCowList();
		}

		private void LoadCowList()
		{
			// The list is rebuilt from scratch in herd index order. menuDeleteCow depends on this:
			// it passes the selected row's index straight to CowData.Delete. The Cow column is
			// padded to four digits, so cow 12 shows as "0012", and that text is what CowInfo
			// receives.
			listView1.Items.Clear();
			for (int i = 0; i < CowData.NumCows(); i++)
			{
				Cow.Data CowInfo = CowData.GetCow(i);
				listView1.Items.Add(new ListViewItem(new string[] {CowInfo.Cow.ToString("0000"), CowInfo.Group.ToString(), CowInfo.Name}));
			}
			// The toggle handlers read these checkmarks to decide the new setting, so LoadCowList
			// must run after every settings change.
			menuMK4.Checked = (CowData.Settings.ControlVersion == Cow.settings.MicroControlVersion.MK4);
			menuDeleteOnSend.Checked = CowData.Settings.DeleteCowsOnSend;
		}

		private void SaveHerd()
		{
			// CreateDirectory does nothing when the folder already exists.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELLETIA Cowculator");
			CowSerializer mySerializer = new CowSerializer();
			// A failed save shows a message but does not cancel closing, so the window still
			// closes.
			if (!mySerializer.SaveCowSerialization(HerdFile, CowData))
				MessageBox.Show("Error: Could not save the herd file " + HerdFile + "\r\n" + mySerializer.GetException().Message, "TELLETIA Cowculator");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuImport = new System.Windows.Forms.MenuItem();
			this.menuPrint = new System.Windows.Forms.MenuItem();
			this.menuSave = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuCows = new System.Windows.Forms.MenuItem();
			this.menuNewCows = new System.Windows.Forms.MenuItem();
			this.menuCowInfo = new System.Windows.Forms.MenuItem();
			this.menuCowOp = new System.Windows.Forms.MenuItem();
			this.menuGroupOp = new System.Windows.Forms.MenuItem();
			this.menuEditGroups = new System.Windows.Forms.MenuItem();
			this.menuDeleteCow = new System.Windows.Forms.MenuItem();
			this.menuControllers = new System.Windows.Forms.MenuItem();
			this.menuSendIP = new System.Windows.Forms.MenuItem();
			this.menuGetIP = new System.Windows.Forms.MenuItem();
			this.menuSendOOP = new System.Windows.Forms.MenuItem();
			this.menuGetOOP = new System.Windows.Forms.MenuItem();
			this.menuAttentions = new System.Windows.Forms.MenuItem();
			this.menuMonitor = new System.Windows.Forms.MenuItem();
			this.menuMK4 = new System.Windows.Forms.MenuItem();
			this.menuDeleteOnSend = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnCow = new System.Windows.Forms.ColumnHeader();
			this.columnGroup = new System.Windows.Forms.ColumnHeader();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.menuCows,
																					  this.menuControllers,
																					  this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuImport,
																					 this.menuPrint,
																					 this.menuSave,
																					 this.menuExit});
			this.menuFile.Text = "&File";
			this.menuImport.Index = 0;
			this.menuImport.Text = "&Import...";
			this.menuImport.Click += new System.EventHandler(this.menuImport_Click);
			this.menuPrint.Index = 1;
			this.menuPrint.Text = "&Print...";
			this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
			this.menuSave.Index = 2;
			this.menuSave.Text = "&Save";
			this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
			this.menuExit.Index = 3;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuCows
			// 
			this.menuCows.Index = 1;
			this.menuCows.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuNewCows,
																					 this.menuCowInfo,
																					 this.menuCowOp,
																					 this.menuGroupOp,
																					 this.menuEditGroups,
																					 this.menuDeleteCow});
			this.menuCows.Text = "&Cows";
			this.menuNewCows.Index = 0;
			this.menuNewCows.Text = "&New Cows...";
			this.menuNewCows.Click += new System.EventHandler(this.menuNewCows_Click);
			this.menuCowInfo.Index = 1;
			this.menuCowInfo.Text = "Cow &Information...";
			this.menuCowInfo.Click += new System.EventHandler(this.menuCowInfo_Click);
			this.menuCowOp.Index = 2;
			this.menuCowOp.Text = "Cow &Operations...";
			this.menuCowOp.Click += new System.EventHandler(this.menuCowOp_Click);
			this.menuGroupOp.Index = 3;
			this.menuGroupOp.Text = "&Group Operations...";
			this.menuGroupOp.Click += new System.EventHandler(this.menuGroupOp_Click);
			this.menuEditGroups.Index = 4;
			this.menuEditGroups.Text = "&Edit Groups...";
			this.menuEditGroups.Click += new System.EventHandler(this.menuEditGroups_Click);
			this.menuDeleteCow.Index = 5;
			this.menuDeleteCow.Text = "&Delete Cow";
			this.menuDeleteCow.Click += new System.EventHandler(this.menuDeleteCow_Click);
			// 
			// menuControllers
			// 
			this.menuControllers.Index = 2;
			this.menuControllers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuSendIP,
																							this.menuGetIP,
																							this.menuSendOOP,
																							this.menuGetOOP,
																							this.menuAttentions,
																							this.menuMonitor,
																							this.menuMK4,
																							this.menuDeleteOnSend});
			this.menuControllers.Text = "C&ontrollers";
			this.menuSendIP.Index = 0;
			this.menuSendIP.Text = "&Send to In Parlour...";
			this.menuSendIP.Click += new System.EventHandler(this.menuSendIP_Click);
			this.menuGetIP.Index = 1;
			this.menuGetIP.Text = "&Get from In Parlour...";
			this.menuGetIP.Click += new System.EventHandler(this.menuGetIP_Click);
			this.menuSendOOP.Index = 2;
			this.menuSendOOP.Text = "Send to &Out of Parlour...";
			this.menuSendOOP.Click += new System.EventHandler(this.menuSendOOP_Click);
			this.menuGetOOP.Index = 3;
			this.menuGetOOP.Text = "Get from Out of &Parlour...";
			this.menuGetOOP.Click += new System.EventHandler(this.menuGetOOP_Click);
			this.menuAttentions.Index = 4;
			this.menuAttentions.Text = "&Attentions...";
			this.menuAttentions.Click += new System.EventHandler(this.menuAttentions_Click);
			this.menuMonitor.Index = 5;
			this.menuMonitor.Text = "&Meridian Monitor...";
			this.menuMonitor.Click += new System.EventHandler(this.menuMonitor_Click);
			this.menuMK4.Index = 6;
			this.menuMK4.Text = "MK&4 (LAN) Controller";
			this.menuMK4.Click += new System.EventHandler(this.menuMK4_Click);
			this.menuDeleteOnSend.Index = 7;
			this.menuDeleteOnSend.Text = "&Delete Cows on Send";
			this.menuDeleteOnSend.Click += new System.EventHandler(this.menuDeleteOnSend_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 3;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuAbout});
			this.menuHelp.Text = "&Help";
			this.menuAbout.Index = 0;
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnCow,
																						this.columnGroup,
																						this.columnName});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.columnCow.Text = "Cow";
			this.columnCow.Width = 80;
			this.columnGroup.Text = "Group";
			this.columnGroup.Width = 60;
			this.columnName.Text = "Name";
			this.columnName.Width = 200;
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(392, 16);
			this.progressBar1.TabIndex = 1;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 413);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.progressBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Logo = ((System.Drawing.Image)(resources.GetObject("Logo")));
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TELLETIA Cowculator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The herd is saved on every close, whether from Exit or the window's close box,
			// unless the load failed and no explicit Save has happened since.
			if (!HerdNotLoaded)
				SaveHerd();
		}

		private void menuImport_Click(object sender, System.EventArgs e)
		{
			// FullImport reports its progress on the main window's progress bar.
			FullImport dlgImport = new FullImport(CowData, progressBar1);
			dlgImport.ShowDialog();
			CowData = dlgImport.GetCows();
			CowData.UpdateCowData();
			LoadCowList();
		}

		private void menuPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any exception while building or showing the print dialog becomes a message box,
				// so it does not reach the crash handler.
				new Print(CowData, Print.Views.InParlour, Logo).ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error: Could not print\r\n" + ex.Message, "TELLETIA Cowculator");
			}
		}

		private void menuSave_Click(object sender, System.EventArgs e)
		{
			// Clearing the flag lets Save overwrite a herd file that failed to load, and also lets
			// the later close save again.
			HerdNotLoaded = false;
			SaveHerd();
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuNewCows_Click(object sender, System.EventArgs e)
		{
			NewCows dlgNewCows = new NewCows(CowData);
			dlgNewCows.ShowDialog();
			CowData = dlgNewCows.GetCows();
			LoadCowList();
		}

		private void menuCowInfo_Click(object sender, System.EventArgs e)
		{
			// With an empty list nothing opens. With no selection, the first row's cow opens.
			if (listView1.Items.Count == 0)
				return;
			if (listView1.SelectedItems.Count == 0)
				new CowInfo(listView1.Items[0].Text, CowData).ShowDialog();
			else
				new CowInfo(listView1.SelectedItems[0].Text, CowData).ShowDialog();
			LoadCowList();
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on empty space leaves no selection, so nothing opens.
			if (listView1.SelectedItems.Count > 0)
				menuCowInfo_Click(sender, e);
		}

		private void menuCowOp_Click(object sender, System.EventArgs e)
		{
			CowOp dlgCowOp = new CowOp(CowData);
			dlgCowOp.ShowDialog();
			CowData = dlgCowOp.GetCows();
			LoadCowList();
		}

		private void menuGroupOp_Click(object sender, System.EventArgs e)
		{
			// GroupOp's "All Cows" walks the view's Parent, which is the herd.
			new GroupOp(CowData.FilterCows(Cow.SearchCol.ALL, null)).ShowDialog();
			LoadCowList();
		}

		private void menuEditGroups_Click(object sender, System.EventArgs e)
		{
			AdvEditGroups dlgEditGroups = new AdvEditGroups(CowData);
			dlgEditGroups.ShowDialog();
			CowData = dlgEditGroups.GetCows();
			LoadCowList();
		}

		private void menuDeleteCow_Click(object sender, System.EventArgs e)
		{
			if (listView1.SelectedItems.Count == 0)
				return;
			// The list is rebuilt even when the answer is No, which does no harm.
			if (MessageBox.Show("Do you wish to delete cow number " + listView1.SelectedItems[0].Text + "?", "TELLETIA Cowculator", MessageBoxButtons.YesNo) == DialogResult.Yes)
				CowData.Delete(listView1.SelectedIndices[0]);
			LoadCowList();
		}

		private void menuSendIP_Click(object sender, System.EventArgs e)
		{
			// MK4 controllers go through the LAN dialog; any other version uses the serial dialog
			// on the in-parlour port.
			if (CowData.Settings.ControlVersion == Cow.settings.MicroControlVersion.MK4)
				new ConnectionControl(Micro.SerialDirections.Send, CowData).ShowDialog();
			else
				new Micro(CowData.Settings.IP_Comm, Micro.SerialDirections.Send, CowData).ShowDialog();
			LoadCowList();
		}

		private void menuGetIP_Click(object sender, System.EventArgs e)
		{
			if (CowData.Settings.ControlVersion == Cow.settings.MicroControlVersion.MK4)
			{
				new ConnectionControl(Micro.SerialDirections.Get, CowData).ShowDialog();
			}
			else
			{
				Micro dlgMicro = new Micro(CowData.Settings.IP_Comm, Micro.SerialDirections.Get, CowData);
				// On the serial path the herd is replaced only on OK. The LAN path keeps the same
				// CowData object. UpdateCowData runs on both paths.
				if (dlgMicro.ShowDialog() == DialogResult.OK)
					CowData = dlgMicro.GetCows();
			}
			CowData.UpdateCowData();
			LoadCowList();
		}

		private void menuSendOOP_Click(object sender, System.EventArgs e)
		{
			new OutOfParlour(CowData.Settings.OOP_Comm, OutOfParlour.SerialDirections.Send, CowData).ShowDialog();
			LoadCowList();
		}

		private void menuGetOOP_Click(object sender, System.EventArgs e)
		{
			OutOfParlour dlgOOP = new OutOfParlour(CowData.Settings.OOP_Comm, OutOfParlour.SerialDirections.Get, CowData);
			if (dlgOOP.ShowDialog() == DialogResult.OK)
				CowData = dlgOOP.GetCows();
			CowData.UpdateCowData();
			LoadCowList();
		}

		private void menuAttentions_Click(object sender, System.EventArgs e)
		{
			// The stored attention list changes only when the dialog returns OK.
			oopAttention dlgAttention = new oopAttention(CowData.Settings.OOP_Comm);
			if (dlgAttention.ShowDialog() == DialogResult.OK)
				CowData.AttentionList = dlgAttention.GetAttentionList();
		}

		private void menuMonitor_Click(object sender, System.EventArgs e)
		{
			new MeridianMonitor().ShowDialog();
		}

		private void menuMK4_Click(object sender, System.EventArgs e)
		{
			// A checked item means MK4, so a click switches to the other version. LoadCowList then
			// moves the checkmark.
			if (menuMK4.Checked)
				CowData.Settings.ControlVersion = Cow.settings.MicroControlVersion.MK3s;
			else
				CowData.Settings.ControlVersion = Cow.settings.MicroControlVersion.MK4;
			LoadCowList();
		}

		private void menuDeleteOnSend_Click(object sender, System.EventArgs e)
		{
			// The new value is the inverse of the current checkmark. LoadCowList then shows the
			// stored setting.
			CowData.Settings.DeleteCowsOnSend = !menuDeleteOnSend.Checked;
			LoadCowList();
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			new About(CowData).ShowDialog();
		}
	}
}
