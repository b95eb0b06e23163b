using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cowculator
{
	// Class:	CowInfo
	// Purpose:	Form class for editing of cow information.
	public class CowInfo : System.Windows.Forms.Form
	{
		// private data members
		private CowInfoDataView cowInfoDataView1;
		private System.ComponentModel.Container components = null;
		private MK3SLINK.Cow CowData = null; // data that will be editable.
		
		// Function:	CowInfo(MK3SLINK.Cow)	
		// Purpose:		Constructor for CowInfo class.
		// Parameters:	CowData - data to be viewable and editable in this window.
		//										this must not be null, because we can't modify it otherwise.
		// Returns:		N/A
		public CowInfo(MK3SLINK.Cow CowData)
		{
			this.CowData = CowData;

			// InitializeComponent must run before the view is used, because it is what creates
			// cowInfoDataView1; calling SetCowData first would throw a NullReferenceException.
			InitializeComponent();
			
			cowInfoDataView1.SetCowData(this.CowData);
			// The handler is attached only after SetCowData, so a change raised while the data is
			// being set does not reach the title, which keeps the "Form2" text from
			// InitializeComponent.
			cowInfoDataView1.CowChangedMessageHandler += new Cowculator.CowInfoDataView.CowChangedMessageEventHandler(this.cowInfoDataView1_CowChanged);
		}

		// Function:	CowInfo(string, MK3SLINK.Cow)	
		// Purpose:		Constructor for CowInfo class.
		// Parameters:	CowNumber - Cow currently being showing to client, the record that changed in the listview.
		//			CowData - data to be viewable and editable in this window.
		//					this must not be null, because we can't modify it otherwise.
		// Returns:		N/A
		public CowInfo(string CowNumber, MK3SLINK.Cow CowData)
		{
			this.CowData = CowData;

			InitializeComponent();

			// int.Parse throws on a null, non-numeric or out-of-range CowNumber, and the
			// constructor fails with it; for example, "42" positions the view on cow 42.
			cowInfoDataView1.SetCowData(this.CowData, int.Parse(CowNumber));
			cowInfoDataView1.CowChangedMessageHandler += new Cowculator.CowInfoDataView.CowChangedMessageEventHandler(this.cowInfoDataView1_CowChanged);

		}

		// Function:	Dispose					
		// Purpose:		Releases the resources used by the CowInfo class.
		// Parameters:	N/A
		// Returns:		N/A
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base form also disposes its child controls, including the embedded data view.
			base.Dispose( disposing );
		}
		
		// Function:	CowInfo_Closed			
		// Purpose:		Event handler for closing of this form.
		//				will close the embedded cow data view.
		// Parameters:	sender - object that sent the message.
		//				e - arguments supplied by the object.
		// Returns:		N/A
		private void CowInfo_Closed(object sender, System.EventArgs e)
		{
			cowInfoDataView1.Close();
		}

		// Function:	cowInfoDataView1_CowChanged
		// Purpose:		Event handler for cow data change.
		//				will update the title of this form
		//				to show the current cow.
		// Parameters:	sender - object that sent the message.
		//				e - arguments supplied by the object.
		// Returns:		N/A
		private void cowInfoDataView1_CowChanged(object sender, CowInfoDataView.CowChangedMessageEventArgs e)
		{
			this.Text = "Cow Information - " + e.ToString();
		}

		// Function:	CowInfo_Closing
		// Purpose:		Event handler for form closing event for this form.
		//				unused at this time.
		// Parameters:	sender - object that sent the message.
		//				e - arguments supplied by the object.
		// Returns:		N/A
		private void CowInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		// Function:	CowInfo_Load				
		// Purpose:		Event handler for loading of this form.
		//				unused at this time.
		// Parameters:	sender - object that sent the message.
		//				e - arguments supplied by the object.
		// Returns:		N/A
		private void CowInfo_Load(object sender, System.EventArgs e)
		{
		}

		// Function:	InitializeComponent			
		// Purpose:		Set the various data members for this class.
		// Parameters:	N/A
		// Returns:		N/A
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CowInfo));
			this.cowInfoDataView1 = new Cowculator.CowInfoDataView();
			this.SuspendLayout();
			// 
			// cowInfoDataView1
			// 
			this.cowInfoDataView1.BackColor = System.Drawing.SystemColors.Window;
			this.cowInfoDataView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cowInfoDataView1.Location = new System.Drawing.Point(0, 0);
			this.cowInfoDataView1.Name = "cowInfoDataView1";
			this.cowInfoDataView1.Size = new System.Drawing.Size(578, 439);
			this.cowInfoDataView1.TabIndex = 0;
			// 
			// CowInfo
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(578, 439);
			this.Controls.Add(this.cowInfoDataView1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "CowInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Form2";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CowInfo_Closing);
			this.Load += new System.EventHandler(this.CowInfo_Load);
			this.Closed += new System.EventHandler(this.CowInfo_Closed);
			this.ResumeLayout(false);

		}
	}
}
