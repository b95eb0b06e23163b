/*
 * Collects a journal entry's title, type and text, either blank or filled from an existing event.
 * GetEventData builds a new JournalEvent from the fields. The type is limited to 0 to 3 by the
 * up-down control.
 */
using System;
using System.Windows.Forms;
using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// Dialog for a new cow journal entry, or for editing one (its Date is kept). Type is the
	/// image index of the entry in the journal tree.
	/// </summary>
	public class NewJournalEntry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox EntryTitle;
		private System.Windows.Forms.TextBox EntryText;
		private System.Windows.Forms.NumericUpDown EntryType;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button JournalCancelButton;
		/// <summary>
		/// Null marks a new entry, which keeps the Date its JournalEvent constructor sets. An
		/// edited entry gets its old Date back.
		/// </summary>
		private string EntryDate = null;

		public NewJournalEntry()
		{
			InitializeComponent();
		}

		public NewJournalEntry(Cow.Data.JournalEvent Event)
		{
			InitializeComponent();
			this.Text = "Edit Journal Entry";
			EntryTitle.Text = Event.Title;
			EntryText.Text = Event.Text;
			// A Type outside 0 to 3 makes this assignment throw ArgumentOutOfRangeException.
			EntryType.Value = Event.Type;
			EntryDate = Event.Date;
		}

		public Cow.Data.JournalEvent GetEventData()
		{
			Cow.Data.JournalEvent Event = new Cow.Data.JournalEvent(EntryTitle.Text, EntryText.Text, (int)EntryType.Value);
			if (EntryDate != null)
				Event.Date = EntryDate;
			return Event;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.EntryTitle = new System.Windows.Forms.TextBox();
			this.EntryText = new System.Windows.Forms.TextBox();
			this.EntryType = new System.Windows.Forms.NumericUpDown();
			this.OKButton = new System.Windows.Forms.Button();
			this.JournalCancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.EntryType)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.Text = "Title";
			// 
			// EntryTitle
			// 
			this.EntryTitle.Location = new System.Drawing.Point(64, 8);
			this.EntryTitle.Name = "EntryTitle";
			this.EntryTitle.Size = new System.Drawing.Size(216, 20);
			this.EntryTitle.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 20);
			this.label2.Text = "Type";
			// 
			// EntryType
			// 
			this.EntryType.Location = new System.Drawing.Point(64, 40);
			this.EntryType.Maximum = new decimal(new int[] {3, 0, 0, 0});
			this.EntryType.Name = "EntryType";
			this.EntryType.Size = new System.Drawing.Size(48, 20);
			this.EntryType.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 20);
			this.label3.Text = "Text";
			// 
			// EntryText
			// 
			this.EntryText.Location = new System.Drawing.Point(64, 72);
			this.EntryText.Multiline = true;
			this.EntryText.Name = "EntryText";
			this.EntryText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.EntryText.Size = new System.Drawing.Size(216, 120);
			this.EntryText.TabIndex = 2;
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(120, 200);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 3;
			this.OKButton.Text = "OK";
			// 
			// JournalCancelButton
			// 
			this.JournalCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.JournalCancelButton.Location = new System.Drawing.Point(205, 200);
			this.JournalCancelButton.Name = "JournalCancelButton";
			this.JournalCancelButton.TabIndex = 4;
			this.JournalCancelButton.Text = "Cancel";
			// 
			// NewJournalEntry
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.JournalCancelButton;
			this.ClientSize = new System.Drawing.Size(290, 232);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.EntryTitle,
																		  this.label2,
																		  this.EntryType,
																		  this.label3,
																		  this.EntryText,
																		  this.OKButton,
																		  this.JournalCancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewJournalEntry";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Journal Entry";
			((System.ComponentModel.ISupportInitialize)(this.EntryType)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
