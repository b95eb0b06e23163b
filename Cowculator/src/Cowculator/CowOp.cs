/*
 * Shows sixteen cow groups in a list on the left and the cows of the chosen group on the right. A
 * right-click menu moves the selected cows to another group, and a search box finds cows by
 * number, tag code or milk yield. Choosing a group rebuilds the cow list from CowData through
 * FilterCows and highlights the cow held in Selected. So a number or tag search only sets Selected
 * and selects the cow's group, and the group-change handler does the display. The menu and the
 * group list are built by the same loop, so each item's index is its group number.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using MK3SLINK;

namespace Cowculator
{
	public class CowOp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ListView listView2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.RadioButton GoSearch_CowNumber;
		private System.Windows.Forms.RadioButton GoSearch_TagCode;
		private System.Windows.Forms.Button GoSearchButton;
		private System.Windows.Forms.RadioButton GoSearch_AboveMY;
		private System.Windows.Forms.RadioButton GoSearch_BelowMY;
		private System.Windows.Forms.CheckBox checkBox_IncDryCows;
		/// <summary>
		/// The herd being edited, replaced by the constructor argument; GetCows hands back this
		/// same object so the caller sees the group moves.
		/// </summary>
		private MK3SLINK.Cow CowData = new Cow();
		/// <summary>
		/// Filled in CowOp_Load with one item per group; MoveMenu_Click uses the clicked item's
		/// Index as the target group number.
		/// </summary>
		private System.Windows.Forms.ContextMenu MoveMenu = new ContextMenu();
		/// <summary>
		/// Index of the group shown on the right, updated on every group change.
		/// </summary>
		private int CurrentGroup = 0;
		/// <summary>
		/// Cow number to highlight the next time the group list refreshes; -1 means none, and
		/// listView1_SelectedIndexChanged resets it after use.
		/// </summary>
		private int Selected = -1;
		/// <summary>
		/// Result of the latest FilterCows call, read by index through NumCows and GetCow.
		/// </summary>
		private MK3SLINK.Cow Filter = new Cow();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CowOp(MK3SLINK.Cow CowInfo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Assigned after InitializeComponent, so the Cow built by the field initialiser is
			// discarded.
			CowData = CowInfo;
		}
		public MK3SLINK.Cow GetCows()
		{
			return CowData;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CowOp));
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.listView2 = new System.Windows.Forms.ListView();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.GoSearch_BelowMY = new System.Windows.Forms.RadioButton();
			this.GoSearch_AboveMY = new System.Windows.Forms.RadioButton();
			this.GoSearchButton = new System.Windows.Forms.Button();
			this.GoSearch_TagCode = new System.Windows.Forms.RadioButton();
			this.GoSearch_CowNumber = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkBox_IncDryCows = new System.Windows.Forms.CheckBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1});
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(8, 24);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(176, 280);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 170;
			// 
			// listView2
			// 
			this.listView2.HideSelection = false;
			this.listView2.Location = new System.Drawing.Point(192, 24);
			this.listView2.Name = "listView2";
			this.listView2.Size = new System.Drawing.Size(320, 152);
			this.listView2.TabIndex = 1;
			this.listView2.View = System.Windows.Forms.View.LargeIcon;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Group :";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(192, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(232, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Cows In Selected Group :";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBox_IncDryCows);
			this.groupBox2.Controls.Add(this.GoSearch_BelowMY);
			this.groupBox2.Controls.Add(this.GoSearch_AboveMY);
			this.groupBox2.Controls.Add(this.GoSearchButton);
			this.groupBox2.Controls.Add(this.GoSearch_TagCode);
			this.groupBox2.Controls.Add(this.GoSearch_CowNumber);
			this.groupBox2.Controls.Add(this.textBox1);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox2.Location = new System.Drawing.Point(192, 176);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 128);
			this.groupBox2.TabIndex = 5;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Search Options";
			// 
			// GoSearch_BelowMY
			// 
			this.GoSearch_BelowMY.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.GoSearch_BelowMY.Location = new System.Drawing.Point(120, 72);
			this.GoSearch_BelowMY.Name = "GoSearch_BelowMY";
			this.GoSearch_BelowMY.Size = new System.Drawing.Size(144, 24);
			this.GoSearch_BelowMY.TabIndex = 6;
			this.GoSearch_BelowMY.Text = "Below x.xx Milk Yield";
			this.GoSearch_BelowMY.CheckedChanged += new System.EventHandler(this.GoSearch_AboveMY_CheckedChanged);
			// 
			// GoSearch_AboveMY
			// 
			this.GoSearch_AboveMY.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.GoSearch_AboveMY.Location = new System.Drawing.Point(120, 48);
			this.GoSearch_AboveMY.Name = "GoSearch_AboveMY";
			this.GoSearch_AboveMY.Size = new System.Drawing.Size(136, 24);
			this.GoSearch_AboveMY.TabIndex = 5;
			this.GoSearch_AboveMY.Text = "Above x.xx Milk Yield";
			this.GoSearch_AboveMY.CheckedChanged += new System.EventHandler(this.GoSearch_AboveMY_CheckedChanged);
			// 
			// GoSearchButton
			// 
			this.GoSearchButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.GoSearchButton.Location = new System.Drawing.Point(224, 16);
			this.GoSearchButton.Name = "GoSearchButton";
			this.GoSearchButton.TabIndex = 4;
			this.GoSearchButton.Text = "Search";
			this.GoSearchButton.Click += new System.EventHandler(this.GoSearchButton_Click);
			// 
			// GoSearch_TagCode
			// 
			this.GoSearch_TagCode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.GoSearch_TagCode.Location = new System.Drawing.Point(8, 72);
			this.GoSearch_TagCode.Name = "GoSearch_TagCode";
			this.GoSearch_TagCode.TabIndex = 3;
			this.GoSearch_TagCode.Text = "Tag Code";
			this.GoSearch_TagCode.CheckedChanged += new System.EventHandler(this.GoSearch_TagCode_CheckedChanged);
			// 
			// GoSearch_CowNumber
			// 
			this.GoSearch_CowNumber.Checked = true;
			this.GoSearch_CowNumber.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.GoSearch_CowNumber.Location = new System.Drawing.Point(8, 48);
			this.GoSearch_CowNumber.Name = "GoSearch_CowNumber";
			this.GoSearch_CowNumber.TabIndex = 2;
			this.GoSearch_CowNumber.TabStop = true;
			this.GoSearch_CowNumber.Text = "Cow Number";
			this.GoSearch_CowNumber.CheckedChanged += new System.EventHandler(this.GoSearch_CowNumber_CheckedChanged);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(8, 16);
			this.textBox1.MaxLength = 4;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(208, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "0000";
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			// 
			// checkBox_IncDryCows
			// 
			this.checkBox_IncDryCows.Location = new System.Drawing.Point(8, 104);
			this.checkBox_IncDryCows.Name = "checkBox_IncDryCows";
			this.checkBox_IncDryCows.Size = new System.Drawing.Size(296, 16);
			this.checkBox_IncDryCows.TabIndex = 7;
			this.checkBox_IncDryCows.Text = "Include Dry Cows in Search";
			// 
			// CowOp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(522, 309);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listView2);
			this.Controls.Add(this.listView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CowOp";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cow Operations";
			this.Load += new System.EventHandler(this.CowOp_Load);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CowOp_Load(object sender, System.EventArgs e)
		{
			int loop;
			Cow.settings.groups Detail;

			//
			//  For Every Group Add the Group name to the "Groups" Listview
			//
			for (loop = 0; loop < 16; loop++)
			{
				Detail = CowData.Settings.GetGroup(loop);
				MoveMenu.MenuItems.Add(loop.ToString()+" - "+Detail.Name, new System.EventHandler(this.MoveMenu_Click));
				listView1.Items.Add(loop.ToString()+" - "+Detail.Name);
			}
				
			listView2.ContextMenu = MoveMenu;
			Filter = CowData.FilterCows(Cow.SearchCol.Group,0);
			for (loop = 0; loop < Filter.NumCows(); loop++)
			{
				// Cow numbers are shown padded to four digits, e.g. 7 becomes "0007";
				// MoveMenu_Click parses this text back with Int32.Parse.
				listView2.Items.Add(Filter.GetCow(loop).Cow.ToString("0000"));
			}
			// Selecting the first group raises listView1_SelectedIndexChanged, which sets
			// CurrentGroup for group 0.
			listView1.Items[0].Selected =true;
			listView2.Sorting = SortOrder.Ascending;
			label3.Text = "Cows In Group "+listView1.Items[0].Text+" : ";
		}

		/// <summary>
		/// Each selected cow is rebuilt with CreateCow from its number, given the clicked item's
		/// index as its group, and written with SetCow and a log text. E.g. cow 0042 moved from
		/// group 3 with item "5 - …" is logged as "Cow moved from 3 to 5". The target group is then
		/// selected so the right-hand list shows where the cows went.
		/// </summary>
		private void MoveMenu_Click(object sender, System.EventArgs e)
		{
			int From = 0;
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			Cow.Data CowInfo;
			MenuItem Menu = (MenuItem)sender;
			for (int loop=0; loop < this.listView2.SelectedItems.Count; loop++)
			{
				CowInfo = CowData.CreateCow(Int32.Parse(this.listView2.SelectedItems[loop].Text));
				From = CowInfo.Group;
				CowInfo.Group = Menu.Index;
				CowData.SetCow(CowInfo, "Cow moved from "+From.ToString()+" to "+Menu.Index.ToString());
				// Lets the window repaint between writes when many cows are selected.
				System.Windows.Forms.Application.DoEvents();
			}
			this.listView1.Items[Menu.Index].Selected = true;
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index=0;
			// The event also fires when the old item is deselected, at which point nothing is
			// selected yet.
			if (this.listView1.SelectedItems.Count == 0)
				return;
			// MultiSelect is off, so at most one group is selected.
			int Group = this.listView1.SelectedIndices[0];
			this.listView2.Items.Clear();
			Filter = CowData.FilterCows(Cow.SearchCol.Group,Group);
			for (int loop = 0; loop < Filter.NumCows(); loop++)
			{
				index = this.listView2.Items.Add(Filter.GetCow(loop).Cow.ToString("0000")).Index;
				// Highlights and scrolls to the cow found by a search, if it is in this group.
				if (Selected == Filter.GetCow(loop).Cow)
				{
					this.listView2.Items[index].Selected = true;
					this.listView2.Items[index].EnsureVisible();
				}
			}
			this.listView2.Sorting = SortOrder.Ascending;
			CurrentGroup = this.listView1.SelectedItems[0].Index;
			this.label3.Text = "Cows In Group "+this.listView1.SelectedItems[0].Text+" : ";
			Selected = -1;
		}

		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Every key is swallowed unless a rule below lets it through: digits, backspace (8)
			// and other control keys.
			e.Handled = true;
			if (char.IsDigit(e.KeyChar) || (e.KeyChar == (char)8) || char.IsControl(e.KeyChar) == true)
				e.Handled = false;
			// In either yield mode, one decimal point is also allowed; a second '.' in "12.5" is
			// rejected.
			if (GoSearch_AboveMY.Checked == true || GoSearch_BelowMY.Checked == true)
				if (e.KeyChar == '.' && this.textBox1.Text.IndexOf('.') == -1)
					e.Handled = false;
		}

		private void GoSearchButton_Click(object sender, System.EventArgs e)
		{
			MK3SLINK.Cow.Data TempCowData = new Cow.Data();
			Cursor.Current = Cursors.WaitCursor;
			if (this.GoSearch_CowNumber.Checked == true)
			{
				int location, Number;
				// A box with no number in it matches no cow.
				if (!Int32.TryParse(this.textBox1.Text, out Number))
					Number = -1;
				// A plain scan; if nothing matches, location ends equal to NumCows, which is the
				// not-found test below.
				for (location = 0; location < CowData.NumCows(); location++)
				{
					if (CowData.GetCow(location).Cow.Equals(Number))
					{
						TempCowData = CowData.GetCow(location);
						break;
					}
				}
				if (location == CowData.NumCows())
				{
					MessageBox.Show("Could not find the Entered Cow number", "TELLETIA Cowculator");
				}
				else
				{
					Selected = TempCowData.Cow;
					// The cow's Group indexes the sixteen-item group list; selecting it triggers
					// the refresh that highlights Selected.
					this.listView1.Items[TempCowData.Group].Selected = true;
				}

			}
			else if (this.GoSearch_TagCode.Checked == true)
			{
				int location;
				for (location = 0; location < CowData.NumCows(); location++)
				{
					// Exact string match against the whole text box, including its leading zeros.
					if (CowData.GetCow(location).TagCode.Equals(this.textBox1.Text))
					{
						TempCowData = CowData.GetCow(location);
						break;
					}
				}
				if (location == CowData.NumCows())
				{
					MessageBox.Show("Could not find the Entered Cow number", "TELLETIA Cowculator");
				}
				else
				{
					Selected = TempCowData.Cow;
					this.listView1.Items[TempCowData.Group].Selected = true;
				}
			}
			else if (this.GoSearch_AboveMY.Checked == true)
			{
				this.label3.Text = "Cows with Yields Above "+this.textBox1.Text;
				this.listView2.Items.Clear();
				// A box with no number in it (empty, or a lone point) finds no cows.
				float Yield;
				if (!float.TryParse(this.textBox1.Text, out Yield))
					Yield = float.NaN;
				// NaN is passed when the text is not a number, e.g. a lone ".".
				Filter = CowData.FilterCows(Cow.SearchCol.AboveMilkYield, Yield);
				for (int loop = 0; loop < Filter.NumCows(); loop++)
				{
					// Dry cows are left out unless the checkbox is ticked.
					if (this.checkBox_IncDryCows.Checked == true || ((this.checkBox_IncDryCows.Checked == false) && (Filter.GetCow(loop).Warnings.Dry == false)))
						this.listView2.Items.Add(Filter.GetCow(loop).Cow.ToString("0000"));
				}
				if (listView2.Items.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("Could not find any Cows", "TelleTia Cowculator");
				}
			}
			else if (this.GoSearch_BelowMY.Checked == true)
			{
				this.label3.Text = "Cows with Yields Below "+this.textBox1.Text;
				this.listView2.Items.Clear();
				float Yield;
				if (!float.TryParse(this.textBox1.Text, out Yield))
					Yield = float.NaN;
				Filter = CowData.FilterCows(Cow.SearchCol.BelowMilkYield, Yield);
				for (int loop = 0; loop < Filter.NumCows(); loop++)
				{
					if (this.checkBox_IncDryCows.Checked == true || ((this.checkBox_IncDryCows.Checked == false) && (Filter.GetCow(loop).Warnings.Dry == false)))
						this.listView2.Items.Add(Filter.GetCow(loop).Cow.ToString("0000"));
				}
				if (listView2.Items.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("Could not find any Cows", "TelleTia Cowculator");
				}
			}
			Cursor.Current = Cursors.Arrow;
		}

		private void GoSearch_CowNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			// Resets to a four-digit placeholder matching the "0000" display format.
			this.textBox1.Text = "0000";
			this.textBox1.MaxLength = 4;
		}

		private void GoSearch_TagCode_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBox1.Text = "0000000000000000";
			this.textBox1.MaxLength = 16;
		}

		/// <summary>
		/// Also wired to GoSearch_BelowMY, so both yield modes share the "00.00" placeholder and a
		/// limit of five characters.
		/// </summary>
		private void GoSearch_AboveMY_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBox1.Text = "00.00";
			this.textBox1.MaxLength = 5;
		}
	}
}
