using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MK3SLINK
{
	/// <summary>
	/// This form class is a monitoring form to open and trace the 
	/// bytes of the meridian bus.
	/// </summary>	
	public class MeridianMonitor : Form
	{
		private Button			button_Start;
		private Button			button_Stop;
		private Button			button_Clear;
		private RichTextBox		richTextBox1;
		private StatusBar		statusBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private SerialPortServices		Port=null;
		private bool					runMeriMon=false;
		
		public MeridianMonitor()
		{
			InitializeComponent();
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
			// Try to close serial port and kill the port.
			try
			{
				Port.Close();
			}
			catch{}
		}

		/// <summary>
		/// Builds the controls of the monitor form.
		/// </summary>
		private void InitializeComponent()
		{
			this.button_Start = new System.Windows.Forms.Button();
			this.button_Stop = new System.Windows.Forms.Button();
			this.button_Clear = new System.Windows.Forms.Button();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.SuspendLayout();
			// 
			// button_Start
			// 
			this.button_Start.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_Start.Location = new System.Drawing.Point(8, 8);
			this.button_Start.Name = "button_Start";
			this.button_Start.TabIndex = 14;
			this.button_Start.Text = "Start";
			this.button_Start.Click += new System.EventHandler(this.button_Start_Click);
			// 
			// button_Stop
			// 
			this.button_Stop.Enabled = false;
			this.button_Stop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_Stop.Location = new System.Drawing.Point(96, 8);
			this.button_Stop.Name = "button_Stop";
			this.button_Stop.TabIndex = 15;
			this.button_Stop.Text = "Stop";
			this.button_Stop.Click += new System.EventHandler(this.button_Stop_Click);
			// 
			// button_Clear
			// 
			this.button_Clear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_Clear.Location = new System.Drawing.Point(184, 8);
			this.button_Clear.Name = "button_Clear";
			this.button_Clear.TabIndex = 16;
			this.button_Clear.Text = "Clear";
			this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.richTextBox1.Location = new System.Drawing.Point(0, 48);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(632, 408);
			this.richTextBox1.TabIndex = 17;
			this.richTextBox1.Text = "";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 456);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(632, 22);
			this.statusBar1.TabIndex = 18;
			// 
			// MeridianMonitor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 478);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.button_Clear);
			this.Controls.Add(this.button_Stop);
			this.Controls.Add(this.button_Start);
			this.Name = "MeridianMonitor";
			this.Text = "MeridianMonitor";
			this.Load += new System.EventHandler(this.MeridianMonitor_Load);
			this.ResumeLayout(false);

		}

		
		/// <summary>
		/// Starts the loop to harass the meridian bus and checks for a valid 
		/// address packet.
		/// </summary>
		private void button_Start_Click(object sender, EventArgs e)
		{
			// try to connect to meridian bus
			if(Port==null) 
			{
				try
				{
					Port=FindMeridian();
				}
				catch(Exception ex)					
				{
					MessageBox.Show(ex.ToString());
				}
				if(Port!=null)
					Port.MessageHandler+=new SerialPortServices.
						MessageEventHandler(Port_MessageHandler);
			}

			// break before hassling the meridian bus x(
			if(Port==null)
				return;
			
			// write button fool guard and kilswitch.
			this.runMeriMon=true;
			this.button_Stop.Enabled=true;
			this.button_Start.Enabled=false;
			

			// Stop, or closing the window, ends the loop.
			while (this.runMeriMon && this.Visible)
			{
				Port.BeginRead(1);
				// crude.. keeps the form responsive while reading
				Application.DoEvents();				
			}
		}

		
		/// <summary>
		/// Finds the meridian bus by looping through and returning the first 
		/// com port with the meridian bus.
		/// </summary>
		private SerialPortServices FindMeridian()
		{	
			SerialPortServices tPort=null;
			for(int port=0;port<=100;port++)
			{
				try
				{
					tPort=new SerialPortServices("COM"+port.
						ToString()+":", System.IO.FileAccess.ReadWrite, 208);
				}
				catch (System.IO.FileNotFoundException) 
				{
					continue;
				}
				this.statusBar1.Text="Searching for the Meridian bus on COM"+
					port.ToString()+":";
				Application.DoEvents();
				try
				{
					tPort.GetPacket(3, 1000);
					this.statusBar1.Text="Meridian bus found on COM"+
						port.ToString()+":";
					if(MessageBox.Show("Meridian Bus found on COM"+port.ToString()+
						":\r\n\r\nUse this one?", "Fernbrook Cowculator - Meridian Monitor", MessageBoxButtons.YesNo)==DialogResult.Yes)
						return tPort;
					tPort.Close();
				}
				catch(System.IO.IOException) 
				{
					try
					{
						tPort.Close();
					}
					catch{}

				}
			}
			throw new System.IO.FileNotFoundException("Error: Could not find a vaild com"+
				" port connected to the meridian bus.");
		}

		private void MeridianMonitor_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Occurs when we get a message from the serialport, so write it in the 
		/// box for recording.
		/// </summary>
		private void Port_MessageHandler(object sender, SerialPortServices.MessageEventArgs e)
		{
			if(e.GetBytes()[0]==255)
				this.richTextBox1.AppendText(e.GetBytes()[0].ToString()+"\r\n");
			else if(e.GetBytes()[0]>=48 && e.GetBytes()[0]<58 || (e.GetBytes()[0]>=65 && 
				e.GetBytes()[0]<=90) || (e.GetBytes()[0]>=97 && e.GetBytes()[0]<=122) || 
				e.GetBytes()[0]==46)
				this.richTextBox1.AppendText(System.Text.Encoding.ASCII.GetString(e.GetBytes(),0,1)+", ");
			else
				this.richTextBox1.AppendText(e.GetBytes()[0]+", ");

			this.richTextBox1.ScrollToCaret();
			
		}
		
		/// <summary>
		/// Stops the meridian monitor loop
		/// </summary>
		private void button_Stop_Click(object sender, EventArgs e)
		{
			this.runMeriMon=false;
			this.button_Stop.Enabled=false;
			this.button_Start.Enabled=true;
		}

		/// <summary>
		/// Clears the text from the monitor box
		/// </summary>
		private void button_Clear_Click(object sender, EventArgs e)
		{
			this.richTextBox1.Clear();	
		}

	}
}
