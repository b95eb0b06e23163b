/*
 * Runs a small dialog that moves cow records between a Cow collection and an in-parlour controller
 * over a serial port, in upload or download mode chosen by the constructor. A button click starts
 * UploadData or DownloadData. Each opens SerialPortServices on the chosen COM port, runs the
 * DoUpload or DoDownload loop, closes the port, and closes the form with OK on success. The loops
 * block on WaitForCall for each controller packet and answer with byte sequences built by SendByte
 * and SendChars, which also add into a running 7-bit checksum kept in DllFunctions. Cancel and
 * form closing set the shared Exit flag that those loops poll between packets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

//__________________________________________________
//2001.12.16 Code Creation
//Purpose :
//Handles Send and Recieve Data

namespace MK3SLINK
{
	/// <summary>
	/// The designer wires the action button to upload; opening in Get mode, or with the second
	/// constructor, rewires that same button to download. GetCows returns the collection that a
	/// download fills.
	/// </summary>
	public class MicroLite : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only Get changes anything: it switches the first constructor to the download layout, and
		/// any other value keeps the upload layout from InitializeComponent.
		/// </summary>
		public enum SerialDirections:int
		{
			Get = 0,
			Send = 1
		}

		#region DLLF Class
		//all local variables used in transfer process
		private class DLLF
		{
			/// <summary>
			/// Set by Cancel or by closing the form while a transfer runs; DoUpload and DoDownload
			/// check it between packets and stop.
			/// </summary>
			public bool Exit = false;
			/// <summary>
			/// Holds the last packet returned by WaitForCall and is replaced on each read, not
			/// filled in place, so its length is whatever GetPacket returned: 3 for control
			/// replies, 59 for a cow record.
			/// </summary>
			public byte[] SerialIn = new byte[100];
			/// <summary>
			/// Serial port name handed to SerialPortServices; both constructors overwrite this
			/// default.
			/// </summary>
			public string COM = "COM1";
			/// <summary>
			/// Running sum shared by SendByte and SendChars; SendCowData resets it to zero at the
			/// start of each cow, so the checksum covers one record.
			/// </summary>
			public byte ChkSum = 0;
			public byte TimeOut = 0;
			public byte PullThePlug = 0;
		}
		#endregion DLLF Class

		#region Dispose / Win Forms Designer
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button MicroCancelButton;
		private System.Windows.Forms.Button MicroUploadButton;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Replaced by the constructors or SetCows; uploads read from it and downloads add cows
		/// into it.
		/// </summary>
		private Cow CowData = new Cow();
		private DLLF DllFunctions = new DLLF();
		/// <summary>
		/// Last length requested through WaitForCall(int).
		/// </summary>
		int BufferSpace=0;
		/// <summary>
		/// Created fresh by UploadData or DownloadData, so it is null until a transfer starts.
		/// </summary>
		SerialPortServices SerialIO;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Setting CancelButton to the Cancel button makes Escape run CancelButton_Click, and with
		/// ControlBox off that button is the only close control on the form.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Micro));
			this.MicroCancelButton = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.MicroUploadButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MicroCancelButton
			// 
			this.MicroCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.MicroCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MicroCancelButton.Location = new System.Drawing.Point(224, 40);
			this.MicroCancelButton.Name = "MicroCancelButton";
			this.MicroCancelButton.TabIndex = 0;
			this.MicroCancelButton.Text = "Cancel";
			this.MicroCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Click the Upload Button To Begin";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 48);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(208, 16);
			this.progressBar1.TabIndex = 3;
			// 
			// MicroUploadButton
			// 
			this.MicroUploadButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MicroUploadButton.Location = new System.Drawing.Point(224, 8);
			this.MicroUploadButton.Name = "MicroUploadButton";
			this.MicroUploadButton.TabIndex = 4;
			this.MicroUploadButton.Text = "Upload";
			this.MicroUploadButton.Click += new System.EventHandler(this.MicroUploadButton_Click);
			// 
			// Micro
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.MicroCancelButton;
			this.ClientSize = new System.Drawing.Size(306, 69);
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
			this.Name = "Micro";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Upload to In Parlour Control";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Micro_Closing);
			this.Load += new System.EventHandler(this.Micro_Load);
			this.Closed += new System.EventHandler(this.Micro_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		#region Constructor
		/// <summary>
		/// For Get, a new EventHandler for the same method still detaches the designer
		/// subscription, because delegates compare equal by target and method. The button then
		/// starts only a download.
		/// </summary>
		public MicroLite(string COMPORT, SerialDirections Direction, Cow Cows)
		{
			InitializeComponent();
			CowData = Cows;
			DllFunctions.COM = COMPORT;

			if (Direction == SerialDirections.Get)
			{
				this.label1.Text="Click the Download Button to Begin";
				this.Text="Download from In Parlour Control";
				this.MicroUploadButton.Text="Download";
				this.progressBar1.Visible = false;
				this.MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);     //unsubscribe button
				this.MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);   //subscribe button
			}

		}

		/// <summary>
		/// Always opens in download mode with an empty Cow collection. MilkingsPerDAY is set first
		/// because AddCowInternaly passes it to AddNewMilking for each received cow.
		/// </summary>
		public MicroLite(string COMPORT, int MilkingsPerDay)
		{
			InitializeComponent();
			CowData = new Cow();
			CowData.Settings.MilkingsPerDAY = MilkingsPerDay;

			DllFunctions.COM = COMPORT;

			this.label1.Text="Click the Download Button to Begin";
			this.Text="Download from In Parlour Control";
			this.MicroUploadButton.Text="Download";
			this.progressBar1.Visible = false;
			this.MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);     //unsubscribe button
			this.MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);   //subscribe button


		}
		#endregion

		#region BULL DOG : Form Main Code

		public void SetCows(Cow Cows)
		{
			CowData = Cows;
		}

		public Cow GetCows()
		{
			return CowData;
		}

		/// <summary>
		/// While the action button is enabled no transfer is running, so the form just closes.
		/// Otherwise Exit is set and the port closed so the running loop returns false, and Cancel
		/// is disabled so it cannot be pressed again.
		/// </summary>
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			if (MicroUploadButton.Enabled==true)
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
			//calling proc will close form
			this.DialogResult = DialogResult.Cancel;
		}


		private void Micro_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region TELNET LITE : SEND Functions
		/// <summary>
		/// Sends the string as ASCII bytes and adds the low 7 bits of each into ChkSum; for
		/// example, cow 12 formatted as "0012" adds 48+48+49+50.
		/// </summary>
		private void SendChars(string Value)
		{
			byte[] Data = System.Text.Encoding.ASCII.GetBytes(Value);
			//update chksum
			for (int x=0; x<Value.Length; x++)
			{
				DllFunctions.ChkSum += (byte)(Data[x]&127);
			}
			//send data
			SerialIO.Write(Data, 0, (uint)Value.Length);
		}

		/// <summary>
		/// Takes a decimal string for one byte. The first '.' is removed and anything past three
		/// characters dropped, so "12.5" becomes "125" and "1234" becomes "123". Values over 255 or
		/// non-numeric text fail Byte.Parse and are rethrown with context. The checksum gets the
		/// low 7 bits, so 208 adds 80.
		/// </summary>
		private void SendByte(string Value)
		{
			byte[] SendValue = new byte[1];
			try
			{
				//convert to byte by cutting off end
				if (Value.IndexOf('.')!=-1)
				{
					Value = Value.Remove(Value.IndexOf('.'),1).ToString();
				}
				//make sure length of 'Byte' is never > 3
				if (Value.Length>3)
				{
					Value = Value.Remove(3, Value.Length-3).ToString();
				}
				//update chksum
				DllFunctions.ChkSum += (byte)(Byte.Parse(Value)&127);
				//Set Byte to sending var
				SendValue[0] = Byte.Parse(Value);
				//send data
				try
				{
					SerialIO.Write(SendValue,0,1);
				}
				catch{}
			}
			catch (Exception err)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendByte (Value was not a Byte)\n\r\n\r\n\r"+err.ToString());
			}
		}

		//__________________________________________________
		//2001.12.16 Code Creation
		//Purpose :
		//Trasmitted a single cows info to the MK3
		private bool SendCowData(int Cow)
		{
			//get cow data
			Cow.Data CowToProccess = CowData.GetCow(Cow);

			// Builds one record as 208, 6, then the fields in the order AddCowInternaly reads
			// back, so a 16-character tag code puts the checksum at offset 58 and the 255
			// terminator at 59. Any exception shows a message and returns false, which DoUpload
			// counts as an error.
			try
			{
				//convert wacky imperial to metric
				CowToProccess.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY);

				//special proccessing : used when no cows available for 4 digit screen on mk3
				//mederating variables
				if (CowToProccess.Cow > 999 && !CowData.Settings.Allow4Digit)
				{
					// With Allow4Digit off, four-digit cows are skipped without sending anything
					// and report success, so they add no error.
					return true;
				}

				//****************************
				//Send Cow Data
				//****************************
				//set check sum
				DllFunctions.ChkSum=0;
				//send Init Code
				SendByte("208");
				// The two header bytes are added into the checksum like every other field.
				SendByte("6");

				//Cow
				SendChars(CowToProccess.Cow.ToString("0000"));

				//Group
				SendByte(CowToProccess.Group.ToString());
				
				//in parlour feed
				SendByte(CowToProccess.IP_Feed.InParlourFeed.ToString("000"));
				
				//Mastitis Days
				SendChars(CowToProccess.Warnings.MasDays.ToString("00"));
				
				//Todays Yield
				SendChars((CowToProccess.Milk.MilkYield*10).ToString("000"));

				//1 milking ago
				SendChars((CowToProccess.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[0]*10).ToString("000"));

				//total In Parlour Feed
				if ((CowToProccess.IP_Feed.TotalInParlourFeed*100)>0 && (CowToProccess.IP_Feed.TotalInParlourFeed*100)<99999)
				{
					// Total feed is scaled by 100 into five digits, so 12.34 becomes 01234; zero,
					// negative or too-large totals fail this range test.
					SendChars((CowToProccess.IP_Feed.TotalInParlourFeed*100).ToString("00000"));
				}
				else
				{
					// The stored cow is cleared through SetCow too, so it matches the zeros sent.
					CowToProccess.IP_Feed.TotalInParlourFeed = 0;
					CowData.SetCow(CowToProccess, "Cow Total In Parlour Feed Zero'ed due to overflow");
					SendChars("00000");
				}

				//total milk yield
				if ((CowToProccess.Milk.TotalMilkYield*10)>0 && (CowToProccess.Milk.TotalMilkYield*10)<999999)
				{
					// Same rule with a factor of 10 and six digits: 1234.5 becomes 012345.
					SendChars((CowToProccess.Milk.TotalMilkYield*10).ToString("000000"));
				}
				else
				{
					CowToProccess.Milk.TotalMilkYield = 0;
					CowData.SetCow(CowToProccess, "Cow Total Milk Yield Zero'ed due to overflow");
					SendChars("000000");
				}

				//warnings
				int Code=0;
				// Each warning sets one bit; Ai and Mas alone give 1|4 = 5, sent as one byte, and
				// AddCowInternaly unpacks the same bits from offset 27.
				if (CowToProccess.Warnings.Ai) Code = Code | 1; //1
				if (CowToProccess.Warnings.Vet) Code = Code | 2; //2
				if (CowToProccess.Warnings.Mas) Code = Code | 4; //4
				if (CowToProccess.Warnings.Dry) Code = Code | 8; //8
				if (CowToProccess.Warnings.Test) Code = Code | 16; //16
				if (CowToProccess.Warnings.Bull) Code = Code | 32; //32
				if (CowToProccess.Warnings.Slow) Code = Code | 64; //64
				SendByte(Code.ToString("000"));

				//lactation
				SendChars(CowToProccess.Milk.LactationDays.ToString("000"));


				//Due AI Time
				SendByte(CowToProccess.Warnings.DueAi.ToString());

				//Target Feed : Removed Function so always send 000
				SendByte("000");

				//Tag Code
				SendChars(CowToProccess.TagCode);

				//Milk Yields
				SendChars((CowToProccess.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[1]*10).ToString("000"));
				SendChars((CowToProccess.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[2]*10).ToString("000"));
				SendChars((CowToProccess.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[3]*10).ToString("000"));

				//send check sum
				DllFunctions.ChkSum &= 127;
				// The byte sum wraps at 256, a multiple of 128, so masking gives the sum of each
				// byte's low 7 bits mod 128. That is the value CheckSum computes on the receiving
				// side; 208 and 6 alone give 80+6 = 86.
				SendByte(DllFunctions.ChkSum.ToString("000"));
				//linefeed
				SendByte("255");
				return true;
			}
			catch (Exception err)
			{
				MessageBox.Show("Error in send to MK3S for Cow "+CowToProccess.Cow.ToString()+"\r\n\r\nError:\r\n"+err.Message+"\r\n\r\n\r\nPress Ok to Continue");
				return false;
			}
		}

		//__________________________________________________
		//2001.12.16 Code Creation
		//Purpose :
		//Trasmitted all cows info to the MK3
		private bool DoUpload()
		{
			// Clear is 1 after an acknowledgement and 0 after a send; it picks "Sending" or
			// "Re-Sending" for the next request.
			int Clear = 1;
			int Pos = 0;
			int Errors = 0;
			// One step per acknowledged cow; skipped four-digit cows take none, so the bar can
			// stop short of full.
			progressBar1.Maximum = CowData.NumCows();
			progressBar1.Minimum = 0;
			progressBar1.Step = 1;
			// Cows over 999 are not sent without Allow4Digit, so the upload starts at the first
			// cow that is.
			for (;Pos < CowData.NumCows() && !CowData.Settings.Allow4Digit && CowData.GetCow(Pos).Cow > 999;Pos++) {}
			// Each pass reads a 3-byte reply whose second byte drives the step: 4 acknowledges and
			// moves to the next cow, 3 reports a checksum error and resends the current cow, 9
			// asks for the current cow. The loop returns true once Pos passes the last cow.
			while (Pos < CowData.NumCows())
			{
				if (!WaitForCall())
					return false;
				//check for valid packet direction
				if (DllFunctions.SerialIn[0] == 208)
				{
					if (DllFunctions.SerialIn[1] == 4)
					{
						Pos++;
						//special proccessing : used when no cows available for 4 digit screen on mk3
						//mederating variables 
						if (Pos < CowData.NumCows() && !CowData.Settings.Allow4Digit)
						{
							if (CowData.GetCow(Pos).Cow > 999 && !CowData.Settings.Allow4Digit)
							{
								// Pos scans ahead to the next cow numbered 999 or less; if none
								// remains, the upload ends successfully without waiting for
								// further replies.
								label1.Text = "Finding Next Cow.....\r\n(3 Digit Barier reached)";
								Application.DoEvents();
								//scan ahead for 3 digit cows
								for (;Pos < CowData.NumCows(); Pos++)
								{
									if (CowData.GetCow(Pos).Cow <= 999)
									{
										//we found one to update screen,
										//continue normal proccessing
										break;
									}
								}
								//no cows greater than 999 were found
								//break normal proccessing
								if (Pos >= CowData.NumCows())
								{
									return true;
								}
							}
						}
						//update progress bar
						this.progressBar1.PerformStep();
						//set flag to clear
						Clear = 1;
					}

					if (DllFunctions.SerialIn[1] == 3)
					{
						label1.Text = "CheckSum Error On Cow "+CowData.GetCow(Pos).Cow.ToString();
						if (!SendCowData(Pos))
						{
							Errors++;
						}
						Clear = 0;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						if (Clear == 0)
							label1.Text = "Re-Sending Cow "+CowData.GetCow(Pos).Cow.ToString();
						else
							if (Clear == 1)
							label1.Text = "Sending Cow "+CowData.GetCow(Pos).Cow.ToString();

						

						if (!SendCowData(Pos))
						{
							Errors++;
						}
						Clear = 0;
					}
				}	
				//10 was chosen randomly :)
				if (Errors >= 10)
				{
					//  if cow continue checksumming
					if (MessageBox.Show("There have been 10 errors,\r\nDo you wish to continue?", "Northfield Cowculator",MessageBoxButtons.YesNo) == DialogResult.No)
					{
						// Answering Yes resets the count, so the prompt returns after ten more
						// failed sends.
						return false;
					}
					//reset errors back to zero
					Errors = 0;
				}
				//check for exit condition
				if (DllFunctions.Exit == true)
				{
					// Exit is checked only after a reply arrives, so a cancel takes effect once
					// the pending read returns or is aborted.
					SerialIO.Close();
					return false;
				}
			}
			return true;
		}


		//this wait for response from telnetlite
		private bool WaitForCall()
		{
			// DoEvents lets Cancel clicks and label updates run before the blocking read. An abort
			// from SerialPortServices becomes false, which each caller passes up as a failed
			// transfer; other exceptions reach UploadData or DownloadData.
			Application.DoEvents();
			try
			{
				DllFunctions.SerialIn = SerialIO.GetPacket(3).GetBytes();
			}
			catch (SerialPortServices.SerialPortServicesAbortException)
			{
				return false;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
			return true;
		}
		//this wait for response from telnetlite
		private bool WaitForCall(int BufferSpace)
		{
			// Same as WaitForCall() but with a caller-given length; DoDownload asks for 59, one
			// full cow record.
			this.BufferSpace = BufferSpace;
			Application.DoEvents();
			try
			{
				DllFunctions.SerialIn = SerialIO.GetPacket(this.BufferSpace).GetBytes();
			}
			catch (SerialPortServices.SerialPortServicesAbortException)
			{
				return false;
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
			return true;
		}

		/// <summary>
		/// Refuses an empty collection. Disabling the action button is what Cancel and
		/// Micro_Closing test to know a transfer is running. Only a complete upload sets
		/// DialogResult to OK; any failure closes the form and returns false, and exceptions are
		/// shown in a message box.
		/// </summary>
		public bool UploadData()
		{
			try
			{
				if (CowData.NumCows() <= 0)
					throw new Exception("The CowDataBase Module of MK3SLINK.DLL Reports that there are No cows To Upload");

				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = new SerialPortServices(DllFunctions.COM, System.IO.FileAccess.ReadWrite, 208);
				Application.DoEvents();
				bool Uploaded = DoUpload();
				SerialIO.Close();
				// A cancel, an aborted read or No at the error prompt leaves the upload unfinished.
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
			catch (Exception x)
			{
				MessageBox.Show(x.Message.ToString(), "Northfield Cowculator");
				label1.Text = "Error: Failure In Upload";
				try
				{SerialIO.Close();}catch{}
				this.Close();
				return false;
			}
		}


		private void MicroUploadButton_Click(object sender, System.EventArgs e)
		{
			UploadData();
		}
		#endregion


		#region TELNET LITE : READ Functions

		//2001.10.01 Created New Version
		//Sums all bytes before the check sum byte,
		//returns the 7 bit check sum
		private int CheckSum(int CheckSumPos)
		{
			// Adds raw bytes 0 to CheckSumPos-1 and keeps the low 7 bits; for example, 208+6 = 214
			// gives 86.
			int Temp=0;
			for (int i=0; i<CheckSumPos; i++)
			{
				Temp += int.Parse(DllFunctions.SerialIn[i].ToString());
			}
			//manual overflow
			Temp &= 127;
			return Temp;
		}


		//2001.10.01 Created New Version
		//Returns the cow number being serralized
		//Return Cow 0 NULL
		//Return 10000 error
		//return cow > 0 success
		private int AddCowInternaly()
		{
			//verify check sum
			if (DllFunctions.SerialIn[58] == CheckSum(58))
			{
				//get cow int
				int SerializedCow = int.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 2, 4));

				// Reached only when byte 58 equals the 7-bit sum of bytes 0 to 57. Cow number 0
				// marks the end of the list and is not stored; any other number is created, filled
				// and saved with SetCow. A field that fails to parse shows a message but still
				// returns the cow number, so the download moves on.
				try
				{
					//Return Null Cow
					if (SerializedCow == 0)
						return 0;

					// Offsets: 2-5 cow number, 6 group, 7 feed, 8-9 mastitis days, 10-12 today's
					// yield, 13-15 and 49-57 earlier yields, 16-20 total feed, 21-26 total milk,
					// 27 warnings, 28-30 lactation, 31 due AI, 33-48 tag code. Digit fields are
					// ASCII and are divided back by 10 or 100.
					label1.Text = "Cow Number "+SerializedCow.ToString("0000")+" Received Correctly";

				
					//Create node
					Cow.Data TCow = CowData.CreateCow(SerializedCow);
				
					//Set Group
					TCow.Group=int.Parse(DllFunctions.SerialIn[6].ToString());
					// Groups outside 0 to 15 are stored as 0.
					if (TCow.Group > 15 || TCow.Group < 0 )
						TCow.Group = 0;
				
					//in parlour feed
					TCow.IP_Feed.InParlourFeed = float.Parse(DllFunctions.SerialIn[7].ToString());
				
					//Mastitis Days
					TCow.Warnings.MasDays = int.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 8, 2));

					//Today Yield
					TCow.Milk.MilkYield = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 10, 3))/10;

					//Total IP Feed
					TCow.IP_Feed.TotalInParlourFeed = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 16, 5))/100;

					//total milk
					TCow.Milk.TotalMilkYield = float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 21, 6))/10;

					//warnings
					TCow.Warnings.Ai = ((DllFunctions.SerialIn[27]&1)==1);
					TCow.Warnings.Vet = ((DllFunctions.SerialIn[27]&2)==2);
					TCow.Warnings.Mas = ((DllFunctions.SerialIn[27]&4)==4);
					TCow.Warnings.Dry = ((DllFunctions.SerialIn[27]&8)==8);
					TCow.Warnings.Test = ((DllFunctions.SerialIn[27]&16)==16);
					TCow.Warnings.Bull = ((DllFunctions.SerialIn[27]&32)==32);
					TCow.Warnings.Slow = ((DllFunctions.SerialIn[27]&64)==64);

					//lactation
					TCow.Milk.LactationDays = int.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 28, 3));

					//Due AI Time
					TCow.Warnings.DueAi = int.Parse(DllFunctions.SerialIn[31].ToString());

					//Tag Code
					TCow.TagCode = System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 33, 16);

					//Add Milkings
					TCow.Milk.AddNewMilking(float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 13, 3))/10,float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 49, 3))/10,float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 52, 3))/10,float.Parse(System.Text.Encoding.ASCII.GetString(DllFunctions.SerialIn, 55, 3))/10, CowData.Settings.MilkingsPerDAY);

					//save changes to node
					CowData.SetCow(TCow, "Cow Download from MK3S on "+DateTime.Now.ToShortDateString()+" at "+DateTime.Now.ToShortTimeString());
				}
				catch
				{
					MessageBox.Show("Error downloading cow: "+SerializedCow.ToString());
				}
				return SerializedCow;
			}
			//error occured : reset mk3s
			//and inform user
			label1.Text = "Check Sum Error";
			// On a checksum mismatch nothing is stored: 208, 3, 255 is sent and 10000 returned,
			// which DoDownload treats as "keep going" because only 0 ends the list.
			SendByte("208");
			SendByte("3");
			SendByte("255");
			return 10000;
		}

		//__________________________________________________
		//2001.12.16 Code Creation
		//Purpose :
		//Trasmitted all cows' info from the MK3
		private bool DoDownload()
		{
			// Starts at 1 so the loop runs; it becomes 0 only when AddCowInternaly reads the
			// end-of-list record.
			int Cow=1;
            
			//negotiate handshake
			label1.Text = "Initialising Data Count";
			// Handshake: wait for a type 9 reply, then answer with 208, 2, the ASCII digits "0001"
			// and 255.
			while (DllFunctions.Exit == false)
			{
				if (!WaitForCall())
					return false;
				if (DllFunctions.SerialIn[1] == 9)
				{	
					//fill buffer with dummy 0001 val
					SendByte("208");
					SendByte("2");
					SendByte("48");
					SendByte("48");
					SendByte("48");
					SendByte("49");
					SendByte("255");
					break;
				}
			}
			//request un-accepted cow
			label1.Text = "Requesting Cow Data";

			//accept-dump all cows
			while (DllFunctions.Exit == false && Cow !=0)
			{
				// For each cow, wait for a type 9 reply, send the 208, 9, 255 request, then read a
				// 59-byte record.
				while (DllFunctions.Exit == false)
				{
					if (!WaitForCall())
						return false;
					if (DllFunctions.SerialIn[1] == 9)
					{	
						//send request packet
						SendByte("208");
						SendByte("9");
						SendByte("255");
						break;
					}
				}		

				if (DllFunctions.Exit == true)
					break;
				//wait for data
				if (!WaitForCall(59))
					return false;

				//check for valid packet direction
				if (DllFunctions.SerialIn[1] == 6)
				{
					// An exception here, such as an unreadable cow number, is reported and Cow
					// keeps its previous value, so the next cow is requested.
					try
					{
						Cow = AddCowInternaly();
					}
					catch
					{
						MessageBox.Show("Error: Cow Data was Corrupt\r\n\r\nSkipping Cow....");
					}
					continue;
				}

				// Any record not of type 6 is answered at the next type 9 reply with 208, 3, 255
				// before the next request.
				while (DllFunctions.Exit == false)
				{
					if (!WaitForCall())
						return false;
					if (DllFunctions.SerialIn[1] == 9)
					{	
						//send request packet
						SendByte("208");
						SendByte("3");
						SendByte("255");
						break;
					}
				}		
			}
			
			SerialIO.Close();
			// Only the end-of-list record (cow 0) finishes the download; a cancel does not.
			return Cow == 0;
		}

		/// <summary>
		/// Works like UploadData but needs no cows beforehand; received cows are added to CowData
		/// and read back through GetCows.
		/// </summary>
		public bool DownloadData()
		{
			try
			{
				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = new SerialPortServices(DllFunctions.COM, System.IO.FileAccess.ReadWrite, 208);
				Application.DoEvents();
				bool Downloaded = DoDownload();
				SerialIO.Close();
				if (!Downloaded)
				{
					this.Close();
					return false;
				}
				label1.Text = "All Cows Downloaded";
				this.DialogResult = DialogResult.OK;
				this.Close();
				return true;
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message.ToString(), "Northfield Cowculator");
				try
				{SerialIO.Close();}catch{}
				label1.Text = "Error: Failure in Download";
				this.Close();
				return false;
			}
		}

		
		private void MicroDownloadButton_Click(object sender, EventArgs e)
		{
			DownloadData();
		}
		#endregion

		/// <summary>
		/// During a transfer this only sets Exit and leaves the port to the running loop. Otherwise
		/// it closes any port left open, and the empty catch also absorbs the exception when
		/// SerialIO is still null.
		/// </summary>
		private void Micro_Closing(object sender, CancelEventArgs e)
		{
			if (MicroUploadButton.Enabled==true)
			{
				try{SerialIO.Close();}catch{}
			}
			else
			{
				DllFunctions.Exit = true;
			}
		}

		private void Micro_Closed(object sender, EventArgs e)
		{
		}
	}
}
