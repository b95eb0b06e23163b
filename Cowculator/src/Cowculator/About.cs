/*
 * Shows a fixed dialog with the product name and version on one label and the registration state
 * on a second. The OK button, which is also the Enter key, closes it.
 */
using System;
using System.Windows.Forms;
using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// The About dialog: product name, version and the farmer the copy is registered to, or
	/// "Unregistered" when the registration check refuses.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button OKButton;

		public About(Cow CowData)
		{
			InitializeComponent();
			label1.Text = Application.ProductName + "\r\nVersion " + Application.ProductVersion;
			// CheckReg as shown returns false, so Settings.Farmer is not read here.
			if (new RegApp(CowData.Settings).CheckReg())
				label2.Text = "Registered to: " + CowData.Settings.Farmer;
			else
				label2.Text = "Unregistered";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 32);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(272, 20);
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(205, 80);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 0;
			this.OKButton.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.label2,
																		  this.OKButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About TELLETIA Cowculator";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
