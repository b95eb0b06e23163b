/*
 * Applies one bulk change to every cow in the chosen groups. Optionally, one numeric column is
 * increased, decreased or set, and each of seven warning flags can be set, cleared or left as it
 * is. GroupOp_Load fills the group list from the settings of the Cow passed to the constructor. It
 * then overlays a grid of three check boxes per warning row on the list view, with handlers that
 * keep at most one box checked per row. On Apply, button2_Click picks TargetCows, walks every cow
 * and filters by group through IsSelectedGroup, then calls SetValue for the column change and
 * writes the warning choices with a second SetCow. GetCows hands back the Cow object given to the
 * constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// Summary description for GroupOp.
	/// </summary>
	public class GroupOp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Label label1;
		private Cow CowData = new Cow();
		/// <summary>
		/// Chosen anew on every Apply, as CowData or CowData.Parent. SetValue reads and writes
		/// through it, so it is only usable once button2_Click has assigned it.
		/// </summary>
		private Cow TargetCows;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioIncrease;
		private System.Windows.Forms.RadioButton radioDecrease;
		private System.Windows.Forms.NumericUpDown FeedValue;
		private System.Windows.Forms.RadioButton radioSetTo;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkMod_Feed;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader Warning;
		private System.Windows.Forms.ColumnHeader wSet;
		private System.Windows.Forms.ColumnHeader wClear;
		private System.Windows.Forms.ColumnHeader wLeave;
		/// <summary>
		/// The s, c and l boxes are created here rather than in InitializeComponent, so
		/// GroupOp_Load styles, positions and parents them. The s boxes sit in the Set column, one
		/// per warning row, in the order AI, VET, MAS, DRY, TST, BULL, SLOW.
		/// </summary>
		private System.Windows.Forms.CheckBox sAI = new CheckBox();
		private System.Windows.Forms.CheckBox sVET = new CheckBox();
		private System.Windows.Forms.CheckBox sMAS = new CheckBox();
		private System.Windows.Forms.CheckBox sDRY = new CheckBox();
		private System.Windows.Forms.CheckBox sTST = new CheckBox();
		private System.Windows.Forms.CheckBox sBULL = new CheckBox();
		private System.Windows.Forms.CheckBox sSLOW = new CheckBox();
		/// <summary>
		/// Boxes for the Clear column, in the same row order. button2_Click never reads them
		/// directly. Checking one only unchecks the Set and Leave boxes of its row, which makes the
		/// flag be written as false.
		/// </summary>
		private System.Windows.Forms.CheckBox cAI = new CheckBox();
		private System.Windows.Forms.CheckBox cVET = new CheckBox();
		private System.Windows.Forms.CheckBox cMAS = new CheckBox();
		private System.Windows.Forms.CheckBox cDRY = new CheckBox();
		private System.Windows.Forms.CheckBox cTST = new CheckBox();
		private System.Windows.Forms.CheckBox cBULL = new CheckBox();
		private System.Windows.Forms.CheckBox cSLOW = new CheckBox();
		/// <summary>
		/// Boxes for the Leave column, in the same row order. LeftWarnings and button2_Click treat
		/// a checked Leave box as an instruction not to write that flag.
		/// </summary>
		private System.Windows.Forms.CheckBox lAI = new CheckBox();
		private System.Windows.Forms.CheckBox lVET = new CheckBox();
		private System.Windows.Forms.CheckBox lMAS = new CheckBox();
		private System.Windows.Forms.CheckBox lDRY = new CheckBox();
		private System.Windows.Forms.CheckBox lTST = new CheckBox();
		private System.Windows.Forms.CheckBox lBULL = new CheckBox();
		private System.Windows.Forms.CheckBox lSLOW = new CheckBox();
		/// <summary>
		/// SetValue chooses a field by the item positions 0 to 8, so reordering or inserting items
		/// in InitializeComponent changes which field is written.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Read only when the in-parlour feed item, index 0, is selected. For every other field the
		/// percent choice is ignored.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox1_ModByPercent;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent runs before CowData is replaced, but nothing in it reads CowData.
		/// The group names are read later, in GroupOp_Load, from the caller's Cow.
		/// </summary>
		public GroupOp(Cow CowInfo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		    // This replaces the Cow created by the field initializer. GetCows returns this same
		    // object.
		    CowData = CowInfo;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose call, while base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupOp));
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.checkMod_Feed = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.radioSetTo = new System.Windows.Forms.RadioButton();
			this.FeedValue = new System.Windows.Forms.NumericUpDown();
			this.radioDecrease = new System.Windows.Forms.RadioButton();
			this.radioIncrease = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.listView1 = new System.Windows.Forms.ListView();
			this.Warning = new System.Windows.Forms.ColumnHeader();
			this.wSet = new System.Windows.Forms.ColumnHeader();
			this.wClear = new System.Windows.Forms.ColumnHeader();
			this.wLeave = new System.Windows.Forms.ColumnHeader();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBox1_ModByPercent = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FeedValue)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(9, 32);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(199, 319);
			this.checkedListBox1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Groups For Modification";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBox1_ModByPercent);
			this.groupBox1.Controls.Add(this.comboBox1);
			this.groupBox1.Controls.Add(this.checkMod_Feed);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.radioSetTo);
			this.groupBox1.Controls.Add(this.FeedValue);
			this.groupBox1.Controls.Add(this.radioDecrease);
			this.groupBox1.Controls.Add(this.radioIncrease);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(216, 168);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 152);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Column Operations";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Enabled = false;
			this.comboBox1.Items.AddRange(new object[] {
														   "In Parlour Feed",
														   "Out of Parlour Feed A",
														   "Out of Parlour Feed B",
														   "Total OOP Feed A",
														   "Total OOP Feed B",
														   "Total Feed",
														   "Total Milk Yield",
														   "OOP Days",
														   "OOP Adjust"});
			this.comboBox1.Location = new System.Drawing.Point(40, 24);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(312, 21);
			this.comboBox1.TabIndex = 10;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// checkMod_Feed
			// 
			this.checkMod_Feed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkMod_Feed.Location = new System.Drawing.Point(16, 24);
			this.checkMod_Feed.Name = "checkMod_Feed";
			this.checkMod_Feed.Size = new System.Drawing.Size(16, 24);
			this.checkMod_Feed.TabIndex = 9;
			this.checkMod_Feed.CheckedChanged += new System.EventHandler(this.checkMod_Feed_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 8;
			this.label2.Text = "Value :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioSetTo
			// 
			this.radioSetTo.Checked = true;
			this.radioSetTo.Enabled = false;
			this.radioSetTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioSetTo.Location = new System.Drawing.Point(248, 112);
			this.radioSetTo.Name = "radioSetTo";
			this.radioSetTo.Size = new System.Drawing.Size(104, 16);
			this.radioSetTo.TabIndex = 6;
			this.radioSetTo.TabStop = true;
			this.radioSetTo.Text = "Set Feed To";
			// 
			// FeedValue
			// 
			this.FeedValue.Enabled = false;
			this.FeedValue.Location = new System.Drawing.Point(104, 48);
			this.FeedValue.Name = "FeedValue";
			this.FeedValue.Size = new System.Drawing.Size(248, 20);
			this.FeedValue.TabIndex = 2;
			// 
			// radioDecrease
			// 
			this.radioDecrease.Enabled = false;
			this.radioDecrease.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioDecrease.Location = new System.Drawing.Point(248, 96);
			this.radioDecrease.Name = "radioDecrease";
			this.radioDecrease.Size = new System.Drawing.Size(104, 16);
			this.radioDecrease.TabIndex = 1;
			this.radioDecrease.Text = "Decrease Feed";
			// 
			// radioIncrease
			// 
			this.radioIncrease.Enabled = false;
			this.radioIncrease.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioIncrease.Location = new System.Drawing.Point(248, 80);
			this.radioIncrease.Name = "radioIncrease";
			this.radioIncrease.Size = new System.Drawing.Size(104, 16);
			this.radioIncrease.TabIndex = 0;
			this.radioIncrease.Text = "Increase Feed";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.listView1);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(216, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(368, 152);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Warnings";
			// 
			// listView1
			// 
			this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.Warning,
																						this.wSet,
																						this.wClear,
																						this.wLeave});
			this.listView1.GridLines = true;
			this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "AI"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "VET"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "MAS"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "DRY"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "TST"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "BULL"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																					  new System.Windows.Forms.ListViewItem(new string[] {
																																			  "SLOW"}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))});
			this.listView1.Location = new System.Drawing.Point(8, 16);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(352, 128);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// Warning
			// 
			this.Warning.Text = "Warning";
			this.Warning.Width = 160;
			// 
			// wSet
			// 
			this.wSet.Text = "Set";
			this.wSet.Width = 62;
			// 
			// wClear
			// 
			this.wClear.Text = "Clear";
			this.wClear.Width = 63;
			// 
			// wLeave
			// 
			this.wLeave.Text = "Leave";
			this.wLeave.Width = 63;
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(504, 328);
			this.button1.Name = "button1";
			this.button1.TabIndex = 4;
			this.button1.Text = "Close";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(400, 328);
			this.button2.Name = "button2";
			this.button2.TabIndex = 5;
			this.button2.Text = "Apply";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(97, 167);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(408, 30);
			this.progressBar1.TabIndex = 6;
			this.progressBar1.Visible = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(184, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(232, 16);
			this.label3.TabIndex = 7;
			this.label3.Text = "Please Wait Applying Changes...";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label3.Visible = false;
			// 
			// checkBox1_ModByPercent
			// 
			this.checkBox1_ModByPercent.Enabled = false;
			this.checkBox1_ModByPercent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox1_ModByPercent.Location = new System.Drawing.Point(16, 80);
			this.checkBox1_ModByPercent.Name = "checkBox1_ModByPercent";
			this.checkBox1_ModByPercent.Size = new System.Drawing.Size(160, 24);
			this.checkBox1_ModByPercent.TabIndex = 11;
			this.checkBox1_ModByPercent.Text = "Modify By Percentage";
			// 
			// GroupOp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(602, 365);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkedListBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GroupOp";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Group Operations";
			this.Load += new System.EventHandler(this.GroupOp_Load);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FeedValue)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs once when the form loads. The group list is built first. Then the warning boxes are
		/// positioned from the list view rows and wired to their exclusion handlers, and finally
		/// the column combo gets its default.
		/// </summary>
		private void GroupOp_Load(object sender, System.EventArgs e)
		{
			int i;
            Cow.settings.groups g;
			// Exactly sixteen groups are listed, so each list index equals its group number, which
			// is the match IsSelectedGroup relies on.
			for (i=0;i<16;i++)
			{
				g = CowData.Settings.GetGroup(i);
				// Each entry reads "n - name" for group numbers 0 to 15, which IsSelectedGroup
				// matches by position.
				checkedListBox1.Items.Add(i.ToString() + " - " + g.Name,false);
			}
			// Added after the sixteen groups so they land at indices 16 and 17, the positions
			// hard-coded in IsSelectedGroup and button2_Click.
			checkedListBox1.Items.Add("All Cows",false);			
			checkedListBox1.Items.Add("Filtered Cows",false);

			#region Setting up warning checkboxes
			sAI.FlatStyle = FlatStyle.System;
			sVET.FlatStyle = FlatStyle.System;
			sMAS.FlatStyle = FlatStyle.System;
			sDRY.FlatStyle = FlatStyle.System;
			sTST.FlatStyle = FlatStyle.System;
			sBULL.FlatStyle = FlatStyle.System;
			sSLOW.FlatStyle = FlatStyle.System;
		
			// set
			sAI.SetBounds(listView1.Items[0].Bounds.X+180,listView1.Items[0].Bounds.Y+1,25,listView1.Items[0].Bounds.Height-2);
			// The offsets 180, 247 and 310 fall inside the Set (160–222), Clear (222–285) and
			// Leave (285–348) columns given by the designer widths 160, 62, 63 and 63. Changing a
			// width means changing these offsets. The boxes are placed once and do not follow
			// column resizing.
			sVET.SetBounds(listView1.Items[1].Bounds.X+180,listView1.Items[1].Bounds.Y+1,25,listView1.Items[1].Bounds.Height-2);
			// Row n uses listView1.Items[n].Bounds, so each box lines up vertically with its own
			// row. The top is one pixel down and the height is the row height minus 2, e.g. a
			// 17-pixel row gives a 15-pixel box starting at Y+1, keeping the box inside the grid
			// lines.
			sMAS.SetBounds(listView1.Items[2].Bounds.X+180,listView1.Items[2].Bounds.Y+1,25,listView1.Items[2].Bounds.Height-2);
			sDRY.SetBounds(listView1.Items[3].Bounds.X+180,listView1.Items[3].Bounds.Y+1,25,listView1.Items[3].Bounds.Height-2);
			sTST.SetBounds(listView1.Items[4].Bounds.X+180,listView1.Items[4].Bounds.Y+1,25,listView1.Items[4].Bounds.Height-2);
			sBULL.SetBounds(listView1.Items[5].Bounds.X+180,listView1.Items[5].Bounds.Y+1,25,listView1.Items[5].Bounds.Height-2);
			sSLOW.SetBounds(listView1.Items[6].Bounds.X+180,listView1.Items[6].Bounds.Y+1,25,listView1.Items[6].Bounds.Height-2);

			// clear
			cAI.FlatStyle = FlatStyle.System;
			cVET.FlatStyle = FlatStyle.System;
			cMAS.FlatStyle = FlatStyle.System;
			cDRY.FlatStyle = FlatStyle.System;
			cTST.FlatStyle = FlatStyle.System;
			cBULL.FlatStyle = FlatStyle.System;
			cSLOW.FlatStyle = FlatStyle.System;
		
			// set
			cAI.SetBounds(listView1.Items[0].Bounds.X+247,listView1.Items[0].Bounds.Y+1,25,listView1.Items[0].Bounds.Height-2);
			cVET.SetBounds(listView1.Items[1].Bounds.X+247,listView1.Items[1].Bounds.Y+1,25,listView1.Items[1].Bounds.Height-2);
			cMAS.SetBounds(listView1.Items[2].Bounds.X+247,listView1.Items[2].Bounds.Y+1,25,listView1.Items[2].Bounds.Height-2);
			cDRY.SetBounds(listView1.Items[3].Bounds.X+247,listView1.Items[3].Bounds.Y+1,25,listView1.Items[3].Bounds.Height-2);
			cTST.SetBounds(listView1.Items[4].Bounds.X+247,listView1.Items[4].Bounds.Y+1,25,listView1.Items[4].Bounds.Height-2);
			cBULL.SetBounds(listView1.Items[5].Bounds.X+247,listView1.Items[5].Bounds.Y+1,25,listView1.Items[5].Bounds.Height-2);
			cSLOW.SetBounds(listView1.Items[6].Bounds.X+247,listView1.Items[6].Bounds.Y+1,25,listView1.Items[6].Bounds.Height-2);

			// leave
			lAI.FlatStyle = FlatStyle.System;
			lVET.FlatStyle = FlatStyle.System;
			lMAS.FlatStyle = FlatStyle.System;
			lDRY.FlatStyle = FlatStyle.System;
			lTST.FlatStyle = FlatStyle.System;
			lBULL.FlatStyle = FlatStyle.System;
			lSLOW.FlatStyle = FlatStyle.System;
			// These are set before the handlers are attached at the end of this region, so no
			// exclusion handler runs now. Every row starts on Leave, so LeftWarnings returns 0
			// until the user picks Set or Clear somewhere.
			lAI.Checked		= true;
			lVET.Checked	= true;
			lMAS.Checked	= true;
			lDRY.Checked	= true;
			lTST.Checked	= true;
			lBULL.Checked	= true;
			lSLOW.Checked	= true;

			lAI.SetBounds(listView1.Items[0].Bounds.X+310,listView1.Items[0].Bounds.Y+1,25,listView1.Items[0].Bounds.Height-2);
			lVET.SetBounds(listView1.Items[1].Bounds.X+310,listView1.Items[1].Bounds.Y+1,25,listView1.Items[1].Bounds.Height-2);
			lMAS.SetBounds(listView1.Items[2].Bounds.X+310,listView1.Items[2].Bounds.Y+1,25,listView1.Items[2].Bounds.Height-2);
			lDRY.SetBounds(listView1.Items[3].Bounds.X+310,listView1.Items[3].Bounds.Y+1,25,listView1.Items[3].Bounds.Height-2);
			lTST.SetBounds(listView1.Items[4].Bounds.X+310,listView1.Items[4].Bounds.Y+1,25,listView1.Items[4].Bounds.Height-2);
			lBULL.SetBounds(listView1.Items[5].Bounds.X+310,listView1.Items[5].Bounds.Y+1,25,listView1.Items[5].Bounds.Height-2);
			lSLOW.SetBounds(listView1.Items[6].Bounds.X+310,listView1.Items[6].Bounds.Y+1,25,listView1.Items[6].Bounds.Height-2);

			// As children of listView1, the boxes take coordinates relative to the list view's
			// client area. That is the same space ListViewItem.Bounds uses, so the row bounds
			// above apply unchanged.
			listView1.Controls.Add(sAI);
			listView1.Controls.Add(sVET);
			listView1.Controls.Add(sMAS);
			listView1.Controls.Add(sDRY);
			listView1.Controls.Add(sTST);
			listView1.Controls.Add(sBULL);
			listView1.Controls.Add(sSLOW);

			listView1.Controls.Add(cAI);
			listView1.Controls.Add(cVET);
			listView1.Controls.Add(cMAS);
			listView1.Controls.Add(cDRY);
			listView1.Controls.Add(cTST);
			listView1.Controls.Add(cBULL);
			listView1.Controls.Add(cSLOW);

			listView1.Controls.Add(lAI);
			listView1.Controls.Add(lVET);
			listView1.Controls.Add(lMAS);
			listView1.Controls.Add(lDRY);
			listView1.Controls.Add(lTST);
			listView1.Controls.Add(lBULL);
			listView1.Controls.Add(lSLOW);

			// this is what prevents multiple checks
			sAI.CheckedChanged += new EventHandler(sAI_CheckChanged);
			cAI.CheckedChanged += new EventHandler(cAI_CheckChanged);
			lAI.CheckedChanged += new EventHandler(lAI_CheckChanged);
			sVET.CheckedChanged += new EventHandler(sVET_CheckChanged);
			cVET.CheckedChanged += new EventHandler(cVET_CheckChanged);
			lVET.CheckedChanged += new EventHandler(lVET_CheckChanged);
			sMAS.CheckedChanged += new EventHandler(sMAS_CheckChanged);
			cMAS.CheckedChanged += new EventHandler(cMAS_CheckChanged);
			lMAS.CheckedChanged += new EventHandler(lMAS_CheckChanged);
			sTST.CheckedChanged += new EventHandler(sTST_CheckChanged);
			cTST.CheckedChanged += new EventHandler(cTST_CheckChanged);
			lTST.CheckedChanged += new EventHandler(lTST_CheckChanged);
			sDRY.CheckedChanged += new EventHandler(sDRY_CheckChanged);
			cDRY.CheckedChanged += new EventHandler(cDRY_CheckChanged);
			lDRY.CheckedChanged += new EventHandler(lDRY_CheckChanged);
			sBULL.CheckedChanged += new EventHandler(sBULL_CheckChanged);
			cBULL.CheckedChanged += new EventHandler(cBULL_CheckChanged);
			lBULL.CheckedChanged += new EventHandler(lBULL_CheckChanged);
			sSLOW.CheckedChanged += new EventHandler(sSLOW_CheckChanged);
			cSLOW.CheckedChanged += new EventHandler(cSLOW_CheckChanged);
			lSLOW.CheckedChanged += new EventHandler(lSLOW_CheckChanged);
			#endregion

			// Index 0 is In Parlour Feed, the only entry for which the percent option and the
			// Normal/Percent split in SetValue apply.
			comboBox1.SelectedIndex=0;
			// Setting SelectedIndex above fires comboBox1_SelectedIndexChanged, which enables the
			// percent box. This turns it off again until feed changes are switched on.
			checkBox1_ModByPercent.Enabled=false;
		}
		#region stuff to stop multiple check marks in the warnings listview
		private void sAI_CheckChanged(object sender, EventArgs e)
		{
			// A handler acts only when its box becomes checked. Unchecking a box checks nothing
			// else, so a row can end with no box checked. The unchecks done here fire the other
			// handlers, but those do nothing because their boxes are now unchecked.
			if (sAI.Checked)
			{
				cAI.Checked	= false;
				lAI.Checked	= false;
			}
		}
		private void cAI_CheckChanged(object sender, EventArgs e)
		{
			if (cAI.Checked)
			{
				sAI.Checked	= false;
				lAI.Checked	= false;
			}
		}
		private void lAI_CheckChanged(object sender, EventArgs e)
		{
			if (lAI.Checked)
			{
				sAI.Checked	= false;
				cAI.Checked	= false;
			}
		}
		/// <summary>
		/// The VET, MAS, DRY, TST, BULL and SLOW handlers repeat the AI rule, each acting only on
		/// the three boxes of its own row.
		/// </summary>
		private void sVET_CheckChanged(object sender, EventArgs e)
		{
			if (sVET.Checked)
			{
				cVET.Checked	= false;
				lVET.Checked	= false;
			}
		}
		private void cVET_CheckChanged(object sender, EventArgs e)
		{
			if (cVET.Checked)
			{
				sVET.Checked	= false;
				lVET.Checked	= false;
			}
		}
		private void lVET_CheckChanged(object sender, EventArgs e)
		{
			if (lVET.Checked)
			{
				sVET.Checked	= false;
				cVET.Checked	= false;
			}
		}
		private void sMAS_CheckChanged(object sender, EventArgs e)
		{
			if (sMAS.Checked)
			{
				cMAS.Checked	= false;
				lMAS.Checked	= false;
			}
		}
		private void cMAS_CheckChanged(object sender, EventArgs e)
		{
			if (cMAS.Checked)
			{
				sMAS.Checked	= false;
				lMAS.Checked	= false;
			}
		}
		private void lMAS_CheckChanged(object sender, EventArgs e)
		{
			if (lMAS.Checked)
			{
				sMAS.Checked	= false;
				cMAS.Checked	= false;
			}
		}
		private void sDRY_CheckChanged(object sender, EventArgs e)
		{
			if (sDRY.Checked)
			{
				cDRY.Checked	= false;
				lDRY.Checked	= false;
			}
		}
		private void cDRY_CheckChanged(object sender, EventArgs e)
		{
			if (cDRY.Checked)
			{
				sDRY.Checked	= false;
				lDRY.Checked	= false;
			}
		}
		private void lDRY_CheckChanged(object sender, EventArgs e)
		{
			if (lDRY.Checked)
			{
				sDRY.Checked	= false;
				cDRY.Checked	= false;
			}
		}
		private void sTST_CheckChanged(object sender, EventArgs e)
		{
			if (sTST.Checked)
			{
				cTST.Checked	= false;
				lTST.Checked	= false;
			}
		}
		private void cTST_CheckChanged(object sender, EventArgs e)
		{
			if (cTST.Checked)
			{
				sTST.Checked	= false;
				lTST.Checked	= false;
			}
		}
		private void lTST_CheckChanged(object sender, EventArgs e)
		{
			if (lTST.Checked)
			{
				sTST.Checked	= false;
				cTST.Checked	= false;
			}
		}
		private void sBULL_CheckChanged(object sender, EventArgs e)
		{
			if (sBULL.Checked)
			{
				cBULL.Checked	= false;
				lBULL.Checked	= false;
			}
		}
		private void cBULL_CheckChanged(object sender, EventArgs e)
		{
			if (cBULL.Checked)
			{
				sBULL.Checked	= false;
				lBULL.Checked	= false;
			}
		}
		private void lBULL_CheckChanged(object sender, EventArgs e)
		{
			if (lBULL.Checked)
			{
				sBULL.Checked	= false;
				cBULL.Checked	= false;
			}
		}
		private void sSLOW_CheckChanged(object sender, EventArgs e)
		{
			if (sSLOW.Checked)
			{
				cSLOW.Checked	= false;
				lSLOW.Checked	= false;
			}
		}
		private void cSLOW_CheckChanged(object sender, EventArgs e)
		{
			if (cSLOW.Checked)
			{
				sSLOW.Checked	= false;
				lSLOW.Checked	= false;
			}
		}
		private void lSLOW_CheckChanged(object sender, EventArgs e)
		{
			if (lSLOW.Checked)
			{
				sSLOW.Checked	= false;
				cSLOW.Checked	= false;
			}
		}
		#endregion

		/// <summary>
		/// Only closes the form. Changes from Apply have already been passed to SetCow cow by cow,
		/// so closing does not hold them back or undo them.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Returns 0 to 7, one count per warning row. button2_Click uses 0, together with an
		/// unchecked feed box, to refuse an Apply that would change nothing.
		/// </summary>
		private int LeftWarnings()
		{
			// Counts flags whose Leave box is unchecked, meaning flags that will be written. Zero
			// means the warnings are untouched.
			int n = 0;
			if (lAI.Checked == false)	n++;
			if (lVET.Checked == false)	n++;
			if (lMAS.Checked == false)	n++;
			if (lDRY.Checked == false)	n++;
			if (lTST.Checked == false)	n++;
			if (lBULL.Checked == false)	n++;
			if (lSLOW.Checked == false)	n++;
			return(n);
		}
		/// <summary>
		/// Group is compared with the checked list indices, which equal group numbers 0 to 15.
		/// Example: with indices 2 and 5 checked, a cow in group 5 matches and one in group 3 does
		/// not. With nothing checked nothing matches, but button2_Click stops before that case.
		/// </summary>
		private bool IsSelectedGroup(int Group)
		{
			int i;
			// Indices 16 and 17 are the "All Cows" and "Filtered Cows" entries added after the
			// sixteen groups, so checking either one selects every cow regardless of its group.
			if (checkedListBox1.CheckedIndices.Contains(16) || checkedListBox1.CheckedIndices.Contains(17)) return(true);
			for (i=0;i<checkedListBox1.CheckedIndices.Count;i++)
				if (Group == checkedListBox1.CheckedIndices[i]) return(true);
			return(false);
		}
		/// <summary>
		/// Returns the object passed to the constructor; this form never swaps it for another.
		/// </summary>
		public Cow GetCows()
		{
			return(CowData);
		}
		/// <summary>
		/// A command is one direction bit (Add, Subtract or Set). For in-parlour feed it is ORed
		/// with one mode bit (Normal or Percent). For example, Percent | Add is 0x11, while
		/// Subtract on any other field is plain 0x02.
		/// </summary>
		[Flags]
		private enum AddSubSet
		{
			None		= 0,
			Add			= 0x00000001,
			Subtract	= 0x00000002,
			Set			= 0x00000004,
			Normal		= 0x00000008,
			Percent		= 0x00000010
		}
		/// <summary>
		/// i indexes TargetCows, the list button2_Click walks. Value is parsed as a float, and cmd
		/// picks the direction plus, for in-parlour feed only, Normal or Percent.
		/// </summary>
		private void SetValue(int i, string Value, AddSubSet cmd)
		{
			// The cow is read from TargetCows by index, then d has the field chosen by comboBox1
			// changed and clamped at zero, and is written back at the end. The index i must
			// therefore be valid for TargetCows.
			Cow.Data d;
			d = TargetCows.GetCow(i);
			if (comboBox1.SelectedIndex==0)	// in parlour feed
			{
				// If an in-parlour command carries neither Normal nor Percent, neither branch runs
				// and only the rounding and clamping below touch the value.
				if ((cmd & AddSubSet.Normal) == AddSubSet.Normal)
				{
					if ((cmd & AddSubSet.Add) == AddSubSet.Add)
					{
						// The entered amount is split per unit and per milking, e.g. 6 with
						// FeedPerUnit 2 and MilkingsPerDAY 3 adds 1.
						d.IP_Feed.InParlourFeed += (float.Parse(Value)/CowData.Settings.FeedPerUnit/CowData.Settings.MilkingsPerDAY);
					} else if ((cmd & AddSubSet.Subtract) == AddSubSet.Subtract) {
						d.IP_Feed.InParlourFeed -= (float.Parse(Value)/CowData.Settings.FeedPerUnit/CowData.Settings.MilkingsPerDAY);
					} else if ((cmd & AddSubSet.Set) == AddSubSet.Set) {
						// Set stores the per-unit, per-milking amount, e.g. 12 with FeedPerUnit 2
						// and MilkingsPerDAY 2 gives 3.
						d.IP_Feed.InParlourFeed = (float.Parse(Value)/CowData.Settings.FeedPerUnit/CowData.Settings.MilkingsPerDAY);
					}
				} else
				if ((cmd & AddSubSet.Percent) == AddSubSet.Percent)
				{
					// A percentage of the cow's own feed, e.g. 10 adds a tenth of it.
					if ((cmd & AddSubSet.Add) == AddSubSet.Add)
					{
						d.IP_Feed.InParlourFeed += (d.IP_Feed.InParlourFeed/100*float.Parse(Value));
					} else if ((cmd & AddSubSet.Subtract) == AddSubSet.Subtract) {
						d.IP_Feed.InParlourFeed -= (d.IP_Feed.InParlourFeed/100*float.Parse(Value));
					} else if ((cmd & AddSubSet.Set) == AddSubSet.Set) {
						// Set by percent makes the new feed that share of the old one, e.g. feed 4
						// and value 25 gives 1, while Subtract with the same numbers gives 3.
						d.IP_Feed.InParlourFeed = (d.IP_Feed.InParlourFeed/100*float.Parse(Value));
					}
				}
				// Rounds to two decimals through text before clamping, e.g. 1.236 becomes 1.24.
				// Format and parse both use the current culture, so they agree.
				d.IP_Feed.InParlourFeed = float.Parse(d.IP_Feed.InParlourFeed.ToString("0.00"));
				// Clamping comes after rounding, so a decrease that passes below zero leaves 0
				// rather than a negative feed.
				if (d.IP_Feed.InParlourFeed<0) d.IP_Feed.InParlourFeed = 0;
			} else
			if (comboBox1.SelectedIndex==1) // OOP Feed A
			{
				// Fields other than in-parlour feed compare cmd for equality, so they must receive
				// a bare Add or Subtract. Any extra bit falls through to the Set branch.
				if (cmd == AddSubSet.Add)
				{
					// OOP Feed A takes the entered value unchanged, with no FeedPerUnit or milking
					// division. OOP Feed B, both OOP totals, milk yield and Adjust do the same.
					d.OOP_Feed.FeedA += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.FeedA -= float.Parse(Value);
				} else {
					d.OOP_Feed.FeedA = float.Parse(Value);
				}
				if (d.OOP_Feed.FeedA<0) d.OOP_Feed.FeedA = 0;
			} else
			if (comboBox1.SelectedIndex==2) // OOP Feed B
			{
				if (cmd == AddSubSet.Add)
				{
					d.OOP_Feed.FeedB += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.FeedB -= float.Parse(Value);
				} else {
					d.OOP_Feed.FeedB = float.Parse(Value);
				}
				if (d.OOP_Feed.FeedB<0) d.OOP_Feed.FeedB = 0;
			} else
			if (comboBox1.SelectedIndex==3) // OOP Total A
			{
				if (cmd == AddSubSet.Add)
				{
					d.OOP_Feed.TotalA += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.TotalA -= float.Parse(Value);
				} else {
					d.OOP_Feed.TotalA = float.Parse(Value);
				}
				if (d.OOP_Feed.TotalA<0) d.OOP_Feed.TotalA = 0;
			} else
			if (comboBox1.SelectedIndex==4) // OOP Total B
			{
				if (cmd == AddSubSet.Add)
				{
					d.OOP_Feed.TotalB += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.TotalB -= float.Parse(Value);
				} else {
					d.OOP_Feed.TotalB = float.Parse(Value);
				}
				if (d.OOP_Feed.TotalB<0) d.OOP_Feed.TotalB = 0;
			} else
			if (comboBox1.SelectedIndex==5) // Total Feed
			{
				if (cmd == AddSubSet.Add)
				{
					// Total feed is divided by FeedPerUnit only, not by milkings, e.g. 10 with
					// FeedPerUnit 2 gives 5.
					d.IP_Feed.TotalInParlourFeed += (float.Parse(Value)/CowData.Settings.FeedPerUnit);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.IP_Feed.TotalInParlourFeed -= (float.Parse(Value)/CowData.Settings.FeedPerUnit);
				} else {
					d.IP_Feed.TotalInParlourFeed = (float.Parse(Value)/CowData.Settings.FeedPerUnit);
				}
				// Total feed is rounded to two decimals the same way as in-parlour feed, after the
				// division, and then clamped.
				d.IP_Feed.TotalInParlourFeed = float.Parse(d.IP_Feed.TotalInParlourFeed.ToString("0.00"));
				if (d.IP_Feed.TotalInParlourFeed<0) d.IP_Feed.TotalInParlourFeed = 0;
			} else
			if (comboBox1.SelectedIndex==6) // Total Milk Yield
			{
				if (cmd == AddSubSet.Add)
				{
					d.Milk.TotalMilkYield += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.Milk.TotalMilkYield -= float.Parse(Value);
				} else {
					d.Milk.TotalMilkYield = float.Parse(Value);
				}
				if (d.Milk.TotalMilkYield<0) d.Milk.TotalMilkYield = 0;
			} else
			if (comboBox1.SelectedIndex==7) // OOP Days
			{
				if (cmd == AddSubSet.Add)
				{
					// Rounds the amount to whole days before adding, e.g. 2.6 becomes 3.
					d.OOP_Feed.Days += int.Parse(float.Parse(Value).ToString("0"));
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.Days -= int.Parse(float.Parse(Value).ToString("0"));
				} else {
					// Set also rounds to whole days before storing, e.g. 4.4 becomes 4.
					d.OOP_Feed.Days = int.Parse(float.Parse(Value).ToString("0"));
				}
				if (d.OOP_Feed.Days<0) d.OOP_Feed.Days = 0;
			} else
			if (comboBox1.SelectedIndex==8) // OOP Adjust
			{
				if (cmd == AddSubSet.Add)
				{
					d.OOP_Feed.Adjust += float.Parse(Value);
				} else
				if (cmd == AddSubSet.Subtract)
				{
					d.OOP_Feed.Adjust -= float.Parse(Value);
				} else {
					d.OOP_Feed.Adjust = float.Parse(Value);
				}
				// Every field, Adjust included, is clamped so it never stays below zero.
				if (d.OOP_Feed.Adjust<0) d.OOP_Feed.Adjust = 0;
			}
			// This stores the feed change on its own. button2_Click then reads the cow again and
			// stores it a second time with the warnings.
			TargetCows.SetCow(d,"Cow modified as part of a group");
		}
		/// <summary>
		/// Validates the selection, then hides the form's controls behind a progress bar and
		/// processes each cow of TargetCows in order. Afterwards it restores the controls. A
		/// selected cow is stored once by SetValue when a column change is on, and once more below.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			Cow.Data d = new Cow.Data();
			// Reset on every Apply, so an earlier All Cows run does not carry over to the next
			// one.
			TargetCows = CowData;
			int i;
			// Checking "All Cows" makes the loop walk CowData.Parent instead of CowData, while
			// "Filtered Cows" keeps CowData.
			if (checkedListBox1.CheckedIndices.Contains(16)) TargetCows = CowData.Parent;
			// These checks run before any control is hidden, so an error message leaves the form
			// as it was.
			if (checkedListBox1.CheckedIndices.Count == 0)
			{
				MessageBox.Show("There are no Groups Selected","Error");
				return;
			}
			// Refuses to run when neither a warning nor a column change would be written.
			if ((LeftWarnings()==0)&&(!checkMod_Feed.Checked))
			{
				MessageBox.Show("There are no operations Selected","Error");
				return;
			}
			this.Cursor = Cursors.WaitCursor;
			// Hides every control, the progress bar and label included, before those two are
			// shown, so only they are visible while the loop runs.
			foreach (Control c in this.Controls)
				c.Hide();
			progressBar1.Value = 0;
			// The bar steps once per cow, selected or not, so it reaches Maximum after the last
			// cow.
			progressBar1.Maximum = TargetCows.NumCows();
			progressBar1.Step=1;
			progressBar1.Show();
			label3.Show();
			// NumCows is called again on each pass. The same i is passed to SetValue, so both
			// reads address the same cow.
			for (i=0;i<TargetCows.NumCows();i++)
			{
				d = TargetCows.GetCow(i);
				// Cows outside the selection are neither changed nor stored, but they still
				// advance the progress bar.
				if (this.IsSelectedGroup(d.Group))
				{
					if (checkMod_Feed.Checked)
					{
						AddSubSet Mode = AddSubSet.None;
						// Only in-parlour feed gets the Normal or Percent bit. Every other field
						// gets None plus a direction, which the equality tests in SetValue rely
						// on.
						if (comboBox1.SelectedIndex==0)
						{
							if (checkBox1_ModByPercent.Checked)
							{
								Mode = AddSubSet.Percent;
							} else
							{
								Mode = AddSubSet.Normal;
							}
						}
						// The direction comes from whichever radio is checked. The three share
						// groupBox1, and radioSetTo is checked by default.
						if (radioDecrease.Checked)
						{
							// FeedValue keeps its default range of 0 to 100 with no decimal
							// places. Its text is parsed again in SetValue.
							SetValue(i,FeedValue.Value.ToString(),Mode | AddSubSet.Subtract);
						} else
						if (radioIncrease.Checked)
						{
							SetValue(i,FeedValue.Value.ToString(),Mode | AddSubSet.Add);
						} else
						if (radioSetTo.Checked)
						{
							SetValue(i,FeedValue.Value.ToString(),Mode | AddSubSet.Set);
						}
					}
                    // Read the cow again after SetValue has stored it, so the SetCow below starts
                    // from the stored record rather than from the one read before the feed change.
                    d = TargetCows.GetCow(i);
					// A flag whose Leave box is unchecked is written from its Set box, so if
					// neither Set nor Clear is checked the flag is cleared.
					if (lAI.Checked   == false)	d.Warnings.Ai   = sAI.Checked;
					if (lVET.Checked  == false) d.Warnings.Vet  = sVET.Checked;
					if (lMAS.Checked  == false) d.Warnings.Mas  = sMAS.Checked;
					if (lDRY.Checked  == false)	d.Warnings.Dry  = sDRY.Checked;
					if (lTST.Checked  == false) d.Warnings.Test = sTST.Checked;
					if (lBULL.Checked == false)	d.Warnings.Bull = sBULL.Checked;
					if (lSLOW.Checked == false)	d.Warnings.Slow = sSLOW.Checked;
					// The loop runs on the UI thread. DoEvents below lets the progress bar repaint
					// between cows.
					TargetCows.SetCow(d,"Cow modified as part of a group on " + DateTime.Now.ToShortDateString());
				}
				progressBar1.PerformStep();
				Application.DoEvents();
			}
			Application.DoEvents();
			// Shows every control again, then hides the progress bar and label that this also
			// revealed.
			foreach (Control c in this.Controls)
				c.Show();
			progressBar1.Hide();
			label3.Hide();
			// Cursors.Arrow is set explicitly rather than restoring the cursor that was active
			// before Apply.
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Ties the inputs of the Column Operations box to this check box, so the feed column,
		/// direction and value can only be changed while a column change is switched on.
		/// </summary>
		private void checkMod_Feed_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBox1.Enabled = checkMod_Feed.Checked;
			radioDecrease.Enabled = checkMod_Feed.Checked;
			radioIncrease.Enabled = checkMod_Feed.Checked;
			radioSetTo.Enabled = checkMod_Feed.Checked;
			FeedValue.Enabled = checkMod_Feed.Checked;
			// Percentage applies only to in-parlour feed, index 0, and only while column changes
			// are switched on.
			checkBox1_ModByPercent.Enabled = ((checkMod_Feed.Checked) && (comboBox1.SelectedIndex==0));
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo can only change while checkMod_Feed is checked, because it is disabled
			// otherwise.
			checkBox1_ModByPercent.Enabled = (comboBox1.SelectedIndex==0);
		}
	}
}
