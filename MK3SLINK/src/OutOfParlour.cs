using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using MK3SLINK;
using System.Runtime.InteropServices;

namespace MK3SLINK
{
	/// <summary>
	/// Summary description for OutOfParlour.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class OutOfParlour : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the state shared by the transfer loops and the Cancel and Closing handlers.
		/// </summary>
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		private class DLLF
		{
			//******* Initialising of DLL Functions 
			public bool Exit=false;	//******** Controls Exiting
			/// <summary>
			/// Each received packet replaces this array, so the 100-byte size matters only before
			/// the first read.
			/// </summary>
			public byte[] SerialIn = new byte [100];
			public string COM = "COM1";
							
			/// <summary>
			/// This is a running sum, reset for each cow in SendCowData.
			/// </summary>
			public UInt32 ChkSum = 0;
			public byte TimeOut = 0;			
			public byte PullThePlug = 0;

			public DLLF()
			{
			}
		}
		#region Enums
		public enum SerialDirections
		{
			Get,Send
		}
		#endregion
		private System.Windows.Forms.Button MicroUploadButton;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;//******* Display how many records uploaded
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button MicroCancelButton;

		private SerialPortServices SerialIO;
		private DLLF DllFunctions = new DLLF();		//******** Dll Functions 
		private Cow CowData = new Cow();			//******* Cow Database
		private int BufferSpace=0;
		
		private System.ComponentModel.Container components = null;

		public OutOfParlour(string COMPORT,SerialDirections Direction,Cow Cows)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CowData = Cows;
			DllFunctions.COM = COMPORT;
			switch (Direction)
			{
				case SerialDirections.Get:
					label1.Text = "Click the Download Button to Begin";
					this.Text = "Download from Out Of Parlour Control";
					MicroUploadButton.Text = "Download";
					progressBar1.Visible=false;
					// The designer's upload handler must be removed first, or one click would run
					// both upload and download.
					MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);
					MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);
					break;
			}
		}
		#region Overloaded Function Deals with MMU Menu Option
		/// <summary>
		/// This builds a download-only dialog over a fresh Cow collection; read the result back
		/// with GetCows.
		/// </summary>
		public OutOfParlour(string COMPORT,int MilkingsPerDay)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			CowData = new Cow();
			CowData.Settings.MilkingsPerDAY = MilkingsPerDay;
			DllFunctions.COM = COMPORT;
			
			#region I only want to download....Remember
			label1.Text = "Click the Download Button to Begin";
			this.Text = "Download from Out Of Parlour Control";
			MicroUploadButton.Text = "Download";
			progressBar1.Visible=false;
			MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);
			MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);
			#endregion
		}
		#endregion
		#region FindMeridian
		private SerialPortServices FindMeridian()
		{
			for(int i=0; i<=10; i++)
			{
				// Slot 0 is the configured port and is tried first. The numbered pass then skips a
				// port whose name equals the configured one.
				if("COM" + i.ToString() != DllFunctions.COM || i == 0)
				{
					
					// Try to Open the com port
					SerialPortServices SerialIN = null;
					// Only FileNotFoundException from opening moves on to the next port. Other
					// open errors reach the caller's catch.
					try
					{
						if (i == 0)
						{
							SerialIN = new SerialPortServices(DllFunctions.COM,FileAccess.ReadWrite,210);
						}
						else
						{
							SerialIN = new SerialPortServices("COM" + i.ToString() + ":",FileAccess.ReadWrite,210);
						}
					}
					catch(System.IO.FileNotFoundException)
					{
						//******** Com Port Could Not Be Opened. Try Again
						continue;
					}

					// Tell the Console what we are doing
					label1.Text = "Searching for the Meridian bus on ";
					
					if (i == 0)
					{
						label1.Text += DllFunctions.COM;
					}
					else
					{
						label1.Text += "COM" + i.ToString() + ":";
					}
					Application.DoEvents();
					// A 3-byte packet arriving within the timeout marks the bus as found. Only a
					// port other than the configured one is written back to IP_Comm, and without
					// the colon used to open it.
					try 
					{
						// Wait for a handshake request from the meridian switches
						SerialIN.GetPacket(3,1000);
						if (i!=0)
						{
							CowData.Settings.IP_Comm = "COM" + i.ToString();;
						}
						return SerialIN;
					}
					catch(System.IO.IOException)	// Failed to see Handshake
					{
						// The port is closed before trying the next one; errors from Close are
						// ignored.
						try
						{
							SerialIN.Close();
						}
						catch{}
						continue;
					}	
				
				}
			}
			// This is reached only after all eleven candidates failed. UploadData and DownloadData
			// show the message.
			throw new System.IO.FileNotFoundException("Error: Could not find a vaild com port connected to the meridian bus.");

		}
		#endregion
		#region GetCows
		public Cow GetCows()
		{
			return CowData;
		}
		#endregion 
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region InitializeComponent
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OutOfParlour));
			this.MicroUploadButton = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.MicroCancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MicroUploadButton
			// 
			this.MicroUploadButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MicroUploadButton.Location = new System.Drawing.Point(223, 5);
			this.MicroUploadButton.Name = "MicroUploadButton";
			this.MicroUploadButton.TabIndex = 9;
			this.MicroUploadButton.Text = "Upload";
			this.MicroUploadButton.Click += new System.EventHandler(this.MicroUploadButton_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(7, 45);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(208, 16);
			this.progressBar1.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(47, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 32);
			this.label1.TabIndex = 7;
			this.label1.Text = "Click the Upload Button To Begin";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(7, 5);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// MicroCancelButton
			// 
			this.MicroCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.MicroCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MicroCancelButton.Location = new System.Drawing.Point(223, 37);
			this.MicroCancelButton.Name = "MicroCancelButton";
			this.MicroCancelButton.TabIndex = 5;
			this.MicroCancelButton.Text = "Cancel";
			this.MicroCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// OutOfParlour
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 66);
			this.ControlBox = false;
			this.Controls.Add(this.MicroUploadButton);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.MicroCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OutOfParlour";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Upload To Out Of Parlour";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Micro_Closing);
			this.Load += new System.EventHandler(this.Micro_Load);
			this.ResumeLayout(false);

		}
		#endregion
		//**** Cancel Button has been pressed - close form
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// The transfer button is disabled only while a transfer runs, so an enabled button
			// means the form can simply close. During a transfer this handler runs from a DoEvents
			// call inside the loop. Setting Exit and closing the port makes the loop stop at its
			// next read or Exit check, instead of the form closing under it.
			if (MicroUploadButton.Enabled)
			{
				this.Close();
			}
			else
			{
				DllFunctions.Exit = true;
				SerialIO.Close();
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				label1.Text = "Please Wait... Aborting";
				MicroCancelButton.Enabled = false;
			}
			// This is set in both branches.
			this.DialogResult=DialogResult.Cancel;
		}

		private void Micro_Load(object sender, System.EventArgs e)
		{
		}
		#region SendString
		private void SendString(string Value,int Offset,int Length)
		{
			// This overload throws when the string has fewer than Offset+Length characters, so a
			// tag code shorter than 16 fails the whole cow. Characters outside ASCII are sent as
			// '?'.
			byte[] bytValues = System.Text.ASCIIEncoding.ASCII.GetBytes(Value.ToCharArray(),Offset,Length);
			
			//******** We Now have our array of bytes we hope...
			for(int j=0; j < bytValues.Length; j++)
			{			
				DllFunctions.ChkSum += bytValues[j];
			}
			SerialIO.Write(bytValues,0,(UInt32)bytValues.Length);
		}
		#endregion
		#region SendChars
		private void SendChars(string Value,UInt32 Offset,UInt32 Length)
		{
			//******** If we are sending data that contains a . remove it.
			if (Value.IndexOf('.') != -1)
			{
				Value = Value.Remove(Value.IndexOf('.'),1);
			}
			// A longer string keeps only its leftmost Length characters.
			if (Value.Length > Length)
			{
				Value = Value.Substring(0,(int)Length);
			}
			// For example, 12.5 formatted "0.0" is "12.5", loses its point to become "125", and
			// pads to "125" for Length 3 or "0125" for Length 4. 3.0 becomes "030". A negative
			// value or any other non-digit makes UInt64.Parse throw, which the caller reports for
			// that field.
			Value = UInt64.Parse(Value).ToString("D" + Length.ToString());
			byte[] bytValues = System.Text.ASCIIEncoding.ASCII.GetBytes(Value);
			//******** We Now have our array of bytes we hope...
			for(UInt32 j=Offset; j < Length; j++)
			{			
				DllFunctions.ChkSum += bytValues[j];
			}
			SerialIO.Write(bytValues,Offset,Length);
		
		}
		#endregion
		#region SendByte 
		private void SendByte(string Value)
		{
			byte[] b = new byte[1];
			try
			{
				//******** If we are sending data that contains a . remove it.
				if (Value.IndexOf('.') != -1)
				{
					// Only the first '.' is removed, so "1.5" is sent as 15.
					Value = Value.Remove(Value.IndexOf('.'),1).ToString();
				}
				//******** We now have a byte that is 3 or less chars good good. No roundings!
				if(Value.Length > 3)
				{
					Value = Value.Remove(3,Value.Length-3).ToString();
				}
				// Byte.Parse limits every value to 0-255, so Group, Days and the checksum must fit
				// in one byte. Anything else throws and is rewrapped below. The parsed value also
				// joins the running checksum.
				DllFunctions.ChkSum += b[0] = Byte.Parse(Value);
				SerialIO.Write(b,0,1);
			}
			catch(Exception exc)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendByte (Byte was not a Byte)\n\r\n\r\n\r" + exc.ToString());
			}
		}
		#endregion
		#region SendCowData
		private bool SendCowData(int i)
		{
			#region try
			try
			{
				Cow.Data CowIn = CowData.GetCow(i);
				#region Data Description
				/*
				 * 	
					// Byte 0			ABCD
					// Byte 1			210
					// Byte 2			Always 6
					//					Cow Number 4 byte Ascii
					// Byte 3			X
					// Byte 4			X				    NOTE: Can go up to 9999 we have chosen range of 0 - 4096
					// Byte 5			X					  This is 1/2 byte per cow somehow...
					// Byte 6			X
				
					// Byte 7			Group Number 0 - 255
				
					// Byte 8			Visits Today.
					// Byte 9			Feed A Given
					// Byte 10			Feed A Given
					// Byte 11			Feed A Given
				 
					// Byte 12			Feed B Given
					// Byte 13			Feed B Given
					// Byte 14			Feed B Given
				
					// Byte 15			Feed A Uneaten
					// Byte 16			Feed A Uneaten
					// Byte 17			Feed A Uneaten
				
					// Byte 18			Feed B Uneaten
					// Byte 19			Feed B Uneaten
					// Byte 20			Feed B Uneaten
				
					// Byte 21			Feed A Total
					// Byte 22			Feed A Total
					// Byte 23			Feed A Total
					// Byte 24			Feed A Total
				 
					// Byte 25			Feed B Total
					// Byte 26			Feed B Total
					// Byte 27			Feed B Total
					// Byte 28			Feed B Total
				
					// NB: Type of feed is now used to determine what type feed A or B the cow will get
					// Byte 29			xxxx 0000	// Milking Session Plan
					// Byte 29  		0000 xxxx   // Feed Type 0 = No Feed 4=A 8=B 12=Both
				
					// Byte 30			Auto Feed
				
					// Byte 31			xxxx xxx-	// Milking Number
					// Byte 31			xxxx xx-x	// Cleaning  (0 for disable)
					// Byte 31			xxxx x-xx	// Pre Dip   (0 for disable)
					// Byte 31			xxxx -xxx	// Post  Dip (0 for disable)
					// Byte 31			xxx- xxxx	// Draw On	 (1 On 0 Off)
				
					// Byte 32			Visit Length
					// Byte 33			Visit Length
					// Message st to automatic mode. 40,020 encoded 20,020 decoded
					// Byte 34			Message st to man mode. 60,020 encoded 30,020 decoded
				
					// Byte 35			Tag Code
					// Counted From right to left start at 0
					// Byte 35			Tag Code 0 bit  0 = T   Bit = 0 Always
					// Byte 35			Tag Code 1 bit  1 = T
					// Byte 35			Tag Code 2 bit  2 = T
					// Byte 35			Tag Code 3 bit  3 = T
					// Byte 35			Tag Code 4 bit  4 = T
					// Byte 35			Tag Code 5 bit  5 = T
					// Byte 35			Tag Code 6 bit  6 = T
					// Byte 35			Tag Code 7 bit  7 = T
					// Byte 35			Tag Code 0 bit 15 = T
					// Byte 35			Tag Code 1 bit 15 = T
				
					// Byte 36			Tag Code 0 bit 16 = T
					// Byte 36			Tag Code 1 bit 16 = T
					// Byte 36			Tag Code 2 bit  0 = T
					// Byte 36			Tag Code 3 bit  1 = T
					// Byte 36			Tag Code 4 bit  2 = T
					// Byte 36			Tag Code 5 bit  3 = T
					// Byte 36			Tag Code 6 bit  4 = T
					// Byte 36			Tag Code 7 bit  5 = T
					// Byte 36			Tag Code 0 bit 12 = T
					// Byte 36			Tag Code 1 bit 12 = T
					
					// Byte 37			Tag Code 0 bit 13 = F  16 length?
					// Byte 37			Tag Code 1 bit 13 = F
					// Byte 37			Tag Code 2 bit  0 = F
					// Byte 37			Tag Code 3 bit  1 = F
					// Byte 37			Tag Code 4 bit  2 = F
					// Byte 37			Tag Code 5 bit  3 = F
					// Byte 37			Tag Code 6 bit  4 = F
					// Byte 37			Tag Code 7 bit  5 = F
					// Byte 37			Tag Code 0 bit  8 = F
					// Byte 37			Tag Code 1 bit  8 = F
				
					// Byte 38			Tag Code 0 bit  9 = F
					// Byte 38			Tag Code 1 bit  9 = F
					// Byte 38			Tag Code 2 bit  0 = F
					// Byte 38			Tag Code 3 bit  1 = F
					// Byte 38			Tag Code 4 bit  2 = F
					// Byte 38			Tag Code 5 bit  3 = F
					// Byte 38			Tag Code 6 bit  4 = F
					// Byte 38			Tag Code 7 bit  5 = F
					// Byte 38			Tag Code 0 bit  4 = F
					// Byte 38			Tag Code 1 bit  4 = F
				
					// Byte 39			Tag Code 0 bit  5 = F
					// Byte 39			Tag Code 1 bit  5 = F
					// Byte 39			Tag Code 2 bit  0 = F
					// Byte 39			Tag Code 3 bit  1 = F
					// Byte 39			Tag Code 4 bit  2 = F
					// Byte 39			Tag Code 5 bit  3 = F
					// Byte 39			Tag Code 6 bit  4 = F
					// Byte 39			Tag Code 7 bit  5 = F
					// Byte 39			Tag Code 0 bit  0 = F
					// Byte 39			Tag Code 1 bit  0 = F
				
					// Byte 40			Tag Code 0 bit  1 = F  This is counted from LSB of Tag info 2nd byte
					// Byte 40			Tag Code 1 bit  1 = F  The 0 element is the most significate bit
					// Byte 40			Tag Code 2 bit  0 = F  If there are 16 bytes then place F infront of
					// Byte 40			Tag Code 3 bit  1 = F  each byte.
					// Byte 40			Tag Code 4 bit  2 = F
					// Byte 40			Tag Code 5 bit  3 = F
					// Byte 40			Tag Code 6 bit  4 = F
					// Byte 40			Tag Code 7 bit  5 = F
					// Byte 40			Tag Code 0 bit  6 = F
					// Byte 40			Tag Code 1 bit  6 = F
							
					// Byte 41			Tag Code 0 bit  7 = F
					// Byte 41			Tag Code 1 bit  7 = F
					// Byte 41			Tag Code 2 bit  0 = F
					// Byte 41			Tag Code 3 bit  1 = F
					// Byte 41			Tag Code 4 bit  2 = F
					// Byte 41			Tag Code 5 bit  3 = F
					// Byte 41			Tag Code 6 bit  4 = F
					// Byte 41			Tag Code 7 bit  5 = F
					// Byte 41			Tag Code 0 bit  2 = F
					// Byte 41			Tag Code 1 bit  2 = F
					
					// Byte 42			Tag Code 0 bit  3 = F \    note we start again from MSB on tag code
					// Byte 42			Tag Code 1 bit  3 = F  \   4th byte is always assumed to be F so
					// Byte 42			Tag Code 2 bit  0 = T  |     will never be sent to OOP Control
					// Byte 42			Tag Code 3 bit  1 = T  |
					// Byte 42			Tag Code 4 bit  2 = T  |     if there are 16 bytes then send it  
					// Byte 42			Tag Code 5 bit  3 = T  /     after the F F F info 
					// Byte 42			Tag Code 6 bit  4 = F /      if there are 12 bytes then send it 
					// Byte 42			Tag Code 7 bit  5 = F		 in place of the second F before the 
					// Byte 42			Tag Code 0 bit  6 = F        the third F in the similar fashion
					// Byte 42			Tag Code 1 bit  6 = F
				
					// Byte 43			Tag Code 0 bit 11 = F
					// Byte 43			Tag Code 1 bit 11 = F
					// Byte 43			Tag Code 2 bit  0 = F
					// Byte 43			Tag Code 3 bit  1 = F
					// Byte 43			Tag Code 4 bit  2 = F
					// Byte 43			Tag Code 5 bit  3 = F
					// Byte 43			Tag Code 6 bit  4 = F
					// Byte 43			Tag Code 7 bit  5 = F
					// Byte 43			Tag Code 0 bit 10 = F
					// Byte 43			Tag Code 1 bit 10 = F
					
					// Byte 44			Tag Code 0 bit 11 = F
					// Byte 44			Tag Code 1 bit 11 = F
					// Byte 44			Tag Code 2 bit  0 = F
					// Byte 44			Tag Code 3 bit  1 = F
					// Byte 44			Tag Code 4 bit  2 = F
					// Byte 44			Tag Code 5 bit  3 = F
					// Byte 44			Tag Code 6 bit  4 = F
					// Byte 44			Tag Code 7 bit  5 = F
					// Byte 44			Tag Code 0 bit  2 = F
					// Byte 44			Tag Code 1 bit  2 = F
				
					// Byte 45			Tag Code 0 bit  3 = F
					// Byte 45			Tag Code 1 bit  3 = F
					// Byte 45			Tag Code 2 bit  0 = F          ***** SEE BYTE 42 NOTE
					// Byte 45			Tag Code 3 bit  1 = F          *****
					// Byte 45			Tag Code 4 bit  2 = F          *****
					// Byte 45			Tag Code 5 bit  3 = F          *****
					// Byte 45			Tag Code 6 bit  4 = F          *****
					// Byte 45			Tag Code 7 bit  5 = F          *****
					// Byte 45			Tag Code 0 bit  6 = F          *****
					// Byte 45			Tag Code 1 bit  6 = F          *****
				
					// Byte 46			Tag Code 0 bit  7 = F         
					// Byte 46			Tag Code 1 bit  7 = F        
					// Byte 46			Tag Code 2 bit  0 = F          **** See Byte 44 note
					// Byte 46			Tag Code 3 bit  1 = F          ****
					// Byte 46			Tag Code 4 bit  2 = F (bits 10 to 15 are always F)
					// Byte 46			Tag Code 5 bit  3 = F
					// Byte 46			Tag Code 6 bit  4 = F
					// Byte 46			Tag Code 7 bit  5 = F
					// Byte 46			Tag Code 0 bit  0 = F
					// Byte 46			Tag Code 1 bit  0 = F
				
					// Byte 47			Tag Code 0 bit  1 = F
					// Byte 47			Tag Code 1 bit  1 = F
					// Byte 47			Tag Code 2 bit  0 = F
					// Byte 47			Tag Code 3 bit  1 = F
					// Byte 47			Tag Code 4 bit  2 = F (bits 10 to 15 are always F)
					// Byte 47			Tag Code 5 bit  3 = F (but are not sent)
					// Byte 47			Tag Code 6 bit  4 = F
					// Byte 47			Tag Code 7 bit  5 = F
					// Byte 47			Tag Code 0 bit  6 = F
					// Byte 47			Tag Code 1 bit  6 = F
				
					// Byte 48			Tag Code 0 bit  7 = F
					// Byte 48			Tag Code 1 bit  7 = F
					// Byte 48			Tag Code 2 bit  0 = T
					// Byte 48			Tag Code 3 bit  1 = T
					// Byte 48			Tag Code 4 bit  2 = F (bits 10 to 15 are always F)
					// Byte 48			Tag Code 5 bit  3 = F
					// Byte 48			Tag Code 6 bit  4 = F
					// Byte 48			Tag Code 7 bit  5 = F
					// Byte 48			Tag Code 0 bit  2 = F
					// Byte 48			Tag Code 1 bit  2 = F
				
					// Byte 49			Tag Code 0 bit  3 = F
					// Byte 49			Tag Code 1 bit  3 = F
				
					// End Message :)
					// Byte 50			CheckSum 
					// Byte 51          255 = Cow 4096 = In milking Stall, Time To Go, 
					//									 Prepare To Milk or 4095 = Cow not identified
					// Output Sequence
					// 1  "ABCD"
					// 2		210
					// 3		6
					// 4		4 byte Ascii
					
					// 5		X
					// 6		X				    NOTE: Can go up to 9999 we have chosen range of 0 - 4096
					// 7		X					  This is 1/2 byte per cow somehow...
					// 8		X
				
					// 9		Group Number 0 - 255
				
					// 10			Visits Today.
					// 11			Feed A Given
					// 12			Feed A Given
					// 13			Feed A Given
				 
					// 14			Feed B Given
					// 15			Feed B Given
					// 16			Feed B Given
				
					// 17			Feed A Uneaten
					// 18			Feed A Uneaten
					// 19			Feed A Uneaten
				
					// 20			Feed B Uneaten
					// 21			Feed B Uneaten
					// 22			Feed B Uneaten
				
					// 23			Feed A Total
					// 24			Feed A Total
					// 25			Feed A Total
					// 26			Feed A Total
				 
					// 27			Feed B Total
					// 28			Feed B Total
					// 29			Feed B Total
					// 30			Feed B Total
					
					// This is normalised as it is bad, we dont want the Feed Type and Milking Section we want the
					// "Type of Milking" Session byte to be expanded
					// 31			0000 xxxx   // Feed Type 0 = None 4=A 8=B 12=Both
				
					// 32			Auto Feed   // 0 = Disable 1 = Enable
				
					// This is also normalised as the message is bad, it used leading zeroes where not needed now we need
					// To add the characters first and then the Numbers!	
					// 33			-xxx xxx-	// END CHARACTER IF NOT USED
					// 34			x-xx xx-x	// END CHARACTER * IF NOT USED
					// 35			xx-x x-xx	// END CHARACTER * IF NOT USED
					// 36			xxx- -xxx	// END CHARACTER * IF NOT USED
					// 37			xxxx 0000	// Milking Session Plan 			 
				
					// 38			xxxx ---x	// END CHARACTER IF NOT USED
					// 39			xxxx xx-x	// END CHARACTER * IF NOT USED
					// 40			xxxx x-xx	// END CHARACTER * IF NOT USED
					// 41			xxxx -xxx	// END CHARACTER * IF NOT USED
					// 42			0000 0000	// space
				
					// 43			xx-- xxxx	// END CHARACTER IF NOT USED
					// 44			xxx- xxxx	// END CHARACTER * IF NOT USED
				 
					// 45			xxxx ---x	// END CHARACTER IF NOT USED
					// 46			xxxx xx-x	// END CHARACTER * IF NOT USED
					// 47			xxxx x-xx	// END CHARACTER * IF NOT USED
					// 48			xxxx -xxx	// END CHARACTER * IF NOT USED
					// 49			xxx- ----	// END CHARACTER * IF NOT USED
					
					// 50			Visit Length
					// 51			Visit Length
					// Message st to automatic mode. 40,020 encoded 20,020 decoded
				
					
					//52          Tag Code 16 Char Lenght Varies
					//53          16 CHAR
					//54          16
					//55          16
					//56          16
					//57          16
					//58          16
					//59          16
					//60          16
					//61          16
					//62          16
					//63          0
					//64          16
					//65          16
					//66          16
					//67          16
				
					//68          Adjust Value.
					//69          Adjust Value.
					//70          Adjust Value.
				
					//71          Days Left
					
					// End Message :)
					//72			CheckSum 
					//73			FF start
					//74			FF send
				*/
				#endregion
				//*******Production of Message is as following

				//******** Initiate The Check Sum and the start flags etc
				DllFunctions.ChkSum = 0;
				// Bytes go out at the positions AddCowInternaly reads them from: 210 at 0, 6 at 1,
				// cow number 2-5, group 6, zeros 7-8, four 3-digit feed fields 9-20, totals 21-28,
				// six zeros 29-34, tag code 35-50, adjust 51-53, days 54, checksum 55, then 255 at
				// 56. Changing any field width shifts everything after it.
				SendByte("210"); //******** Start Bit 
				SendByte("6"); //******** Send Data now
			
				//******** Send byte by byte please do not Send Strings of data, to protect against
				//			previous format which could be up to 5 digits.
				//			Now all sent Data will be in at least 4 Byte long. It may be up to 8 characters though.
			
				//SEND COW NUMBER AS 4 BYTES
				try
				{
					SendChars(CowIn.Cow.ToString(),0,4);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in Cow Number",Exc);
				}
				//SEND GROUP NUMBER AS 1 BYTE
				try
				{
					SendByte(CowIn.Group.ToString());
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in Cow Number",Exc);
				}
				//******** Visits Today 1 BYTE
				SendByte("0");
			
				//******** Feed A 3 x BYTES
				SendByte("0");
				try
				{
					SendChars(CowIn.OOP_Feed.FeedA.ToString("0.0"),0,3);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Feed A for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Feed B 3 x BYTES
				try
				{
					SendChars(CowIn.OOP_Feed.FeedB.ToString("0.0"),0,3);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Feed B for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Uneaten A 3 x BYTES
				try
				{
					SendChars(CowIn.OOP_Feed.UneatenA.ToString("0.0"),0,3);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Uneaten Feed A for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Uneaten B 3 x BYTES
				try
				{
					SendChars(CowIn.OOP_Feed.UneatenB.ToString("0.0"),0,3);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Uneaten Feed B for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Total A 4 x BYTES
				try
				{
					SendChars(CowIn.OOP_Feed.TotalA.ToString("0.0"),0,4);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Total Feed A for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Total B 4 x BYTES
				try
				{
					SendChars(CowIn.OOP_Feed.TotalB.ToString("0.0"),0,4);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Total Feed B for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** OOP_Type_Plan 1 x BYTE
				SendByte("0");
				//******** Force To Automatic Feed Dispenser
				SendByte("0");
				//******** Send Character 4 BYTES
				SendByte("0");
				SendByte("0");
				SendByte("0");
				SendByte("0");
				//******** ADD Tag Code to Data. This should conform to the full layout specified above.
				//******** Tag Code Is Special, Format it AFTER Vist Length
				try
				{
					SendString(CowIn.TagCode,0,16);
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP TagCode for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Adjust Value 
				try
				{
					SendChars(CowIn.OOP_Feed.Adjust.ToString("0.0"),0,3); 
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Adjust Value for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Adjustment Value
				try
				{
					SendByte(CowIn.OOP_Feed.Days.ToString());
				}
				catch(Exception Exc)
				{
					throw new Exception("Error in OOP Adjustment Days for Cow " + CowIn.Cow.ToString(),Exc);
				}
				//******** Send Check Sum
				DllFunctions.ChkSum &= 0x7F;
				SendByte(DllFunctions.ChkSum.ToString());
				SendByte("255");
				return true;
			}
			#endregion
			catch(Exception Exc)
			{
				// The message names the cow, and returning false lets DoUpload count the failure.
				// Bytes already written for this cow stay sent.
				MessageBox.Show("Error in send to OOP Console for Cow " + CowData.GetCow(i).Cow.ToString() + "\r\n\r\nError:\r\n" + Exc.Message +"\r\n\r\n\r\nPress Ok to Continue");
				return false;
			}
		}
		#endregion
		#region DoUpload				
		//******** This Code figures out how to communicate with Control!
		private bool DoUpload()
		{
			//******* Initialise the Progress Bar
			int CowStart=1;
			int NumCows=0;
			int CheckSumErrors=0;
			progressBar1.Maximum = CowData.NumCows();
			progressBar1.Minimum = 0;
			progressBar1.Step = 1;

			//******* Download Control
			while(NumCows < CowData.NumCows())
			{

				#region WaitForCall
				//******** Read The Response
				if(!WaitForCall())
				{
					return false;
				}
				#endregion
				
				//******** 210 SECTION ********
				//******** Make sure we are getting a response from the meridian
				if(DllFunctions.SerialIn[0] == 210)
				{
					//******** Cow Uploaded Correctly
					if(DllFunctions.SerialIn[1] == 4)
					{
						// Only reply code 4 advances to the next cow; codes 3 and 9 resend the
						// same cow. The loop ends only when every cow is acknowledged, the user
						// stops after errors, Exit is set or a read is aborted.
						label1.Text = "Cow " + CowData.GetCow(NumCows).Cow.ToString() + " Uploaded";
						NumCows++;
						progressBar1.PerformStep();
						CowStart = 1;
					}
					
					//******** Checksum error with latest cow
					if(DllFunctions.SerialIn[1] == 3)
					{
						label1.Text = "CheckSum Error On Cow " + CowData.GetCow(NumCows).Cow.ToString();
						if (!SendCowData(NumCows))
						{
							// This counts cows that could not be built or written, not checksum
							// rejects from the control.
							CheckSumErrors++;
						}
						CowStart = 0;
					}
					
					//******** Need Cow from Start
					if(DllFunctions.SerialIn[1] == 9)
					{
						if (CowStart == 0)
						{
							label1.Text = "Re-Sending Cow " + CowData.GetCow(NumCows).Cow.ToString();
						}
						if (!SendCowData(NumCows))
						{
							CheckSumErrors++;
						}
						// CowStart only chooses the label text shown for a resend.
						CowStart = 0;	
					}
				}
				#region Check For Maximum Check Sum Errors
				// The user is asked after every 10 failures; answering Yes starts the count again.
				if(CheckSumErrors >=  10)
				{
					if( MessageBox.Show("There have been 10 errors,\r\nDo you wish to continue?","TELLETIA Cowculator",MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						CheckSumErrors = 0;
					}
					else
					{
						return false;
					}
				}
				#endregion
				#region Check for Cancel
				//******** If Something has set Exit END this bit.
				if(DllFunctions.Exit)
				{
					// Exit is checked once per reply, so a cancel takes effect only after the
					// current read returns.
					SerialIO.Close();
					return false;
				}
				#endregion
			}
			return true;
		}
		#endregion
		#region WaitForCall
		private bool WaitForCall()
		{
			//******** Wait for Serial port to recieve data but with timeout
			Application.DoEvents();
			try
			{
				// Every control reply is read as three bytes: 210, a code, then 255.
				DllFunctions.SerialIn = SerialIO.GetPacket(3).GetBytes();
			}
			catch(MK3SLINK.SerialPortServices.SerialPortServicesAbortException)
			{
				// An aborted read ends the transfer quietly; any other exception goes to the
				// caller's catch.
				return false; 
			}
			catch(Exception Exc)
			{
				throw Exc;
			}
			return true;
		}
		private bool WaitForCall(int BufferSpace)
		{
			//******** Wait for Serial port to recieve data but with timeout
			this.BufferSpace = BufferSpace;
			Application.DoEvents();
			try
			{
				DllFunctions.SerialIn = SerialIO.GetPacket(this.BufferSpace).GetBytes();
			}
			catch(MK3SLINK.SerialPortServices.SerialPortServicesAbortException)
			{
				return false; 
			}
			catch(Exception Exc)
			{
				throw Exc;
			}
			return true;
		}
		#endregion
		#region UploadData
		public bool UploadData()
		{
			try
			{
				// An empty herd fails before any port is opened.
				if (CowData.NumCows() <= 0)
				{
					throw new Exception("The CowDataBase Module of MK3SLINK.DLL Reports that there are No cows To Upload");
				}
				// The disabled button tells the Cancel and Closing handlers that a transfer is
				// running.
				MicroUploadButton.Enabled = false;
				//******** Try to edit Label text
				label1.Text = "Contacting Control\n\rPlease Wait...";
				//******** Find Meridian Bus Pass out COM port so we can change Directions
				SerialIO = FindMeridian();
				//******** Start Coms...
				bool Uploaded = DoUpload();
				//******** Close SerialPort
				SerialIO.Close();
				//******** A cancel, an aborted read or No after ten errors leaves it unfinished
				if (!Uploaded)
				{
					this.Close();
					return false;
				}
				label1.Text = "All Cows Uploaded";
				this.DialogResult = DialogResult.OK;
				this.Close();
				return true;
			}			
			catch(Exception Exc)
			{
				// Errors caused by Cancel closing the port are not shown.
				if (!DllFunctions.Exit)
				{
					MessageBox.Show(Exc.Message.ToString(),"TELLETIA Cowculator");
					label1.Text="Error: Failure in Upload";
				}
				try
				{
					// SerialIO can be null if FindMeridian threw, or already closed by Cancel; the
					// empty catch covers both.
					SerialIO.Close();
				}
				catch{}
				this.Close();
				return false;
			}
		}
		#endregion 
		#region Buttons
		private void MicroUploadButton_Click(object sender, System.EventArgs e)
		{
			UploadData();
		}
		#endregion

		#region CheckSum Function
		private int CheckSum(int CheckSumPos)
		{
			int ChkSum=0;
			//******** Check CheckSum element.
			for( int j =0; j < CheckSumPos ; j++)
			{
				// Parsing the byte's text gives back the byte value.
				ChkSum += Int32.Parse(DllFunctions.SerialIn[j].ToString());
			}
			ChkSum &= 0x7F;
			return ChkSum;
		}
		#endregion
		#region Add Cow Internaly
		private int AddCowInternaly()
		{
			Cow.Data NewCow;
			//******** Handles The Checking of the Check Sum and the adding of Cow data to the DataBase
			//******** Add Cow data Int Structure if Check SUM Correct.
			int i =0;
			// Index 55 holds the checksum over bytes 0-54 of the 59-byte record.
			if ( DllFunctions.SerialIn[55] == CheckSum(55) )  // CheckSum Correct
			{	
				//******** Add Legacy Cow Number
				i = Int32.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,2,4));
				// The cow number comes from four ASCII digits at 2-5, so it is at most 9999.
				// Non-digits throw and end the download. A cow number of 0 means the control has
				// no more cows, and returning 0 stops DoDownload.
				if (i == 0)	// No Cows Done
				{
					return 0;
				}
				NewCow = CowData.CreateCow(i);
				label1.Text = "Cow Number " + i.ToString("0000") + " Receved Correctly";
				
				//******** Add Group Number
				NewCow.Group = Int32.Parse(DllFunctions.SerialIn[6].ToString());
				// A group outside 0-15 is stored as 0.
				if (NewCow.Group > 15 || NewCow.Group < 0 ) 
				{
					NewCow.Group = 0;
				}
				
				//******** Add Visit Number
				NewCow.OOP_Feed.Visits = Int32.Parse(DllFunctions.SerialIn[8].ToString());

				//******** Add Feed A
				NewCow.OOP_Feed.FeedA = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,9,3))/10f;
				
				//******** Add Feed B
				NewCow.OOP_Feed.FeedB = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,12,3))/10f;
				
				//******** Add Uneaten Feed A
				NewCow.OOP_Feed.UneatenA = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,15,3))/10f;
				
				//******** Add Uneaten Feed B
				NewCow.OOP_Feed.UneatenB = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,18,3))/10f;
				
				//******** Add Total Feed A 
				NewCow.OOP_Feed.TotalA = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,21,4))/10f;
		
				//******** Add Total Feed B
				NewCow.OOP_Feed.TotalB = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,25,4))/10f;
				
				//******** Add Visit Length
				NewCow.OOP_Feed.VisitLength = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,32,3));
				//******** Copy The Tag Code
				NewCow.TagCode = System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,35,16);
				//******** Add Adjust Value
				NewCow.OOP_Feed.Adjust = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn,51,3))/10f;

				//******** Add Days Left
				NewCow.OOP_Feed.Days = Int32.Parse(DllFunctions.SerialIn[54].ToString());

				// Only records with a matching checksum reach the database.
				CowData.SetCow(NewCow,"Cow Download from Out of Parlour on " + System.DateTime.Now.ToShortDateString());
				
				return i;
			}
			label1.Text = "Check Sum Error";
			// This is the same 210, 3, 255 reply the upload side receives on a checksum error.
			// Here it tells the control the record was bad.
			SendByte("210");
			SendByte("3");
			SendByte("255");
			// 10000 is neither 0 nor a four-digit cow number, so DoDownload keeps requesting after
			// a bad record.
			return 10000;
		}	
		#endregion 
		#region Do Download
		private bool DoDownload()
		{
			//******** This Code figures out how to communicate with Control!
			int Retries=1;

			//******** Send A1 count
			label1.Text = "Initialising Data Count";
			// Nothing is sent until the control polls with code 9.
			while(!DllFunctions.Exit)
			{
				#region WaitForCall
				//******** Read The Response
				if(!WaitForCall())
				{
					return false;
				}
				#endregion
				
				//******** Make sure we are getting a response from the meridian
				if(DllFunctions.SerialIn[1] == 9)
				{
					//******** Send Total Number of Cows as 0
					SendByte("210");
					// This answers the first poll with code 2 and a cow count of four ASCII '0'
					// characters (48 each), i.e. "0000".
					SendByte("2");
					SendByte("48");SendByte("48");SendByte("48");SendByte("48");
					SendByte("255");
					break;
				}
			}

			//******** Boot up Dll Communications
			label1.Text = "Requesting Cow Data";

			//******** Keep going until something has set Exit or no more Cows are sent
			while(!DllFunctions.Exit && Retries != 0)
			{
				while(!DllFunctions.Exit)
				{
					#region WaitForCall
					//******** Read The Response
					if(!WaitForCall())
					{
						return false;
					}
					#endregion
				
					// Each cow is requested only in answer to a poll with code 9.
					if(DllFunctions.SerialIn[1] == 9)
					{
						//******** Ask for the next Cow
						SendByte("210"); 
						SendByte("9"); 
						SendByte("255");
						break;
					}
				}

				// This leaves the outer loop at once on cancel, without reading a record.
				if(DllFunctions.Exit)
				{
					break;
				}

				//******** Check to see if the console is sending Cows
				#region WaitForCall
				//******** Read The Response
				if(!WaitForCall(59))
				{
					return false;
				}
				#endregion

				// This packet was read as 59 bytes. Code 6 marks a cow record. Anything else is
				// answered at the next poll with 210, 3, 255, and the request repeats with Retries
				// unchanged.
				if(DllFunctions.SerialIn[1] == 6)
				{	
					Retries=AddCowInternaly();
				}
				else
				{
					while(!DllFunctions.Exit)
					{
						#region WaitForCall
						//******** Read The Response
						if(!WaitForCall())
						{
							return false;
						}
						#endregion
					
						if(DllFunctions.SerialIn[1] == 9)
						{
							SendByte("210");
							SendByte("3");
							SendByte("255");
							break;
						}
					}
				}
			}
			// This line is reached on Exit or a zero cow number; an aborted read returns earlier.
			// Only the zero cow number finishes the download.
			SerialIO.Close();
			return Retries == 0;
		}
		#endregion
		#region DownloadData
		public bool DownloadData()
		{
			try
			{
				MicroUploadButton.Enabled = false;
				//******** Try to edit Label text
				label1.Text = "Contacting Control\n\rPlease Wait...";
				//******** Find Meridian Bus Pass out COM port so we can change Directions
				SerialIO = FindMeridian();
				//******** Start Coms...
				if (!DoDownload())
				{
					this.Close();
					return false;
				}

				label1.Text = "All Cows Downloaded";
				this.DialogResult=DialogResult.OK;
				this.Close();
				return true;
			}
			catch(Exception Exc)
			{
				if (!DllFunctions.Exit)
				{
					MessageBox.Show(Exc.Message.ToString(),"TELLETIA Cowculator");
					label1.Text = "Error: Failure in Download";
				}
				try
				{
					// SerialIO can be null if FindMeridian threw, or already closed; the empty
					// catch covers both.
					SerialIO.Close();
				}
				catch{}
				this.Close();
				return false;
			}
		}
		#endregion
		#region Buttons Part 2
		private void MicroDownloadButton_Click(object sender, System.EventArgs e)
		{
			DownloadData();
		}
		#endregion

		#region Form Has Closed
		//******** Handles Exit from Control.
		private void Micro_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//******** Make sure Com port is Closed.
			if (MicroUploadButton.Enabled)
			{
				// With no transfer running, SerialIO may still be null or already closed, hence
				// the empty catch. During a transfer only Exit is set, and the running loop sees
				// it.
				try
				{
					SerialIO.Close();
				}
				catch{}
			}
			else
			{
				DllFunctions.Exit = true;
			}
		}
		#endregion
	}
}
