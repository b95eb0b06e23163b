/*
 * Crash dialog: the constructor appends the given report to the preset message in a read-only box.
 * "Dont Send" just closes the dialog. "Send" emails the whole box, header included, using settings
 * from the app configuration, shows any failure in a message box, and then closes either way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cowculator
{
	public class Crash : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button2;
		private System.ComponentModel.Container components = null;

		public Crash(string CrashText)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Appended after the header text set by the designer, so the mailed report carries
			// both.
			textBox1.Text += CrashText;
		}
		public void ShowDialog_void()
		{
			// Shows the dialog modally and discards its DialogResult.
			this.ShowDialog();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Crash));
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(336, 248);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Dont Send";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(16, 8);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(400, 224);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "TELLETIA Cowculator has crashed, Due to an unhandled Exception.\r\nPlease click sned to" +
				" email this information to TELLETIA\r\n\r\nCrashReport is as follows:\r\n";
			this.textBox1.WordWrap = false;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(240, 248);
			this.button2.Name = "button2";
			this.button2.TabIndex = 3;
			this.button2.Text = "Send";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// Crash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(426, 285);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.textBox1,
																		  this.button1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Crash";
			this.ShowInTaskbar = false;
			this.Text = "TELLETIA Cowculator - Crash Reporter";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.Crash_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Crash_Load(object sender, System.EventArgs e)
		{
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// "Send" mails the report through the SMTP server named in the program's settings to the
		/// address there, then closes the dialog.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The same configured address is used as both sender and recipient.
				string address = System.Configuration.ConfigurationSettings.AppSettings["CrashReportAddress"];
				new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationSettings.AppSettings["CrashReportSmtpServer"]).Send(address, address, "TELLETIA Cowculator Crash Report", textBox1.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error: Could not send the crash report\r\n" + ex.Message, "TELLETIA Cowculator");
			}
			// Runs after the catch, so the dialog closes whether or not the mail was sent.
			Close();
		}
	}
}
