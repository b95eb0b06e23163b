/*
 * A small Windows Forms dialog that finds a serial port answering with a 3-byte packet, downloads
 * a list of attention records through it, and keeps them in a 105-slot array that callers read
 * with GetAttentionList. Clicking Download runs DownloadData, which calls FindMeridian and then
 * DoDownload. DoDownload answers each packet whose second byte is 9 with a short byte sequence,
 * then decodes 21-byte replies with AddCow. A shared Exit flag, set by Cancel or by closing the
 * form while the Download button is disabled, stops every wait loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace MK3SLINK 
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class oopAttention : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button MicroCancelButton;
		private System.Windows.Forms.Button MicroUploadButton;
		private SerialPortServices SerialIO;
				
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Shared transfer state: Exit stops the loops, SerialIn holds the last packet read, COM is
		/// the port probed first, and ChkSum adds up every byte sent by SendByte and SendChars.
		/// </summary>
		private class DLLF
		{
			public bool Exit = false;
			public byte[] SerialIn = new Byte[100];
			public String COM = "COM1";
			public UInt32 ChkSum = 0;
			public byte TimeOut = 0;
			public byte PullThePlug = 0;
			public bool Allow4Digit = false;
		}

		private DLLF DllFunctions = new DLLF();
		/// <summary>
		/// Slots are indexed by the three-digit record number in each reply; DoDownload refills all
		/// 105 with fresh records before it starts.
		/// </summary>
		private Attn[] attnList = new Attn[105];
		private int BufferSpace = 0;


		/// <summary>
		/// The names written in GetObjectData must match those read back in the private
		/// constructor.
		/// </summary>
		[ Serializable, ClassInterface(ClassInterfaceType.AutoDual) ]
		public class Attn : ISerializable
		{
			public int Cow;
			public int Extra;
			public int Error;
			public int Time;
			public int Hour;
			public int Minute;
			public string Message;

			private Attn(SerializationInfo info, StreamingContext c)
			{
				Cow = info.GetInt32("Cow");
				Extra = info.GetInt32("Extra");
				Error = info.GetInt32("Error");
				Time = info.GetInt32("Time");
				Hour = info.GetInt32("Hour");
				Minute = info.GetInt32("Minute");
				Message = info.GetString("Message");
			}
			void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
			{           
				info.AddValue("Cow", Cow);
				info.AddValue("Extra", Extra);
				info.AddValue("Error", Error);
				info.AddValue("Time", Time);
				info.AddValue("Hour", Hour);
				info.AddValue("Minute", Minute);
				info.AddValue("Message", Message);
			}

			public Attn()
			{
				Cow = 0;
				Extra = 0;
				Error = 0;
				Time = 0;
				Hour = 0;
				Minute = 0;
			}

			/// <summary>
			/// Splits a minute count into hours and minutes, e.g. 605 gives Hour 10 and Minute 5.
			/// </summary>
			private void MakeTime(int absTime)
			{
				Hour = absTime / 60;
				Minute = absTime - (Hour * 60);
			}

			/// <summary>
			/// For codes 1 and 5 Extra is in tenths, so 125 shows as 0012.5; codes 3, 9, 10 and 11
			/// format Time as HH:MM, e.g. 605 gives 10:05. Error 0, the end-of-list marker, falls
			/// to the unknown-code text.
			/// </summary>
			internal void SetMessage()
			{
				if (Error == 1)
				{
					Message = "Cow " + Cow + " Has " + 
						String.Format("{0:0000.0}", (Extra/10.0f)) + " of Feed Left (Bin A)";
				} 
				else if (Error == 2)
				{
					Message = "Cow " + Cow + " Has made NO visits";
				}
				else if (Error == 3)
				{
					MakeTime(Time);
					Message = "Unlinked Cow in stall " + Cow + " at " 
						+ String.Format("{0:00:}{1:00}", Hour, Minute) + " Hrs";
				} 
				else if (Error == 4)
				{
					Message = "Cow " + Cow + " Has made " + Extra + " visits";
				}
				else if (Error == 5)
				{
					Message = "Cow " + Cow + " Has " + 
						String.Format("{0:0000.0}", (Extra/10.0f)) + " of Feed Left (Bin B)";
				} 
				else if (Error == 9)
				{
					MakeTime(Time);
					Message = "Stall " + Cow + " Posible beam fault at " 
						+ String.Format("{0:00:}{1:00}", Hour, Minute) + " Hrs";
				} 
				else if (Error == 10)
				{
					MakeTime(Time);
					Message = "Stall " + Cow + " Feader JAMMED at " 
						+ String.Format("{0:00:}{1:00}", Hour, Minute) + " Hrs";
				} 
				else if (Error == 11)
				{
					MakeTime(Time);
					Message = "Interface " + Cow + " Reset at " 
						+ String.Format("{0:00:}{1:00}", Hour, Minute) + " Hrs";
				} 
				else if (Error == 12)
				{
					Message = "Stall " + Cow + " Not Visited";
				}
				else if (Error == 13)
				{
					Message = "Bin A Has " + Cow + " Days of Feed Left";
				}
				else if (Error == 14)
				{
					Message = "Bin B Has " + Cow + " Days of Feed Left";
				}
				else
				{
					Message = "Unknown Error Code : " + Error;
				}
			}
		}

		public oopAttention(String COMPORT)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// FindMeridian probes this name first, exactly as given.
			DllFunctions.COM = COMPORT;

		}

		// return a pointer to the active port. It will not close the portSTREAM.
		private SerialPortServices FindMeridian()
		{
			SerialPortServices serPort = null;

			// Pass 0 tries the configured name; passes 1 to 10 try "COMn:" but skip n when "COM"+n
			// equals the configured name. For example, with "COM3" that port is tried at pass 0
			// and skipped at pass 3.
			for (int i = 0; i <= 10; i++)
			{
				if ( ("COM" + i) != DllFunctions.COM || i == 0 ) // if we are NOT trying current COM port. Unless it is
					// due to a bad user specifiy
				{
					try 
					{
						if (i == 0)
							serPort = new SerialPortServices(DllFunctions.COM, FileAccess.ReadWrite, 210);        									
						else
							serPort = new SerialPortServices("COM" + i + ":", FileAccess.ReadWrite, 210);        									
					}
					catch (System.IO.FileNotFoundException)
					{
						continue; // try the next port
					}
					
					if (i == 0)
						label1.Text = "Searching for the Meridian bus on " + DllFunctions.COM;
					else
						label1.Text = "Searching for the Meridian bus on " + "COM" + i + ":";

					// Lets the label change paint before the blocking read.
					Application.DoEvents();

					try
					{
						// A port counts as found only if a 3-byte packet arrives within the 1000
						// timeout; an IOException closes it and the search moves on.
						serPort.GetPacket(3, 1000);
						return serPort; // this is the real port.
					}
					catch (System.IO.IOException)
					{
						try
						{
							serPort.Close();
						}
						catch
						{}

						continue;
					}
				} // end if
			} // next

			throw( new System.IO.FileNotFoundException("Error: Could not find a vaild com port connected to the meridian bus." ));
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && !(components == null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Escape maps to the Cancel button and Enter to Download; with no control box, Cancel is
		/// the visible way to close.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(oopAttention));
			this.MicroCancelButton = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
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
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Click the Download Button To Begin";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MicroUploadButton
			// 
			this.MicroUploadButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.MicroUploadButton.Location = new System.Drawing.Point(224, 8);
			this.MicroUploadButton.Name = "MicroUploadButton";
			this.MicroUploadButton.TabIndex = 4;
			this.MicroUploadButton.Text = "Download";
			this.MicroUploadButton.Click += new System.EventHandler(this.MicroUploadButton_Click);
			// 
			// oopAttention
			// 
			this.AcceptButton = this.MicroUploadButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.MicroCancelButton;
			this.ClientSize = new System.Drawing.Size(306, 68);
			this.ControlBox = false;
			this.Controls.Add(this.MicroUploadButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.MicroCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "oopAttention";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Download Out of Parlour Attention List";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Micro_Closing);
			this.Load += new System.EventHandler(this.Micro_Load);
			this.ResumeLayout(false);
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// An enabled Download button means no transfer is running, so the dialog just closes.
			// Otherwise the flag is set and the port is closed while the loops may still be
			// waiting on it.
			if ( MicroUploadButton.Enabled )
				Close();
			else
			{
				DllFunctions.Exit = true;
				SerialIO.Close();
				Cursor = Cursors.WaitCursor;
				label1.Text = "Please Wait... Aborting";
				MicroCancelButton.Enabled = false;
			}

			DialogResult = DialogResult.Cancel;
		}

		private void Micro_Load(object sender, System.EventArgs e)
		{
		}

		// Sends a string that has been converted from a Double class
		// using the Math.Round() method. Only the value 1.2 will be
		// sent if the length "2" is sent (ex 1.23 -> 12).
		private void SendChars(String Value, uint Offset, uint Length)
		{
			try
			{
				// Drops the first decimal point, then pads with zeros to at least Length digits.
				// For example, "1.23" with Length 2 becomes "123", and only the bytes "12" are
				// written.
				if (Value.IndexOf('.') != -1)
					Value = Value.Remove(Value.IndexOf('.'), 1);
			
				Value = long.Parse(Value).ToString("D"+Length);

				byte[] Data = System.Text.Encoding.ASCII.GetBytes(Value);
				for (uint i = Offset; i < Length; i++)
					DllFunctions.ChkSum += Data[i];
				SerialIO.Write(Data, Offset, Length);
			}
			catch(Exception e)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendChars (Value was not a Byte)\n\r" + "\n\r" + "\n\r" + e);
			}
		}

		// Sends 1 Byte using the value of String Value
		private void SendByte(String Value)
		{
			byte[] Data = new byte[1];
			try
			{
				// The text must parse to 0 to 255 after the point is removed. Any failure is
				// rethrown with the original exception text appended.
				if (Value.IndexOf('.') != -1)
					Value = Value.Remove(Value.IndexOf('.'), 1).ToString();
				
				if (Value.Length > 3)
					Value = Value.Remove(3, Value.Length - 4).ToString();
				
				// The byte is added to the running sum before it is written.
				DllFunctions.ChkSum += (Data[0] = byte.Parse(Value));
				SerialIO.Write(Data, 0, 1);
			}
			catch(Exception e)
			{
				throw new Exception("Error in MK3SLINK Module -> Function SendByte (Value was not a Byte)\n\r" + "\n\r" + "\n\r" + e);
			}
		}

		// Waits for the meridian call
		private bool WaitForCall()
		{
			Application.DoEvents();
			try
			{
				SerialPortServices.SerialPortServicesPacket returnPack;
				// An abort exception returns false, and the download treats that as a stop; other
				// errors propagate to DownloadData.
				returnPack = SerialIO.GetPacket(3);
				DllFunctions.SerialIn = returnPack.GetBytes();
			}
			catch(SerialPortServices.SerialPortServicesAbortException)
			{
				return false;
			}
			catch(Exception e)
			{
				throw(e);
			}

			return true;
		}

		// Waits for the meridian call
		private bool WaitForCall(int BufferSpace)
		{
			// Same as the other overload, but the packet length is chosen by the caller and kept
			// in BufferSpace.
			this.BufferSpace = BufferSpace;
			Application.DoEvents();
			try
			{
				SerialPortServices.SerialPortServicesPacket returnPack;
				returnPack = SerialIO.GetPacket(this.BufferSpace);
				DllFunctions.SerialIn = returnPack.GetBytes();
			}
			catch(SerialPortServices.SerialPortServicesAbortException)
			{
				return false;
			}
			catch(Exception e)
			{
				throw(e);
			}
			
			return true;
		}

		public bool DownloadData()
		{
			try
			{
				// A disabled button is what Cancel and Closing use to tell that a transfer is
				// running.
				MicroUploadButton.Enabled = false;
				this.label1.Text = "Contacting Unit\n\rPlease Wait...";

				SerialIO = FindMeridian();

				Application.DoEvents();

				bool Downloaded = DoDownload();

				// OK is set after a finished transfer: set during it, it closes the dialog, whose
				// Closing stops the download. A cancel or an aborted read keeps Cancel.
				if (Downloaded)
					DialogResult = DialogResult.OK;
	 
				SerialIO.Close();
				Close();
				return Downloaded;
			}
			catch(Exception e)
			{
				// When Exit is set, the failure follows a cancel or close, so no message box is
				// shown.
				if(!DllFunctions.Exit)
				{
					MessageBox.Show(e.Message.ToString(), "Dairyworks Cowculator");
					this.label1.Text = "Error: Failure in Download";
				}

				// SerialIO can still be unset if FindMeridian threw, so errors from Close are
				// swallowed.
				try
				{
					SerialIO.Close();
				}
				catch
				{}

				Close();
				return false;
			}
		}

		private void MicroUploadButton_Click(object sender, System.EventArgs e)
		{
			DownloadData();
		}

		private int CheckSum(int CheckSumPos)
		{
			// Adds the first CheckSumPos received bytes and keeps the low 7 bits, e.g. a sum of
			// 300 gives 300 & 127 = 44.
			int TestSum = 0;
			for(int i = 0; i < CheckSumPos; i++)
				TestSum += int.Parse(DllFunctions.SerialIn[i].ToString());
			TestSum &= 127;
			return TestSum;
		}

		private bool DoDownload()
		{
			int CowTest = 1;
			for (int i = 0; i < 105; i++)
				attnList[i] = new Attn();
			
			label1.Text = "Initialising Data Count";

			// Start-up handshake: after the first packet whose second byte is 9, the code sends
			// 210, 2, four ASCII digits and 255.
			while(DllFunctions.Exit == false)
			{
				Application.DoEvents();
				if(WaitForCall() == false)
					return false;
				if(DllFunctions.SerialIn[1] == 9)
				{
					SendByte("210");
					SendByte("2");
					SendByte("48");
					SendByte("48");
					SendByte("48");
					SendByte("49");
					SendByte("255");
					break;
				}
			}


			label1.Text = "Requesting Attention Data";

			// Each round waits for a 9 packet, requests one record with 210, 14, 255, and reads a
			// 21-byte reply. A reply marked 14 is decoded; any other reply is answered at the next
			// 9 packet with 210, 3, 255.
			while(DllFunctions.Exit == false && CowTest != 0)
			{
				// Request Attention list from MK3S.BIN
				while(DllFunctions.Exit == false)
				{
					Application.DoEvents();
					if(WaitForCall() == false)
						return false;
					if(DllFunctions.SerialIn[1] == 9)
					{
						SendByte("210");
						SendByte("14");
						SendByte("255");
						break;
					}
				}

				// Avoids starting another 21-byte read after a cancel.
				if(DllFunctions.Exit)
					break;

				if(WaitForCall(21) == false)
					return false;
				if(DllFunctions.SerialIn[1] == 14)
					CowTest = AddCow();
				else
				{
					while(DllFunctions.Exit == false)
					{
						Application.DoEvents();
						if(WaitForCall() == false)
							return false;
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

			// DownloadData closes the port again after this returns.
			SerialIO.Close();
			// Only the end of the list (error 0) finishes the download.
			return CowTest == 0;
		}

		// returns the attention list. used for serialisation.
		public Attn[] GetAttentionList()
		{
			return attnList;
		}

		private int AddCow()
		{
			// Byte 19 must equal the 7-bit sum of bytes 0 to 18. The fields are ASCII digits:
			// bytes 2-4 give the slot, 5-7 the error, 8-11 the cow, 12-15 the time and 16-18 the
			// extra. For example, '0','4','2' in bytes 2-4 gives slot 42.
			int CowTest = 0;
			// checks the checksum fist!
			if(DllFunctions.SerialIn[19] == CheckSum(19))
			{
				// here we do some tokenization on the raw attn data
				CowTest = ((DllFunctions.SerialIn[ 2] - 48) * 100 + 
					(DllFunctions.SerialIn[ 3] - 48) * 10 + 
					(DllFunctions.SerialIn[ 4] - 48));

				attnList[CowTest].Error = ((DllFunctions.SerialIn[ 5] - 48) * 100 + 
					(DllFunctions.SerialIn[ 6] - 48) * 10 + 
					(DllFunctions.SerialIn[ 7] - 48));

				attnList[CowTest].Cow = ((DllFunctions.SerialIn[ 8] - 48) * 1000 + 
					(DllFunctions.SerialIn[ 9] - 48) * 100 + 
					(DllFunctions.SerialIn[10] - 48) * 10 + 
					(DllFunctions.SerialIn[11] - 48));

				attnList[CowTest].Time = ((DllFunctions.SerialIn[12] - 48) * 1000 + 
					(DllFunctions.SerialIn[13] - 48) * 100 + 
					(DllFunctions.SerialIn[14] - 48) * 10 + 
					(DllFunctions.SerialIn[15] - 48));

				attnList[CowTest].Extra = ((DllFunctions.SerialIn[16] - 48) * 100 + 
					(DllFunctions.SerialIn[17] - 48) * 10 + 
					(DllFunctions.SerialIn[18] - 48));

				attnList[CowTest].SetMessage();

				if (CowTest != 0)
					label1.Text = "Attention " + CowTest + " Receved";

				// A record that lands in slot 0 also returns 0, which ends the request loop just
				// like error 0.
				if ( attnList[CowTest].Error == 0 ) // End of attention List
					CowTest = 0;
			}
			else
			{
				label1.Text = "Bad Checksum - Error correcting";
				SendByte("210");
				SendByte("3");
				SendByte("255");
				// Not 0, so the request loop goes on and asks for the attention again.
				CowTest = 10000;
			}
			return CowTest;
		}

		private void Micro_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// When idle, only the port is closed (errors ignored); during a transfer only Exit is
			// set, and the close is not cancelled.
			if ( MicroUploadButton.Enabled )
			{
				try
				{
					SerialIO.Close();
				}
				catch
				{}
			}
			else
				DllFunctions.Exit = true;		
		}
	}
}
