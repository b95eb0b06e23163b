/*
 * A dialog that adds cow records, one per click of Add, to the MK3SLINK.Cow store passed to its
 * constructor. On load it fills the group list with 16 entries and the number list with every
 * number not yet used. AddButton_Click checks the number and the tag code, gets a record from
 * CreateCow, copies the control values into it and saves it with SetCow. It then removes the used
 * number from the list. The caller reads the same store back through GetCows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using XPTable.Win32;
namespace Cowculator
{
public class NewCows : System.Windows.Forms.Form {
		private System.Windows.Forms.Button AddButton;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ComboBox CowNum;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown OOPDays;
		private System.Windows.Forms.NumericUpDown OOPAdjust;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.NumericUpDown TotOOPFB;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown TotOOPFA;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.NumericUpDown Total_IPF;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown TotalMilkYield;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox TagCode;
		private System.Windows.Forms.TextBox CowName;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.NumericUpDown DueAI;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown MasDays;
		private System.Windows.Forms.CheckBox AI;
		private System.Windows.Forms.CheckBox MAS;
		private System.Windows.Forms.CheckBox SLOW;
		private System.Windows.Forms.CheckBox VET;
		private System.Windows.Forms.CheckBox DRY;
		private System.Windows.Forms.CheckBox TST;
		private System.Windows.Forms.CheckBox BULL;
		private System.Windows.Forms.NumericUpDown Lact;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.DateTimePicker CalvDate;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown MilkYield;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown OOPFB;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown OOPFA;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown IPF;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox CowGroup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox KeepVal;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Set in AddButton_Click to the number list's selection just before the used entry is
		/// removed.
		/// </summary>
		private int PrevSelectIndex = 0;
		/// <summary>
		/// The constructor replaces this new instance with the caller's object, so every CowExists,
		/// CreateCow and SetCow call works on that object.
		/// </summary>
		private MK3SLINK.Cow CowData = new MK3SLINK.Cow();
		public NewCows(MK3SLINK.Cow CowInfo)
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// GetCows later returns this same reference, so records added here are visible to the
			// caller through it.
			CowData = CowInfo;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewCows));
			this.AddButton = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.CowNum = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.OOPDays = new System.Windows.Forms.NumericUpDown();
			this.OOPAdjust = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.TotOOPFB = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.TotOOPFA = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.Total_IPF = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.TotalMilkYield = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.TagCode = new System.Windows.Forms.TextBox();
			this.CowName = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.DueAI = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.MasDays = new System.Windows.Forms.NumericUpDown();
			this.AI = new System.Windows.Forms.CheckBox();
			this.MAS = new System.Windows.Forms.CheckBox();
			this.SLOW = new System.Windows.Forms.CheckBox();
			this.VET = new System.Windows.Forms.CheckBox();
			this.DRY = new System.Windows.Forms.CheckBox();
			this.TST = new System.Windows.Forms.CheckBox();
			this.BULL = new System.Windows.Forms.CheckBox();
			this.Lact = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.CalvDate = new System.Windows.Forms.DateTimePicker();
			this.label7 = new System.Windows.Forms.Label();
			this.MilkYield = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.OOPFB = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.OOPFA = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.IPF = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.CowGroup = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.KeepVal = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OOPDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPAdjust)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TotOOPFB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TotOOPFA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Total_IPF)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TotalMilkYield)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DueAI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MasDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Lact)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MilkYield)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPFB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPFA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.IPF)).BeginInit();
			this.SuspendLayout();
			// 
			// AddButton
			// 
			this.AddButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddButton.Location = new System.Drawing.Point(328, 360);
			this.AddButton.Name = "AddButton";
			this.AddButton.TabIndex = 28;
			this.AddButton.Text = "Add";
			this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(432, 360);
			this.button1.Name = "button1";
			this.button1.TabIndex = 30;
			this.button1.Text = "Close";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.CowNum);
			this.panel1.Controls.Add(this.label19);
			this.panel1.Controls.Add(this.OOPDays);
			this.panel1.Controls.Add(this.OOPAdjust);
			this.panel1.Controls.Add(this.label18);
			this.panel1.Controls.Add(this.TotOOPFB);
			this.panel1.Controls.Add(this.label17);
			this.panel1.Controls.Add(this.TotOOPFA);
			this.panel1.Controls.Add(this.label15);
			this.panel1.Controls.Add(this.Total_IPF);
			this.panel1.Controls.Add(this.label11);
			this.panel1.Controls.Add(this.TotalMilkYield);
			this.panel1.Controls.Add(this.label10);
			this.panel1.Controls.Add(this.label16);
			this.panel1.Controls.Add(this.TagCode);
			this.panel1.Controls.Add(this.CowName);
			this.panel1.Controls.Add(this.label14);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.Lact);
			this.panel1.Controls.Add(this.label8);
			this.panel1.Controls.Add(this.CalvDate);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.MilkYield);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.OOPFB);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.OOPFA);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.IPF);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.CowGroup);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(530, 344);
			this.panel1.TabIndex = 68;
			// 
			// CowNum
			// 
			this.CowNum.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.CowNum.Location = new System.Drawing.Point(112, 24);
			this.CowNum.Name = "CowNum";
			this.CowNum.Size = new System.Drawing.Size(144, 21);
			this.CowNum.TabIndex = 101;
			this.CowNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CowNum_KeyPress);
			this.CowNum.TextChanged += new System.EventHandler(this.CowNum_TextChanged);
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(280, 192);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(104, 23);
			this.label19.TabIndex = 100;
			this.label19.Text = "Out of Palour Days:";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OOPDays
			// 
			this.OOPDays.Location = new System.Drawing.Point(416, 192);
			this.OOPDays.Name = "OOPDays";
			this.OOPDays.Size = new System.Drawing.Size(88, 20);
			this.OOPDays.TabIndex = 85;
			// 
			// OOPAdjust
			// 
			this.OOPAdjust.Location = new System.Drawing.Point(416, 168);
			this.OOPAdjust.Name = "OOPAdjust";
			this.OOPAdjust.Size = new System.Drawing.Size(88, 20);
			this.OOPAdjust.TabIndex = 84;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(280, 168);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(112, 23);
			this.label18.TabIndex = 99;
			this.label18.Text = "Out of Palour Adjust:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TotOOPFB
			// 
			this.TotOOPFB.Location = new System.Drawing.Point(160, 192);
			this.TotOOPFB.Maximum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.TotOOPFB.Name = "TotOOPFB";
			this.TotOOPFB.Size = new System.Drawing.Size(96, 20);
			this.TotOOPFB.TabIndex = 76;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(24, 192);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(128, 23);
			this.label17.TabIndex = 98;
			this.label17.Text = "Total OOP Feed B:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TotOOPFA
			// 
			this.TotOOPFA.Location = new System.Drawing.Point(160, 168);
			this.TotOOPFA.Maximum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.TotOOPFA.Name = "TotOOPFA";
			this.TotOOPFA.Size = new System.Drawing.Size(96, 20);
			this.TotOOPFA.TabIndex = 75;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(24, 168);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(136, 23);
			this.label15.TabIndex = 97;
			this.label15.Text = "Total OOP Feed A:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Total_IPF
			// 
			this.Total_IPF.Location = new System.Drawing.Point(160, 96);
			this.Total_IPF.Maximum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.Total_IPF.Name = "Total_IPF";
			this.Total_IPF.Size = new System.Drawing.Size(96, 20);
			this.Total_IPF.TabIndex = 71;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(24, 96);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(120, 23);
			this.label11.TabIndex = 96;
			this.label11.Text = "Total In Parlour Feed:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TotalMilkYield
			// 
			this.TotalMilkYield.Location = new System.Drawing.Point(416, 48);
			this.TotalMilkYield.Maximum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.TotalMilkYield.Name = "TotalMilkYield";
			this.TotalMilkYield.Size = new System.Drawing.Size(88, 20);
			this.TotalMilkYield.TabIndex = 78;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(280, 48);
			this.label10.Name = "label10";
			this.label10.TabIndex = 95;
			this.label10.Text = "Total Milk Yield:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(280, 120);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(88, 23);
			this.label16.TabIndex = 94;
			this.label16.Text = "Tag Code :";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TagCode
			// 
			this.TagCode.Location = new System.Drawing.Point(384, 120);
			this.TagCode.MaxLength = 16;
			this.TagCode.Name = "TagCode";
			this.TagCode.Size = new System.Drawing.Size(120, 20);
			this.TagCode.TabIndex = 81;
			this.TagCode.Text = "0000000000000000";
			this.TagCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TagCode_KeyPress);
			// 
			// CowName
			// 
			this.CowName.Location = new System.Drawing.Point(384, 96);
			this.CowName.Name = "CowName";
			this.CowName.Size = new System.Drawing.Size(120, 20);
			this.CowName.TabIndex = 80;
			this.CowName.Text = "No Name";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(280, 96);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(72, 24);
			this.label14.TabIndex = 93;
			this.label14.Text = "Cow Name :";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.DueAI);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.MasDays);
			this.groupBox2.Controls.Add(this.AI);
			this.groupBox2.Controls.Add(this.MAS);
			this.groupBox2.Controls.Add(this.SLOW);
			this.groupBox2.Controls.Add(this.VET);
			this.groupBox2.Controls.Add(this.DRY);
			this.groupBox2.Controls.Add(this.TST);
			this.groupBox2.Controls.Add(this.BULL);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 232);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(512, 96);
			this.groupBox2.TabIndex = 92;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Warnings";
			// 
			// DueAI
			// 
			this.DueAI.Location = new System.Drawing.Point(424, 48);
			this.DueAI.Name = "DueAI";
			this.DueAI.Size = new System.Drawing.Size(64, 20);
			this.DueAI.TabIndex = 24;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(320, 48);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(88, 23);
			this.label13.TabIndex = 19;
			this.label13.Text = "Due AI";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(320, 24);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(88, 23);
			this.label12.TabIndex = 18;
			this.label12.Text = "Mastitis Days:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MasDays
			// 
			this.MasDays.Enabled = false;
			this.MasDays.Location = new System.Drawing.Point(424, 24);
			this.MasDays.Name = "MasDays";
			this.MasDays.Size = new System.Drawing.Size(64, 20);
			this.MasDays.TabIndex = 23;
			// 
			// AI
			// 
			this.AI.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AI.Location = new System.Drawing.Point(32, 32);
			this.AI.Name = "AI";
			this.AI.Size = new System.Drawing.Size(48, 24);
			this.AI.TabIndex = 16;
			this.AI.Text = "AI";
			// 
			// MAS
			// 
			this.MAS.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MAS.Location = new System.Drawing.Point(224, 32);
			this.MAS.Name = "MAS";
			this.MAS.Size = new System.Drawing.Size(48, 24);
			this.MAS.TabIndex = 18;
			this.MAS.Text = "MAS";
			this.MAS.CheckedChanged += new System.EventHandler(this.MAS_CheckedChanged);
			// 
			// SLOW
			// 
			this.SLOW.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.SLOW.Location = new System.Drawing.Point(152, 32);
			this.SLOW.Name = "SLOW";
			this.SLOW.Size = new System.Drawing.Size(56, 24);
			this.SLOW.TabIndex = 21;
			this.SLOW.Text = "SLOW";
			// 
			// VET
			// 
			this.VET.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.VET.Location = new System.Drawing.Point(32, 56);
			this.VET.Name = "VET";
			this.VET.Size = new System.Drawing.Size(48, 24);
			this.VET.TabIndex = 17;
			this.VET.Text = "VET";
			// 
			// DRY
			// 
			this.DRY.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DRY.Location = new System.Drawing.Point(88, 32);
			this.DRY.Name = "DRY";
			this.DRY.Size = new System.Drawing.Size(48, 24);
			this.DRY.TabIndex = 19;
			this.DRY.Text = "DRY";
			// 
			// TST
			// 
			this.TST.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.TST.Location = new System.Drawing.Point(88, 56);
			this.TST.Name = "TST";
			this.TST.Size = new System.Drawing.Size(48, 24);
			this.TST.TabIndex = 20;
			this.TST.Text = "TST";
			// 
			// BULL
			// 
			this.BULL.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BULL.Location = new System.Drawing.Point(152, 56);
			this.BULL.Name = "BULL";
			this.BULL.Size = new System.Drawing.Size(48, 24);
			this.BULL.TabIndex = 22;
			this.BULL.Text = "BULL";
			// 
			// Lact
			// 
			this.Lact.Location = new System.Drawing.Point(416, 72);
			this.Lact.Maximum = new System.Decimal(new int[] {
			99,
			0,
			0,
			0});
			this.Lact.Name = "Lact";
			this.Lact.Size = new System.Drawing.Size(88, 20);
			this.Lact.TabIndex = 79;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(280, 72);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(128, 23);
			this.label8.TabIndex = 90;
			this.label8.Text = "Lactation Number :";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CalvDate
			// 
			this.CalvDate.CustomFormat = "dd/MM/yyyy";
			this.CalvDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.CalvDate.Location = new System.Drawing.Point(400, 144);
			this.CalvDate.MinDate = new System.DateTime(2002, 1, 1, 0, 0, 0, 0);
			this.CalvDate.Name = "CalvDate";
			this.CalvDate.Size = new System.Drawing.Size(104, 20);
			this.CalvDate.TabIndex = 82;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(280, 144);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 23);
			this.label7.TabIndex = 89;
			this.label7.Text = "Calving Date :";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MilkYield
			// 
			this.MilkYield.DecimalPlaces = 2;
			this.MilkYield.Increment = new System.Decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.MilkYield.Location = new System.Drawing.Point(416, 24);
			this.MilkYield.Name = "MilkYield";
			this.MilkYield.Size = new System.Drawing.Size(88, 20);
			this.MilkYield.TabIndex = 77;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(280, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(128, 23);
			this.label6.TabIndex = 88;
			this.label6.Text = "Milk Yield :";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OOPFB
			// 
			this.OOPFB.DecimalPlaces = 2;
			this.OOPFB.Increment = new System.Decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.OOPFB.Location = new System.Drawing.Point(160, 144);
			this.OOPFB.Name = "OOPFB";
			this.OOPFB.Size = new System.Drawing.Size(96, 20);
			this.OOPFB.TabIndex = 74;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 144);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(128, 23);
			this.label5.TabIndex = 87;
			this.label5.Text = "Out of Parlour Feed  B :";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OOPFA
			// 
			this.OOPFA.DecimalPlaces = 2;
			this.OOPFA.Increment = new System.Decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.OOPFA.Location = new System.Drawing.Point(160, 120);
			this.OOPFA.Name = "OOPFA";
			this.OOPFA.Size = new System.Drawing.Size(96, 20);
			this.OOPFA.TabIndex = 73;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 23);
			this.label4.TabIndex = 86;
			this.label4.Text = "Out of Parlour Feed  A :";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IPF
			// 
			this.IPF.DecimalPlaces = 2;
			this.IPF.Increment = new System.Decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.IPF.Location = new System.Drawing.Point(160, 72);
			this.IPF.Name = "IPF";
			this.IPF.Size = new System.Drawing.Size(96, 20);
			this.IPF.TabIndex = 70;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 24);
			this.label2.TabIndex = 72;
			this.label2.Text = "Cow Group :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CowGroup
			// 
			this.CowGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CowGroup.Location = new System.Drawing.Point(112, 48);
			this.CowGroup.Name = "CowGroup";
			this.CowGroup.Size = new System.Drawing.Size(144, 21);
			this.CowGroup.TabIndex = 68;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 69;
			this.label1.Text = "Cow Number :";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(152, 23);
			this.label3.TabIndex = 83;
			this.label3.Text = "Daily In Parlour Feed  (Kgs):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// KeepVal
			// 
			this.KeepVal.Checked = true;
			this.KeepVal.CheckState = System.Windows.Forms.CheckState.Checked;
			this.KeepVal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.KeepVal.Location = new System.Drawing.Point(32, 360);
			this.KeepVal.Name = "KeepVal";
			this.KeepVal.Size = new System.Drawing.Size(152, 24);
			this.KeepVal.TabIndex = 91;
			this.KeepVal.Text = "Keep Values";
			// 
			// NewCows
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(530, 399);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.AddButton);
			this.Controls.Add(this.KeepVal);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewCows";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create New Cow(s)";
			this.Load += new System.EventHandler(this.NewCows_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OOPDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPAdjust)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TotOOPFB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TotOOPFA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Total_IPF)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TotalMilkYield)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DueAI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MasDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Lact)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MilkYield)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPFB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OOPFA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.IPF)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Returns CowValue unchanged if it is free; otherwise it warns and counts upward until
		/// CowExists is false. For example, if 12 and 13 are taken, 12 gives 14.
		/// </summary>
		private decimal GetNextCowNum(int CowValue)
		{
			if (CowData.CowExists(CowValue))
			{
				MessageBox.Show("There is already a Cow with the\r\ncurrently selected number in the database.\r\n\r\nTELLETIA Cowculator will select a greater one that is not in use");
				
				// If the Cow Exists, Then Increment it
				while (CowData.CowExists(CowValue))
				{
					CowValue++;
				}
			}
			return(CowValue);
		}

		private void NewCows_Load(object sender, System.EventArgs e)
		{
			// Exclusive upper bound for the number list: 1 to 9999 normally, or 1 to 999 when
			// Allow4Digit is false.
			int count = 10000;
			for(int i = 0;i < 16; i++)
			{
				// A group's position in this list equals its index i, which is why AddButton_Click
				// can store CowGroup.SelectedIndex directly as RawData.Group.
				CowGroup.Items.Add(i.ToString() + " - " + CowData.Settings.GetGroup(i).Name);
			}
			if(CowData.Settings.Allow4Digit == false)
			{
				count = 1000;
			}
			for(int i = 1;i < count; i++)
			{
				if(!CowData.CowExists(i))
				{
					CowNum.Items.Add(i.ToString());
				}
			}
			// Setting index 0 needs at least one free number in the list.
			CowNum.SelectedIndex = 0;
			CowGroup.SelectedIndex = 0;

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		public MK3SLINK.Cow GetCows()
		{
			return(CowData);
		}


		private void AddButton_Click(object sender, System.EventArgs e)
		{
			// This runs first so that the int.Parse calls below never get empty text.
			if(CowNum.Text == "")
			{
				MessageBox.Show("Warning No Cow Number Entered, Please enter a Cow Number","TELLETIA Cowculator");
				return;
			}

			// Check for duplicates
			if(CowData.CowExists(int.Parse(CowNum.Text)))
			{
				MessageBox.Show("Warning Cow Already Exists, Please change the Cow Number","TELLETIA Cowculator");
				return;
			}

			// The tag code must be exactly 16 characters. The key filter allows only digits, and
			// MaxLength stops at 16, so in practice this catches shorter entries.
			if(TagCode.Text.Length < 16 || TagCode.Text.Length > 16)
			{
				MessageBox.Show("Warning the Tag Code must be 16 digits in length","Error",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			// The combo box accepts typed numbers, not just list entries, so the range is checked
			// here: above 999 without Allow4Digit, and above 9999 in every case.
			if(!CowData.Settings.Allow4Digit)
			{
				if(int.Parse(CowNum.Text) > 999)
				{
					MessageBox.Show("Error the Cow number is greater than 999","Error",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return;
				}
			}
			if(int.Parse(CowNum.Text) > 9999)
			{
				MessageBox.Show("Error the Cow number is greater than 9999","Error",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			Application.DoEvents();
			// CreateCow returns the record for this number, which is filled below and only stored
			// by the SetCow call.
			MK3SLINK.Cow.Data RawData = CowData.CreateCow(int.Parse(CowNum.Text));

			PrevSelectIndex = CowNum.SelectedIndex;
			try	// Some stupid users update too quickly
			{
				// A typed number that matches no list entry leaves SelectedIndex at -1, so nothing
				// is removed. Any exception from RemoveAt is swallowed.
				if(CowNum.SelectedIndex >= 0)
				{
					CowNum.Items.RemoveAt(CowNum.SelectedIndex);
				}
			}
			catch
			{
			}
			
			RawData.Group= CowGroup.SelectedIndex;
			// The daily feed is entered in kilograms and converted by FromKgs using the
			// milkings-per-day and feed-per-unit settings.
			RawData.IP_Feed.FromKgs(CowData.Settings.MilkingsPerDAY,CowData.Settings.FeedPerUnit,(float)IPF.Value);
			
			RawData.OOP_Feed.FeedA = (float)OOPFA.Value;
			RawData.OOP_Feed.FeedB = (float)OOPFB.Value;
			RawData.Milk.MilkYield= (float)MilkYield.Value;
			RawData.CalvingDate = CalvDate.Value.ToShortDateString();
			// Lact has no decimal places, so its value prints as a whole number that int.Parse
			// accepts.
			RawData.Milk.Lactation= int.Parse(Lact.Value.ToString());
			
			RawData.Warnings.Ai = AI.Checked;
			RawData.Warnings.Vet= VET.Checked;
			RawData.Warnings.Mas = MAS.Checked;
			RawData.Warnings.Dry = DRY.Checked;
			RawData.Warnings.Test = TST.Checked;
			RawData.Warnings.Bull = BULL.Checked;
			RawData.Warnings.Slow = SLOW.Checked;
			RawData.Date = DateTime.Now.ToShortDateString();
			RawData.Name = CowName.Text;
			// Add the next record here.

			RawData.OOP_Feed.Days= int.Parse(OOPDays.Value.ToString());
			RawData.Warnings.MasDays = int.Parse(MasDays.Value.ToString());
			RawData.TagCode = TagCode.Text;
			RawData.Milk.TotalMilkYield = float.Parse(TotalMilkYield.Value.ToString());
			// Kilograms are turned into feed units, for example 500 with FeedPerUnit 2.5 gives
			// 200.
			RawData.IP_Feed.TotalInParlourFeed = float.Parse(Total_IPF.Value.ToString()) / CowData.Settings.FeedPerUnit;
			RawData.Warnings.DueAi = int.Parse(DueAI.Value.ToString());
			
			RawData.OOP_Feed.Adjust = float.Parse(OOPAdjust.Value.ToString());
			RawData.OOP_Feed.TotalA = float.Parse(TotOOPFA.Value.ToString());
			RawData.OOP_Feed.TotalB = float.Parse(TotOOPFB.Value.ToString());
			RawData.Date = DateTime.Now.ToShortDateString();
			// Saves the filled record together with a note that carries today's date.
			CowData.SetCow(RawData,"Cow created on " + DateTime.Now.ToShortDateString());

			// End of the stuff to Add; the list is empty once its last number is used.
			if (CowNum.Items.Count > 0)
				CowNum.SelectedIndex = 0;
			// Keep Values starts checked, so by default the entries carry over to the next cow.
			// Unchecking it resets every field to the defaults set in InitializeComponent.
			if(KeepVal.Checked == false)
			{
				// Now Clear
				CowGroup.SelectedIndex = 0;
				IPF.Value = 0;
				OOPFA.Value = 0;
				OOPFB.Value = 0;
				CalvDate.Value = DateTime.Now;
				Lact.Value = 0;
				MilkYield.Value = 0;

				AI.Checked = false;
				MAS.Checked = false;
				DRY.Checked = false;
				VET.Checked = false;
				TST.Checked = false;
				BULL.Checked = false;
				SLOW.Checked = false;
				CowName.Text = "No Name";
				TagCode.Text = "0000000000000000";
				OOPDays.Value = 0;
				MasDays.Value = 0;
				TotalMilkYield.Value = 0;
				Total_IPF.Value = 0;
				DueAI.Value = 0;
				OOPAdjust.Value = 0;
				TotOOPFA.Value = 0;
				TotOOPFB.Value = 0;
			}
		}

		private void MAS_CheckedChanged(object sender, System.EventArgs e)
		{
			// The mastitis days field starts disabled and can be edited only while MAS is ticked.
			MasDays.Enabled = MAS.Checked;
		}

		private void CowNum_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only digits, tab and backspace get through; any other key is marked handled and
			// dropped. Pasted text is cleaned by CowNum_TextChanged instead.
			if(! char.IsDigit(e.KeyChar) && e.KeyChar != AsciiChars.HorizontalTab && e.KeyChar != AsciiChars.Backspace) 
			{
				e.Handled = true;
			}
		}

		private void CowNum_TextChanged(object sender, System.EventArgs e)
		{
			if(CowNum.Text.Length > 0)
			{
				// Each assignment to Text raises TextChanged again, so the nested call rescans the
				// shortened string. For example, "1a2" becomes "12".
				for(int i = 0;i < CowNum.Text.Length; i++)
				{
					if(! char.IsDigit(CowNum.Text,i))
					{
						CowNum.Text = CowNum.Text.Remove(i,1);
					}
				}
			}
		}

		private void TagCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Same filter as the cow number, which keeps the tag code to digits up to its
			// MaxLength of 16.
			if(! char.IsDigit(e.KeyChar) && e.KeyChar != AsciiChars.HorizontalTab && e.KeyChar != AsciiChars.Backspace) 
			{
				e.Handled = true;
			}
		}
	}
}
