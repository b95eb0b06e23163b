/*
 * Edits the feeding settings of one cow group at a time, reading and writing Settings.Groups of
 * the Cow given to the constructor. The constructor fills the group list, and selecting an entry
 * loads that group into the controls and shows the milk average and count of its non-dry cows.
 * Every edit control's change handler sets HasChanges. Switching groups offers to save the edits
 * before loading the next group, OK saves the group on screen and closes, and Cancel only closes.
 * The caller reads the result back through GetCows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using MK3SLINK;

namespace Cowculator
    {
    /// <summary>
    /// Edits one of sixteen cow groups at a time, writing into the Settings.Groups of the Cow
    /// passed to the constructor. GetCows returns that same instance.
    /// </summary>
    public class AdvEditGroups : System.Windows.Forms.Form
        {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.NumericUpDown Man0;
        private System.Windows.Forms.TextBox Group0;

        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown Min0;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label Avg0;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown Max0;
        private System.Windows.Forms.NumericUpDown cRate0;
        private System.Windows.Forms.Button EditCancelButton;
        private System.Windows.Forms.Label Tot0;
        private System.Windows.Forms.CheckBox maxFeedCheckBox0;
        private System.Windows.Forms.NumericUpDown maxFeedAdjustNumericUpDown0;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox groupSelectionComboBox;
        private System.Windows.Forms.CheckBox CalculateRations0;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBox_IP_OOP_Percentage_Split_Enable;
        private System.Windows.Forms.NumericUpDown numericUpDown_IP_OOP_Percentage_Split_Value;
        private System.Windows.Forms.Label label_IP_OOP_Percentage_Split_OOP_Value;

        /// <summary>
        /// The constructor replaces this default value with the caller's Cow before any group is
        /// read.
        /// </summary>
        private Cow CowData = new Cow();

        /// <summary>
        /// Dirty flag for the group on screen. Every change handler sets it, and the group-loading
        /// handler clears it at its end. It is read only when the user switches groups; OK saves
        /// whether it is set or not.
        /// </summary>
        private bool HasChanges = false;
        /// <summary>
        /// Index in Settings.Groups that SaveGroup writes to. During a selection change it still
        /// holds the previous index until after the optional save.
        /// </summary>
        private int SelectedGroup = 0;
        private System.ComponentModel.Container components = null;

        public AdvEditGroups(Cow CowData)
            {
            InitializeComponent();
            // Must run after InitializeComponent and before SelectedIndex is set, because the
            // selection handler reads CowData.
            this.CowData = CowData;
            Cursor OldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            groupSelectionComboBox.Items.Clear();
            // Assumes Settings.Groups holds at least sixteen entries. Item i of the list maps to
            // Groups[i].
            for (int i = 0;i < 16;i++)
                {
                // The item text is the index, a dash and the group name. For example, group 3
                // named High shows as "3 - High". The list is built only here, so renaming a group
                // does not change its entry.
                groupSelectionComboBox.Items.Add(i.ToString() + " - " + this.CowData.Settings.Groups[i].Name);
                }

            // Setting the index raises SelectedIndexChanged, which loads group 0 into the
            // controls. HasChanges is still false here, so no save prompt appears.
            groupSelectionComboBox.SelectedIndex = 0;
            this.Cursor = OldCursor;
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            
            base.Dispose(disposing);
            }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout code. All NumericUpDowns keep their default Minimum and Maximum. Each
        /// edit control's change event is wired to a handler that sets HasChanges.
        /// </summary>
        private void InitializeComponent()
            {
            this.label1 = new System.Windows.Forms.Label();
            this.OkButton = new System.Windows.Forms.Button();
            this.EditCancelButton = new System.Windows.Forms.Button();
            this.Man0 = new System.Windows.Forms.NumericUpDown();
            this.Group0 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.Min0 = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.Max0 = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.cRate0 = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.Avg0 = new System.Windows.Forms.Label();
            this.Tot0 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.maxFeedCheckBox0 = new System.Windows.Forms.CheckBox();
            this.maxFeedAdjustNumericUpDown0 = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CalculateRations0 = new System.Windows.Forms.CheckBox();
            this.groupSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox_IP_OOP_Percentage_Split_Enable = new System.Windows.Forms.CheckBox();
            this.numericUpDown_IP_OOP_Percentage_Split_Value = new System.Windows.Forms.NumericUpDown();
            this.label_IP_OOP_Percentage_Split_OOP_Value = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Man0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Max0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cRate0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxFeedAdjustNumericUpDown0)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IP_OOP_Percentage_Split_Value)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // OkButton
            // 
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OkButton.Location = new System.Drawing.Point(328, 304);
            this.OkButton.Name = "OkButton";
            this.OkButton.TabIndex = 81;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // EditCancelButton
            // 
            this.EditCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EditCancelButton.Location = new System.Drawing.Point(424, 304);
            this.EditCancelButton.Name = "EditCancelButton";
            this.EditCancelButton.TabIndex = 82;
            this.EditCancelButton.Text = "Cancel";
            this.EditCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // Man0
            // 
            this.Man0.DecimalPlaces = 2;
            this.Man0.Location = new System.Drawing.Point(104, 80);
            this.Man0.Name = "Man0";
            this.Man0.Size = new System.Drawing.Size(48, 20);
            this.Man0.TabIndex = 17;
            this.Man0.ValueChanged += new System.EventHandler(this.Man0_ValueChanged);
            // 
            // Group0
            // 
            this.Group0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Group0.Location = new System.Drawing.Point(128, 24);
            this.Group0.Name = "Group0";
            this.Group0.Size = new System.Drawing.Size(200, 20);
            this.Group0.TabIndex = 1;
            this.Group0.Text = "";
            this.Group0.TextChanged += new System.EventHandler(this.Group0_TextChanged);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(24, 80);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(72, 24);
            this.label18.TabIndex = 51;
            this.label18.Text = "M+";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Min0
            // 
            this.Min0.DecimalPlaces = 2;
            this.Min0.Location = new System.Drawing.Point(432, 48);
            this.Min0.Name = "Min0";
            this.Min0.Size = new System.Drawing.Size(48, 20);
            this.Min0.TabIndex = 33;
            this.Min0.ValueChanged += new System.EventHandler(this.Min0_ValueChanged);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(352, 48);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(64, 24);
            this.label19.TabIndex = 68;
            this.label19.Text = "Min Feed";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Max0
            // 
            this.Max0.DecimalPlaces = 2;
            this.Max0.Location = new System.Drawing.Point(432, 80);
            this.Max0.Name = "Max0";
            this.Max0.Size = new System.Drawing.Size(48, 20);
            this.Max0.TabIndex = 49;
            this.Max0.ValueChanged += new System.EventHandler(this.Max0_ValueChanged);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(352, 80);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(56, 23);
            this.label20.TabIndex = 85;
            this.label20.Text = "Max Feed";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cRate0
            // 
            this.cRate0.DecimalPlaces = 2;
            this.cRate0.Location = new System.Drawing.Point(432, 16);
            this.cRate0.Name = "cRate0";
            this.cRate0.Size = new System.Drawing.Size(48, 20);
            this.cRate0.TabIndex = 65;
            this.cRate0.ValueChanged += new System.EventHandler(this.cRate0_ValueChanged);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(352, 16);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(64, 24);
            this.label21.TabIndex = 102;
            this.label21.Text = "Conc Rate";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Avg0
            // 
            this.Avg0.Location = new System.Drawing.Point(128, 56);
            this.Avg0.Name = "Avg0";
            this.Avg0.Size = new System.Drawing.Size(56, 24);
            this.Avg0.TabIndex = 117;
            this.Avg0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Tot0
            // 
            this.Tot0.Location = new System.Drawing.Point(360, 56);
            this.Tot0.Name = "Tot0";
            this.Tot0.Size = new System.Drawing.Size(56, 24);
            this.Tot0.TabIndex = 133;
            this.Tot0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 23);
            this.label2.TabIndex = 135;
            this.label2.Text = "Average Milk";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(248, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 23);
            this.label3.TabIndex = 136;
            this.label3.Text = "Total Cows";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(24, 16);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(88, 16);
            this.label24.TabIndex = 153;
            this.label24.Text = "Group Number:";
            // 
            // maxFeedCheckBox0
            // 
            this.maxFeedCheckBox0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.maxFeedCheckBox0.Location = new System.Drawing.Point(24, 48);
            this.maxFeedCheckBox0.Name = "maxFeedCheckBox0";
            this.maxFeedCheckBox0.Size = new System.Drawing.Size(168, 24);
            this.maxFeedCheckBox0.TabIndex = 155;
            this.maxFeedCheckBox0.Text = "Max Feed Adjust. (Percentage)";
            this.maxFeedCheckBox0.CheckedChanged += new System.EventHandler(this.maxFeedCheckBox0_CheckedChanged);
            // 
            // maxFeedAdjustNumericUpDown0
            // 
            this.maxFeedAdjustNumericUpDown0.Location = new System.Drawing.Point(200, 48);
            this.maxFeedAdjustNumericUpDown0.Name = "maxFeedAdjustNumericUpDown0";
            this.maxFeedAdjustNumericUpDown0.Size = new System.Drawing.Size(48, 20);
            this.maxFeedAdjustNumericUpDown0.TabIndex = 171;
            this.maxFeedAdjustNumericUpDown0.ValueChanged += new System.EventHandler(this.maxFeedAdjustNumericUpDown0_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Group0);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.Tot0);
            this.groupBox1.Controls.Add(this.Avg0);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Location = new System.Drawing.Point(16, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(496, 96);
            this.groupBox1.TabIndex = 172;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Group Information";
            // 
            // CalculateRations0
            // 
            this.CalculateRations0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CalculateRations0.Location = new System.Drawing.Point(16, 16);
            this.CalculateRations0.Name = "CalculateRations0";
            this.CalculateRations0.Size = new System.Drawing.Size(128, 24);
            this.CalculateRations0.TabIndex = 173;
            this.CalculateRations0.Text = "Calculate Rations";
            this.CalculateRations0.CheckedChanged += new System.EventHandler(this.CalculateRations0_CheckedChanged);
            // 
            // groupSelectionComboBox
            // 
            this.groupSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupSelectionComboBox.Location = new System.Drawing.Point(128, 8);
            this.groupSelectionComboBox.Name = "groupSelectionComboBox";
            this.groupSelectionComboBox.Size = new System.Drawing.Size(152, 21);
            this.groupSelectionComboBox.TabIndex = 173;
            this.groupSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.groupSelectionComboBox_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label_IP_OOP_Percentage_Split_OOP_Value);
            this.groupBox2.Controls.Add(this.checkBox_IP_OOP_Percentage_Split_Enable);
            this.groupBox2.Controls.Add(this.numericUpDown_IP_OOP_Percentage_Split_Value);
            this.groupBox2.Controls.Add(this.CalculateRations0);
            this.groupBox2.Controls.Add(this.Man0);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.Min0);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.Max0);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.cRate0);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.maxFeedCheckBox0);
            this.groupBox2.Controls.Add(this.maxFeedAdjustNumericUpDown0);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Location = new System.Drawing.Point(16, 152);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(496, 144);
            this.groupBox2.TabIndex = 174;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ration Information";
            // 
            // checkBox_IP_OOP_Percentage_Split_Enable
            // 
            this.checkBox_IP_OOP_Percentage_Split_Enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_IP_OOP_Percentage_Split_Enable.Location = new System.Drawing.Point(24, 112);
            this.checkBox_IP_OOP_Percentage_Split_Enable.Name = "checkBox_IP_OOP_Percentage_Split_Enable";
            this.checkBox_IP_OOP_Percentage_Split_Enable.Size = new System.Drawing.Size(168, 24);
            this.checkBox_IP_OOP_Percentage_Split_Enable.TabIndex = 175;
            this.checkBox_IP_OOP_Percentage_Split_Enable.Text = "In Parlour / Out of Parlour Split";
            this.checkBox_IP_OOP_Percentage_Split_Enable.CheckedChanged += new System.EventHandler(this.checkBox_IP_OOP_Percentage_Split_Enable_CheckedChanged);
            // 
            // numericUpDown_IP_OOP_Percentage_Split_Value
            // 
            this.numericUpDown_IP_OOP_Percentage_Split_Value.Location = new System.Drawing.Point(200, 112);
            this.numericUpDown_IP_OOP_Percentage_Split_Value.Name = "numericUpDown_IP_OOP_Percentage_Split_Value";
            this.numericUpDown_IP_OOP_Percentage_Split_Value.Size = new System.Drawing.Size(48, 20);
            this.numericUpDown_IP_OOP_Percentage_Split_Value.TabIndex = 176;
            this.numericUpDown_IP_OOP_Percentage_Split_Value.ValueChanged += new System.EventHandler(this.numericUpDown_IP_OOP_Percentage_Split_Value_ValueChanged);
            // 
            // label_IP_OOP_Percentage_Split_OOP_Value
            // 
            this.label_IP_OOP_Percentage_Split_OOP_Value.Location = new System.Drawing.Point(256, 112);
            this.label_IP_OOP_Percentage_Split_OOP_Value.Name = "label_IP_OOP_Percentage_Split_OOP_Value";
            this.label_IP_OOP_Percentage_Split_OOP_Value.Size = new System.Drawing.Size(100, 24);
            this.label_IP_OOP_Percentage_Split_OOP_Value.TabIndex = 177;
            this.label_IP_OOP_Percentage_Split_OOP_Value.Text = "% / 0 %";
            this.label_IP_OOP_Percentage_Split_OOP_Value.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AdvEditGroups
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(522, 334);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupSelectionComboBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.EditCancelButton);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvEditGroups";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit Groups";
            this.Load += new System.EventHandler(this.EditGroups_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Man0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Max0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cRate0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxFeedAdjustNumericUpDown0)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IP_OOP_Percentage_Split_Value)).EndInit();
            this.ResumeLayout(false);

            }
        #endregion

        private void EditGroups_Load(object sender, System.EventArgs e)
            {

            }

        /// <summary>
        /// Closes without saving the current group. Groups already saved on a switch stay changed
        /// in CowData.
        /// </summary>
        private void CancelButton_Click(object sender, System.EventArgs e)
            {
            Close();
            }
        /// <summary>
        /// Returns the CowData field set in the constructor. Call it after the form closes to pick
        /// up the groups written by SaveGroup.
        /// </summary>
        public Cow GetCows()
            {
            return CowData;
            }

        /// <summary>
        /// Writes the controls into the group at SelectedGroup. SelectedGroup must still name the
        /// group the controls were loaded from.
        /// </summary>
        private void SaveGroup()
            {
            CowData.Settings.Groups[SelectedGroup].Name = Group0.Text;
            CowData.Settings.Groups[SelectedGroup].CalculateRations = CalculateRations0.Checked;
            // The decimal is converted through text, and float.Parse uses the same current culture
            // as ToString, so the separator round-trips. For example, 1.25 becomes "1.25" and then
            // 1.25f.
            CowData.Settings.Groups[SelectedGroup].mPlus = float.Parse(Man0.Value.ToString());
            CowData.Settings.Groups[SelectedGroup].minFeed = float.Parse(Min0.Value.ToString());
            CowData.Settings.Groups[SelectedGroup].maxFeed = float.Parse(Max0.Value.ToString());
            CowData.Settings.Groups[SelectedGroup].concRate = float.Parse(cRate0.Value.ToString());
            CowData.Settings.Groups[SelectedGroup].ApplyMaxFeedAdjust = maxFeedCheckBox0.Checked;
            CowData.Settings.Groups[SelectedGroup].MaximumFeedAdjustPercentage = ( float )maxFeedAdjustNumericUpDown0.Value;
            CowData.Settings.Groups[SelectedGroup].EnablePercentageSplit = checkBox_IP_OOP_Percentage_Split_Enable.Checked;
            // The cast drops any fractional part. This control shows no decimal places.
            CowData.Settings.Groups[SelectedGroup].PercentageSplit = ( int )numericUpDown_IP_OOP_Percentage_Split_Value.Value;
            }

        /// <summary>
        /// Only the group on screen is saved here. Other groups were written only if the user
        /// answered Yes when switching away.
        /// </summary>
        private void OkButton_Click(object sender, System.EventArgs e)
            {
            Cursor OldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            // Runs even when HasChanges is false, so the displayed group is always rewritten with
            // the control values.
            SaveGroup();
            this.Cursor = OldCursor;
            Close();
            }

        private void maxFeedCheckBox0_CheckedChanged(object sender, System.EventArgs e)
        {
            // The global MaxFeedAdjust check in the group-loading handler overrides this enabled
            // state each time a group is loaded.
            maxFeedAdjustNumericUpDown0.Enabled = maxFeedCheckBox0.Checked;
            HasChanges = true;
        }


        /// <summary>
        /// The order here matters. First save to the old SelectedGroup, then move to the new index,
        /// then reload the controls.
        /// </summary>
        private void groupSelectionComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (HasChanges == true)
                {
                // Answering No discards the edits, because the loading code below overwrites every
                // control with the new group's values.
                if (MessageBox.Show("Do you which to save changes?","TELLETIA Cowculator",MessageBoxButtons.YesNo ) == DialogResult.Yes )
                    {
                    SaveGroup();
                    }
                }
            // Updated only after the optional save, so SaveGroup wrote to the previous group.
            SelectedGroup = groupSelectionComboBox.SelectedIndex;

            // SelectedIndex now equals SelectedGroup, so all reads below come from the newly
            // chosen group.
            Group0.Text = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].Name;
            CalculateRations0.Checked = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].CalculateRations;
            // Set directly too, as CheckedChanged does not fire when the state is unchanged.
            Man0.Enabled = Min0.Enabled = Max0.Enabled = cRate0.Enabled = CalculateRations0.Checked;
            // These controls keep their default 0 to 100 range. A stored value outside that range
            // makes the Value setter throw.
            Man0.Value = ( decimal )CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].mPlus;
            // Converted through text in the current culture, the reverse of the conversion in
            // SaveGroup.
            Min0.Value = decimal.Parse(CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].minFeed.ToString());
            Max0.Value = decimal.Parse(CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].maxFeed.ToString());
            cRate0.Value = decimal.Parse(CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].concRate.ToString());
            maxFeedCheckBox0.Checked = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].ApplyMaxFeedAdjust;
            maxFeedAdjustNumericUpDown0.Value = ( decimal )CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].MaximumFeedAdjustPercentage;
            checkBox_IP_OOP_Percentage_Split_Enable.Checked = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].EnablePercentageSplit;
            // Set directly because CheckedChanged does not fire when the checked state is
            // unchanged between groups.
            numericUpDown_IP_OOP_Percentage_Split_Value.Enabled = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].EnablePercentageSplit;
            numericUpDown_IP_OOP_Percentage_Split_Value.Value = ( decimal )CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].PercentageSplit;
            // The label too is set directly, as ValueChanged does not fire for an unchanged value.
            numericUpDown_IP_OOP_Percentage_Split_Value_ValueChanged(sender, e);
            
            // A global MaxFeedAdjust of false locks both controls for every group, whatever the
            // group's own flag says.
            if (CowData.Settings.MaxFeedAdjust == false)
                {
                maxFeedCheckBox0.Enabled = false;
                maxFeedAdjustNumericUpDown0.Enabled = false;
                }
            else
                {
                // This enabled state follows the group's stored flag, the same state its
                // CheckedChanged handler would set.
                maxFeedAdjustNumericUpDown0.Enabled = CowData.Settings.Groups[groupSelectionComboBox.SelectedIndex].ApplyMaxFeedAdjust;
                }

            Cow.Data CowTemp;
            float Avg = 0.0F;
            
            int Tot = 0;
            // A cow's Group value is compared with the list index, so cows use the same 0 to 15
            // numbering as Groups. For example, three non-dry cows in the group yielding 20, 25
            // and 30 give Tot 3 and Avg 25.00.
            for (int CowIdx = 0;CowIdx < CowData.NumCows();CowIdx++)
                {
                CowTemp = CowData.GetCow(CowIdx);
                // Dry cows are left out of both the count and the average.
                if (CowTemp.Warnings.Dry == false && CowTemp.Group == groupSelectionComboBox.SelectedIndex)
                    {
                    Avg += CowTemp.Milk.MilkYield;
                    Tot++;                    
                    }
                }
            // With no matching cows, Avg stays 0 and shows "0.00" instead of dividing by zero.
            if (Tot > 0)
                {
                Avg = Avg / Tot;
                }

            // The "0.00" format rounds to two decimal places. For example, 24.666 shows as
            // "24.67".
            Avg0.Text = Avg.ToString("0.00");            
            Tot0.Text = Tot.ToString();
            // Must come last, because loading the controls above fires the change handlers that
            // set HasChanges to true.
            HasChanges = false;
        }

        /// <summary>
        /// Typing a new name marks the group dirty. The name is stored in Groups only when
        /// SaveGroup runs.
        /// </summary>
        private void Group0_TextChanged(object sender, System.EventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Unticking only disables the four ration inputs. SaveGroup still stores their values.
        /// </summary>
        private void CalculateRations0_CheckedChanged(object sender, System.EventArgs e)
        {
        // This also runs when the loading code sets Checked to a different state. The flag set
        // here is cleared at the end of that load.
        HasChanges = true;
        Man0.Enabled = CalculateRations0.Checked;
        Min0.Enabled = CalculateRations0.Checked;
        Max0.Enabled = CalculateRations0.Checked;
        cRate0.Enabled = CalculateRations0.Checked;

        }

        /// <summary>
        /// This and the other ValueChanged handlers below only mark the group dirty. The values are
        /// read from the controls by SaveGroup.
        /// </summary>
        private void Man0_ValueChanged(object sender, System.EventArgs e)
        {
        HasChanges = true;
        }

        private void Min0_ValueChanged(object sender, System.EventArgs e)
        {
        HasChanges = true;
        }

        private void Max0_ValueChanged(object sender, System.EventArgs e)
        {
        HasChanges = true;
        }

        private void cRate0_ValueChanged(object sender, System.EventArgs e)
        {
        HasChanges = true;
        }

        private void maxFeedAdjustNumericUpDown0_ValueChanged(object sender, System.EventArgs e)
        {
        HasChanges = true;
        }

        private void numericUpDown_IP_OOP_Percentage_Split_Value_ValueChanged(object sender, System.EventArgs e)
        {
        // The label shows the remainder of 100. For example, an in-parlour value of 30 gives "% /
        // 70 %".
        decimal Value = 100 - numericUpDown_IP_OOP_Percentage_Split_Value.Value;
        label_IP_OOP_Percentage_Split_OOP_Value.Text = "% / " + Value.ToString() + " %";
        // The loading code also calls this directly, which sets HasChanges during a load. The flag
        // is cleared again at the end of that load.
        HasChanges = true;
        }

        private void checkBox_IP_OOP_Percentage_Split_Enable_CheckedChanged(object sender, System.EventArgs e)
        {
        // This keeps the input's enabled state in step with the tick box while editing. The
        // loading code sets the same state from the stored flag.
        numericUpDown_IP_OOP_Percentage_Split_Value.Enabled = checkBox_IP_OOP_Percentage_Split_Enable.Checked;
        HasChanges = true;
        }



        }
    }
