/*
 * Moves cow records between the program's Cow collection and the micro over a TCP link, inside a
 * small progress dialog. Connect() finds the micro on the loopback address or from a UDP
 * broadcast, then opens the TCP socket; the address it used is kept so Send and Receive can
 * reconnect after a failure. The constructor wires the main button to either upload or download.
 * Download sends GETCOWS, then GETCOW for each listed cow, and reads '#'-separated Name=Value
 * settings; upload sends one SETCOW line per cow and waits for an answer. Commands are ASCII lines
 * ended by CRLF, and an empty reply from Receive means failure.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TELLETIA.Cowculator.MK4LINK
{
	/// <summary>
	/// The class containing all methods using the LAN connection to the MK4
	/// </summary>
	public class ConnectionControl : System.Windows.Forms.Form
	{
		/// <summary>
		/// The IP Endpoint object to bind to within the program
		/// </summary>
		private System.Net.IPEndPoint address;

        /// <summary>
        /// The programming object that (re)connects to the micro
        /// </summary>
		private System.Net.Sockets.Socket tcpSocket;

        #region Initialize
		/// <summary>
		/// The initialization function to show the form and setup all options of the form.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.Resources.ResourceManager(typeof(ConnectionControl));
		    MicroUploadButton = new System.Windows.Forms.Button();
		    progressBar1 = new System.Windows.Forms.ProgressBar();
		    label1 = new System.Windows.Forms.Label();
		    pictureBox1 = new System.Windows.Forms.PictureBox();
		    MicroCancelButton = new System.Windows.Forms.Button();
		    SuspendLayout();
		    // 
		    // MicroUploadButton
		    // 
		    MicroUploadButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		    MicroUploadButton.Location = new System.Drawing.Point(224, 6);
		    MicroUploadButton.Name = "MicroUploadButton";
		    MicroUploadButton.TabIndex = 9;
		    MicroUploadButton.Text = "Upload";
		    MicroUploadButton.Click += new System.EventHandler(MicroUploadButton_Click);
		    // 
		    // progressBar1
		    // 
		    progressBar1.Location = new System.Drawing.Point(8, 46);
		    progressBar1.Name = "progressBar1";
		    progressBar1.Size = new System.Drawing.Size(208, 16);
		    progressBar1.TabIndex = 8;
		    // 
		    // label1
		    // 
		    label1.Location = new System.Drawing.Point(48, 6);
		    label1.Name = "label1";
		    label1.Size = new System.Drawing.Size(168, 32);
		    label1.TabIndex = 7;
		    label1.Text = "Click the Upload Button To Begin";
		    label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		    // 
		    // pictureBox1
		    // 
		    pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
		    pictureBox1.Location = new System.Drawing.Point(8, 6);
		    pictureBox1.Name = "pictureBox1";
		    pictureBox1.Size = new System.Drawing.Size(32, 32);
		    pictureBox1.TabIndex = 6;
		    pictureBox1.TabStop = false;
		    // 
		    // MicroCancelButton
		    // 
		    MicroCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    MicroCancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		    MicroCancelButton.Location = new System.Drawing.Point(224, 38);
		    MicroCancelButton.Name = "MicroCancelButton";
		    MicroCancelButton.TabIndex = 5;
		    MicroCancelButton.Text = "Cancel";
		    MicroCancelButton.Click += new System.EventHandler(MicroCancelButton_Click);
		    // 
		    // ConnectionControl
		    // 
		    AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    ClientSize = new System.Drawing.Size(304, 68);
		    Controls.Add(MicroUploadButton);
		    Controls.Add(progressBar1);
		    Controls.Add(label1);
		    Controls.Add(pictureBox1);
		    Controls.Add(MicroCancelButton);
		    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    MaximizeBox = false;
		    MinimizeBox = false;
		    Name = "ConnectionControl";
		    ShowInTaskbar = false;
		    Text = "Download from In Parlour Control";
		    ResumeLayout(false);

		} 
		#endregion

		private ActionScript updateScript = new ActionScript();
		/// <summary>
		/// Replaced in the constructor by the caller's collection; download fills it through
		/// CreateCow and upload reads it through GetCow.
		/// </summary>
		private MK3SLINK.Cow CowData = new MK3SLINK.Cow();
		/// <summary>
		/// The last address and port passed to either Connect overload; Send and Receive reconnect
		/// to them after a socket error.
		/// </summary>
		private string iIpAddress = "";
		private int iPort = 23;

		public ConnectionControl(MK3SLINK.Micro.SerialDirections Direction, MK3SLINK.Cow Cows)
		{
			InitializeComponent();
			// For a Get direction the Click handler wired in InitializeComponent is removed and
			// the download handler is added, so one click runs only one transfer.
			if(Direction == MK3SLINK.Micro.SerialDirections.Get)
			{
				this.MicroUploadButton.Text = "Download";
				this.label1.Text = "Click the Download Button To Begin";
				this.MicroUploadButton.Click -= new System.EventHandler(this.MicroUploadButton_Click);
				this.MicroUploadButton.Click += new System.EventHandler(this.MicroDownloadButton_Click);
			}
			this.CowData = Cows;
		}

		/// <summary>
		/// Reads 1024-byte chunks until a CRLF arrives and returns the text up to and including
		/// that first CRLF; anything after it in the same read is not returned. On any error it
		/// reconnects and returns an empty string, which callers treat as no answer.
		/// </summary>
		public string Receive()
		{
			try
			{
				StringBuilder lrtn = new StringBuilder();
				byte[] bytes = new byte[0x400];
				int size = 0;
				int indexEnd = 0;
				while (true)
				{
					size = this.tcpSocket.Receive(bytes);
					// No bytes means the Micro closed the connection: a failed receive.
					if (size == 0)
						throw new SocketException((int)SocketError.ConnectionReset);
					String data = Encoding.ASCII.GetString(bytes, 0, size);
					while (true)
					{
						indexEnd = data.IndexOf("\r\n");
						if (indexEnd >= 0)
						{
							lrtn = lrtn.Append(data, 0, (indexEnd + 2));
							return lrtn.ToString();
						}
						else
						{
							lrtn = lrtn.Append(data);
						}
						if(indexEnd == -1)
						    break;
					}
				}
			}
			catch
			{
				// This also covers the zero-byte case above, so a closed connection is reopened
				// before the caller retries.
				this.Connect(iIpAddress, iPort);
				return "";
			}
		}

		/// <summary>
		/// Tries the loopback address on port 23 first. If that fails it listens on UDP port 12112
		/// for up to three 3-second waits for a datagram containing the ready text, then connects
		/// to the sender's address on port 23. A message box reports any failure.
		/// </summary>
		public bool Connect()
		{
			if (!Connect(new IPEndPoint(IPAddress.Loopback, 23)))
			{
				Socket udpSocket = null;
				try
				{
					udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					EndPoint ep = new IPEndPoint(IPAddress.Any, 12112);
					udpSocket.Bind(ep);
					udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);
					// SpinWait counts loop iterations, not milliseconds, so this is only a short
					// pause.
					Thread.SpinWait(1000);
					Byte[] data = new Byte[0xff];
					int tries = 3;
					while (tries-- > 0)
					{
						try
						{
							// ep is passed by ref and receives the sender's address, which is used
							// below to open the TCP connection.
							udpSocket.ReceiveFrom(data, SocketFlags.None, ref ep);
						}
						catch (SocketException)
						{
							// No broadcast within the timeout: the next try waits again.
							continue;
						}
						if (Encoding.ASCII.GetString(data).IndexOf("TELLETIA Micro Marque 4 Ready") >= 0)
						{
							Boolean connected = Connect(new IPEndPoint(((IPEndPoint)ep).Address, 23));
							udpSocket.Close();
							return connected;
						}
						// Keeps the dialog responsive between tries, since this runs on the UI
						// thread.
						System.Windows.Forms.Application.DoEvents();
						Thread.SpinWait(100);
					}
					udpSocket.Close();
					MessageBox.Show("Error: Could not connect to the Micro Marque 4.", "TELLETIA Cowculator 2006");
					return false;
				}
				catch (Exception ex)
				{
					// The port is let go, so the next attempt can bind it again.
					if (udpSocket != null)
						udpSocket.Close();
					MessageBox.Show("Error: Could not connect to the Micro Marque 4.\r\n\r\nError is as follows: "+ex.ToString(), "TELLETIA Cowculator 2006");
					return false;
				}
			}
			else
				return true;
		}

		public bool Disconnect()
		{
			this.tcpSocket.Close();
			return true;
		}

		/// <summary>
		/// Stores the address and port first, so later reconnects aim at them even if this attempt
		/// fails. IPAddress.Parse throws on text that is not an address, which ends in the message
		/// box and false.
		/// </summary>
		public bool Connect(string ipAddress, int Port)
		{
			try
			{
				this.iIpAddress = ipAddress;
				this.iPort = Port;
				address = new IPEndPoint(IPAddress.Parse(ipAddress), Port);
				// The connection it replaces is closed first.
				if (tcpSocket != null)
					tcpSocket.Close();
				tcpSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				tcpSocket.Connect(address);
				if (!this.tcpSocket.Connected)
				{
					return false;
				}
				return true;
			}
			catch (Exception exc)
			{
				if (tcpSocket != null)
					tcpSocket.Close();
				MessageBox.Show(exc.ToString());
				return false;
			}
		}

		/// <summary>
		/// Same as the string overload but takes a ready endpoint; the address is stored as text
		/// for later reconnects.
		/// </summary>
		public bool Connect(IPEndPoint ipAddress)
		{
			try
			{
				this.iIpAddress = ipAddress.Address.ToString();
				this.iPort = ipAddress.Port;
				address = ipAddress;
				// The connection it replaces is closed first.
				if (tcpSocket != null)
					tcpSocket.Close();
				tcpSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				tcpSocket.Connect(address);
				if (!this.tcpSocket.Connected)
				{
					return false;
				}
				return true;
			}
			catch (Exception exc)
			{
				if (tcpSocket != null)
					tcpSocket.Close();
				MessageBox.Show(exc.ToString());
				return false;
			}
		}

		/// <summary>
		/// Adds CRLF when missing, so SETCOW lines that already end in it are sent unchanged. If
		/// sending throws, it reconnects to the stored address and sends once more; if that
		/// reconnect fails the text is not sent.
		/// </summary>
		public void Send(string bytes)
		{
			try
			{
				if (!bytes.EndsWith("\r\n"))
				{
					bytes += "\r\n";
				}
				this.tcpSocket.Send(Encoding.ASCII.GetBytes(bytes));
			}
			catch
			{
				if (Connect(this.iIpAddress,iPort))
				{
					if (!bytes.EndsWith("\r\n"))
					{
						bytes += "\r\n";
					}
					this.tcpSocket.Send(Encoding.ASCII.GetBytes(bytes));
				}
			}
		}

		/// <summary>
		/// Returns the text after the first '=' of the first line that starts with the name, for
		/// example "Group=3" gives "3". Since the match is by prefix, order matters when one name
		/// begins another. A missing setting gives an empty string.
		/// </summary>
		private string FindSetting(string[] SettingsString, string Setting)
		{
			foreach (string script in SettingsString)
			{
				if (script.StartsWith(Setting))
				{
					return script.Split('=')[1];
				}
			}
			return "";
		}

		/// <summary>
		/// Only the exact text PersistentFalse gives false; every other value, a missing setting
		/// included, gives true.
		/// </summary>
		private bool ConvertMicroMK4FlagToBoolean(string MK4FlagValue)
		{
			return (MK4FlagValue != "PersistentFalse");
		}

		private string ConvertBooleanToMicroMK4Flag(bool boolValue)
		{
			if(boolValue == true)
				return "PersistentTrue";
			else
				return "PersistentFalse";
		}

		/// <summary>
		/// Replaces the first line starting with the name, or grows the array by one and appends
		/// "Name=Value"; the array reference is swapped through ref. It returns true in both cases.
		/// </summary>
		private bool ChangeSetting(ref string[] SettingsString, string Setting, string NewValue)
		{
			string NewScript = Setting + "=" + NewValue;
			int i = 0;
			for (i = 0; i < SettingsString.Length; i++)
			{
				if (SettingsString[i].StartsWith(Setting))
				{
					SettingsString[i] = NewScript;
					return true;
				}
			}

			// If not found, append the script
			string[] sString = new String[SettingsString.Length + 1];
			for (int x = 0; x < SettingsString.Length; x++)
			{
				sString[x] = SettingsString[x];
			}
			sString[SettingsString.Length] = NewScript;
			SettingsString = sString;

			return true;
		}

		private void MicroCancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void MicroDownloadButton_Click(object sender, System.EventArgs e)
		{
			// Connect has already shown its own error message, so the dialog just closes.
			if (!Connect())
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}

			try
			{
				this.label1.Text = "Getting Cow List...";
				Send("GETCOWS");
				String CowDataString = this.Receive();
				// One retry: Receive has reconnected after a failure, so the second GETCOWS goes
				// over the new connection.
				if (CowDataString.Length == 0)
				{
					Send("GETCOWS");
					CowDataString = this.Receive();
				}

				// Still nothing: the Micro sent no cow list (an empty herd is an empty line).
				if (CowDataString.Length == 0)
					throw new Exception("The Micro Marque 4 did not send its list of cows.");

				// Example: "0012,a#0034,b#\r\n" becomes "0012,a#0034,b#", which splits into three
				// pieces, the last one empty. The empty piece is skipped below but still steps the
				// bar, so Maximum matches Cows.Length.
				CowDataString = CowDataString.Replace("\r\n", "");

	            string[] Cows = CowDataString.Split('#');
			    this.progressBar1.Minimum = 0;
				this.progressBar1.Maximum = Cows.Length;
				this.progressBar1.Value = 0;
				this.progressBar1.Step = 1;

				foreach (string CowID in Cows)
				{
	                if (!CowID.Equals(""))
	                {
	                    string[] CowFields = CowID.Split(',');

	                    this.label1.Text = "Downloading Cow " + CowFields[0] + "...";
	                    Application.DoEvents();

	                    // The first comma-separated field is the cow number; int.Parse turns
	                    // "0012" into 12 for CreateCow.
	                    Send("GETCOW " + CowFields[0]);
	                    String sCowDataString = this.Receive();
	                    if (sCowDataString.Length == 0)
	                    {
	                        Send("GETCOW " + CowFields[0]);
	                        sCowDataString = this.Receive();
	                    }
	                    MK3SLINK.Cow.Data NewCowData = this.CowData.CreateCow(int.Parse(CowFields[0]));

	                    // An empty second reply splits into one empty string, so FindSetting
	                    // returns empty and float.Parse throws, which ends the whole download in
	                    // the catch.
	                    string[] newScripts = sCowDataString.Split('#');
	                    string mk4recs = this.FindSetting(newScripts, "MilkRecordings");
	                    NewCowData.mk4Recordings = MK3SLINK.MK4MilkRecording.Parse(mk4recs);
	                    NewCowData.IP_Feed.InParlourFeed = float.Parse(this.FindSetting(newScripts, "InParlourFeed"));
	                    NewCowData.IP_Feed.TotalInParlourFeed = float.Parse(this.FindSetting(newScripts, "TotalInParlourFeed"));
	                    NewCowData.Milk.TotalMilkYield = NewCowData.mk4Recordings.LactationTotal;

	                    bool[] ForWarnings =
					    {
						    this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "MastitisBackLeft")),
						    this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "MastitisBackRight")),
						    this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "MastitisFrontLeft")),
						    this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "MastitisFrontRight"))
					    };
	                    // The four quarter flags collapse into one warning, true if any of them is
	                    // set.
	                    NewCowData.Warnings.Mas = (ForWarnings[0] || ForWarnings[1] || ForWarnings[2] || ForWarnings[3]);

	                    NewCowData.Warnings.Slow = this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "SortFirstLeft"));
	                    NewCowData.Warnings.Test = this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "SortFirstRight"));
	                    NewCowData.Warnings.Vet = this.ConvertMicroMK4FlagToBoolean(this.FindSetting(newScripts, "VeterinaryAttention"));
	                    NewCowData.Group = int.Parse(this.FindSetting(newScripts, "Group"));
	                    NewCowData.TagCode = this.FindSetting(newScripts, "TagCode");
	                    NewCowData.Name = this.FindSetting(newScripts, "Name");
	                    NewCowData.CalvingDate = this.FindSetting(newScripts, "CalvingDate");
	                    NewCowData.Milk.Lactation = int.Parse(this.FindSetting(newScripts, "LactationNumber"));
	                }
					this.progressBar1.PerformStep();
					Application.DoEvents();
				}
			}
			catch (Exception exc)
			{
				// A missing answer or a cow record without its settings ends the download.
				MessageBox.Show("Error: Could not download the cows from the Micro Marque 4.\r\n\r\nError is as follows: " + exc.Message, "TELLETIA Cowculator 2006");
				this.Disconnect();
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}
			MessageBox.Show("Download Complete");
			this.Disconnect();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void MicroUploadButton_Click(object sender, System.EventArgs e)
		{
			// Disabled so no second upload can start while DoEvents lets clicks through during the
			// loop.
			this.MicroUploadButton.Enabled = false;

			//Connect to the micro
			if (!this.Connect())
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}

			//Setup the progress bar
			this.progressBar1.Minimum = 0;
			this.progressBar1.Maximum = this.CowData.NumCows();
			this.progressBar1.Value = 0;
			this.progressBar1.Step = 1;

			//Start sending
			for (int x = 0; x < this.CowData.NumCows(); x++)
			{
				MK3SLINK.Cow.Data EachCowData = this.CowData.GetCow(x);

				this.label1.Text = "Sending Cow " + EachCowData.Cow.ToString("0000") + "...";
				Application.DoEvents();

				// Cow numbers are padded to four digits, so 7 becomes "0007". The single Mas
				// warning is written to all four mastitis quarters. The line already ends in CRLF,
				// so Send adds none.
				string SendString = "SETCOW " +
					EachCowData.Cow.ToString("0000") +
					"#TELLETIA CowData File" +
					"#InParlourFeed=" + (EachCowData.IP_Feed.InParlourFeed).ToString() +
					"#TotalInParlourFeed=" + (EachCowData.IP_Feed.TotalInParlourFeed).ToString() +
					"#MastitisBackLeft=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Mas) +
					"#MastitisBackRight=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Mas) +
					"#MastitisFrontLeft=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Mas) +
					"#MastitisFrontRight=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Mas) +
					"#SortFirstLeft=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Slow) +
					"#SortFirstRight=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Test) +
					"#VeterinaryAttention=" + this.ConvertBooleanToMicroMK4Flag(EachCowData.Warnings.Vet) +
					"#Group=" + EachCowData.Group.ToString() +
					"#TagCode=" + EachCowData.TagCode +
					"#Name=" + EachCowData.Name +
					"#CalvingDate=" + EachCowData.CalvingDate +
					"#END\r\n";

				// Each cow needs a reply before the next is sent; Receive reconnects on error, but
				// an empty reply still stops the upload.
				this.Send(SendString);
				// No answer, even after a reconnect, means the cow was not taken: the upload fails.
				if (this.Receive().Length == 0)
				{
					MessageBox.Show("Error: Could not send cow " + EachCowData.Cow.ToString("0000") + " to the Micro Marque 4.", "TELLETIA Cowculator 2006");
					this.Disconnect();
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					return;
				}
				this.progressBar1.PerformStep();
				Application.DoEvents();
			}
			MessageBox.Show("Upload Complete");
			this.Disconnect();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private System.Windows.Forms.Button MicroUploadButton;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button MicroCancelButton;
	}
}
