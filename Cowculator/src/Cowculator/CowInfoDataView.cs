/*
 * Edits one cow at a time out of an MK3SLINK.Cow herd store in a Windows Forms user control.
 * SetCowData fills the group combo and the cow list. Selecting a cow in listView3 first saves the
 * form back to the cow shown before through SaveInfo, then sets Pos to the new cow number and
 * calls LoadInfo. LoadInfo fills the edit fields, recording lists, journal tree and warnings, and
 * raises CowChangedMessageHandler. The recording edit handlers fetch the cow by Pos, change it and
 * write it back with SetCow and a dated reason, while ZedGraph panes are rebuilt on each paint to
 * draw a feed pie and a milk recordings line. Close saves the form to the last shown cow, which is
 * otherwise only saved when another cow is selected.
 */
namespace Cowculator
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ZedGraph;
	
	/// <summary>
	/// Summary description for CowInfoDataView.
	/// </summary>
	public class CowInfoDataView : System.Windows.Forms.UserControl
	{
		// Controls
		private System.Windows.Forms.ColumnHeader cowColumnHeader;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		/// <summary>
		/// Group picker. Its item index is taken as the group number when the cow is saved.
		/// </summary>
		private System.Windows.Forms.ComboBox CowGroup;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox NatAnNum;
		private System.Windows.Forms.TextBox TagCode;
		private System.Windows.Forms.NumericUpDown LactationNum;
		private System.Windows.Forms.NumericUpDown DaysInMilk;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.DateTimePicker CalvingDate;
		/// <summary>
		/// Shows the sum of the three ration boxes in 000.00 format.
		/// </summary>
		private System.Windows.Forms.Label LactTot;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown LactOOPFB;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown LactOOPFA;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown LactIPF;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox CowName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TabPage tabPage8;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		/// <summary>
		/// Journal tree. Node 0 is the create entry node, and node i + 1 stands for Journal[i].
		/// </summary>
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.ColumnHeader Record;
		private System.Windows.Forms.ColumnHeader Morning;
		private System.Windows.Forms.ColumnHeader Midday;
		private System.Windows.Forms.ColumnHeader Evening;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Cow number asked for by the two-argument SetCowData. The Load handler selects and
		/// scrolls to the list row with this text.
		/// </summary>
		private int CowNumber;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Cow list on the left. Each row's text is a cow number, which is parsed into Pos when the
		/// row is selected.
		/// </summary>
		private System.Windows.Forms.ListView listView3;
		/// <summary>
		/// Archive list. Its rows 0 to 13 are addressed by index in the selection and edit
		/// handlers, so the row order built by LoadArchiveMyInfo must stay fixed.
		/// </summary>
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ListView listView2;
		private System.Windows.Forms.TabControl tabControl3;
		private System.Windows.Forms.TabPage tabPage9;
		private System.Windows.Forms.TabPage tabPage10;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.NumericUpDown OOPDays;
		private System.Windows.Forms.NumericUpDown OOPAdjust;
		private System.Windows.Forms.TabPage tabPage11;
		/// <summary>
		/// Enabled only while the AI warning box is checked.
		/// </summary>
		private System.Windows.Forms.NumericUpDown DueAI;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Enabled only while the MAS warning box is checked.
		/// </summary>
		private System.Windows.Forms.NumericUpDown MasDays;
		private System.Windows.Forms.CheckBox checkBox_MAS;
		private System.Windows.Forms.CheckBox checkBox_VET;
		private System.Windows.Forms.CheckBox checkBox_AI;
		private System.Windows.Forms.CheckBox checkBox_SLOW;
		private System.Windows.Forms.CheckBox checkBox_BULL;
		private System.Windows.Forms.CheckBox checkBox_TST;
		private System.Windows.Forms.CheckBox checkBox_DRY;
		private System.Windows.Forms.DateTimePicker CowDate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Eight-row list of current recordings built by LoadMyInfo, whose row positions the
		/// selection and button handlers rely on.
		/// </summary>
		private System.Windows.Forms.ListView CurrentRecordingsListView;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		/// <summary>
		/// Delete icon for the selected journal entry.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Edit icon for the selected journal entry.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ToolTip toolTip1;
		
		/// <summary>
		/// Builds the designer layout, then shapes the archive columns, the milking-time combo and
		/// the MilkingTime array to the milkings per day setting. Field initializers run before
		/// this body, so the setting read here comes from the Cow the CowData field was created
		/// with, not from one passed later to SetCowData.
		/// </summary>
		public CowInfoDataView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// One milking a day gives a single yield column and a one-item, disabled combo, and
			// two gives morning and evening. Any other value, including 0 or more than 3, falls to
			// the three-milking layout.
			if (CowData.Settings.MilkingsPerDAY == 1)
			{
				// Change to One Time a Day Milking
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Milk Yield", 100, HorizontalAlignment.Left);
				
				comboBox1.Items.Clear();
				comboBox1.Items.Add("Morning");
				comboBox1.Enabled = false;
				// MilkingTime[i] is the milk time for combo item i. button1_Click relies on the
				// two having the same order and length.
				MilkingTime = new MK3SLINK.Cow.Data.milk.MilkTimes[1];
				MilkingTime[0] = MK3SLINK.Cow.Data.milk.MilkTimes.Morning;
			}
			else if (CowData.Settings.MilkingsPerDAY == 2)
			{
				// Change to Two Time a Day Milking
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Morning", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Evening", 100, HorizontalAlignment.Left);
				
				comboBox1.Items.Clear();
				comboBox1.Items.Add("Morning");
				comboBox1.Items.Add("Evening");
				MilkingTime = new MK3SLINK.Cow.Data.milk.MilkTimes[2];
				MilkingTime[0] = MK3SLINK.Cow.Data.milk.MilkTimes.Morning;
				MilkingTime[1] = MK3SLINK.Cow.Data.milk.MilkTimes.Evening;
			}
			else
			{
				// Three Time a day milking
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Morning", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Midday", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Evening", 100, HorizontalAlignment.Left);
				
				comboBox1.Items.Clear();
				comboBox1.Items.Add("Morning");
				comboBox1.Items.Add("Midday");
				comboBox1.Items.Add("Evening");
				MilkingTime = new MK3SLINK.Cow.Data.milk.MilkTimes[3];
				MilkingTime[0] = MK3SLINK.Cow.Data.milk.MilkTimes.Morning;
				MilkingTime[1] = MK3SLINK.Cow.Data.milk.MilkTimes.Midday;
				MilkingTime[2] = MK3SLINK.Cow.Data.milk.MilkTimes.Evening;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components such as the image list and the tool tip belong to components, so
			// they are released with the control when disposing is true. base.Dispose runs in both
			// cases.
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CowInfoDataView));
			this.listView3 = new System.Windows.Forms.ListView();
			this.cowColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabControl3 = new System.Windows.Forms.TabControl();
			this.tabPage9 = new System.Windows.Forms.TabPage();
			this.CowDate = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.LactOOPFA = new System.Windows.Forms.NumericUpDown();
			this.CowGroup = new System.Windows.Forms.ComboBox();
			this.NatAnNum = new System.Windows.Forms.TextBox();
			this.TagCode = new System.Windows.Forms.TextBox();
			this.CalvingDate = new System.Windows.Forms.DateTimePicker();
			this.CowName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.LactOOPFB = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.LactTot = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.DaysInMilk = new System.Windows.Forms.NumericUpDown();
			this.LactationNum = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.LactIPF = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.tabPage10 = new System.Windows.Forms.TabPage();
			this.label24 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.OOPDays = new System.Windows.Forms.NumericUpDown();
			this.OOPAdjust = new System.Windows.Forms.NumericUpDown();
			this.tabPage11 = new System.Windows.Forms.TabPage();
			this.checkBox_SLOW = new System.Windows.Forms.CheckBox();
			this.checkBox_BULL = new System.Windows.Forms.CheckBox();
			this.checkBox_TST = new System.Windows.Forms.CheckBox();
			this.checkBox_DRY = new System.Windows.Forms.CheckBox();
			this.DueAI = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.MasDays = new System.Windows.Forms.NumericUpDown();
			this.checkBox_MAS = new System.Windows.Forms.CheckBox();
			this.checkBox_VET = new System.Windows.Forms.CheckBox();
			this.checkBox_AI = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.CurrentRecordingsListView = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.button1 = new System.Windows.Forms.Button();
			this.listView1 = new System.Windows.Forms.ListView();
			this.Record = new System.Windows.Forms.ColumnHeader();
			this.Morning = new System.Windows.Forms.ColumnHeader();
			this.Midday = new System.Windows.Forms.ColumnHeader();
			this.Evening = new System.Windows.Forms.ColumnHeader();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel4 = new System.Windows.Forms.Panel();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.listView2 = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabControl3.SuspendLayout();
			this.tabPage9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LactOOPFA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LactOOPFB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DaysInMilk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LactationNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LactIPF)).BeginInit();
			this.tabPage10.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OOPDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPAdjust)).BeginInit();
			this.tabPage11.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DueAI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MasDays)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.tabPage6.SuspendLayout();
			this.tabPage8.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel5.SuspendLayout();
			this.tabPage7.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView3
			// 
			this.listView3.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.listView3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.cowColumnHeader});
			this.listView3.FullRowSelect = true;
			this.listView3.GridLines = true;
			this.listView3.HideSelection = false;
			this.listView3.Location = new System.Drawing.Point(0, 0);
			this.listView3.MultiSelect = false;
			this.listView3.Name = "listView3";
			this.listView3.Size = new System.Drawing.Size(76, 440);
			this.listView3.TabIndex = 0;
			this.listView3.View = System.Windows.Forms.View.Details;
			this.listView3.SelectedIndexChanged += new System.EventHandler(this.listView3_SelectedIndexChanged);
			// 
			// cowColumnHeader
			// 
			this.cowColumnHeader.Text = "Cow";
			this.cowColumnHeader.Width = 56;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage8);
			this.tabControl1.Controls.Add(this.tabPage7);
			this.tabControl1.Location = new System.Drawing.Point(76, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(504, 440);
			this.tabControl1.TabIndex = 6;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.tabControl3);
			this.tabPage1.Controls.Add(this.panel1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(496, 414);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Cow Information";
			// 
			// tabControl3
			// 
			this.tabControl3.Controls.Add(this.tabPage9);
			this.tabControl3.Controls.Add(this.tabPage10);
			this.tabControl3.Controls.Add(this.tabPage11);
			this.tabControl3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tabControl3.Location = new System.Drawing.Point(0, 222);
			this.tabControl3.Name = "tabControl3";
			this.tabControl3.SelectedIndex = 0;
			this.tabControl3.Size = new System.Drawing.Size(496, 192);
			this.tabControl3.TabIndex = 47;
			// 
			// tabPage9
			// 
			this.tabPage9.Controls.Add(this.CowDate);
			this.tabPage9.Controls.Add(this.label1);
			this.tabPage9.Controls.Add(this.LactOOPFA);
			this.tabPage9.Controls.Add(this.CowGroup);
			this.tabPage9.Controls.Add(this.NatAnNum);
			this.tabPage9.Controls.Add(this.TagCode);
			this.tabPage9.Controls.Add(this.CalvingDate);
			this.tabPage9.Controls.Add(this.CowName);
			this.tabPage9.Controls.Add(this.label2);
			this.tabPage9.Controls.Add(this.label5);
			this.tabPage9.Controls.Add(this.label6);
			this.tabPage9.Controls.Add(this.LactOOPFB);
			this.tabPage9.Controls.Add(this.label7);
			this.tabPage9.Controls.Add(this.LactTot);
			this.tabPage9.Controls.Add(this.label9);
			this.tabPage9.Controls.Add(this.DaysInMilk);
			this.tabPage9.Controls.Add(this.LactationNum);
			this.tabPage9.Controls.Add(this.label10);
			this.tabPage9.Controls.Add(this.label4);
			this.tabPage9.Controls.Add(this.LactIPF);
			this.tabPage9.Controls.Add(this.label17);
			this.tabPage9.Controls.Add(this.label18);
			this.tabPage9.Controls.Add(this.label19);
			this.tabPage9.Controls.Add(this.label20);
			this.tabPage9.Location = new System.Drawing.Point(4, 22);
			this.tabPage9.Name = "tabPage9";
			this.tabPage9.Size = new System.Drawing.Size(488, 166);
			this.tabPage9.TabIndex = 0;
			this.tabPage9.Text = "Standard Information";
			// 
			// CowDate
			// 
			this.CowDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.CowDate.Location = new System.Drawing.Point(112, 64);
			this.CowDate.Name = "CowDate";
			this.CowDate.Size = new System.Drawing.Size(104, 20);
			this.CowDate.TabIndex = 48;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 49;
			this.label1.Text = "Calving Date :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LactOOPFA
			// 
			this.LactOOPFA.DecimalPlaces = 2;
			this.LactOOPFA.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		65536});
			this.LactOOPFA.Location = new System.Drawing.Point(384, 40);
			this.LactOOPFA.Name = "LactOOPFA";
			this.LactOOPFA.Size = new System.Drawing.Size(64, 20);
			this.LactOOPFA.TabIndex = 7;
			this.LactOOPFA.ValueChanged += new System.EventHandler(this.Lact_ValueChanged);
			this.LactOOPFA.Leave += new System.EventHandler(this.Lact_ValueChanged);
			// 
			// CowGroup
			// 
			this.CowGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CowGroup.Location = new System.Drawing.Point(112, 16);
			this.CowGroup.Name = "CowGroup";
			this.CowGroup.Size = new System.Drawing.Size(104, 21);
			this.CowGroup.TabIndex = 47;
			// 
			// NatAnNum
			// 
			this.NatAnNum.Location = new System.Drawing.Point(112, 136);
			this.NatAnNum.MaxLength = 16;
			this.NatAnNum.Name = "NatAnNum";
			this.NatAnNum.Size = new System.Drawing.Size(104, 20);
			this.NatAnNum.TabIndex = 5;
			this.NatAnNum.Text = "0000000000000000";
			// 
			// TagCode
			// 
			this.TagCode.Location = new System.Drawing.Point(112, 112);
			this.TagCode.MaxLength = 16;
			this.TagCode.Name = "TagCode";
			this.TagCode.Size = new System.Drawing.Size(104, 20);
			this.TagCode.TabIndex = 4;
			this.TagCode.Text = "0000000000000000";
			// 
			// CalvingDate
			// 
			this.CalvingDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.CalvingDate.Location = new System.Drawing.Point(112, 88);
			this.CalvingDate.Name = "CalvingDate";
			this.CalvingDate.Size = new System.Drawing.Size(104, 20);
			this.CalvingDate.TabIndex = 3;
			this.CalvingDate.ValueChanged += new System.EventHandler(this.CalvingDate_ValueChanged);
			// 
			// CowName
			// 
			this.CowName.Location = new System.Drawing.Point(112, 40);
			this.CowName.Name = "CowName";
			this.CowName.Size = new System.Drawing.Size(104, 20);
			this.CowName.TabIndex = 2;
			this.CowName.Text = "No Name";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 24;
			this.label2.Text = "Group :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.85F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.ForeColor = System.Drawing.Color.Green;
			this.label5.Location = new System.Drawing.Point(248, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(128, 23);
			this.label5.TabIndex = 30;
			this.label5.Text = "Out of Parlour Feed A:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.85F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.ForeColor = System.Drawing.Color.Red;
			this.label6.Location = new System.Drawing.Point(248, 64);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 23);
			this.label6.TabIndex = 32;
			this.label6.Text = "Out of Parlour Feed B:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LactOOPFB
			// 
			this.LactOOPFB.DecimalPlaces = 2;
			this.LactOOPFB.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		65536});
			this.LactOOPFB.Location = new System.Drawing.Point(384, 64);
			this.LactOOPFB.Name = "LactOOPFB";
			this.LactOOPFB.Size = new System.Drawing.Size(64, 20);
			this.LactOOPFB.TabIndex = 8;
			this.LactOOPFB.ValueChanged += new System.EventHandler(this.Lact_ValueChanged);
			this.LactOOPFB.Leave += new System.EventHandler(this.Lact_ValueChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(248, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 23);
			this.label7.TabIndex = 34;
			this.label7.Text = "Total Feed Ration:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LactTot
			// 
			this.LactTot.Location = new System.Drawing.Point(384, 88);
			this.LactTot.Name = "LactTot";
			this.LactTot.Size = new System.Drawing.Size(64, 23);
			this.LactTot.TabIndex = 35;
			this.LactTot.Text = "0.00";
			this.LactTot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(248, 112);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 23);
			this.label9.TabIndex = 38;
			this.label9.Text = "Days In Milk :";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DaysInMilk
			// 
			this.DaysInMilk.Location = new System.Drawing.Point(384, 112);
			this.DaysInMilk.Maximum = new System.Decimal(new int[] {
																	   1000,
																	   0,
																	   0,
																	   0});
			this.DaysInMilk.Name = "DaysInMilk";
			this.DaysInMilk.Size = new System.Drawing.Size(64, 20);
			this.DaysInMilk.TabIndex = 9;
			this.DaysInMilk.Value = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			// 
			// LactationNum
			// 
			this.LactationNum.Location = new System.Drawing.Point(384, 136);
			this.LactationNum.Name = "LactationNum";
			this.LactationNum.Size = new System.Drawing.Size(64, 20);
			this.LactationNum.TabIndex = 10;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(248, 136);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(104, 23);
			this.label10.TabIndex = 41;
			this.label10.Text = "Lactation Number :";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.85F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.Blue;
			this.label4.Location = new System.Drawing.Point(248, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 28;
			this.label4.Text = "In Parlour Feed:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LactIPF
			// 
			this.LactIPF.DecimalPlaces = 2;
			this.LactIPF.Increment = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  65536});
			this.LactIPF.Location = new System.Drawing.Point(384, 16);
			this.LactIPF.Name = "LactIPF";
			this.LactIPF.Size = new System.Drawing.Size(64, 20);
			this.LactIPF.TabIndex = 6;
			this.LactIPF.ValueChanged += new System.EventHandler(this.Lact_ValueChanged);
			this.LactIPF.Leave += new System.EventHandler(this.Lact_ValueChanged);
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(16, 136);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(80, 24);
			this.label17.TabIndex = 45;
			this.label17.Text = "Nat. An. Num :";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(16, 112);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(80, 23);
			this.label18.TabIndex = 43;
			this.label18.Text = "Tag Code :";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(16, 64);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(80, 23);
			this.label19.TabIndex = 37;
			this.label19.Text = "Cow Date :";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(16, 40);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(80, 23);
			this.label20.TabIndex = 27;
			this.label20.Text = "Cow Name :";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabPage10
			// 
			this.tabPage10.Controls.Add(this.label24);
			this.tabPage10.Controls.Add(this.label23);
			this.tabPage10.Controls.Add(this.label22);
			this.tabPage10.Controls.Add(this.label21);
			this.tabPage10.Controls.Add(this.OOPDays);
			this.tabPage10.Controls.Add(this.OOPAdjust);
			this.tabPage10.Location = new System.Drawing.Point(4, 22);
			this.tabPage10.Name = "tabPage10";
			this.tabPage10.Size = new System.Drawing.Size(488, 166);
			this.tabPage10.TabIndex = 1;
			this.tabPage10.Text = "Out of Parlour Adjust Information";
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(240, 48);
			this.label24.Name = "label24";
			this.label24.TabIndex = 11;
			this.label24.Text = "Days";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(240, 16);
			this.label23.Name = "label23";
			this.label23.TabIndex = 10;
			this.label23.Text = "Kg (Adjust)";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(16, 48);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(144, 23);
			this.label22.TabIndex = 9;
			this.label22.Text = "Increment Cows Ration for ";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(16, 16);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(152, 23);
			this.label21.TabIndex = 8;
			this.label21.Text = "Increment Cows Ration By";
			// 
			// OOPDays
			// 
			this.OOPDays.Location = new System.Drawing.Point(168, 48);
			this.OOPDays.Maximum = new System.Decimal(new int[] {
																	1000,
																	0,
																	0,
																	0});
			this.OOPDays.Name = "OOPDays";
			this.OOPDays.Size = new System.Drawing.Size(64, 20);
			this.OOPDays.TabIndex = 7;
			// 
			// OOPAdjust
			// 
			this.OOPAdjust.DecimalPlaces = 2;
			this.OOPAdjust.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		65536});
			this.OOPAdjust.Location = new System.Drawing.Point(168, 16);
			this.OOPAdjust.Name = "OOPAdjust";
			this.OOPAdjust.Size = new System.Drawing.Size(64, 20);
			this.OOPAdjust.TabIndex = 6;
			// 
			// tabPage11
			// 
			this.tabPage11.Controls.Add(this.checkBox_SLOW);
			this.tabPage11.Controls.Add(this.checkBox_BULL);
			this.tabPage11.Controls.Add(this.checkBox_TST);
			this.tabPage11.Controls.Add(this.checkBox_DRY);
			this.tabPage11.Controls.Add(this.DueAI);
			this.tabPage11.Controls.Add(this.label12);
			this.tabPage11.Controls.Add(this.label11);
			this.tabPage11.Controls.Add(this.MasDays);
			this.tabPage11.Controls.Add(this.checkBox_MAS);
			this.tabPage11.Controls.Add(this.checkBox_VET);
			this.tabPage11.Controls.Add(this.checkBox_AI);
			this.tabPage11.Location = new System.Drawing.Point(4, 22);
			this.tabPage11.Name = "tabPage11";
			this.tabPage11.Size = new System.Drawing.Size(488, 166);
			this.tabPage11.TabIndex = 3;
			this.tabPage11.Text = "Warnings";
			// 
			// checkBox_SLOW
			// 
			this.checkBox_SLOW.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_SLOW.Location = new System.Drawing.Point(128, 112);
			this.checkBox_SLOW.Name = "checkBox_SLOW";
			this.checkBox_SLOW.TabIndex = 28;
			this.checkBox_SLOW.Text = "SLOW";
			// 
			// checkBox_BULL
			// 
			this.checkBox_BULL.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_BULL.Location = new System.Drawing.Point(128, 80);
			this.checkBox_BULL.Name = "checkBox_BULL";
			this.checkBox_BULL.TabIndex = 27;
			this.checkBox_BULL.Text = "BULL";
			// 
			// checkBox_TST
			// 
			this.checkBox_TST.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_TST.Location = new System.Drawing.Point(128, 48);
			this.checkBox_TST.Name = "checkBox_TST";
			this.checkBox_TST.TabIndex = 26;
			this.checkBox_TST.Text = "TST";
			// 
			// checkBox_DRY
			// 
			this.checkBox_DRY.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_DRY.Location = new System.Drawing.Point(128, 16);
			this.checkBox_DRY.Name = "checkBox_DRY";
			this.checkBox_DRY.TabIndex = 25;
			this.checkBox_DRY.Text = "DRY";
			// 
			// DueAI
			// 
			this.DueAI.Enabled = false;
			this.DueAI.Location = new System.Drawing.Point(408, 16);
			this.DueAI.Name = "DueAI";
			this.DueAI.Size = new System.Drawing.Size(64, 20);
			this.DueAI.TabIndex = 22;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(304, 16);
			this.label12.Name = "label12";
			this.label12.TabIndex = 24;
			this.label12.Text = "Due AI:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(304, 80);
			this.label11.Name = "label11";
			this.label11.TabIndex = 23;
			this.label11.Text = "Mastitis Days:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MasDays
			// 
			this.MasDays.Enabled = false;
			this.MasDays.Location = new System.Drawing.Point(408, 80);
			this.MasDays.Name = "MasDays";
			this.MasDays.Size = new System.Drawing.Size(64, 20);
			this.MasDays.TabIndex = 21;
			this.MasDays.ValueChanged += new System.EventHandler(this.MasDays_ValueChanged);
			// 
			// checkBox_MAS
			// 
			this.checkBox_MAS.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_MAS.Location = new System.Drawing.Point(16, 80);
			this.checkBox_MAS.Name = "checkBox_MAS";
			this.checkBox_MAS.TabIndex = 20;
			this.checkBox_MAS.Text = "MAS";
			this.checkBox_MAS.CheckedChanged += new System.EventHandler(this.checkBox_MAS_CheckedChanged);
			// 
			// checkBox_VET
			// 
			this.checkBox_VET.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_VET.Location = new System.Drawing.Point(16, 48);
			this.checkBox_VET.Name = "checkBox_VET";
			this.checkBox_VET.TabIndex = 19;
			this.checkBox_VET.Text = "VET";
			// 
			// checkBox_AI
			// 
			this.checkBox_AI.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox_AI.Location = new System.Drawing.Point(16, 16);
			this.checkBox_AI.Name = "checkBox_AI";
			this.checkBox_AI.TabIndex = 18;
			this.checkBox_AI.Text = "AI";
			this.checkBox_AI.CheckedChanged += new System.EventHandler(this.checkBox_AI_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(504, 224);
			this.panel1.TabIndex = 46;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.tabControl2);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(496, 414);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Milk Records";
			this.tabPage2.Visible = false;
			// 
			// tabControl2
			// 
			this.tabControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl2.Controls.Add(this.tabPage3);
			this.tabControl2.Controls.Add(this.tabPage4);
			this.tabControl2.Controls.Add(this.tabPage6);
			this.tabControl2.Location = new System.Drawing.Point(8, 8);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(488, 400);
			this.tabControl2.TabIndex = 0;
			this.tabControl2.TabIndexChanged += new System.EventHandler(this.tabControl2_TabIndexChanged);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.numericUpDown2);
			this.tabPage3.Controls.Add(this.label3);
			this.tabPage3.Controls.Add(this.button2);
			this.tabPage3.Controls.Add(this.CurrentRecordingsListView);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(480, 374);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Recordings";
			this.tabPage3.Click += new System.EventHandler(this.tabPage3_Click);
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.DecimalPlaces = 2;
			this.numericUpDown2.Enabled = false;
			this.numericUpDown2.Increment = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			this.numericUpDown2.Location = new System.Drawing.Point(96, 256);
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(80, 20);
			this.numericUpDown2.TabIndex = 13;
			this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown2_ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 256);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "Set Yield to : ";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button2
			// 
			this.button2.Enabled = false;
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(192, 256);
			this.button2.Name = "button2";
			this.button2.TabIndex = 9;
			this.button2.Text = "Set Yield";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// CurrentRecordingsListView
			// 
			this.CurrentRecordingsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																										this.columnHeader3,
																										this.columnHeader4});
			this.CurrentRecordingsListView.FullRowSelect = true;
			this.CurrentRecordingsListView.GridLines = true;
			this.CurrentRecordingsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.CurrentRecordingsListView.HideSelection = false;
			this.CurrentRecordingsListView.Location = new System.Drawing.Point(8, 8);
			this.CurrentRecordingsListView.MultiSelect = false;
			this.CurrentRecordingsListView.Name = "CurrentRecordingsListView";
			this.CurrentRecordingsListView.Size = new System.Drawing.Size(464, 232);
			this.CurrentRecordingsListView.TabIndex = 8;
			this.CurrentRecordingsListView.View = System.Windows.Forms.View.Details;
			this.CurrentRecordingsListView.SelectedIndexChanged += new System.EventHandler(this.CurrentRecordingsListView_SelectedIndexChanged);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Record";
			this.columnHeader3.Width = 100;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Value";
			this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader4.Width = 100;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.numericUpDown1);
			this.tabPage4.Controls.Add(this.label16);
			this.tabPage4.Controls.Add(this.label15);
			this.tabPage4.Controls.Add(this.comboBox1);
			this.tabPage4.Controls.Add(this.button1);
			this.tabPage4.Controls.Add(this.listView1);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(480, 374);
			this.tabPage4.TabIndex = 0;
			this.tabPage4.Text = "Recording Archive";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Enabled = false;
			this.numericUpDown1.Increment = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			this.numericUpDown1.Location = new System.Drawing.Point(248, 256);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(80, 20);
			this.numericUpDown1.TabIndex = 7;
			this.numericUpDown1.Value = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 65536});
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(192, 256);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(48, 23);
			this.label16.TabIndex = 6;
			this.label16.Text = "Yield to : ";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 256);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(40, 23);
			this.label15.TabIndex = 5;
			this.label15.Text = "Set :";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Enabled = false;
			this.comboBox1.Items.AddRange(new object[] {
														   "Morning",
														   "Midday",
														   "Evening",
														   "Milk Yield"});
			this.comboBox1.Location = new System.Drawing.Point(48, 256);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(136, 21);
			this.comboBox1.TabIndex = 3;
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(352, 256);
			this.button1.Name = "button1";
			this.button1.TabIndex = 2;
			this.button1.Text = "Set Yield";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.Record,
																						this.Morning,
																						this.Midday,
																						this.Evening});
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(8, 8);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(464, 232);
			this.listView1.TabIndex = 1;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// Record
			// 
			this.Record.Text = "Record";
			this.Record.Width = 100;
			// 
			// Morning
			// 
			this.Morning.Text = "Morning";
			this.Morning.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Morning.Width = 100;
			// 
			// Midday
			// 
			this.Midday.Text = "Midday";
			this.Midday.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Midday.Width = 100;
			// 
			// Evening
			// 
			this.Evening.Text = "Evening";
			this.Evening.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.Evening.Width = 100;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.panel2);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(480, 374);
			this.tabPage6.TabIndex = 1;
			this.tabPage6.Text = "Recording Graph";
			this.tabPage6.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.BackColor = System.Drawing.Color.White;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(480, 376);
			this.panel2.TabIndex = 2;
			this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
			this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.panel3);
			this.tabPage8.Controls.Add(this.treeView1);
			this.tabPage8.Location = new System.Drawing.Point(4, 22);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.Size = new System.Drawing.Size(496, 414);
			this.tabPage8.TabIndex = 6;
			this.tabPage8.Text = "Cow Journal";
			this.tabPage8.Visible = false;
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.White;
			this.panel3.Controls.Add(this.panel5);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.hScrollBar1);
			this.panel3.Controls.Add(this.vScrollBar1);
			this.panel3.Location = new System.Drawing.Point(144, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(352, 414);
			this.panel3.TabIndex = 1;
			this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
			// 
			// panel5
			// 
			this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panel5.Controls.Add(this.pictureBox2);
			this.panel5.Controls.Add(this.pictureBox1);
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(352, 64);
			this.panel5.TabIndex = 3;
			this.panel5.Paint += new System.Windows.Forms.PaintEventHandler(this.panel5_Paint);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(328, 32);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 16);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 1;
			this.pictureBox2.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox2, "Edit Entry");
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(328, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox1, "Delete Entry");
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// panel4
			// 
			this.panel4.Location = new System.Drawing.Point(332, 392);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(16, 16);
			this.panel4.TabIndex = 2;
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.hScrollBar1.Location = new System.Drawing.Point(0, 392);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(332, 17);
			this.hScrollBar1.TabIndex = 1;
			this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar1_ValueChanged);
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.vScrollBar1.Location = new System.Drawing.Point(332, 64);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(17, 328);
			this.vScrollBar1.TabIndex = 0;
			this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(140, 412);
			this.treeView1.TabIndex = 0;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.listView2);
			this.tabPage7.Location = new System.Drawing.Point(4, 22);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Size = new System.Drawing.Size(496, 414);
			this.tabPage7.TabIndex = 5;
			this.tabPage7.Text = "Data History";
			this.tabPage7.Visible = false;
			// 
			// listView2
			// 
			this.listView2.Alignment = System.Windows.Forms.ListViewAlignment.Left;
			this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader2,
																						this.columnHeader1});
			this.listView2.FullRowSelect = true;
			this.listView2.GridLines = true;
			this.listView2.Location = new System.Drawing.Point(0, 0);
			this.listView2.Name = "listView2";
			this.listView2.Size = new System.Drawing.Size(504, 416);
			this.listView2.TabIndex = 0;
			this.listView2.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Date";
			this.columnHeader2.Width = 80;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Entry";
			this.columnHeader1.Width = 402;
			// 
			// CowInfoDataView
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.listView3);
			this.Name = "CowInfoDataView";
			this.Size = new System.Drawing.Size(580, 440);
			this.Load += new System.EventHandler(this.CowInfoDataView_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabControl3.ResumeLayout(false);
			this.tabPage9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.LactOOPFA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LactOOPFB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DaysInMilk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LactationNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LactIPF)).EndInit();
			this.tabPage10.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OOPDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPAdjust)).EndInit();
			this.tabPage11.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DueAI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MasDays)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.tabPage4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.tabPage6.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Global Variables
		/// <summary>
		/// Starts as a new Cow so the constructor can read Settings. SetCowData replaces it with
		/// the caller's herd.
		/// </summary>
		private MK3SLINK.Cow CowData = new MK3SLINK.Cow();
		// Variables
		private int Pos = -1;
		/// <summary>
		/// Raised from LoadInfo with the cow number each time a cow is loaded.
		/// </summary>
		public event CowChangedMessageEventHandler CowChangedMessageHandler;
		/// <summary>
		/// Heading drawn under the rule in panel5. It is cleared on each cow load and on each
		/// journal delete.
		/// </summary>
		private string JournalTitle = "";
		/// <summary>
		/// Milk yield of the loaded cow, set in LoadInfo.
		/// </summary>
		private float CowMilkYield = 0;
		/// <summary>
		/// Body text drawn in panel3 and used to size the scroll ranges. The starting prompt shows
		/// until LoadInfo clears it.
		/// </summary>
		private string JournalText = "Please Select an Entry from the left hand side list";
		/// <summary>
		/// Set when the MAS box or the mastitis day count changes, and cleared at the end of
		/// SaveInfo.
		/// </summary>
		private bool HasMasDaysChanges = false;
		/// <summary>
		/// Milk time for each comboBox1 index, filled in the constructor with one, two or three
		/// entries.
		/// </summary>
		private MK3SLINK.Cow.Data.milk.MilkTimes[] MilkingTime;
		// Zedgraphs
		private GraphPane milkRecordingsPane;
		/// <summary>
		/// Both panes are replaced on every paint of their panel. panel2_Resize only resizes
		/// milkRecordingsPane once one has been drawn.
		/// </summary>
		private GraphPane IPFeedPane;
		#endregion

		#region User Control Functions
		/// <summary>
		/// Binds the control to a herd and lists its cows in stored order. Call it once, because
		/// the group items and cow rows are appended without clearing.
		/// </summary>
		public void SetCowData(MK3SLINK.Cow CowData)
		{
			this.CowData = CowData;
			// Sixteen groups are listed in number order. The combo index therefore equals the
			// group number, which SaveInfo stores as a byte.
			for (int i=0; i<16; i++)
			{
				CowGroup.Items.Add(i.ToString() + " - " + this.CowData.Settings.GetGroup(i).Name);
			}
			// GetCow(i) here is by position in the store. The text shown is the cow number, which
			// the later lookups use.
			for (int i=0; i<this.CowData.NumCows(); i++)
			{
				listView3.Items.Add(this.CowData.GetCow(i).Cow.ToString());
			}
			// Selecting the first row raises SelectedIndexChanged, which loads that cow. This
			// overload needs at least one cow in the data.
			listView3.Items[0].Selected = true;
		}
		/// <summary>
		/// CowNumber is kept so that the Load handler can scroll the list to this cow.
		/// </summary>
		public void SetCowData(MK3SLINK.Cow CowData, int CowNumber)
		{
			// Holds each cow's number while the rows are built.
			int CowNum = 0;
			this.CowData = CowData;
			this.CowNumber = CowNumber;
			for (int i=0; i<16; i++)
			{
				CowGroup.Items.Add(i.ToString() + " - " + this.CowData.Settings.GetGroup(i).Name);
			}
			// BeginUpdate and EndUpdate hold redrawing until all rows are in, which matters for a
			// large herd.
			listView3.BeginUpdate();
			for (int i=0; i<this.CowData.NumCows(); i++)
			{
				CowNum = this.CowData.GetCow(i).Cow;
				ListViewItem item = new ListViewItem(CowNum.ToString());
				if (CowNum == CowNumber)
				{
					// The item is marked selected as it is added, so the requested cow is selected
					// once the list fills.
					item.Selected = true;
				}
				listView3.Items.Add(item);
			}
			listView3.EndUpdate();
		}
		/// <summary>
		/// Closing writes the form back to the current cow, so edits made since the last cow switch
		/// are kept.
		/// </summary>
		public void Close()
		{
			SaveInfo();
		}
		#endregion

		#region Cow Loading And Saving
		/// <summary>
		/// Copies every edit field of the form into the cow at Pos and stores it with a history
		/// reason. Call it only after LoadInfo has filled the form for that same cow.
		/// </summary>
		private void SaveInfo()
		{
			// The cow is looked up by its number in Pos. The form fields then overwrite this
			// object's fields, and SetCow stores the result at the end.
			MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
			// The combo index is the group number, as listed in SetCowData. With nothing selected,
			// SelectedIndex -1 casts unchecked to byte 255.
			CowInfo.Group = (byte)CowGroup.SelectedIndex;
			CowInfo.Name = CowName.Text;
			// Dates are stored as short date strings in the current culture, and LoadInfo parses
			// them back with DateTime.Parse.
			CowInfo.Date = CowDate.Value.ToShortDateString();
			// The decimal to int casts drop any fraction. These up-down controls show no decimals,
			// so no value is lost.
			CowInfo.Milk.LactationDays = (int)DaysInMilk.Value;
			CowInfo.Milk.Lactation = (int)LactationNum.Value;

			// Calving Date Check to controll Lactation age and yields
			DateTime CalvDateCheck = DateTime.Now;
			try
			{
				// A stored date that cannot be parsed is treated as today. The user is told, and
				// any later comparison with the picker then uses today.
				CalvDateCheck = DateTime.Parse(CowInfo.CalvingDate);
			}
			catch
			{
				MessageBox.Show("Error: The calving date for cow number " + CowInfo.Cow.ToString() + " is incorrect, it will be set to todays date.", "TELLETIA Cowculator");
				CalvDateCheck = DateTime.Now;
			}
			int c;
			try
			{
				// The stored calving date is compared with the picker. A difference means the user
				// moved the calving date, which may start a new lactation and reset totals. This
				// must run before CowInfo.CalvingDate is overwritten further down, or the change
				// could never be seen.
				if (CalvDateCheck.Equals(CalvingDate.Value) == false)
				{
					// User has changed lactation date 
					if (MessageBox.Show("Do you wish to zero the total milk yield and increment the laction number of cow number " + CowInfo.Cow.ToString() + "?", "TELLETIA Cowculator", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// User is starting a new lactation
						CowInfo.Milk.TotalMilkYield = 0;
						// c starts at 1 so that, if the comparison fails, lactation days are set
						// to 0.
						c = 1;
						// CompareTo gives a negative result when the calving date is earlier than
						// now.
						try
						{
							c = CalvingDate.Value.CompareTo(DateTime.Now);
						}
						catch
						{}
						if (c < 0) 
						{
							// Days in milk count from calving to now. For example, a calving 45
							// days ago gives 45. A calving date today or in the future gives 0.
							CowInfo.Milk.LactationDays = DateTime.Now.Subtract(CalvingDate.Value).Days;
						}
						else
						{
							CowInfo.Milk.LactationDays = 0;
						}
						// The lactation is incremented from the value just copied out of
						// LactationNum, so the saved number is the form value plus one.
						CowInfo.Milk.Lactation++;
					}
					// This question is asked whenever the calving date changed, whether or not the
					// lactation was reset.
					if (MessageBox.Show("Do you wish to zero the total feed for cow number " + CowInfo.Cow.ToString() + "?", "TELLETIA Cowculator", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// User has zeroed total feed
						CowInfo.IP_Feed.TotalInParlourFeed = 0;
					}
				}
			}
			catch{}
			// Calving Date

			CowInfo.CalvingDate = CalvingDate.Value.ToShortDateString();
			// The out of parlour adjust is kept in kg as a float. The box shows two decimals and
			// steps by 0.1.
			CowInfo.OOP_Feed.Adjust = (float)OOPAdjust.Value;
			CowInfo.OOP_Feed.Days = (int)OOPDays.Value;
			// TagCode and NatAnNum accept at most 16 characters, set by MaxLength in the designer.
			CowInfo.TagCode = TagCode.Text;
			CowInfo.NationalAnimalNumber = NatAnNum.Text;
			// The form shows in parlour feed in kg, but the cow stores it in units. The conversion
			// uses the milkings per day and feed per unit settings, and LoadInfo applies the
			// inverse with To_Kg.
			CowInfo.IP_Feed.InParlourFeed = CowInfo.IP_Feed.To_Units(CowData.Settings.MilkingsPerDAY,
				CowData.Settings.FeedPerUnit,
				(float)LactIPF.Value);
			// Feed A and B reach float through a string round trip in the current culture. For
			// example, 2.50 becomes 2.5.
			CowInfo.OOP_Feed.FeedA = float.Parse(LactOOPFA.Value.ToString());
			CowInfo.OOP_Feed.FeedB = float.Parse(LactOOPFB.Value.ToString());
			
			// Warnings
			CowInfo.Warnings.Ai = checkBox_AI.Checked;
			CowInfo.Warnings.Vet = checkBox_VET.Checked;
			CowInfo.Warnings.Mas = checkBox_MAS.Checked;
			CowInfo.Warnings.Dry = checkBox_DRY.Checked;
			CowInfo.Warnings.Test = checkBox_TST.Checked;
			CowInfo.Warnings.Bull = checkBox_BULL.Checked;
			CowInfo.Warnings.Slow = checkBox_SLOW.Checked;
			// The day counts are saved even while their boxes are disabled, so a cleared warning
			// keeps its last count.
			CowInfo.Warnings.MasDays = int.Parse(MasDays.Value.ToString());
			CowInfo.Warnings.DueAi = int.Parse(DueAI.Value.ToString());

			// SetCow stores the edited copy together with a dated reason, which then appears in
			// Data History.
			CowData.SetCow(CowInfo, "Cow Data Edited on " + DateTime.Now.ToShortDateString());
			// The flag is cleared once the values have been written.
			HasMasDaysChanges = false;
		}
		#endregion

		#region User Written Code
		/// <summary>
		/// Draws the three ration parts shown in the form as a pie in panel1.
		/// </summary>
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The pane is rebuilt on every paint from the current ration values, so a repaint is
			// enough to refresh the chart.
			this.IPFeedPane = new GraphPane(panel1.ClientRectangle,
				"Feed Information", "", "");
			IPFeedPane.Title.Text = "Feed Information";
			IPFeedPane.Title.FontSpec.IsItalic = false;
			IPFeedPane.Title.FontSpec.Size = 26;
			IPFeedPane.Title.FontSpec.Family = "Times";
			IPFeedPane.Fill = new Fill(Color.White,
				Color.LightBlue, 45F);
			// The pane gets the gradient, while the chart rectangle inside it stays unfilled.
			IPFeedPane.Chart.Fill.Type = FillType.None;

			IPFeedPane.Legend.Position = LegendPos.Right;
			// The legend is anchored at 95% across and 15% down the pane, aligned right and top to
			// that point.
			IPFeedPane.Legend.Location = new Location(0.95f, 0.15f,
				CoordType.PaneFraction, AlignH.Right, AlignV.Top);
			IPFeedPane.Legend.FontSpec.Size = 18;
			IPFeedPane.Legend.IsHStack = false;
					
			// The slices are sized by the kg values in the three ration boxes. If all three are
			// zero, there is nothing to split.
			PieItem IPF = IPFeedPane.AddPieSlice((double)LactIPF.Value,
				Color.Blue, Color.White, 45F, .1, "In Parlour Feed");
			PieItem OOPA = IPFeedPane.AddPieSlice((double)LactOOPFA.Value,
				Color.Green, Color.White, 45f, 0.1, "Out of Parlour Feed A");
			PieItem OOPB = IPFeedPane.AddPieSlice((double)LactOOPFB.Value,
				Color.Red, Color.White, 45f, 0.1, "Out of Parlour Feed B");
			
			// The slices carry no labels, and the legend names them instead.
			IPF.LabelType = PieLabelType.None;
			OOPA.LabelType = PieLabelType.None;
			OOPB.LabelType = PieLabelType.None;
			
			// AxisChange has to run before Draw so that the pane layout is computed for this
			// Graphics.
			IPFeedPane.AxisChange(e.Graphics);
			IPFeedPane.Draw(e.Graphics);
		}

		/// <summary>
		/// Handles ValueChanged and Leave of all three ration boxes, so the pie and the total also
		/// refresh when focus leaves a box.
		/// </summary>
		private void Lact_ValueChanged(object sender, System.EventArgs e)
		{
			// Invalidate followed by Update repaints the pie immediately, so it follows each value
			// change.
			panel1.Invalidate();
			panel1.Update();
			decimal tot = new decimal(0);
			tot += LactIPF.Value;
			tot += LactOOPFA.Value;
			tot += LactOOPFB.Value;
			// The "000.00" format pads to three whole digits. For example, 4.5 + 1.25 + 0 shows as
			// "005.75".
			LactTot.Text = tot.ToString("000.00");
		}

		// New event handler, raising an event of type CowChangedMessage
		protected virtual void OnCowChangedMessage(CowChangedMessageEventArgs e)
		{
			// With no subscribers the event is null, so it is only raised when someone listens.
			if (this.CowChangedMessageHandler != null)
				CowChangedMessageHandler(this, e);
		}
		#endregion

		#region Loading and Save Functions

		/// <summary>
		/// Fills the Recordings tab with eight rows in a fixed order: recordings 3 to 0 at rows 0
		/// to 3, a blank, Difference, a blank, and Milk Yield at row 7.
		/// CurrentRecordingsListView_SelectedIndexChanged and button2_Click depend on these
		/// positions.
		/// </summary>
		private void LoadMyInfo(MK3SLINK.Cow.Data CowInfo)
		{
			CurrentRecordingsListView.Items.Clear();
			// The last argument 0 is the image index shown beside each recording row.
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Rec. 3 (Newest)", CowInfo.Milk.MilkRecording3.ToString("0.0")}, 0));
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Rec. 2", CowInfo.Milk.MilkRecording2.ToString("0.0")},0));
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Rec. 1", CowInfo.Milk.MilkRecording1.ToString("0.0")},0));
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Rec. 0 (Oldest)", CowInfo.Milk.MilkRecording0.ToString("0.0")},0));
			// Blank spacer rows have one empty subitem only.
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {""}));
			// The difference text depends on the milkings per day setting.
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Difference", CowInfo.Milk.DifferenceString(CowData.Settings.MilkingsPerDAY)}));
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {""}));
			// Yield uses three whole digits, so 12.5 shows as 012.50, while the recordings above
			// show one decimal.
			CurrentRecordingsListView.Items.Add(new ListViewItem(new string[] {"Milk Yield", CowInfo.Milk.MilkYield.ToString("000.00")}));
		}

		/// <summary>
		/// Rebuilds the archive list for the current milkings per day setting and then reloads the
		/// history list. Records 0 to 9 go to rows 0 to 9, then a blank at 10, Differences at 11, a
		/// blank at 12 and Milk Yield at 13. Each branch also recreates the columns, so the layout
		/// follows the herd's settings rather than those read in the constructor.
		/// </summary>
		private void LoadArchiveMyInfo(MK3SLINK.Cow.Data CowInfo)
		{
			int i;
			// Load Archive Recordings
			listView1.Items.Clear();
			// The three branches differ in which milkings of each record get a column. As in the
			// constructor, any value other than 1 or 2 uses three.
			if (CowData.Settings.MilkingsPerDAY == 1)
			{
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Milk Yield", 100, HorizontalAlignment.Left);

				// Rows are added for indexes 0 to 9, so Milkings must hold at least ten records.
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"0", CowInfo.Milk.Milkings[0].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"1", CowInfo.Milk.Milkings[1].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"2", CowInfo.Milk.Milkings[2].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"3", CowInfo.Milk.Milkings[3].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"4", CowInfo.Milk.Milkings[4].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"5", CowInfo.Milk.Milkings[5].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"6", CowInfo.Milk.Milkings[6].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"7", CowInfo.Milk.Milkings[7].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"8", CowInfo.Milk.Milkings[8].Morning.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"9", CowInfo.Milk.Milkings[9].Morning.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Differences", CowInfo.Milk.Differences.Morning.ToString("000.00"),
					CowInfo.Milk.Differences.Midday.ToString("000.00"),
					CowInfo.Milk.Differences.Evening.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Milk Yield", CowInfo.Milk.MilkYield.ToString("000.00")
				}));

				#region Load Cows Journal History
				listView2.Items.Clear();
				// History entries are listed in stored order, as date and reason.
				for(i=0; i < CowInfo.History.Count; i++)
				{
					// Date and Reason are shown through ToString, whatever their stored types.
					listView2.Items.Add(new ListViewItem(new string[]
					{
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Date.ToString(),
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Reason.ToString()
					}));
				}
				#endregion
			}
			else if (CowData.Settings.MilkingsPerDAY == 2)
			{
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Morning", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Evening", 100, HorizontalAlignment.Left);

				listView1.Items.Add(new ListViewItem(new string[]
				{
					"0", CowInfo.Milk.Milkings[0].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[0].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"1", CowInfo.Milk.Milkings[1].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[1].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"2", CowInfo.Milk.Milkings[2].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[2].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"3", CowInfo.Milk.Milkings[3].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[3].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"4", CowInfo.Milk.Milkings[4].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[4].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"5", CowInfo.Milk.Milkings[5].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[5].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"6", CowInfo.Milk.Milkings[6].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[6].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"7", CowInfo.Milk.Milkings[7].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[7].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"8", CowInfo.Milk.Milkings[8].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[8].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"9", CowInfo.Milk.Milkings[9].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[9].Evening.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Differences", CowInfo.Milk.Differences.Morning.ToString("000.00"),
					CowInfo.Milk.Differences.Midday.ToString("000.00"),
					CowInfo.Milk.Differences.Evening.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Milk Yield", CowInfo.Milk.MilkYield.ToString("000.00")
				}));
				#region Load Cows Journal History
				listView2.Items.Clear();
				for(i=0; i < CowInfo.History.Count; i++)
				{
					listView2.Items.Add(new ListViewItem(new string[]
					{
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Date.ToString(),
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Reason.ToString()
					}));
				}
				#endregion
			}
			else
			{
				listView1.Columns.Clear();
				listView1.Columns.Add("Record", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Morning", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Midday", 100, HorizontalAlignment.Left);
				listView1.Columns.Add("Evening", 100, HorizontalAlignment.Left);

				listView1.Items.Add(new ListViewItem(new string[]
				{
					"0", CowInfo.Milk.Milkings[0].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[0].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[0].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"1", CowInfo.Milk.Milkings[1].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[1].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[1].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"2", CowInfo.Milk.Milkings[2].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[2].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[2].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"3", CowInfo.Milk.Milkings[3].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[3].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[3].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"4", CowInfo.Milk.Milkings[4].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[4].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[4].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"5", CowInfo.Milk.Milkings[5].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[5].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[5].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"6", CowInfo.Milk.Milkings[6].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[6].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[6].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"7", CowInfo.Milk.Milkings[7].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[7].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[7].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"8", CowInfo.Milk.Milkings[8].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[8].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[8].Evening.ToString("000.00")
				}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"9", CowInfo.Milk.Milkings[9].Morning.ToString("000.00"),
					CowInfo.Milk.Milkings[9].Midday.ToString("000.00"),
					CowInfo.Milk.Milkings[9].Evening.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Differences", CowInfo.Milk.Differences.Morning.ToString("000.00"),
					CowInfo.Milk.Differences.Midday.ToString("000.00"),
					CowInfo.Milk.Differences.Evening.ToString("000.00")
				}));
				// Blank Item 
				listView1.Items.Add(new ListViewItem(new string[] {""}));
				listView1.Items.Add(new ListViewItem(new string[]
				{
					"Milk Yield", CowInfo.Milk.MilkYield.ToString("000.00")
				}));

				#region Load Cows Journal History
				listView2.Items.Clear();
				for(i=0; i < CowInfo.History.Count; i++)
				{
					listView2.Items.Add(new ListViewItem(new string[]
					{
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Date.ToString(),
						((MK3SLINK.Cow.Data.HistoryInfo)CowInfo.History[i]).Reason.ToString()
					}));
				}
				#endregion
			}
		}

		/// <summary>
		/// Fills every part of the control from the cow numbered Pos. An exception outside the two
		/// date parses is caught at the end and reported in one message box, and the fields not yet
		/// reached keep their old values.
		/// </summary>
		private void LoadInfo()
		{
			try
			{
				// Loading raises the cow changed event first, so listeners learn the new cow
				// number even if filling the form fails later.
				MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
				OnCowChangedMessage(new CowChangedMessageEventArgs(CowInfo.Cow));
				// Journal text and title are cleared so that an entry from the previous cow is not
				// shown.
				JournalText = "";
				JournalTitle = "";
				// Assigning a SelectedIndex outside 0 to 15 throws ArgumentOutOfRangeException,
				// which lands in the outer catch.
				CowGroup.SelectedIndex = CowInfo.Group;
				CowName.Text = CowInfo.Name;
				try
				{
					CalvingDate.Value = DateTime.Parse(CowInfo.CalvingDate);
				}
				catch
				{
					MessageBox.Show("Error: The value given for cow number " + CowInfo.Cow.ToString() + " calving date is not allowed.\r\n\r\nIt has been reset to todays date. Please check it and correct it if needed.",
						"Cow Information Error");
					// A bad stored calving date is replaced in CowInfo as well. This keeps
					// SaveInfo's comparison from prompting about a change the user did not make.
					CowInfo.CalvingDate = DateTime.Now.ToShortDateString();
					CalvingDate.Value = DateTime.Today;
				}
				try
				{
					// The cow date falls back to today as the calving date does, except that the
					// stored value becomes the full date and time string.
					CowDate.Value = DateTime.Parse(CowInfo.Date);
				}
				catch
				{
					MessageBox.Show("Error: The value given for cow number " + CowInfo.Cow.ToString() + " cow date is not allowed.\r\n\r\nIt has been reset to todays date. Please check it and correct it if needed.",
						"Cow Information Error");
					CowInfo.Date = DateTime.Now.ToString();
					CowDate.Value = DateTime.Now;
				}
				// Setting a NumericUpDown value outside its Minimum and Maximum throws. The range
				// is 0 to 100 unless the designer set 1000, and a throw ends the load in the outer
				// catch.
				OOPAdjust.Value = (decimal)CowInfo.OOP_Feed.Adjust;
				OOPDays.Value = CowInfo.OOP_Feed.Days;
				TagCode.Text = CowInfo.TagCode;
				NatAnNum.Text = CowInfo.NationalAnimalNumber;
				// The stored day count overwrites any value CalvingDate_ValueChanged worked out
				// when CalvingDate was set above.
				DaysInMilk.Value = CowInfo.Milk.LactationDays;
				LactationNum.Value = CowInfo.Milk.Lactation;
				// This is the inverse of the To_Units conversion in SaveInfo, so the form always
				// edits in kg.
				decimal lactIPF = (decimal)CowInfo.IP_Feed.To_Kg(CowInfo.IP_Feed.InParlourFeed, CowData.Settings.MilkingsPerDAY, CowData.Settings.FeedPerUnit);
				// Each of these assignments that changes a value raises Lact_ValueChanged, which
				// repaints the pie and rewrites the total.
				LactIPF.Value = lactIPF;
				LactOOPFA.Value = (decimal)CowInfo.OOP_Feed.FeedA;
				LactOOPFB.Value = (decimal)CowInfo.OOP_Feed.FeedB;
				// The total is taken from the controls after they are set, so it matches what the
				// pie chart draws.
				lactIPF = (LactIPF.Value + LactOOPFA.Value + LactOOPFB.Value);
				LactTot.Text = lactIPF.ToString("000.00");

				// Load Current Recordings
				LoadMyInfo(CowInfo);
				// Both lists are rebuilt from the same cow object, so the Recordings and Archive
				// tabs show the same data.
				LoadArchiveMyInfo(CowInfo);

				// Load Journal
				treeView1.Nodes.Clear();
				// Node 0 is always the "Create New Entry" node. Journal entry i sits at node i +
				// 1, and the image index comes from the entry Type.
				treeView1.Nodes.Add(new TreeNode("Create New Entry", 3, 3));
				for (int i=0; i<CowInfo.Journal.Count; i++)
				{
					treeView1.Nodes.Add(new TreeNode(((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Date.ToString() + ": " +
						((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Title, ((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type,
						((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type));
				}
				// Attention control
				checkBox_AI.Checked = CowInfo.Warnings.Ai;
				checkBox_VET.Checked = CowInfo.Warnings.Vet;
				// A change here raises checkBox_MAS_CheckedChanged, which enables MasDays and sets
				// HasMasDaysChanges during loading too.
				checkBox_MAS.Checked = CowInfo.Warnings.Mas;
				checkBox_DRY.Checked = CowInfo.Warnings.Dry;
				checkBox_TST.Checked = CowInfo.Warnings.Test;
				checkBox_BULL.Checked = CowInfo.Warnings.Bull;
				checkBox_SLOW.Checked = CowInfo.Warnings.Slow;
				MasDays.Value = CowInfo.Warnings.MasDays;
				DueAI.Value = CowInfo.Warnings.DueAi;
				CowMilkYield = CowInfo.Milk.MilkYield;

				// Update and Redraw Controls
				panel1.Invalidate();
				panel1.Update();
				panel2.Invalidate();
				panel2.Update();
				panel3.Invalidate();
				panel3.Update();
				panel5.Invalidate();
				panel5.Update();
			}
			catch (Exception Ex)
			{
				MessageBox.Show("An Error Occured when trying to load the cows information.\r\n\r\n" +
					"The error was caused by :" + Ex.Source + "\r\n\r\n" +
					"Full Error Information :" + Ex.Message.ToString() +
					"\r\n" + Ex.ToString(),
					"Load Information Error");

			}
		}
		#endregion

		
		private void checkBox_AI_CheckedChanged(object sender, System.EventArgs e)
		{
			// The Due AI count can only be edited while the AI warning is on.
			DueAI.Enabled = checkBox_AI.Checked;
		}

		#region Cow Journalry
		private void panel3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The text moves against the scroll bar values. Its top edge is at 64, just below the
			// 64 pixel high header panel5.
			using (Font JournalFont = new Font("Arial", 8.25F))
				e.Graphics.DrawString(JournalText, JournalFont, 
					Brushes.Black,
					5-hScrollBar1.Value, 64-vScrollBar1.Value);
		}

		/// <summary>
		/// Both scroll bars only shift where panel3_Paint draws the text, so a repaint is all a
		/// scroll needs.
		/// </summary>
		private void vScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			panel3.Invalidate();
			panel3.Update();
		}

		private void hScrollBar1_ValueChanged(object sender, System.EventArgs e)
		{
			panel3.Invalidate();
			panel3.Update();
		}

		/// <summary>
		/// Shows the chosen journal entry in panel3 and its date and title in panel5. Selecting
		/// node 0 leaves the previous text showing.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
			// Node 0 has no journal entry. Other nodes map to Journal[Index - 1].
			if (e.Node.Index != 0)
			{
				JournalText = ((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[e.Node.Index - 1])).Text;
				// The scroll range follows the text just chosen.
				vScrollBar1.Maximum = (JournalText.Length * 15);
				// For example, a 200 character entry gives both bars a maximum of 3000.
				hScrollBar1.Maximum = (JournalText.Length * 15);
				JournalTitle = ((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[e.Node.Index - 1])).Date + " : " +
					((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[e.Node.Index - 1])).Title;
				panel3.Invalidate();
				panel3.Update();
				panel5.Invalidate();
				panel5.Update();
			}
		}

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
			// Double clicking node 0 opens a new journal entry. The tree is rebuilt in either
			// case, so the node order stays one ahead of Journal.
			if (treeView1.SelectedNode.Index == 0)
			{
				// NewJournalEntry without an argument opens an empty entry, and GetEventData is
				// read only after OK.
				NewJournalEntry jourNew = new NewJournalEntry();
				if (jourNew.ShowDialog() == DialogResult.OK)
				{
					CowInfo.AddJournalEvent(jourNew.GetEventData());
				}
				// Load Journal
				treeView1.Nodes.Clear();
				treeView1.Nodes.Add(new TreeNode("Create New Entry", 3, 3));
				for (int i=0; i<CowInfo.Journal.Count; i++)
				{
					treeView1.Nodes.Add(new TreeNode(((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Date.ToString() + ": " +
						((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Title, ((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type,
						((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type));
				}
			}
		}
		#endregion

		#region Recording Archive
		/// <summary>
		/// Writes numericUpDown1 into the selected archive row. Rows 0 to 9 set the milking chosen
		/// in comboBox1 and row 13 sets the milk yield, and then the cow is stored and the archive
		/// rebuilt.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Rows 0 to 9 and row 13 pass this test. Rows 10 to 12 go to the message instead.
				if (((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] >= 0)
					&& (listView1.SelectedIndices[0] <= 9)) || ((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] == 13)))
				{
					// Milking Recording Selected
					// OR Milk yield selected
					MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
					// If no row is selected, this throws, and the catch below reports it in a
					// message box.
					int ItemSelectedChange = listView1.SelectedIndices[0];
					if ((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] >= 0)
						&& (listView1.SelectedIndices[0] <= 9))
					{
						// The combo index is mapped through MilkingTime, so combo item order must
						// match the MilkingTime array built in the constructor.
						CowInfo.Milk.SetMilking(listView1.SelectedIndices[0], float.Parse(numericUpDown1.Value.ToString()),
							MilkingTime[comboBox1.SelectedIndex]);
					}
					else if (listView1.SelectedIndices[0] == 13)
					{
						// Row 13 is the Milk Yield row. A milk yield edit goes through SetMilking
						// with the MilkYield time. The record index 0 is passed only to fill the
						// argument.
						CowInfo.Milk.SetMilking(0, float.Parse(numericUpDown1.Value.ToString()), MK3SLINK.Cow.Data.milk.MilkTimes.MilkYield);
					}
					// SetCow records the dated reason in the history, and the reload next
					// refreshes the history list as well.
					CowData.SetCow(CowInfo, "Cow Data Edited on " + DateTime.Now.ToShortDateString());
					LoadArchiveMyInfo(CowInfo);
					// The recording graph fetches the cow again when panel2 repaints.
					panel2.Invalidate();
					panel2.Update();
					// This restores the selection lost when LoadArchiveMyInfo rebuilt the rows.
					listView1.Items[ItemSelectedChange].Selected = true;
				}
				else
				{
					MessageBox.Show("You cannot edit the data for differences or milk yield,\r\n" +
						"you can only edit data for the Milk Yecords 0 to 9.\r\n" +
						"To set the Daily Milk Yiled please select the Milk yield member of the combo box below");
				}
			}
			catch (Exception x)
			{
				MessageBox.Show("There was an exception :\r\n" + x.ToString());
			}
		}
		#endregion
		
		private void panel5_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// This draws the header strip: the first image list icon, the title, a rule, and the
			// selected entry title below the rule.
			// The fonts and the pen are released after each paint; the brush is the stock black one.
			using (Font TitleFont = new Font("Arial", 14F), EntryFont = new Font("Arial", 10.25F))
			using (Pen RulePen = new Pen(Brushes.Black, 2))
			{
				// Image 0 of imageList1 is drawn at 32 by 32, twice its 16 pixel list size.
				e.Graphics.DrawImage(imageList1.Images[0], 5, 5, 32, 32);
				e.Graphics.DrawString("TELLETIA Cowculator Cow Journal", TitleFont,
					Brushes.Black, 50, 5);
				e.Graphics.DrawLine(RulePen, 5, 40, 300, 40);
				e.Graphics.DrawString(JournalTitle, EntryFont,
					Brushes.Black, 5, 44);
			}
		}

		private void listView3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listView3.SelectedItems.Count > 0)
			{
				// The wait cursor covers the save prompts and the reload of the next cow.
				this.Cursor = Cursors.WaitCursor;
				// Pos stays -1 until the first cow is loaded. Skipping the save then keeps it from
				// writing a blank form over a cow before any data has been shown.
				if (Pos != -1)
				{
					SaveInfo();
				}
				// The list shows cow numbers, so Pos holds a cow number, not a row index. Every
				// GetCow(new MK3SLINK.Cow.Data(Pos)) call in this control looks the cow up by that
				// number.
				Pos = int.Parse(listView3.SelectedItems[0].Text.ToString());
				LoadInfo();
				this.Cursor = Cursors.Arrow;
			}
		}

		private void CowInfoDataView_Load(object sender, System.EventArgs e)
		{
			// The first milking time is preselected so that MilkingTime[comboBox1.SelectedIndex]
			// is never indexed with -1.
			comboBox1.SelectedIndex = 0;
			// Selecting the matching row raises the selection handler, which loads that cow.
			// EnsureVisible scrolls it into view in a long herd list.
			foreach (ListViewItem li in listView3.Items)
			{
				// Only a row whose text is exactly that number matches. After the one-argument
				// SetCowData, CowNumber is still 0.
				if (li.Text == CowNumber.ToString())
				{
					li.Selected = true;
					li.EnsureVisible();
				}
			}
		}

		private void checkBox_MAS_CheckedChanged(object sender, System.EventArgs e)
		{
			// The Mastitis days count can only be edited while the MAS warning is on.
			MasDays.Enabled = checkBox_MAS.Checked;
			HasMasDaysChanges = true;
		}

		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			panel1.Invalidate();
			panel1.Update();
		}

		private void CalvingDate_ValueChanged(object sender, System.EventArgs e)
		{
			int a;
			try
			{
				a = CalvingDate.Value.CompareTo(DateTime.Now);
			}
			catch (System.ArgumentException)
			{
				// An ArgumentException from the comparison leaves Days In Milk at 0.
				this.DaysInMilk.Value = 0;
				return;
			}
			if (a < 0) 
			{
				// For example, a calving date 30 days before now sets Days In Milk to 30. A future
				// date sets it to 0. Like UpdateCowData, it stops at 999.
				this.DaysInMilk.Value = Math.Min(DateTime.Now.Subtract(CalvingDate.Value).Days, 999);
			}
			else
			{
				this.DaysInMilk.Value = 0;
			}
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The milking time choice only applies to archive rows 0 to 9. Difference and yield
			// rows keep it disabled.
			comboBox1.Enabled = ((comboBox1.Items.Count > 0) &&
				((listView1.SelectedIndices.Count > 0) && 
				!(listView1.SelectedIndices[0] > 9)));
			// Row 13 is the Milk Yield row. It follows rows 0 to 9, a blank row at 10, Differences
			// at 11 and a blank row at 12, as LoadArchiveMyInfo adds them. Adding or removing rows
			// there moves this index.
			numericUpDown1.Enabled = ((comboBox1.Items.Count > 0) &&
				((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] <= 9))) ||
				((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] == 13));
			button1.Enabled = ((comboBox1.Items.Count > 0) &&
				((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] <= 9))) ||
				((listView1.SelectedIndices.Count > 0) && (listView1.SelectedIndices[0] == 13));
		}

		private void tabPage3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void numericUpDown2_ValueChanged(object sender, System.EventArgs e)
		{}

		private void CurrentRecordingsListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			try
			{
				// Rows 0 to 3 are the four recordings and row 7 is Milk Yield, following the order
				// of rows in LoadMyInfo. The blank and Difference rows at 4 to 6 stay read only.
				numericUpDown2.Enabled = ((CurrentRecordingsListView.SelectedIndices.Count > 0) && 
					(CurrentRecordingsListView.SelectedIndices[0] < 4) ||
					((CurrentRecordingsListView.SelectedIndices[0] == 7)));
				button2.Enabled = ((CurrentRecordingsListView.SelectedIndices.Count > 0) && 
					(CurrentRecordingsListView.SelectedIndices[0] < 4) ||
					((CurrentRecordingsListView.SelectedIndices[0] == 7)));
			}
			catch
			{
				// With nothing selected, the first test is false, so SelectedIndices[0] is read
				// and throws. This catch then disables both controls.
				numericUpDown2.Enabled = false;
				button2.Enabled = false;
			}
		}

		/// <summary>
		/// Writes numericUpDown2 into the recording or yield at the selected row, stores the cow
		/// with a dated reason and rebuilds the Recordings list. The selection handler enables the
		/// button only for rows 0 to 3 and 7.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
			// The index is kept because LoadMyInfo clears the list, and the same row is selected
			// again afterwards.
			int index = CurrentRecordingsListView.SelectedIndices[0];
			// Row 0 is the newest recording, MilkRecording3, so the row numbers run in the
			// opposite order to the recording numbers.
			if (CurrentRecordingsListView.SelectedIndices[0] == 0)
			{
				CowInfo.Milk.MilkRecording3 = (float)numericUpDown2.Value;
			}
			else if (CurrentRecordingsListView.SelectedIndices[0] == 1)
			{
				CowInfo.Milk.MilkRecording2 = (float)numericUpDown2.Value;
			}
			else if (CurrentRecordingsListView.SelectedIndices[0] == 2)
			{
				CowInfo.Milk.MilkRecording1 = (float)numericUpDown2.Value;
			}
			else if (CurrentRecordingsListView.SelectedIndices[0] == 3)
			{
				CowInfo.Milk.MilkRecording0 = (float)numericUpDown2.Value;
			}
			else if (CurrentRecordingsListView.SelectedIndices[0] == 7)
			{
				CowInfo.Milk.MilkYield = (float)numericUpDown2.Value;
			}
			// The graph in panel2 fetches the stored cow again on its next paint.
			CowData.SetCow(CowInfo, "Cow Data Edited on " + DateTime.Now.ToShortDateString());
			LoadMyInfo(CowInfo);
			// This restores the selection lost when LoadMyInfo rebuilt the rows.
			CurrentRecordingsListView.Items[index].Selected = true;

		}

		/// <summary>
		/// Draws the four current recordings of the cow numbered Pos as a red line, fetching the
		/// cow on every paint.
		/// </summary>
		private void panel2_Paint(object sender, PaintEventArgs e)
		{
			MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
			this.milkRecordingsPane = new GraphPane(this.panel2.ClientRectangle,
				"Milk Recordings", "Recording", "Milk Yield (Litres)");
			milkRecordingsPane.Title.Text = "Milk Yield Graph";
			milkRecordingsPane.XAxis.Title.Text = "Recording";
			milkRecordingsPane.YAxis.Title.Text = "Litres";
			// The recordings are plotted newest first. The text labels "3","2","1","0" name the
			// recording numbers at x positions 1 to 4.
			double[] yVals = new double[]{CowInfo.Milk.MilkRecording3, CowInfo.Milk.MilkRecording2,
											 CowInfo.Milk.MilkRecording1, CowInfo.Milk.MilkRecording0};
			double[] xVals = new double[]{1,2,3,4};
			// Add a curve
			string[] labels = new string[]{"3","2","1","0"};
			milkRecordingsPane.AddCurve("Milk Yields (Ltrs / Min)", xVals, yVals, Color.Red);
			// Set the XAxis to Text
			this.milkRecordingsPane.XAxis.MajorTic.IsBetweenLabels = true;
			this.milkRecordingsPane.XAxis.Scale.TextLabels = labels;
			// With a text axis, the x values only position the points, and the labels come from
			// TextLabels.
			this.milkRecordingsPane.XAxis.Type = AxisType.Text;
			this.milkRecordingsPane.XAxis.Scale.FontSpec.Size = 10f;
			// Only the chart area gets the gradient here, while the feed pie fills its whole pane.
			milkRecordingsPane.Chart.Fill = new Fill(Color.White, Color.LightBlue, 45F);

			this.milkRecordingsPane.AxisChange(e.Graphics);
			this.milkRecordingsPane.Draw(e.Graphics);
		}

		private void panel2_Resize(object sender, System.EventArgs e)
		{
			if (this.milkRecordingsPane != null)
			{
				// The existing pane is resized to the panel. The next paint builds a new pane
				// anyway.
				using (Graphics PanelGraphics = this.panel2.CreateGraphics())
					this.milkRecordingsPane.ReSize(PanelGraphics,
						this.panel2.ClientRectangle);
			}
		}

		private void tabControl2_TabIndexChanged(object sender, System.EventArgs e)
		{
			// The graph redraws so it shows any recordings edited on the other tabs.
			panel2.Invalidate();
			panel2.Update();
		}

		/// <summary>
		/// Any change marks the mastitis days as changed, including one made while LoadInfo sets
		/// the value.
		/// </summary>
		private void MasDays_ValueChanged(object sender, System.EventArgs e)
		{
			HasMasDaysChanges = true;
		}

		/// <summary>
		/// Deletes the selected journal entry by rebuilding Journal without it, then clears the
		/// shown text. Node 0 does nothing, and a null SelectedNode is caught and ignored.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (treeView1.SelectedNode.Index != 0)
				{

					MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
					ArrayList temp = new ArrayList();
					for(int i=0; i<CowInfo.Journal.Count; i++)
					{
						// Every entry except the selected one is copied, which drops the chosen
						// entry while keeping the order of the rest.
						if (i != (treeView1.SelectedNode.Index - 1))
							temp.Add(CowInfo.Journal[i]);
					}
					// The shortened list replaces Journal on the object fetched by Pos.
					CowInfo.Journal = temp;
					
					// The tree is rebuilt so that node indexes line up with the shortened Journal
					// again.
					treeView1.Nodes.Clear();
					treeView1.Nodes.Add(new TreeNode("Create New Entry", 3, 3));
					for (int i=0; i<CowInfo.Journal.Count; i++)
					{
						treeView1.Nodes.Add(new TreeNode(((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Date.ToString() + ": " +
							((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Title, ((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type,
							((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[i])).Type));
					}
					JournalText = "";
					JournalTitle = "";
					panel3.Invalidate();
					panel3.Update();
					panel5.Invalidate();
					panel5.Update();
				}
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Opens the selected journal entry for editing in NewJournalEntry, prefilled from that
		/// entry.
		/// </summary>
		private void pictureBox2_Click(object sender, System.EventArgs e)
		{
			try
			{
				MK3SLINK.Cow.Data CowInfo = CowData.GetCow(new MK3SLINK.Cow.Data(Pos));
				if (treeView1.SelectedNode.Index != 0)
				{
					NewJournalEntry jourNew = new NewJournalEntry(((MK3SLINK.Cow.Data.JournalEvent)(CowInfo.Journal[treeView1.SelectedNode.Index - 1])));
					if (jourNew.ShowDialog() == DialogResult.OK)
					{
						// The edited event replaces the entry in place, and reselecting the node
						// redraws its text and title.
						CowInfo.Journal[treeView1.SelectedNode.Index - 1] = jourNew.GetEventData();
					}
					// The handler is called directly with the current node, which redraws its text
					// and title whether or not the dialog was confirmed.
					treeView1_AfterSelect(sender, new TreeViewEventArgs(treeView1.SelectedNode));
				}
			}
			catch
			{
				
			}
		}
		#region Custom Events And Delegates
		/// <summary>
		/// Carries the number of the cow just loaded to listeners of CowChangedMessageHandler.
		/// </summary>
		public class CowChangedMessageEventArgs : EventArgs
		{
			/// <summary>
			/// Starts at 0 but is always set by the only constructor.
			/// </summary>
			private int newCow = 0;
			public CowChangedMessageEventArgs(int Cow)
			{
				newCow = Cow;
			}
			public int GetCow()
			{
				return newCow;
			}
			public override string ToString()
			{
				return newCow.ToString();
			}
		}
		/// <summary>
		/// Signature for CowChangedMessageHandler. e.GetCow() gives the number of the cow just
		/// loaded.
		/// </summary>
		public delegate void CowChangedMessageEventHandler(object sender, CowChangedMessageEventArgs e);
		#endregion
	}
}
