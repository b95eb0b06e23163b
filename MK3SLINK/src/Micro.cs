/*
 * A Windows Forms dialog that moves cow records and lead feed settings between the in-memory Cow
 * database and a device on a serial port, in the direction chosen at construction. A button click
 * runs that transfer. It first probes ports with FindMeridian, then loops on WaitForCall, which
 * reads each packet into DllFunctions.SerialIn, and answers according to the packet's second byte.
 * Outgoing bytes go through SendByte and SendChars, which add each byte's low seven bits to the
 * shared DllFunctions.ChkSum, so every outgoing record resets that sum first and sends it near the
 * end. Cancel sets DllFunctions.Exit, which the transfer loops check between packets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace MK3SLINK
{
	/// <summary>
	/// Summary description for Micro.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Micro : System.Windows.Forms.Form
	{
		/// <summary>
		/// Get and GetLeadFeedInfo turn the main button into a download button in the constructor;
		/// Send and SendLeadFeedInfo keep the upload handler wired by InitializeComponent.
		/// </summary>
		public enum SerialDirections
		{
			Get=0, Send=1, GetLeadFeedInfo=2, SendLeadFeedInfo=3
		};
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button MicroCancelButton;
		private System.Windows.Forms.Button MicroUploadButton;
		private SerialPortServices SerialIO;
		private System.ComponentModel.IContainer components = null;
		private Cow CowData = new Cow();
		private DLLF DllFunctions =  new DLLF();
		private SerialDirections iDirection = SerialDirections.Send;
		/// <summary>
		/// Transfer state shared by every send and receive method: the cancel flag, the last packet
		/// read, the port name and the running checksum.
		/// </summary>
		private class DLLF
		{
			public bool Exit = false;
			/// <summary>
			/// WaitForCall replaces this array with each packet read, so its length is whatever the
			/// last read returned; AddCowInternaly indexes up to 58 and relies on the 59-byte read
			/// that DoDownload requests.
			/// </summary>
			public byte[] SerialIn = new byte[100];
			public string COM = "COM1";
			/// <summary>
			/// ChkSum is a byte, so the running sum wraps modulo 256 before senders mask it to
			/// seven bits.
			/// </summary>
			public byte ChkSum = 0, TimeOut = 0, PullThePlug = 0;

		}
		private int BufferSpace = 0;
		/// <summary>
		/// Filled by GetLeadFeedInfo, sent by SendLeadFeedInfo, and exposed through
		/// LeadFeedInformation.
		/// </summary>
		private LeadFeedInfo microLFI = new LeadFeedInfo(false,15,0,0);
		/// <summary>
		/// The Cow object passed in is the one edited in place and handed back by GetCows.
		/// </summary>
		public Micro(string COMPORT,SerialDirections Direction,Cow Cows)
		{
			//Required for Windows Form Designer supports
			InitializeComponent();
			CowData = Cows;
			DllFunctions.COM = COMPORT;
			iDirection = Direction;
			if (iDirection == SerialDirections.Get || iDirection == SerialDirections.GetLeadFeedInfo)
			{
				label1.Text = "Click the Download Button to Begin";
				this.Text = "Download from In Parlour Control";
				MicroUploadButton.Text = "Download";
				progressBar1.Visible = false;
				// The designer-wired upload handler is removed before the download handler is
				// added, so one click runs only one of them.
				MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);
				MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);
			}
		}
		/// <summary>
		/// Always a cow download into a fresh Cow database that uses the given milkings-per-day
		/// setting.
		/// </summary>
		public Micro(string COMPORT,int MilkingsPerDay)
		{
			//Required for Windows Form Designer supports
			InitializeComponent();
			CowData = new Cow();
			CowData.Settings.MilkingsPerDAY = MilkingsPerDay;
			iDirection = SerialDirections.Get;
			DllFunctions.COM = COMPORT;
			label1.Text = "Click the Download Button to Begin";
			this.Text = "Download from In Parlour Control";
			MicroUploadButton.Text = "Download";
			progressBar1.Visible = false;
			MicroUploadButton.Click -= new EventHandler(MicroUploadButton_Click);
			MicroUploadButton.Click += new EventHandler(MicroDownloadButton_Click);
		}
		/// <summary>
		/// Tries the configured port first (i == 0), then COM1 to COM10, skipping the configured
		/// one; e.g. with COM = "COM3" the order is COM3, COM1, COM2, COM4 … COM10. A port that
		/// cannot be opened is skipped, and one that opens is probed with GetPacket. The first port
		/// whose probe returns is used, and FileNotFoundException is thrown if none does.
		/// </summary>
		private SerialPortServices FindMeridian()
		{
			SerialPortServices tSerialIO=null;
			int i;
			for (i=0;i<=10;i++)
			{
				// Skips the configured port in the numbered pass, because it was already tried
				// when i was 0.
				if (("COM" + i.ToString()) == DllFunctions.COM && i != 0)
				{
					continue;
				}
				else
				{
					try
					{
						if (i == 0)
						{
							tSerialIO = new SerialPortServices(DllFunctions.COM,FileAccess.ReadWrite,208);
						}
						else
						{
							tSerialIO = new SerialPortServices(("COM" + i.ToString()),FileAccess.ReadWrite,208);
						}
					}
					catch(FileNotFoundException) 
					{
						continue;

					}
					label1.Text = "Searching for the Meridian bus on ";
					if (i == 0)
					{
						label1.Text += DllFunctions.COM;
					}
					else
					{
						label1.Text += "COM" + i.ToString() + ":";
					}
					// Lets the label repaint before the probe read blocks.
					Application.DoEvents();
					try
					{
						// An IOException from the probe closes the port and moves on to the next
						// one; any other exception leaves this method.
						tSerialIO.GetPacket(3,1000);
						if (i != 0) 
						{
							// The setting is rewritten only when the bus answers on a port other
							// than the configured one.
							CowData.Settings.IP_Comm = "COM" + i.ToString();
						}
						return tSerialIO;
					}
					catch (IOException)
					{
						try
						{
							tSerialIO.Close();
						}
						catch
						{}
						continue;
					}
				}
			}
			throw(new FileNotFoundException("Error: Could not find a vaild com port connected to the meridian bus."));
		}
		public void SetCows(Cow Cows) 
		{
			CowData = Cows;
		}
		public Cow GetCows()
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

		/// <summary>
		/// While a transfer runs, the main button is disabled. Cancel then only sets Exit and
		/// closes the port, and the running loop notices the flag after its next packet and closes
		/// the form itself. When no transfer is running, Cancel closes the form directly.
		/// </summary>
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			//Cancel Button Clicked
			//Check for Upload Button being Clicked First
			if (!MicroUploadButton.Enabled)
			{
				//Upload Button Clicked Abort  The Send
				DllFunctions.Exit = true;
				SerialIO.Close();
				Cursor = Cursors.WaitCursor;
				label1.Text = "Please Wait... Aborting";
				MicroCancelButton.Enabled = false;
			}
			else
			{
				this.Close();
			}
			this.DialogResult = DialogResult.Cancel;
		}

		private void Micro_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Bytes are ASCII and each adds its low seven bits to the checksum; e.g. "0042" adds
		/// 48+48+52+50 = 198.
		/// </summary>
		private void SendChars(string Value)
		{
			Byte [] SerialOut = Encoding.ASCII.GetBytes(Value);
			int i;
			for(i=0;i<Value.Length;i++) 
			{
				DllFunctions.ChkSum += (byte) (SerialOut[i] & 127);
			}
			SerialIO.Write(SerialOut,0,(uint)Value.Length);
		}

		/// <summary>
		/// Removes the first '.', keeps at most three characters, and parses the rest as one byte.
		/// For example, "12.5" becomes "125" and "1234" becomes "123", while "4.25" becomes "425"
		/// and fails the byte parse. A parse failure is rethrown with the module message, but a
		/// failed port write is ignored.
		/// </summary>
		private void SendByte(string Value)
		{
			byte[] SerialOut= new byte[1];
			try 
			{
				if (Value.IndexOf('.') != -1)
				{
					Value = Value.Remove(Value.IndexOf('.'),1).ToString();
				}
				if (Value.Length > 3)
				{
					Value = Value.Remove(3,Value.Length-3).ToString();
				}
				DllFunctions.ChkSum += (byte) (Byte.Parse(Value) & 127);
				SerialOut[0] = Byte.Parse(Value);
				try 
				{
					SerialIO.Write(SerialOut,0,1);
				}
				catch {}
			}
			catch (Exception e)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendByte (Value was not a Byte)\n\r\n\r\n\r" + e.ToString());
			}

		}
		/// <summary>
		/// Same checksum and write as the string overload, for a value that is already a byte.
		/// </summary>
		private void SendByte(byte Value)
		{
			byte[] SerialOut= new byte[1];
			try
			{
				DllFunctions.ChkSum += (byte) (Value & 127);
				SerialOut[0] = Value;
				try 
				{
					SerialIO.Write(SerialOut,0,1);
				}
				catch {}
			}
			catch (Exception e)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendByte (Value was not a Byte)\n\r\n\r\n\r" + e.ToString());
			}
		}

		/// <summary>
		/// Sends a delete record for the first entry of DeletedCows: header 208, 7, the cow number
		/// as four ASCII digits, the checksum and 255. Returns false after showing the error if any
		/// send throws.
		/// </summary>
		private bool SendDeletedCowData()
		{
			Cow.Data LocalCowData;
			LocalCowData = (Cow.Data) CowData.DeletedCows[0];
			try
			{
				DllFunctions.ChkSum=0;
				SendByte("208");
				SendByte("7");
				SendChars(LocalCowData.Cow.ToString("0000"));
				// The checksum goes out as its decimal string through the string SendByte, so its
				// values 0 to 255 parse back to the same byte.
				SendByte(DllFunctions.ChkSum.ToString("000"));
				SendByte("255");
				return true;
			}
			catch (Exception e)
			{
				
				MessageBox.Show("Error in send to MK3S for Cow " + LocalCowData.Cow.ToString() + "\r\n\r\nError:\r\n" + e.Message + "\r\n\r\n\r\nPress Ok to Continue");
				return false;
			}
		}

		/// <summary>
		/// Builds one fixed-layout cow record. Cows above 999 are skipped and reported as sent
		/// unless Allow4Digit is set. Yields are multiplied by 10 and sent as whole digits, so 12.5
		/// becomes "125".
		/// </summary>
		private bool SendCowData(int Cow)
		{
			Cow.Data LocalCowData = CowData.GetCow(Cow);
			try
			{
				LocalCowData.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY);
				if (LocalCowData.Cow > 999 && (CowData.Settings.Allow4Digit == false))
				{
					return true;
				}

				DllFunctions.ChkSum=0;
				SendByte("208");
				SendByte("6");
				SendChars(LocalCowData.Cow.ToString("0000"));
				// Group and in-parlour feed go out as single raw bytes, so the string SendByte
				// takes values only from 0 to 255.
				SendByte(LocalCowData.Group.ToString("000"));
				SendByte(LocalCowData.IP_Feed.InParlourFeed.ToString("000"));
				SendChars(LocalCowData.Warnings.MasDays.ToString("00"));
				SendChars((LocalCowData.Milk.MilkYield*10).ToString("000"));
				SendChars((LocalCowData.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[0]*10).ToString("000"));
				// Totals must lie strictly between 0 and 99999. Anything else, including exactly
				// 0, sends zeros and writes the zeroed total back to the database.
				if (LocalCowData.IP_Feed.TotalInParlourFeed > 0 && LocalCowData.IP_Feed.TotalInParlourFeed < 99999)
				{
					SendChars(LocalCowData.IP_Feed.TotalInParlourFeed.ToString("00000"));
				}
				else
				{
					LocalCowData.IP_Feed.TotalInParlourFeed = 0;
					CowData.SetCow(LocalCowData,"Cow Total In Parlour Feed Zero'ed due to overflow");
					SendChars("00000");
				}
				if (LocalCowData.Milk.TotalMilkYield*10 > 0 && LocalCowData.Milk.TotalMilkYield*10 < 999999)
				{
					SendChars((LocalCowData.Milk.TotalMilkYield*10).ToString("000000"));
				}
				else
				{
					LocalCowData.Milk.TotalMilkYield = 0;
					CowData.SetCow(LocalCowData,"Cow Total Milk Yield Zero'ed due to overflow");
					SendChars("000000");
				}
				// Warning flags packed one bit each, decoded with the same bits by
				// AddCowInternaly; e.g. Ai plus Mas gives 1|4 = 5, sent as "005".
				int flags = 0;
				if (LocalCowData.Warnings.Ai) flags |= 1;
				if (LocalCowData.Warnings.Vet) flags |= 2;
				if (LocalCowData.Warnings.Mas) flags |= 4;
				if (LocalCowData.Warnings.Dry) flags |= 8;
				if (LocalCowData.Warnings.Test) flags |= 16;
				if (LocalCowData.Warnings.Bull) flags |= 32;
				if (LocalCowData.Warnings.Slow) flags |= 64;
				SendByte(flags.ToString("000"));
				// A lactation count of 999 or more goes out as "000".
				if (LocalCowData.Milk.LactationDays < 999)
				{
					SendChars(LocalCowData.Milk.LactationDays.ToString("000"));
				}
				else
				{
					SendChars("000");
				}
				SendByte(LocalCowData.Warnings.DueAi.ToString("000"));
				SendByte("000");
				// The download side reads the tag as 16 bytes at offset 33 and the last three
				// yields from offset 49, so the layout lines up only when TagCode is 16
				// characters.
				SendChars(LocalCowData.TagCode);
				SendChars((LocalCowData.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[1]*10).ToString("000"));
				SendChars((LocalCowData.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[2]*10).ToString("000"));
				SendChars((LocalCowData.Milk.ConvMilkYield(CowData.Settings.MilkingsPerDAY)[3]*10).ToString("000"));
				// The sum is masked to seven bits before it is sent.
				DllFunctions.ChkSum &= 127;
				SendByte(DllFunctions.ChkSum.ToString("000"));
				SendByte("255");
				return true;
			}
			catch (Exception e)
			{
				
				MessageBox.Show("Error in send to MK3S for Cow " + LocalCowData.Cow.ToString() + "\r\n\r\nError:\r\n" + e.Message + "\r\n\r\n\r\nPress Ok to Continue");
				return false;
			}

		}
		/// <summary>
		/// Sends delete records until DeletedCows is empty. A reply of 208 then 4 removes the head
		/// and steps the progress bar. Replies 3 and 9 send the same head again, and the label
		/// wording depends on ReSend. Ten failed sends ask the user whether to go on.
		/// </summary>
		private void DoDeleteCows()
		{
			int ReSend = 1, SendErrors = 0;
			progressBar1.Maximum = CowData.DeletedCows.Count;
			progressBar1.Minimum = 0;
			progressBar1.Step = 1;
			CowData.DeletedCows.Sort();
			while (CowData.DeletedCows.Count > 0)
			{
				if (WaitForCall() == false) 
				{
					return;
				}
				// Packets that do not start with 208 are ignored, and the loop simply reads again.
				if (DllFunctions.SerialIn[0] == 208) 
				{
					if (DllFunctions.SerialIn[1] == 4)
					{
						CowData.DeletedCows.RemoveAt(0);
						progressBar1.PerformStep();
						ReSend = 1;
					}
					if (DllFunctions.SerialIn[1] == 3)
					{
						label1.Text = "CheckSum Error";
						if (SendDeletedCowData() == false)
							SendErrors++;
						ReSend = 0;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						if (ReSend == 0)
							label1.Text = "Retrying.....";
						else if (ReSend == 1)
							label1.Text = "Deleting Cow " + ((Cow.Data)CowData.DeletedCows[0]).Cow.ToString();
						if (SendDeletedCowData() == false)
							SendErrors++;
						ReSend = 0;
					}

				}
				if (SendErrors >= 10)
				{
					// Answering Yes resets the error count; No ends the deletion pass.
					if (MessageBox.Show("There have been 10 errors,\r\nDo you wish to continue?","TELLETIA Cowculator",MessageBoxButtons.YesNo)==DialogResult.Yes) SendErrors = 0; else return;
				}

				if (DllFunctions.Exit)
				{
					SerialIO.Close();
					return;
				}
			}
			
		}

		/// <summary>
		/// Walks the sorted cows by index and sends each one when the device asks for it, until the
		/// index passes the last cow. Returns true when finished. Returns false on an aborted read,
		/// a No at the error prompt, or Exit.
		/// </summary>
		private bool DoUpload()
		{
			int ReSend = 1, cow = 0, SendErrors = 0;
			progressBar1.Maximum = CowData.NumCows();
			progressBar1.Minimum = 0;
			progressBar1.Step = 1;
			CowData.Sort();
			// Cows over 999 are not sent without Allow4Digit, so the upload starts at the first
			// cow that is.
			for (;(cow < CowData.NumCows()) && (!CowData.Settings.Allow4Digit) && (CowData.GetCow(cow).Cow > 999);cow++) {}
			while (cow < CowData.NumCows())
			{
				if (WaitForCall() == false) 
				{
					return false;
				}
				if (DllFunctions.SerialIn[0] == 208) 
				{
					if (DllFunctions.SerialIn[1] == 4)
					{
						cow++;
						// After an acknowledgement, skips any run of cows above 999; e.g. with 4
						// cows and indexes 2 and 3 both above 999, acknowledging index 1 moves the
						// index to 4 and returns true.
						if ((cow < CowData.NumCows()) && (!CowData.Settings.Allow4Digit) && (CowData.GetCow(cow).Cow > 999))
						{
							label1.Text = "Finding Next Cow.....\r\n(3 Digit Barier reached)";
							Application.DoEvents() ;
							for(;cow<CowData.NumCows();cow++)
							{
								if (CowData.GetCow(cow).Cow <= 999)
								{
									break;
								}
							}
							if (cow >= CowData.NumCows()) 
							{
								return true;
							}
						}
						// The bar steps only on acknowledgements, so skipped cows leave it short
						// of Maximum.
						progressBar1.PerformStep();
						ReSend = 1;
					}
					if (DllFunctions.SerialIn[1] == 3)
					{
						// A reply of 3 resends the same cow; only a 4 moves the index forward.
						label1.Text = "CheckSum Error On Cow " + CowData.GetCow(cow).Cow.ToString();
						if (SendCowData(cow) == false)
							SendErrors++;
						ReSend = 0;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						if (ReSend == 0)
							label1.Text = "Re-Sending Cow " + CowData.GetCow(cow).Cow.ToString();
						else if (ReSend == 1)
							label1.Text = "Sending Cow " + CowData.GetCow(cow).Cow.ToString();
						if (SendCowData(cow) == false)
							SendErrors++;
						ReSend = 0;
					}

				}
				if (SendErrors >= 10)
				{
					if (MessageBox.Show("There have been 10 errors,\r\nDo you wish to continue?","TELLETIA Cowculator",MessageBoxButtons.YesNo)==DialogResult.Yes) SendErrors = 0; else return false;
				}

				if (DllFunctions.Exit)
				{
					SerialIO.Close();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Passes 3 as the buffer size, the same parameter the other overload sets to 59 for cow
		/// records. An aborted read returns false, and any other error propagates.
		/// </summary>
		private bool WaitForCall()
		{
			// Pumps UI messages so a Cancel click is handled between packets.
			Application.DoEvents();
			try 
			{
				DllFunctions.SerialIn = SerialIO.GetPacket(3).GetBytes();
			}
			catch (SerialPortServices.SerialPortServicesAbortException)
			{
				return false;
			}
			catch (Exception e)
			{
				throw(e);
			}
			return true;
		}
		/// <summary>
		/// Same as WaitForCall(), with the buffer size given and kept in the BufferSpace field.
		/// </summary>
		private bool WaitForCall(int BufferSpace)
		{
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
			catch (Exception e)
			{
				throw(e);
			}
			return true;
		}
		/// <summary>
		/// Needs at least one cow. It runs the optional delete pass and then the upload on the same
		/// port. OK is set only when DoUpload finishes.
		/// </summary>
		public bool UploadData()
		{
			try 
			{
				if (CowData.NumCows() <= 0)
				{
					throw(new Exception("The CowDataBase Module of MK3SLINK.DLL Reports that there are No cows To Upload"));
				}

				// Disabling this button marks a transfer as running for CancelButton_Click and
				// Micro_Closing.
				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = FindMeridian();
				
				Application.DoEvents();
				if (CowData.Settings.DeleteCowsOnSend == true) DoDeleteCows();
				bool Uploaded = DoUpload();
				SerialIO.Close();
				// A cancel, an aborted read or No at the error prompt leaves the upload unfinished:
				// the dialog keeps Cancel and false is returned.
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
			catch (Exception e) 
			{
					
				// After a cancel, the error raised by the closed port is not shown.
				if (DllFunctions.Exit == false)
				{
					MessageBox.Show(e.Message.ToString(),"TELLETIA Cowculator");
				}
				label1.Text = "Error: Failure In Upload";
				try{SerialIO.Close();} catch {}
				this.Close();
				return false;
			}
		}
		/// <summary>
		/// Only Send and SendLeadFeedInfo reach here, because the constructor moves the Get
		/// directions to MicroDownloadButton_Click.
		/// </summary>
		private void MicroUploadButton_Click(object sender, System.EventArgs e)
		{
			if (iDirection == SerialDirections.Send)
				UploadData();
			else if (iDirection == SerialDirections.SendLeadFeedInfo)
				SendLeadFeedInfo();
		}
		/// <summary>
		/// Sums the first CheckSumPos bytes and keeps seven bits, e.g. 208 + 6 = 214, and 214 &amp;
		/// 127 = 86. That matches the sender's per-byte masking, because both reduce the same sum
		/// modulo 128.
		/// </summary>
		private int CheckSum(int CheckSumPos)
		{	
			int i,ret;
			
			ret = 0;
			for (i = 0;i < CheckSumPos;i++)
			{
				ret += int.Parse(DllFunctions.SerialIn[i].ToString());
			}
			ret &= 127;
			return ret;
		}
		/// <summary>
		/// Checks the byte at 58 against the sum of bytes 0 to 57, then unpacks the fields at the
		/// offsets SendCowData writes. Returns the cow number, or 0 for the end-of-list record. On
		/// a checksum mismatch it sends 208, 3, 255 and returns 10000, which is nonzero so
		/// DoDownload keeps going.
		/// </summary>
		private int AddCowInternaly()
		{
			if (DllFunctions.SerialIn[58] == CheckSum(58))
			{
				// A non-numeric cow number throws here, outside the inner try, and is caught by
				// DoDownload.
				int cow = int.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,2,4));
				try 
				{
					// Cow 0 returns before any record is created.
					if (cow == 0) { return 0;}

					label1.Text = "Cow Number " + cow.ToString("0000") + " Received Correctly";
					Cow.Data currentCow = CowData.CreateCow(cow);
					currentCow.Group = int.Parse(DllFunctions.SerialIn[6].ToString());
					// Groups outside 0 to 15 are stored as 0.
					if (currentCow.Group > 15 || currentCow.Group < 0) {currentCow.Group = 0;}
					currentCow.IP_Feed.InParlourFeed = float.Parse(DllFunctions.SerialIn[7].ToString());
					currentCow.Warnings.MasDays = int.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,8,2));
					currentCow.Milk.MilkYield = float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,10,3)) / 10;
					currentCow.IP_Feed.TotalInParlourFeed = float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,16,5));
					currentCow.Milk.TotalMilkYield = float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,21,6)) / 10;
					currentCow.Warnings.Ai = ((DllFunctions.SerialIn[27] & 1) == 1);
					currentCow.Warnings.Vet = ((DllFunctions.SerialIn[27] & 2) == 2);
					currentCow.Warnings.Mas = ((DllFunctions.SerialIn[27] & 4) == 4);
					currentCow.Warnings.Dry = ((DllFunctions.SerialIn[27] & 8) == 8);
					currentCow.Warnings.Test = ((DllFunctions.SerialIn[27] & 16) == 16);
					currentCow.Warnings.Bull = ((DllFunctions.SerialIn[27] & 32) == 32);
					currentCow.Warnings.Slow = ((DllFunctions.SerialIn[27] & 64) == 64);
					currentCow.Milk.LactationDays = int.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,28,3));
					currentCow.Warnings.DueAi = int.Parse(DllFunctions.SerialIn[31].ToString());
					currentCow.TagCode = Encoding.ASCII.GetString(DllFunctions.SerialIn,33,16);
					// The uploader puts ConvMilkYield [0] at 13 and [1], [2], [3] at 49, 52 and
					// 55, so these arguments pass the values from [3] down to [0].
					currentCow.Milk.AddNewMilking(
						float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,55,3)) / 10,
						float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,52,3)) / 10,
						float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,49,3)) / 10,
						float.Parse(Encoding.ASCII.GetString(DllFunctions.SerialIn,13,3)) / 10,
						CowData.Settings.MilkingsPerDAY);
					// The record is stored with a timestamped note and then passed to CheckCow.
					CowData.SetCow(currentCow,"Cow Download from MK3S on " + System.DateTime.Now.ToShortDateString() + " at " + System.DateTime.Now.ToShortTimeString()) ;
					CowData.CheckCow(currentCow);
				}
				catch
				{
					// A failed field parse still returns the cow number, so the download
					// continues.
					MessageBox.Show("Error downloading cow: " + cow.ToString());
				}
				return cow;
			}
			else
			{
				label1.Text = "Check Sum Error";
				SendByte("208");
				SendByte("3");
				SendByte("255");
			}
			return 10000;
		}
		/// <summary>
		/// First waits for a 9 and answers with a fixed start request. Each cow then needs another
		/// 9, answered with 208, 9, 255, followed by a 59-byte read. TotalCows starts at 1 so the
		/// request loop runs at least once.
		/// </summary>
		private bool DoDownload()
		{
			int TotalCows = 1;
			label1.Text = "Initialising Data Count";
			while (!DllFunctions.Exit)
			{
				if (WaitForCall() == false) 
				{
					return false;
				}
				if (DllFunctions.SerialIn[1] == 9)
				{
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


			label1.Text = "Requesting Cow Data";
			while (!DllFunctions.Exit && TotalCows != 0)
			{
				while (!DllFunctions.Exit)
				{
					if (WaitForCall() == false) 
					{
						return false;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						SendByte("208");
						SendByte("9");
						SendByte("255");
						break;
					}
				}
				if (DllFunctions.Exit) break;
				if (WaitForCall(59) == false) 
				{
					return false;
				}
				if (DllFunctions.SerialIn[1] == 6)
				{
					try 
					{
						// If the parse throws, TotalCows keeps its earlier nonzero value and the
						// next cow is requested.
						TotalCows = AddCowInternaly();
					}
					catch
					{
						MessageBox.Show("Error: Cow Data was Corrupt\r\n\r\nSkipping Cow....");
					}
					continue;
				}
				// A reply that is not a cow record is answered with 208, 3, 255 at the next 9, and
				// the request loop starts over.
				while (!DllFunctions.Exit)
				{
					if (WaitForCall() == false) 
					{
						return false;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						SendByte("208");
						SendByte("3");
						SendByte("255");
						break;
					}
				}
			}
			SerialIO.Close();
			// Only the end-of-list record (cow 0) finishes the download; a cancel does not.
			return TotalCows == 0;
		}
		public bool DownloadData()
		{
			try 
			{
				
				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = FindMeridian();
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
			catch (Exception e) 
			{
					
				if (DllFunctions.Exit == false)
				{
					MessageBox.Show(e.Message.ToString(),"TELLETIA Cowculator");
				}
				try{SerialIO.Close();} catch {}
				label1.Text = "Error: Failure in Download";
				this.Close();
				return false;
			}
		}
		/// <summary>
		/// Read after GetLeadFeedInfo, or set before SendLeadFeedInfo.
		/// </summary>
		public LeadFeedInfo LeadFeedInformation
		{
			get
			{
				return microLFI;
			}
			set
			{
				microLFI = value;
			}
		}
		/// <summary>
		/// On a 9 it sends the request 208, 8, 9, 255 and reads one reply. Only a reply whose
		/// second byte is 8 fills microLFI and ends the loop; any other reply waits for the next 9.
		/// </summary>
		public void GetLeadFeedInfo()
		{
			try 
			{
				
				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = FindMeridian();
				Application.DoEvents();
				bool completed = false;
				while (!DllFunctions.Exit && !completed)
				{
					if (WaitForCall() == false) 
					{
						return;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						SendByte("208");
						SendByte("8");
						SendByte("9");
						SendByte("255");
						if (WaitForCall() == false) 
						{
							return;
						}
						if (DllFunctions.SerialIn[1] == 8)
						{
							// Only a byte of exactly 1 counts as enabled.
							microLFI.Enabled = ((DllFunctions.SerialIn[2] == 1) ? true : false);
							microLFI.Group = DllFunctions.SerialIn[3];
							// Raw bytes are converted to kilograms using the FeedPerUnit and
							// MilkingsPerDAY settings.
							microLFI.IncrementPerDay = LeadFeedInfo.To_Kg(DllFunctions.SerialIn[4],CowData.Settings.FeedPerUnit);
							microLFI.Maximum = LeadFeedInfo.To_Kg_Per_Day(DllFunctions.SerialIn[5],CowData.Settings.FeedPerUnit,CowData.Settings.MilkingsPerDAY);
							microLFI.EnabledMigration = ((DllFunctions.SerialIn[6] == 1) ? true : false);
							microLFI.MigratoryGroup = DllFunctions.SerialIn[7];
							completed = true;
						}
					}
				}
				SerialIO.Close();
				label1.Text = "Lead Feed Information Downloaded";
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception e) 
			{
				
				MessageBox.Show(e.Message.ToString(),"TELLETIA Cowculator");
				try{SerialIO.Close();} catch {}
				label1.Text = "Error: Failure in Download";
				this.Close();
			}
		}
		/// <summary>
		/// On each 9 it sends the full settings record with a fresh checksum. A reply of 4 ends the
		/// loop. A 3 or any other reply updates the label and resends at the next 9.
		/// </summary>
		public void SendLeadFeedInfo()
		{
			try 
			{
				
				MicroUploadButton.Enabled = false;
				label1.Text = "Contacting Control\n\rPlease Wait...";
				SerialIO = FindMeridian();
				label1.Text = "Please Wait...\n\rSending....";
				Application.DoEvents();
				while (!DllFunctions.Exit)
				{
					if (WaitForCall() == false) 
					{
						return;
					}
					if (DllFunctions.SerialIn[1] == 9)
					{
						DllFunctions.ChkSum=0;
						SendByte("208");
						SendByte("8");
						SendByte("6");
						SendByte((microLFI.Enabled==true ? "1" : "0"));
						SendByte(microLFI.Group);
						SendByte(LeadFeedInfo.To_Units(CowData.Settings.FeedPerUnit,(float) microLFI.IncrementPerDay));
						SendByte(LeadFeedInfo.To_Units_Per_Milking(CowData.Settings.MilkingsPerDAY,CowData.Settings.FeedPerUnit, (float) microLFI.Maximum));
						SendByte((microLFI.EnabledMigration==true ? "1" : "0"));
						SendByte(microLFI.MigratoryGroup);
						DllFunctions.ChkSum &= 127;
						// The masked checksum goes out through the byte overload, so no string
						// parsing is involved.
						SendByte(DllFunctions.ChkSum);
						SendByte("255");
						if (WaitForCall() == false) 
						{
							return;
						}
						if (DllFunctions.SerialIn[1] == 4)
						{
							break;
						}
						else if (DllFunctions.SerialIn[1] == 3)
						{							
							label1.Text = "Checksum Error";
							Application.DoEvents();
						}
						else
						{							
							label1.Text = "Unknown Responce : " + DllFunctions.SerialIn[1].ToString() + " - " + DllFunctions.SerialIn[2].ToString();
							Application.DoEvents();
						}
					}
				}
				SerialIO.Close();
				label1.Text = "Lead Feed Information Uploaded";
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception e) 
			{
				
				MessageBox.Show(e.Message.ToString(),"TELLETIA Cowculator");
				try{SerialIO.Close();} catch {}
				label1.Text = "Error: Failure in Download";
				this.Close();
			}
		}
		
		/// <summary>
		/// Only Get and GetLeadFeedInfo reach here, through the handler swap in the constructors.
		/// </summary>
		private void MicroDownloadButton_Click(object sender, System.EventArgs e)
		{
			if (iDirection == SerialDirections.Get)
				DownloadData();
			else if (iDirection == SerialDirections.GetLeadFeedInfo)
				GetLeadFeedInfo();
		}

		/// <summary>
		/// Saving happens only while the main button is still enabled, which means no transfer was
		/// started from this dialog. After a transfer starts the button stays disabled, so closing
		/// only sets Exit.
		/// </summary>
		private void Micro_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (MicroUploadButton.Enabled)
			{
				try
				{
					// SerialIO is null if no transfer ran, and the empty catch absorbs the failed
					// close.
					SerialIO.Close();
				}
				catch{}
				label1.Text = "Please wait Saving Data...";
				progressBar1.Value = 0;
				// Disables the form so no input arrives while the save runs.
				Enabled=false;
				Application.DoEvents();
				CowSerializer mySerializer = new CowSerializer();
				// Writes CowData to a fixed file under the common application-data folder.
				mySerializer.SaveCowSerialization(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELLETIA Cowculator\\CowData.ccf",CowData);
			}
			else
			{
				// Sets Exit so any transfer loop still running stops at its next check.
				DllFunctions.Exit = true;
			}
		}

		private void Micro_Closed(object sender, System.EventArgs e)
		{

		}
	}
}
