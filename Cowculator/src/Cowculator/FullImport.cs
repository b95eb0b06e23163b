/*
 * A Windows Forms wizard that loads up to three kinds of file into one MK3SLINK.Cow object: a cow
 * data file handed to Export.LoadDosCowData, a settings file read by fixed line positions into
 * Cows.Settings, and a comma-separated NMR file read byte by byte to create cows and fill in
 * lactation, name, yield and calving date. Ticking a check box enables its file combo box and the
 * Import button. "Browse ..." entries fill the combos through one shared OpenFileDialog. The NMR
 * readers readbytes and findnewline share the fileend flag to report the end of the stream.
 * Callers read the result back with GetCows or GetImportedInfo.
 */
namespace Cowculator
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;

    public class FullImport : Form
    {
        /// <summary>
        /// Keeps the caller's Cows object in place of the empty one made by the field initialiser.
        /// The settings and NMR imports act on it until a cow data import replaces it. Then gives
        /// the imported table 39 string columns.
        /// </summary>
        public FullImport(MK3SLINK.Cow CowData)
        {
            this.InitializeComponent();
            this.Cows = CowData;
            this.imported.Columns.Add("Cow Number", typeof(string));
            this.imported.Columns.Add("In Parlour Feed", typeof(string));
            this.imported.Columns.Add("Milk Yield", typeof(string));
            this.imported.Columns.Add("Lact Days", typeof(string));
            this.imported.Columns.Add("qration", typeof(string));
            this.imported.Columns.Add("qmyield", typeof(string));
            this.imported.Columns.Add("AI", typeof(string));
            this.imported.Columns.Add("VET", typeof(string));
            this.imported.Columns.Add("MAS", typeof(string));
            this.imported.Columns.Add("DRY", typeof(string));
            this.imported.Columns.Add("Days Left", typeof(string));
            this.imported.Columns.Add("TST", typeof(string));
            this.imported.Columns.Add("BULL", typeof(string));
            this.imported.Columns.Add("Cow Group", typeof(string));
            this.imported.Columns.Add("Tag Code", typeof(string));
            this.imported.Columns.Add("Cow Name", typeof(string));
            this.imported.Columns.Add("Calving Date", typeof(string));
            this.imported.Columns.Add("Lactation", typeof(string));
            this.imported.Columns.Add("Out of Parlour Feed A", typeof(string));
            this.imported.Columns.Add("Out of Parlour Feed B", typeof(string));
            this.imported.Columns.Add("Uneatern Feed A", typeof(string));
            this.imported.Columns.Add("Uneatern Feed B", typeof(string));
            this.imported.Columns.Add("Total Feed A", typeof(string));
            this.imported.Columns.Add("Total Feed B", typeof(string));
            this.imported.Columns.Add("Cow Add", typeof(string));
            this.imported.Columns.Add("daysadd", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 0", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 1", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 2", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 3", typeof(string));
            this.imported.Columns.Add("SLOW", typeof(string));
            this.imported.Columns.Add("Mastitis Hold Milk", typeof(string));
            this.imported.Columns.Add("OOP Visits", typeof(string));
            this.imported.Columns.Add("OOP Visit Length", typeof(string));
            this.imported.Columns.Add("Yokel Visits", typeof(string));
            this.imported.Columns.Add("Yokel Previous Visits", typeof(string));
            this.imported.Columns.Add("Yokel Cow Limit", typeof(string));
            this.imported.Columns.Add("Yokel Visit Length", typeof(string));
            this.imported.Columns.Add("Yokel Previous Visit Length", typeof(string));
        }

        /// <summary>
        /// Same setup, but the progress field is pointed at Px after InitializeComponent has
        /// already put the form's own bar into panel1. Progress values, Maximum changes and the
        /// Hide calls in button2_Click therefore go to Px, while panel1 keeps the bar it was given.
        /// </summary>
        public FullImport(MK3SLINK.Cow CowData, ProgressBar Px)
        {
            this.InitializeComponent();
            this.Cows = CowData;
            this.progressBar1 = Px;
            this.imported.Columns.Add("Cow Number", typeof(string));
            this.imported.Columns.Add("In Parlour Feed", typeof(string));
            this.imported.Columns.Add("Milk Yield", typeof(string));
            this.imported.Columns.Add("Lact Days", typeof(string));
            this.imported.Columns.Add("qration", typeof(string));
            this.imported.Columns.Add("qmyield", typeof(string));
            this.imported.Columns.Add("AI", typeof(string));
            this.imported.Columns.Add("VET", typeof(string));
            this.imported.Columns.Add("MAS", typeof(string));
            this.imported.Columns.Add("DRY", typeof(string));
            this.imported.Columns.Add("Days Left", typeof(string));
            this.imported.Columns.Add("TST", typeof(string));
            this.imported.Columns.Add("BULL", typeof(string));
            this.imported.Columns.Add("Cow Group", typeof(string));
            this.imported.Columns.Add("Tag Code", typeof(string));
            this.imported.Columns.Add("Cow Name", typeof(string));
            this.imported.Columns.Add("Calving Date", typeof(string));
            this.imported.Columns.Add("Lactation", typeof(string));
            this.imported.Columns.Add("Out of Parlour Feed A", typeof(string));
            this.imported.Columns.Add("Out of Parlour Feed B", typeof(string));
            this.imported.Columns.Add("Uneatern Feed A", typeof(string));
            this.imported.Columns.Add("Uneatern Feed B", typeof(string));
            this.imported.Columns.Add("Total Feed A", typeof(string));
            this.imported.Columns.Add("Total Feed B", typeof(string));
            this.imported.Columns.Add("Cow Add", typeof(string));
            this.imported.Columns.Add("daysadd", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 0", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 1", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 2", typeof(string));
            this.imported.Columns.Add("Milk Yield Record 3", typeof(string));
            this.imported.Columns.Add("SLOW", typeof(string));
            this.imported.Columns.Add("Mastitis Hold Milk", typeof(string));
            this.imported.Columns.Add("OOP Visits", typeof(string));
            this.imported.Columns.Add("OOP Visit Length", typeof(string));
            this.imported.Columns.Add("Yokel Visits", typeof(string));
            this.imported.Columns.Add("Yokel Previous Visits", typeof(string));
            this.imported.Columns.Add("Yokel Cow Limit", typeof(string));
            this.imported.Columns.Add("Yokel Visit Length", typeof(string));
            this.imported.Columns.Add("Yokel Previous Visit Length", typeof(string));
        }

        /// <summary>
        /// Only values above zero give true; 0 and any negative number, such as -1, give false.
        /// </summary>
        private bool BoolFromInt(int Number)
        {
            if (Number > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the wizard whether or not an import ran; the Cows field still holds whatever the
        /// imports produced, so GetCows can be read afterwards.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Hides the three choice groups and disables Import before running the ticked steps, so
        /// the selections cannot change mid-run, then reports one combined result in label4 and
        /// CurrentAction.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            bool CowDataLoaded = true;
            bool SettingsLoaded = true;
            bool NMRLoaded = true;
            this.button2.Enabled = false;
            this.groupBox1.Visible = false;
            this.groupBox2.Visible = false;
            this.groupBox3.Visible = false;
            this.label4.Text = "Please Wait Performing Import...";
            // Maximum budgets 100 for cow data plus 100 for each of settings and NMR when ticked,
            // e.g. 300 with all three. LoadCowData later resets Minimum and Value, and
            // LoadSettingsInt sets Maximum to 1, overriding this total.
            this.progressBar1.Maximum = 100;
            if (this.CheckBox_Settings.Checked)
            {
                this.progressBar1.Maximum += 100;
            }
            if (this.CheckBox_NMR.Checked)
            {
                this.progressBar1.Maximum += 100;
            }
            // The steps run in this order for a reason. LoadCowData replaces Cows, the settings
            // import then writes into that object's settings, and the NMR records are applied last
            // onto the cows already loaded. A step that is not ticked leaves its result true, so it
            // cannot cause a failure.
            if (this.CheckBox_CowData.Checked)
            {
                CowDataLoaded = this.LoadCowData();
            }
            if (this.CheckBox_Settings.Checked)
            {
                SettingsLoaded = this.LoadSettingsInt();
            }
            if (this.CheckBox_NMR.Checked)
            {
                NMRLoaded = this.LoadNMR();
            }
            // Success needs all three flags true; on either outcome the progress bar is hidden and
            // the label text tells the user to close the wizard.
            if ((CowDataLoaded && SettingsLoaded) && NMRLoaded)
            {
                this.label4.Text = "";
                this.CurrentAction.Text = "Import Complete, Click Close to Exit the Wizard";
                this.progressBar1.Hide();
            }
            else
            {
                this.label4.Text = "Import Error";
                this.CurrentAction.Text = "Import Failed, Click Close to Exit the Wizard";
                this.progressBar1.Hide();
            }
        }

        private void CheckBox_Settings_CheckedChanged(object sender, EventArgs e)
        {
            // Import is enabled while at least one of the three boxes is ticked; all three
            // CheckedChanged handlers compute the same expression, so the order in which boxes are
            // ticked does not matter.
            this.button2.Enabled = (this.CheckBox_CowData.Checked || this.CheckBox_NMR.Checked) || this.CheckBox_Settings.Checked;
            // The file combo is usable only while its box is ticked; it starts disabled in
            // InitializeComponent.
            this.ComboBox_Settings.Enabled = this.CheckBox_Settings.Checked;
        }

        private void CheckBox_NMR_CheckedChanged(object sender, EventArgs e)
        {
            this.button2.Enabled = (this.CheckBox_CowData.Checked || this.CheckBox_NMR.Checked) || this.CheckBox_Settings.Checked;
            this.ComboBox_NMR.Enabled = this.CheckBox_NMR.Checked;
        }

        private void CheckBox_CowData_CheckedChanged(object sender, EventArgs e)
        {
            this.ComboBox_CowData.Enabled = this.CheckBox_CowData.Checked;
            this.button2.Enabled = (this.CheckBox_CowData.Checked || this.CheckBox_NMR.Checked) || this.CheckBox_Settings.Checked;
        }

        /// <summary>
        /// Acts only when the selected item is "Browse ...". The chosen path is inserted at index 0
        /// and selected, which re-enters this handler with the path, and that pass does nothing
        /// because the text no longer matches. A cancelled dialog leaves "Browse ..." selected, and
        /// LoadCowData then tries to open a file named by that text. Each browse adds another
        /// entry, so the same path can appear more than once.
        /// </summary>
        private void ComboBox_CowData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ComboBox_CowData.Items[this.ComboBox_CowData.SelectedIndex].ToString() == "Browse ...")
            {
                // FilterIndex is one-based, so 1 picks the "CowData Files|*.telletia" entry of the
                // Filter set in InitializeComponent.
                this.FileDialog.FilterIndex = 1;
                this.FileDialog.DefaultExt = "*.telletia";
                this.FileDialog.FileName = "CowData.telletia";
                // The working directory is saved before the dialog and restored after it, on OK
                // and on Cancel alike, so the dialog leaves Environment.CurrentDirectory as it
                // found it.
                string currentDirectory = Environment.CurrentDirectory;
                if (this.FileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.ComboBox_CowData.Items.Insert(0, this.FileDialog.FileName.ToString());
                    this.ComboBox_CowData.SelectedIndex = 0;
                    // Unlike the other two browse handlers, this one enables Import directly once
                    // a file is chosen.
                    this.button2.Enabled = true;
                }
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        /// <summary>
        /// Same browse pattern as the cow data combo, with FilterIndex 3 selecting the *.cfg entry
        /// of the filter list.
        /// </summary>
        private void ComboBox_Settings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ComboBox_Settings.Items[this.ComboBox_Settings.SelectedIndex].ToString() == "Browse ...")
            {
                this.FileDialog.FilterIndex = 3;
                this.FileDialog.DefaultExt = "*.cfg";
                this.FileDialog.FileName = "CowData.cfg";
                string currentDirectory = Environment.CurrentDirectory;
                if (this.FileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.ComboBox_Settings.Items.Insert(0, this.FileDialog.FileName.ToString());
                    this.ComboBox_Settings.SelectedIndex = 0;
                }
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        /// <summary>
        /// Same browse pattern, with FilterIndex 4 selecting the entry that matches only files
        /// named DSMEMBER.DAT.
        /// </summary>
        private void ComboBox_NMR_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ComboBox_NMR.Items[this.ComboBox_NMR.SelectedIndex].ToString() == "Browse ...")
            {
                this.FileDialog.FilterIndex = 4;
                this.FileDialog.DefaultExt = "*.DAT";
                this.FileDialog.FileName = "DSMEMBER.DAT";
                string currentDirectory = Environment.CurrentDirectory;
                if (this.FileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.ComboBox_NMR.Items.Insert(0, this.FileDialog.FileName.ToString());
                    this.ComboBox_NMR.SelectedIndex = 0;
                }
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        /// <summary>
        /// components starts null and InitializeComponent never assigns it, so the null check
        /// normally passes straight on to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Consumes bytes up to and including the next line feed (10), leaving the stream at the
        /// start of the next line. It clears fileend first and sets it to 1 if the stream ends
        /// before a line feed, returning -1 then and 10 otherwise. read_nmr ignores the return
        /// value and checks fileend instead.
        /// </summary>
        private int findnewline(FileStream tfp)
        {
            this.fileend = 0;
            int NextByte;
            do
            {
                NextByte = tfp.ReadByte();
                if (NextByte == -1)
                {
                    this.fileend = 1;
                    return NextByte;
                }
            }
            while (NextByte != 10);
            return NextByte;
        }

        /// <summary>
        /// Returns the current Cows, which is the object LoadDosCowData returned if cow data was
        /// imported.
        /// </summary>
        public MK3SLINK.Cow GetCows()
        {
            return this.Cows;
        }

        /// <summary>
        /// Returns the same object as GetCows.
        /// </summary>
        public MK3SLINK.Cow GetImportedInfo()
        {
            return this.Cows;
        }

        /// <summary>
        /// Builds the wizard's controls. The three file combos start disabled and hold only "Browse
        /// ...", and the Import button starts disabled. Each check box, combo and button is wired
        /// to its handler. The banner image and icon come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(FullImport));
            this.panel1 = new Panel();
            this.label4 = new Label();
            this.groupBox3 = new GroupBox();
            this.ComboBox_NMR = new ComboBox();
            this.label3 = new Label();
            this.CheckBox_NMR = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.ComboBox_Settings = new ComboBox();
            this.label2 = new Label();
            this.CheckBox_Settings = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.CheckBox_CowData = new CheckBox();
            this.ComboBox_CowData = new ComboBox();
            this.label1 = new Label();
            this.CurrentAction = new Label();
            this.progressBar1 = new ProgressBar();
            this.button1 = new Button();
            this.button2 = new Button();
            this.FileDialog = new OpenFileDialog();
            this.pictureBox1 = new PictureBox();
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.CurrentAction);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(0x1f0, 320);
            this.panel1.TabIndex = 0;
            this.label4.Location = new System.Drawing.Point(0x10, 0x20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x158, 0x18);
            this.label4.TabIndex = 7;
            this.label4.Text = "Select the files to import in the boxses below.";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.groupBox3.Controls.Add(this.ComboBox_NMR);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.CheckBox_NMR);
            this.groupBox3.FlatStyle = FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(8, 0xe8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(480, 80);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "NMR Data File Import";
            this.ComboBox_NMR.Enabled = false;
            this.ComboBox_NMR.Items.AddRange(new object[] { "Browse ..." });
            this.ComboBox_NMR.Location = new System.Drawing.Point(0x58, 0x30);
            this.ComboBox_NMR.Name = "ComboBox_NMR";
            this.ComboBox_NMR.Size = new System.Drawing.Size(0x178, 0x15);
            this.ComboBox_NMR.TabIndex = 2;
            this.ComboBox_NMR.SelectedIndexChanged += new EventHandler(this.ComboBox_NMR_SelectedIndexChanged);
            this.label3.Location = new System.Drawing.Point(0x10, 0x30);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0x40, 0x17);
            this.label3.TabIndex = 1;
            this.label3.Text = "File Name:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.CheckBox_NMR.FlatStyle = FlatStyle.System;
            this.CheckBox_NMR.Location = new System.Drawing.Point(0x10, 0x10);
            this.CheckBox_NMR.Name = "CheckBox_NMR";
            this.CheckBox_NMR.Size = new System.Drawing.Size(0x88, 0x18);
            this.CheckBox_NMR.TabIndex = 0;
            this.CheckBox_NMR.Text = "Import NMR Data File";
            this.CheckBox_NMR.CheckedChanged += new EventHandler(this.CheckBox_NMR_CheckedChanged);
            this.groupBox2.Controls.Add(this.ComboBox_Settings);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.CheckBox_Settings);
            this.groupBox2.FlatStyle = FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 0x90);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 80);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings File Import";
            this.ComboBox_Settings.Enabled = false;
            this.ComboBox_Settings.Items.AddRange(new object[] { "Browse ..." });
            this.ComboBox_Settings.Location = new System.Drawing.Point(0x58, 0x30);
            this.ComboBox_Settings.Name = "ComboBox_Settings";
            this.ComboBox_Settings.Size = new System.Drawing.Size(0x178, 0x15);
            this.ComboBox_Settings.TabIndex = 2;
            this.ComboBox_Settings.SelectedIndexChanged += new EventHandler(this.ComboBox_Settings_SelectedIndexChanged);
            this.label2.Location = new System.Drawing.Point(0x10, 0x30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x40, 0x17);
            this.label2.TabIndex = 1;
            this.label2.Text = "File Name:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.CheckBox_Settings.FlatStyle = FlatStyle.System;
            this.CheckBox_Settings.Location = new System.Drawing.Point(0x10, 0x10);
            this.CheckBox_Settings.Name = "CheckBox_Settings";
            this.CheckBox_Settings.Size = new System.Drawing.Size(0x80, 0x18);
            this.CheckBox_Settings.TabIndex = 0;
            this.CheckBox_Settings.Text = "Import Settings File";
            this.CheckBox_Settings.CheckedChanged += new EventHandler(this.CheckBox_Settings_CheckedChanged);
            this.groupBox1.Controls.Add(this.CheckBox_CowData);
            this.groupBox1.Controls.Add(this.ComboBox_CowData);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 0x38);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 80);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Cow Data File";
            this.CheckBox_CowData.FlatStyle = FlatStyle.System;
            this.CheckBox_CowData.Location = new System.Drawing.Point(0x10, 0x10);
            this.CheckBox_CowData.Name = "CheckBox_CowData";
            this.CheckBox_CowData.Size = new System.Drawing.Size(120, 0x18);
            this.CheckBox_CowData.TabIndex = 2;
            this.CheckBox_CowData.Text = "Import Cow Data File";
            this.CheckBox_CowData.CheckedChanged += new EventHandler(this.CheckBox_CowData_CheckedChanged);
            this.ComboBox_CowData.Enabled = false;
            this.ComboBox_CowData.Items.AddRange(new object[] { "Browse ..." });
            this.ComboBox_CowData.Location = new System.Drawing.Point(0x58, 0x30);
            this.ComboBox_CowData.Name = "ComboBox_CowData";
            this.ComboBox_CowData.Size = new System.Drawing.Size(0x178, 0x15);
            this.ComboBox_CowData.TabIndex = 1;
            this.ComboBox_CowData.SelectedIndexChanged += new EventHandler(this.ComboBox_CowData_SelectedIndexChanged);
            this.label1.Location = new System.Drawing.Point(0x10, 0x30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x40, 0x17);
            this.label1.TabIndex = 0;
            this.label1.Text = "File Name:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.CurrentAction.Location = new System.Drawing.Point(0x20, 80);
            this.CurrentAction.Name = "CurrentAction";
            this.CurrentAction.Size = new System.Drawing.Size(440, 0x20);
            this.CurrentAction.TabIndex = 8;
            this.progressBar1.Location = new System.Drawing.Point(0x18, 0xb0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(0x1c0, 0x20);
            this.progressBar1.TabIndex = 9;
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(0x198, 0x150);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "Close";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Enabled = false;
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Location = new Point(0x138, 0x150);
            this.button2.Name = "button2";
            this.button2.TabIndex = 2;
            this.button2.Text = "Import";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.FileDialog.DefaultExt = "*.telletia";
            this.FileDialog.FileName = "CowData.telletia";
            this.FileDialog.Filter = "CowData Files|*.telletia|CowData Backup Files|*.bak|Configuration Files|*.cfg|NMR Data Files|DSMEMBER.DAT|All Files|*.*";
            this.FileDialog.RestoreDirectory = true;
            this.FileDialog.Title = "Select File to Import";
            this.pictureBox1.BackColor = SystemColors.Window;
            this.pictureBox1.Image = (Image)manager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(8, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(490, 0x3d);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x1ee, 0x175);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FullImport";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import Wizard";
            base.Load += new EventHandler(this.FullImport_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Checks that the chosen file can be opened, then hands the path to Export. Only that open
        /// check is guarded: anything LoadDosCowData throws leaves this method and button2_Click.
        /// </summary>
        private bool LoadCowData()
        {
            // The bar is reset to 0 with step 1 before Export receives it.
            this.progressBar1.Minimum = 0;
            this.progressBar1.Value = 0;
            this.progressBar1.Step = 1;
            this.imported.Rows.Clear();
            StreamReader reader = null;
            string path = string.Empty;
            try
            {
                // With nothing selected, SelectedIndex is -1 and the indexer throws; the catch
                // then reports the error with an empty path.
                path = this.ComboBox_CowData.Items[this.ComboBox_CowData.SelectedIndex].ToString();
                // The reader is opened and closed straight away; it serves only to prove the file
                // is readable.
                reader = new StreamReader(File.OpenRead(path), Encoding.ASCII);
                reader.BaseStream.Seek(0L, SeekOrigin.Begin);
                reader.Close();
            }
            catch
            {
                MessageBox.Show("Error: Could Not Open the File : " + path, "TELLETIA Cowculator");
                return false;
            }
            Export export = new Export(this.Cows, this.progressBar1);
            // Cows is replaced by the returned object, which the settings and NMR steps then act
            // on; the current Settings are passed in along with the path.
            this.Cows = export.LoadDosCowData(path, this.Cows.Settings);
            return true;
        }

        /// <summary>
        /// Wraps read_nmr with a wait cursor and turns any exception from it into a message box and
        /// a false result.
        /// </summary>
        private bool LoadNMR()
        {
            this.Cursor = Cursors.WaitCursor;
            this.CurrentAction.Text = "Copying NMR Data file for Extraction";
            // DoEvents lets the form repaint its status text before the read, which runs on the UI
            // thread.
            Application.DoEvents();
            this.CurrentAction.Text = "Reading DSMEMBER.DAT";
            try
            {
                this.read_nmr();
            }
            catch
            {
                // No file chosen, a file that can't be opened, or a field that can't be read.
                MessageBox.Show("Error: Could Not Read the File : " + this.ComboBox_NMR.Text, "TELLETIA Cowculator");
                this.Cursor = Cursors.Arrow;
                return false;
            }
            // The arrow cursor is restored on both the success and the failure path.
            this.Cursor = Cursors.Arrow;
            return true;
        }

        /// <summary>
        /// Reads the settings file at a fixed path under CommonApplicationData into a new settings
        /// object, by position in Lines. Entries 2 to 10 hold "label :value", entry 11 is Farmer,
        /// entry 12 Activation, and entries 14 to 29 hold one group each.
        /// </summary>
        private MK3SLINK.Cow.settings LoadSettings()
        {
            MK3SLINK.Cow.settings settings = new MK3SLINK.Cow.settings();
            StreamReader reader = null;
            try
            {
                File.OpenRead(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CowData.cfg");
            }
            catch
            {
                MessageBox.Show("Error: Could Not Open the File : " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CowData.cfg", "TELLETIA Cowculator");
                base.Close();
            }
            reader = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CowData.cfg", Encoding.ASCII);
            ArrayList Lines = new ArrayList();
            try
            {
                string Line;
                while ((Line = reader.ReadLine()) != null)
                {
                    Lines.Add(Line);
                }
            }
            catch
            {
                // A read error keeps the lines read so far; the parse step below then fails at the
                // first missing index.
                MessageBox.Show("Error in Reading File, File May Be Damaged", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            reader.Close();
            try
            {
                // The value is the piece between the first and second colon, e.g. "Percentage
                // :080" gives 80, since int.Parse accepts leading zeros and surrounding spaces.
                settings.Percentage = int.Parse(((string) Lines[2]).Split(new char[] { ':' })[1]);
                settings.MilkYieldSource = short.Parse(((string) Lines[3]).Split(new char[] { ':' })[1]);
                // The number is parsed before being turned back into text, so a value of "03"
                // becomes "COM3".
                settings.IP_Comm = "COM" + short.Parse(((string) Lines[4]).Split(new char[] { ':' })[1]).ToString();
                settings.OOP_Comm = "COM" + short.Parse(((string) Lines[5]).Split(new char[] { ':' })[1]).ToString();
                settings.Allow4Digit = bool.Parse(((string) Lines[6]).Split(new char[] { ':' })[1]);
                settings.FeedforDRYCows = float.Parse(((string) Lines[7]).Split(new char[] { ':' })[1]);
                settings.FeedPerUnit = float.Parse(((string) Lines[8]).Split(new char[] { ':' })[1]);
                settings.MilkingsPerDAY = int.Parse(((string) Lines[9]).Split(new char[] { ':' })[1]);
                settings.FeedPercentage = int.Parse(((string) Lines[10]).Split(new char[] { ':' })[1]);
                settings.Farmer = (string) Lines[11];
                settings.Activation = (string) Lines[12];
                // Each group line has five comma fields: four floats passed to the groups
                // constructor in file order, then the name text.
                for (int i = 0; i < 16; i++)
                {
                    settings.SetGroup(i, new MK3SLINK.Cow.settings.groups(float.Parse(((string) Lines[14 + i]).Split(new char[] { ',' })[0]), float.Parse(((string) Lines[14 + i]).Split(new char[] { ',' })[1]), float.Parse(((string) Lines[14 + i]).Split(new char[] { ',' })[2]), float.Parse(((string) Lines[14 + i]).Split(new char[] { ',' })[3]), ((string) Lines[14 + i]).Split(new char[] { ',' })[4]));
                }
            }
            catch
            {
                // Fields are assigned in order, so after a failure the earlier values stay and the
                // later ones keep whatever new settings() gave them.
                MessageBox.Show("Error in Loading File Settings, File May Be Damaged", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return settings;
        }

        /// <summary>
        /// Imports a settings file into the live Cows.Settings. The first two lines are skipped.
        /// Each later line is kept whole in Lines, and with its first 20 characters removed in
        /// Values, so a line shorter than 20 characters throws and ends the reading early.
        /// </summary>
        private bool LoadSettingsInt()
        {
            this.CurrentAction.Text = "Importing Settings ....";
            this.progressBar1.Minimum = 0;
            // Maximum of 1 here replaces the total set in button2_Click.
            this.progressBar1.Maximum = 1;
            this.progressBar1.Value = 0;
            StreamReader reader = null;
            string path = string.Empty;
            try
            {
                path = this.ComboBox_Settings.Items[this.ComboBox_Settings.SelectedIndex].ToString();
                // Opening and closing the file only probes it; with nothing selected the indexer
                // throws and the message shows an empty path.
                File.OpenRead(path).Close();
            }
            catch
            {
                MessageBox.Show("Error: Could Not Open the File : " + path, "TELLETIA Cowculator");
                return false;
            }
            reader = new StreamReader(File.OpenRead(path), Encoding.ASCII);
            reader.BaseStream.Seek(0L, SeekOrigin.Begin);
            ArrayList Values = new ArrayList();
            ArrayList Lines = new ArrayList();
            try
            {
                string Line;
                // Because two header lines are skipped, Values[k] and Lines[k] both come from the
                // file's line k+2, counting from zero.
                reader.ReadLine();
                reader.ReadLine();
                while ((Line = reader.ReadLine()) != null)
                {
                    Lines.Add(Line);
                    Values.Add(Line.Remove(0, 20));
                }
            }
            catch
            {
                MessageBox.Show("Error in Reading File, File May Be Damaged", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            reader.Close();
            try
            {
                // Only Values 0, 3, 15, 16 and 18 to 21 are used; e.g. Values[15] is the 18th line
                // of the file. Farmer, Activation and Allow4Digit are left as they were.
                this.Cows.Settings.Percentage = int.Parse(Values[0].ToString());
                this.Cows.Settings.MilkYieldSource = short.Parse(Values[3].ToString());
                this.Cows.Settings.IP_Comm = "COM" + short.Parse(Values[15].ToString()).ToString();
                this.Cows.Settings.OOP_Comm = "COM" + short.Parse(Values[16].ToString()).ToString();
                this.Cows.Settings.FeedforDRYCows = float.Parse(Values[18].ToString());
                this.Cows.Settings.FeedPerUnit = float.Parse(Values[19].ToString());
                this.Cows.Settings.MilkingsPerDAY = int.Parse(Values[20].ToString());
                this.Cows.Settings.FeedPercentage = int.Parse(Values[21].ToString());
                for (int i = 0; i < 16; i++)
                {
                    // Groups come from the whole lines Lines[30] to Lines[45], the file's 33rd to
                    // 48th lines, each with four floats and a name separated by commas.
                    this.Cows.Settings.SetGroup(i, new MK3SLINK.Cow.settings.groups(float.Parse(((string) Lines[30 + i]).Split(new char[] { ',' })[0]), float.Parse(((string) Lines[30 + i]).Split(new char[] { ',' })[1]), float.Parse(((string) Lines[30 + i]).Split(new char[] { ',' })[2]), float.Parse(((string) Lines[30 + i]).Split(new char[] { ',' })[3]), ((string) Lines[30 + i]).Split(new char[] { ',' })[4]));
                }
            }
            catch
            {
                // Assignments made before the failing one remain in Cows.Settings, so a false
                // result can follow a partial import.
                MessageBox.Show("Error in Applying File Settings, File May Be Damaged", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the NMR file named by the selected combo entry in two passes over one stream:
        /// first up to the HD header line, then the records after it. Each line is read as comma
        /// fields through readbytes, and findnewline skips whatever is left of the line. FirstCode,
        /// SecondCode, CowNumber and CurrentCow carry over from one line to the next.
        /// </summary>
        private void read_nmr()
        {
            int CowNumber = 0;
            // Twelve NUL characters until an HD line supplies the real value.
            string HeaderDate = new string('\0', 12);
            string YearText = new string('\0', 2);
            string path = this.ComboBox_NMR.Items[this.ComboBox_NMR.SelectedIndex].ToString();
            // FileShare.Read lets other readers open the file at the same time.
            FileStream tfp = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            tfp.Seek(0L, SeekOrigin.Begin);
            int FirstCode = 0;
            int SecondCode = 0;
            int HeaderFound = 0;
            int CalvingDateSet = 0;
            MK3SLINK.Cow.Data CurrentCow = null;
            this.fileend = 0;
            this.CurrentAction.Text = "Reading DSMEMBER.DAT file ...";
            // Lines before the HD line are skipped. If none is found, fileend is 1 and the second
            // loop makes one pass that reads an empty tag and matches nothing.
            do
            {
                string RecordTag = this.readbytes(tfp);
                if (RecordTag == "HD")
                {
                    // The header's second field is kept in HeaderDate. S3 records further down are
                    // applied only when their first field equals it exactly. It is also shown as
                    // characters 4-5 / 2-3 / 0-1, so "240315" displays as "15/03/24".
                    HeaderDate = this.readbytes(tfp);
                    this.CurrentAction.Text =
                        HeaderDate[4] + "" + HeaderDate[5] + "/" +
                        HeaderDate[2] + "" + HeaderDate[3] + "/" +
                        HeaderDate[0] + "" + HeaderDate[1];
                    HeaderFound = 1;
                }
                // When readbytes stepped back over a line feed, this reads just that line feed, so
                // the next tag starts on a fresh line.
                this.findnewline(tfp);
            }
            while (HeaderFound == 0 && this.fileend != 1);
            do
            {
                // The first field of each line is its tag; lines with any other tag are skipped
                // whole by findnewline below.
                string RecordTag = this.readbytes(tfp);
                // C1 and S1 set the current number (CowNumber) and FirstCode. C2 and S1 then set
                // SecondCode. A cow is created only when both codes are zero. Otherwise the
                // number is reported as youngstock. Later C3, S3 and S5 lines fill in the cow last
                // created, and are skipped after youngstock.
                if (RecordTag == "C1")
                {
                    // C1 ignores three fields, then reads FirstCode and CowNumber; S1 reads the
                    // same values in a different order, with SecondCode third.
                    this.readbytes(tfp);
                    this.readbytes(tfp);
                    this.readbytes(tfp);
                    FirstCode = int.Parse(this.readbytes(tfp));
                    CowNumber = int.Parse(this.readbytes(tfp));
                }
                else if (RecordTag == "C2")
                {
                    this.readbytes(tfp);
                    this.readbytes(tfp);
                    this.readbytes(tfp);
                    SecondCode = int.Parse(this.readbytes(tfp));
                    if ((SecondCode == 0) && (FirstCode == 0))
                    {
                        CurrentCow = this.Cows.CreateCow(CowNumber);
                        this.CurrentAction.Text = CowNumber.ToString("0000 Found");
                    }
                    else
                    {
                        this.CurrentAction.Text = CowNumber.ToString("0000 Youngstock Found");
                    }
                }
                else if (RecordTag == "C3")
                {
                    if ((SecondCode == 0) && (FirstCode == 0))
                    {
                        // The name is the first field after the tag.
                        CurrentCow.Name = this.readbytes(tfp);
                    }
                }
                else if (RecordTag == "S1")
                {
                    FirstCode = int.Parse(this.readbytes(tfp));
                    CowNumber = int.Parse(this.readbytes(tfp));
                    SecondCode = int.Parse(this.readbytes(tfp));
                    CalvingDateSet = 0;
                    // CalvingDateSet is cleared on every S1, so that only the first S5 line after it
                    // may set the calving date.
                    if ((SecondCode == 0) && (FirstCode == 0))
                    {
                        this.readbytes(tfp);
                        // FirstValue below 26 is taken as the lactation, above 81 the second value
                        // is used, and 26 to 81 leaves Lactation as it was; e.g. 3 gives 3, while
                        // 95 with a second value of 4 gives 4.
                        int FirstValue = int.Parse(this.readbytes(tfp));
                        int SecondValue = int.Parse(this.readbytes(tfp));
                        CurrentCow = this.Cows.CreateCow(CowNumber);
                        if (FirstValue < 26)
                        {
                            CurrentCow.Milk.Lactation = FirstValue;
                        }
                        else if (FirstValue > 81)
                        {
                            CurrentCow.Milk.Lactation = SecondValue;
                        }
                        this.CurrentAction.Text = CowNumber.ToString("0000 Found");
                    }
                }
                else if (RecordTag == "S3")
                {
                    if (this.readbytes(tfp) == HeaderDate)
                    {
                        this.readbytes(tfp);
                        this.readbytes(tfp);
                        this.readbytes(tfp);
                        if ((SecondCode == 0) && (FirstCode == 0))
                        {
                            // The fifth field is in tenths: "253" becomes 25.3, shown in the
                            // status text as "0025.3".
                            CurrentCow.Milk.MilkYield = float.Parse(this.readbytes(tfp)) / 10f;
                            CurrentAction.Text = CurrentAction.Text + " " + CurrentCow.Milk.MilkYield.ToString("0000.0");
                        }
                    }
                }
                else if ((RecordTag == "S5") && ((CalvingDateSet == 0) && (FirstCode == 0) && (SecondCode == 0)))
                {
                    // Characters 0-1 are the year and the others are output in reverse pairs:
                    // "990412" gives "12/04/1999" since 99 > 80, "050412" gives "12/04/2005", and
                    // 80 itself takes "20", so "800101" gives "01/01/2080". A field shorter than
                    // six characters throws, which LoadNMR reports.
                    string DateField = this.readbytes(tfp);
                    int Year;
                    YearText = DateField.Substring(0, 2);
                    Year = int.Parse(YearText);
                    CurrentCow.CalvingDate =
                        DateField[4] + "" + DateField[5] + "/" +
                        DateField[2] + "" + DateField[3] + "/";
                    if (Year > 80)
                    {
                        CurrentCow.CalvingDate += "19";
                    }
                    else
                    {
                        CurrentCow.CalvingDate += "20";
                    }
                    CurrentCow.CalvingDate += YearText;
                    // Blocks further S5 lines from changing the date until the next S1.
                    CalvingDateSet = 1;
                }
                this.findnewline(tfp);
            }
            while (this.fileend != 1);
            tfp.Close();
            this.CurrentAction.Text = "NMR Data Import Complete";
        }

        /// <summary>
        /// Returns the next field: bytes up to a comma or line feed, with the terminator removed. A
        /// 0x22 byte (a double quote) is dropped by reading the byte after it in its place, so
        /// "AB", yields AB. An empty quoted field "" yields one quote, because the second quote is
        /// taken as data. Carriage returns are kept. If the stream ends before a terminator, the
        /// partial field is discarded, fileend is 1 and an empty string is returned.
        /// </summary>
        private string readbytes(FileStream tfp)
        {
            int Length = 0;
            this.fileend = 0;
            string Field = "";
            do
            {
                if (this.fileend == 1)
                {
                    break;
                }
                int NextByte = tfp.ReadByte();
                if (NextByte == 0x22)
                {
                    NextByte = tfp.ReadByte();
                }
                if (NextByte == -1)
                {
                    this.fileend = 1;
                    break;
                }
                Field = Field + ((char) NextByte).ToString();
                Length++;
            }
            while (((this.fileend != 1) && (Field[Length - 1] != ',')) && (Field[Length - 1] != '\n'));
            if (this.fileend == 1)
            {
                return string.Empty;
            }
            switch (Field[Length - 1])
            {
                case '\n':
                    // Stepping back leaves the line feed for findnewline, which would otherwise
                    // read on through the whole next line.
                    tfp.Seek(-1L, SeekOrigin.Current);
                    break;

                default:
                    break;
            }
            // Drops the terminator; Length is at least 1 here because a byte was appended before
            // the loop test.
            return Field.Substring(0, Length - 1);
        }

        /// <summary>
        /// Overwrites the settings file under CommonApplicationData with ASCII text: a title,
        /// [CONFIG], nine "label :value" lines, Farmer, Activation, [GROUPS] and 16 group lines.
        /// </summary>
        private void SaveSettings()
        {
            MK3SLINK.Cow.settings.groups group = this.Cows.Settings.GetGroup(0);
            StreamWriter writer = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CowData.cfg", false, Encoding.ASCII);
            try
            {
                writer.WriteLine("TELLETIA Cowculator Configuration File");
                writer.WriteLine("[CONFIG]");
                writer.WriteLine("Percentage :" + this.Cows.Settings.Percentage.ToString("000"));
                writer.WriteLine("Milk Yield Source :" + this.Cows.Settings.MilkYieldSource.ToString("0"));
                writer.WriteLine("IP Comm :" + this.Cows.Settings.IP_Comm);
                writer.WriteLine("OOP Comm :" + this.Cows.Settings.OOP_Comm);
                writer.WriteLine("4 Digit Upload Mode :" + this.Cows.Settings.Allow4Digit.ToString());
                // The "000" format rounds floats to whole numbers, so 12.4 is written as "012".
                writer.WriteLine("Feed for DRY Cows :" + this.Cows.Settings.FeedforDRYCows.ToString("000"));
                writer.WriteLine("Feed per Unit :" + this.Cows.Settings.FeedPerUnit.ToString("000"));
                writer.WriteLine("Milkings per Day :" + this.Cows.Settings.MilkingsPerDAY.ToString("0"));
                writer.WriteLine("Feed Percentage :" + this.Cows.Settings.FeedPercentage.ToString("000"));
                writer.WriteLine(this.Cows.Settings.Farmer);
                writer.WriteLine(this.Cows.Settings.Activation);
                writer.WriteLine("[GROUPS]");
                for (int i = 0; i < 16; i++)
                {
                    group = this.Cows.Settings.GetGroup(i);
                    // e.g. mPlus 2, minFeed 1, maxFeed 12, concRate 0.4 and name A give
                    // "02,001,012,0000.4,A".
                    writer.WriteLine(group.mPlus.ToString("00") + "," + group.minFeed.ToString("000") + "," + group.maxFeed.ToString("000") + "," + group.concRate.ToString("0000.0") + "," + group.Name.ToString());
                }
            }
            catch
            {
                MessageBox.Show("Error in Saving File Settings, File May Be Damaged", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Close runs after the catch, so the writer is closed even when a write fails.
            writer.Close();
        }

        /// <summary>
        /// Replaces Cows; later imports and GetCows use the new object.
        /// </summary>
        public void SetImportedInfo(MK3SLINK.Cow Cows)
        {
            this.Cows = Cows;
        }

        // Events

        private void FullImport_Load(object sender, EventArgs e)
        {
        }
        
        // Fields

        private DataTable imported = new DataTable("importer");
        /// <summary>
        /// Status label; read_nmr writes each cow number and yield to it as it goes.
        /// </summary>
        private Label CurrentAction;
        private Button button1;
        private Button button2;
        private CheckBox CheckBox_CowData;
        private CheckBox CheckBox_NMR;
        private CheckBox CheckBox_Settings;
        private IContainer components = null;
        private ComboBox ComboBox_CowData;
        private ComboBox ComboBox_NMR;
        private ComboBox ComboBox_Settings;
        /// <summary>
        /// Placeholder until a constructor stores the caller's object.
        /// </summary>
        private MK3SLINK.Cow Cows = new MK3SLINK.Cow();
        /// <summary>
        /// One dialog serves all three combos; each browse handler sets FilterIndex, DefaultExt and
        /// FileName before showing it.
        /// </summary>
        private OpenFileDialog FileDialog;
        /// <summary>
        /// End-of-stream flag shared by readbytes and findnewline: each clears it on entry and sets
        /// it to 1 when ReadByte returns -1, and the loops in read_nmr stop on 1.
        /// </summary>
        private int fileend = 1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Panel panel1;
        private PictureBox pictureBox1;
        /// <summary>
        /// Points at Px when the two-argument constructor is used, and at the designer bar
        /// otherwise.
        /// </summary>
        private ProgressBar progressBar1;
    }
}
