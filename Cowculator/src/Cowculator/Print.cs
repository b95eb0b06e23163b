/*
 * Previews a cow record in one of four listing layouts and sends the chosen layout to a printer.
 * Four PrintDocument objects route their PrintPage and BeginPrint events to one shared PrinPage
 * instance, which does all the drawing. The form itself only chooses which document the preview
 * control shows and which one the print dialog prints. PreviewView holds the current layout, and
 * the four "Print Out Type" menu items mirror it as a radio group. Print_Load must run before any
 * preview or print, because it attaches the event handlers and sets the first document.
 */
namespace Cowculator
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Resources;
	using MK3SLINK;

	/// <summary>
	/// Print preview form for the cow listings.
	/// </summary>
	public class Print : System.Windows.Forms.Form
	{
		/// <summary>
		/// Selects which of the four documents is previewed and printed. Each value pairs with one
		/// PrintDocument and one menu item in Print_Load, in the menu handlers and in
		/// PrintButton_Click.
		/// </summary>
		public enum Views
		{
			InParlour,
			OutofPrlour,
			ElectronicID,
			AttentionList
		};

		/// <summary>
		/// Current layout, set by the constructor and by each view handler and read by Print_Load
		/// and PrintButton_Click. Printing follows this value, not the preview control's Document,
		/// so every handler changes both together.
		/// </summary>
		private Views PreviewView = Views.InParlour;

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.PrintPreviewControl printPreviewControl1;
		/// <summary>
		/// The four documents are created with the form and reused for every preview and print job;
		/// their handlers are attached once, in Print_Load.
		/// </summary>
		private System.Drawing.Printing.PrintDocument PrintEID = new System.Drawing.Printing.PrintDocument();
		private System.Drawing.Printing.PrintDocument PrintIP = new System.Drawing.Printing.PrintDocument();
		private System.Drawing.Printing.PrintDocument PrintOOP = new System.Drawing.Printing.PrintDocument();
		private System.Drawing.Printing.PrintDocument PrintAtt = new System.Drawing.Printing.PrintDocument();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItem28;
		private System.Windows.Forms.MenuItem menuItem29;
		private System.Windows.Forms.MenuItem menuItem8;
		/// <summary>
		/// Draws the pages for all four documents; it is built in the constructor from the cow
		/// data, the preview control and the image.
		/// </summary>
		private PrinPage PrintOut;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton Print_toolBarButton_Print;
		private System.Windows.Forms.ToolBarButton Print_toolBarButton_ZoomOut;
		private System.Windows.Forms.ToolBarButton Print_toolBarButton_ZoomIn;
		private System.Windows.Forms.ToolBarButton Print_toolBarButton_Seperator1;

		/// <summary>
		/// Kept here only to pass on to the About dialog; PrinPage gets its own reference in the
		/// constructor.
		/// </summary>
		private MK3SLINK.Cow CowData; //holds the cow data
		private System.Windows.Forms.MenuItem menuItem10;

		/// <summary>
		/// Constructor 
		/// </summary>
		public Print(MK3SLINK.Cow CowInfo, Views View, Image img)
		{
			// Must run first, because it creates printPreviewControl1, which is handed to PrinPage
			// two lines below.
			InitializeComponent();
			CowData = CowInfo;
			PrintOut = new PrinPage(CowInfo, printPreviewControl1, img);
			// Only stored here; the matching document and menu tick are applied later, when
			// Print_Load runs.
			PreviewView = View;			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// 
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Print));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.printPreviewControl1 = new System.Windows.Forms.PrintPreviewControl();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.Print_toolBarButton_Print = new System.Windows.Forms.ToolBarButton();
			this.Print_toolBarButton_Seperator1 = new System.Windows.Forms.ToolBarButton();
			this.Print_toolBarButton_ZoomOut = new System.Windows.Forms.ToolBarButton();
			this.Print_toolBarButton_ZoomIn = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// printPreviewControl1
			// 
			this.printPreviewControl1.AutoZoom = false;
			this.printPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printPreviewControl1.Location = new System.Drawing.Point(0, 44);
			this.printPreviewControl1.Name = "printPreviewControl1";
			this.printPreviewControl1.Size = new System.Drawing.Size(632, 386);
			this.printPreviewControl1.TabIndex = 2;
			this.printPreviewControl1.UseAntiAlias = true;
			this.printPreviewControl1.Zoom = 0.67000001668930054;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem1,
																					   this.menuItem25});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem2,
																					   this.menuItem23,
																					   this.menuItem29,
																					   this.menuItem21,
																					   this.menuItem22});
			this.menuItem1.Text = "&File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem3,
																					   this.menuItem4,
																					   this.menuItem5,
																					   this.menuItem10});
			this.menuItem2.Text = "Print Out Type";
			// 
			// menuItem3
			// 
			this.menuItem3.Checked = true;
			this.menuItem3.Index = 0;
			this.menuItem3.RadioCheck = true;
			this.menuItem3.Text = "In Parlour";
			this.menuItem3.Click += new System.EventHandler(this.Print_IP_CheckedChanged);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.RadioCheck = true;
			this.menuItem4.Text = "Out of Parlour";
			this.menuItem4.Click += new System.EventHandler(this.Print_OOP_CheckedChanged);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.RadioCheck = true;
			this.menuItem5.Text = "Electronic Identity";
			this.menuItem5.Click += new System.EventHandler(this.Print_EID_CheckedChanged);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 3;
			this.menuItem10.Text = "Attention List";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 1;
			this.menuItem23.Text = "-";
			// 
			// menuItem29
			// 
			this.menuItem29.Index = 2;
			this.menuItem29.Text = "Print";
			this.menuItem29.Click += new System.EventHandler(this.PrintButton_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 3;
			this.menuItem21.Text = "-";
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 4;
			this.menuItem22.Text = "Close";
			this.menuItem22.Click += new System.EventHandler(this.menuItem22_Click);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 1;
			this.menuItem25.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem28,
																					   this.menuItem8,
																					   this.menuItem26,
																					   this.menuItem27});
			this.menuItem25.Text = "&Help";
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 0;
			this.menuItem28.Text = "TELLETIA On the Internet";
			this.menuItem28.Click += new System.EventHandler(this.menuItem28_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "-";
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 2;
			this.menuItem26.Text = "Help";
			this.menuItem26.Click += new System.EventHandler(this.menuItem26_Click);
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 3;
			this.menuItem27.Text = "About TELLETIA Cowculator";
			this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.Print_toolBarButton_Print,
																						this.Print_toolBarButton_Seperator1,
																						this.Print_toolBarButton_ZoomOut,
																						this.Print_toolBarButton_ZoomIn});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(632, 44);
			this.toolBar1.TabIndex = 3;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// Print_toolBarButton_Print
			// 
			this.Print_toolBarButton_Print.ImageIndex = 0;
			// 
			// Print_toolBarButton_Seperator1
			// 
			this.Print_toolBarButton_Seperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Print_toolBarButton_ZoomOut
			// 
			this.Print_toolBarButton_ZoomOut.ImageIndex = 2;
			// 
			// Print_toolBarButton_ZoomIn
			// 
			this.Print_toolBarButton_ZoomIn.ImageIndex = 1;
			// 
			// Print
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 430);
			this.Controls.Add(this.printPreviewControl1);
			this.Controls.Add(this.toolBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Print";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TELLETIA Cowculator - Print";
			this.Load += new System.EventHandler(this.Print_Load);
			this.Closed += new System.EventHandler(this.Print_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		#region Print Modifinition
		private void Print_Load(object sender, System.EventArgs e)
		{
			//first check that there are printers installed
			if (!PrintEID.PrinterSettings.IsValid)
			{
				// The check uses PrintEID's default printer settings. When they are invalid, Load
				// ends with this exception before any handler is attached or any document is
				// shown.
				throw new System.Exception("Error There are no printers to print to, Please install a printer to enable printing.");
			}

			#region Document Naming
			try
			{
				//Set the document names
				PrintEID.DocumentName = "TELLETIA Electronic Identity Listing";
				PrintIP.DocumentName = "TELLETIA In Parlour Listing";
				PrintOOP.DocumentName = "TELLETIA Out of Parlour Listing";
				PrintAtt.DocumentName = "TELLETIA Out of Parlour Attention List";
				//attach the Print Preview Control
				printPreviewControl1.CreateControl();
			}
			catch
			{
				MessageBox.Show("Error in naming Documbers");
			}
			#endregion
			
			#region Printer Event Handlers
			// Each document has its own PrintPage method but all share Print_BeginPrint, which
			// runs before the first page of every preview or print job. Adding a handler a second
			// time would make it fire twice per page.
			try
			{
				//Attach the Print events to the print methods
				PrintEID.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintOut.PrintEID_PrintPage);
				PrintEID.BeginPrint += new System.Drawing.Printing.PrintEventHandler(PrintOut.Print_BeginPrint);
			
				PrintIP.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintOut.PrintIP_PrintPage);
				PrintIP.BeginPrint += new System.Drawing.Printing.PrintEventHandler(PrintOut.Print_BeginPrint);
			
				PrintOOP.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintOut.PrintOOP_PrintPage);
				PrintOOP.BeginPrint += new System.Drawing.Printing.PrintEventHandler(PrintOut.Print_BeginPrint);

				PrintAtt.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintOut.PrintAttnetionList_PrintPage);
				PrintAtt.BeginPrint += new System.Drawing.Printing.PrintEventHandler(PrintOut.Print_BeginPrint);
			}
			catch
			{
				MessageBox.Show("Error in attaching Event Handlers");
			}
			#endregion

			#region Set the Views
			try
			{
				// Matches the preview document and menu ticks to PreviewView. A value outside the
				// four cases leaves the preview with no document.
				if (this.PreviewView == Views.InParlour)
				{
					this.printPreviewControl1.Document = PrintIP;
					menuItem3.Checked = true;
					menuItem4.Checked = false;
					menuItem5.Checked = false;
					menuItem10.Checked = false;

				}
				else if (this.PreviewView == Views.OutofPrlour)
				{
					this.printPreviewControl1.Document = PrintOOP;
					menuItem4.Checked = true;
					menuItem3.Checked = false;
					menuItem5.Checked = false;
					menuItem10.Checked = false;
				}
				else if (this.PreviewView == Views.ElectronicID)
				{
					this.printPreviewControl1.Document = PrintEID;
					menuItem5.Checked = true;
					menuItem4.Checked = false;
					menuItem3.Checked = false;
					menuItem10.Checked = false;
				}
				
				else if (this.PreviewView == Views.AttentionList)
				{
					this.printPreviewControl1.Document = PrintAtt;
					menuItem5.Checked = false;
					menuItem4.Checked = false;
					menuItem3.Checked = false;
					menuItem10.Checked = true;
				}
			}
			catch
			{
				MessageBox.Show("Error in Attach");
			}
			#endregion
		}
		
		/// <summary>
		/// The four view handlers untick the other items by hand, since RadioCheck only changes how
		/// the mark is drawn and does not group the items.
		/// </summary>
		private void Print_IP_CheckedChanged(object sender, System.EventArgs e)
		{
			menuItem3.Checked = true;
			menuItem4.Checked = false;
			menuItem5.Checked = false;
			menuItem10.Checked = false;

			// Swapping Document and then calling InvalidatePreview makes the control rebuild its
			// pages through the new document's handlers.
			printPreviewControl1.Document = PrintIP;
			printPreviewControl1.InvalidatePreview();
			// Updated together with the preview, so the next print uses the same document that is
			// on screen.
			PreviewView = Views.InParlour;
		}

		private void Print_OOP_CheckedChanged(object sender, System.EventArgs e)
		{
			menuItem4.Checked = true;
			menuItem3.Checked = false;
			menuItem5.Checked = false;
			menuItem10.Checked = false;

			printPreviewControl1.Document = PrintOOP;
			printPreviewControl1.InvalidatePreview();
			PreviewView = Views.OutofPrlour;
		}

		private void Print_EID_CheckedChanged(object sender, System.EventArgs e)
		{
			menuItem5.Checked = true;
			menuItem4.Checked = false;
			menuItem3.Checked = false;
			menuItem10.Checked = false;

			printPreviewControl1.Document = PrintEID;
			printPreviewControl1.InvalidatePreview();
			PreviewView = Views.ElectronicID;
		}

		private void PrintButton_Click(object sender, System.EventArgs e)
		{
			// Under Mono the preview control leaves its own controller on the documents it
			// renders, so each listing gets the printer's controller back just before it prints.
			PrintDialog dlgPrint = new PrintDialog();
			
			// In every branch the dialog edits the chosen document's settings. On OK those
			// settings are copied back and the document prints; Cancel prints nothing.
			if (this.PreviewView == Views.InParlour) //IP 
			{
				dlgPrint.Document = PrintIP;
				if (dlgPrint.ShowDialog() == DialogResult.OK)
				{
					PrintIP.PrinterSettings = dlgPrint.PrinterSettings;
					// StandardPrintController sends the pages without the status dialog that a
					// PrintControllerWithStatusDialog would show.
					PrintIP.PrintController = new System.Drawing.Printing.StandardPrintController();
					PrintIP.Print();
				}
			}
			else if (this.PreviewView == Views.OutofPrlour) //OOP
			{
				dlgPrint.Document = PrintOOP;
				if (dlgPrint.ShowDialog() == DialogResult.OK)
				{
					PrintOOP.PrinterSettings = dlgPrint.PrinterSettings;
					PrintOOP.PrintController = new System.Drawing.Printing.StandardPrintController();
					PrintOOP.Print();
				}
			}
			else if (this.PreviewView == Views.ElectronicID) //EID
			{
				dlgPrint.Document = PrintEID;
				if (dlgPrint.ShowDialog() == DialogResult.OK)
				{
					PrintEID.PrinterSettings = dlgPrint.PrinterSettings;
					PrintEID.PrintController = new System.Drawing.Printing.StandardPrintController();
					PrintEID.Print();
				}
			}
			else if (this.PreviewView == Views.AttentionList) //Attention List
			{
				dlgPrint.Document = PrintAtt;
				if (dlgPrint.ShowDialog() == DialogResult.OK)
				{
					PrintAtt.PrinterSettings = dlgPrint.PrinterSettings;
					PrintAtt.PrintController = new System.Drawing.Printing.StandardPrintController();
					PrintAtt.Print();
				}
			}
		}
		
		private void Print_Closed(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Other Methods
		private void menuItem22_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem27_Click(object sender, System.EventArgs e)
		{
			// Opens the About dialog modally with the same cow data this form received.
			About dlgAbout = new About(CowData);
			dlgAbout.ShowDialog();
		}

		private void menuItem28_Click(object sender, System.EventArgs e)
		{
			//Visit TELLETIA web site
			System.Diagnostics.Process.Start("http://www.dramebex.example");
		}

		private void menuItem24_Click(object sender, System.EventArgs e)
		{
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			 //Test the toolbar and see which button has been clicked
			if(e.Button == Print_toolBarButton_Print) 
			{
				// Reuses the menu's Print handler, so the toolbar and the menu print the same
				// document.
				PrintButton_Click(sender, EventArgs.Empty);
			}
			else if(e.Button == Print_toolBarButton_ZoomIn) 
			{ 
				// Zooms in steps of 0.5; from the starting zoom of 0.67, one click gives 1.17.
				printPreviewControl1.Zoom += 0.5;
			}
			else if(e.Button == Print_toolBarButton_ZoomOut) 
			{ 
				// Subtracts only while zoom is above 1. From 1.17 it drops back to 0.67 and then
				// stops, so it never goes below 0.5.
				if (printPreviewControl1.Zoom > 1)
					printPreviewControl1.Zoom -= 0.5; 
			}
		}

		private void menuItem26_Click(object sender, System.EventArgs e)
		{
			// Shows the compiled help file, given by bare file name, with this form as its parent.
			System.Windows.Forms.Help.ShowHelp(this, "CowculatorHelp.chm");
		}

		#endregion

		/// <summary>
		/// Does the same as the other three view handlers, for the attention list. menuItem10 has
		/// no RadioCheck, so its tick shows as a plain check mark.
		/// </summary>
		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			menuItem3.Checked = false;
			menuItem4.Checked = false;
			menuItem5.Checked = false;
			menuItem10.Checked = true;
			printPreviewControl1.Document = PrintAtt;
			printPreviewControl1.InvalidatePreview();
			PreviewView = Views.AttentionList;
		}
	}
}
