/*
 * Draws four paged printouts of herd data from a Cow object: an identity listing, an in-parlour
 * listing with a statistics block, an out-of-parlour feed listing and an attention list.
 * Print_BeginPrint has to run at the start of each document, because it resets the shared row
 * cursor, page number, printed-cow count and statistics flag. The PrintPage handlers then advance
 * those values from one call to the next, drawing one page per call. Each handler draws a common
 * header, up to 45 rows spaced 20 units apart and a page footer, then sets HasMorePages and, when
 * a preview control was given, adds a row to it for the next page. When the registration check
 * fails, pages carry an "Unregistered" notice and the rows are spread out.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// Summary description for PrinPage.
	/// </summary>
	public class PrinPage
	{
		#region Declarations
		/// <summary>
		/// Optional; it stays null with the two-argument constructor, and every Rows update below
		/// is skipped in that case.
		/// </summary>
		PrintPreviewControl printPreviewControl1 = null;
		/// <summary>
		/// The constructors replace this initial instance with the Cow passed in, so every listing
		/// reads that caller's herd and settings.
		/// </summary>
		Cow CowData = new Cow();
		/// <summary>
		/// Holds the record last fetched by a handler's loop; it is only used within the page being
		/// drawn.
		/// </summary>
		Cow.Data CowInfo;
		RegApp Reg;
		Image newImage;
		/// <summary>
		/// Shared cursor into the cow table or the attention list, kept between PrintPage calls so
		/// each page resumes after the last row drawn. Handlers pre-increment it before reading.
		/// </summary>
		int CurrentDBRow = 0;

		int CurrentPageNo = 1;
		/// <summary>
		/// Counted only by the in-parlour listing and shown as "Total Cows" in the statistics
		/// block.
		/// </summary>
		int TotalCowsPrinted = 0;
		/// <summary>
		/// Set when the in-parlour statistics block did not fit on the last listing page, so the
		/// next PrintPage call draws only the statistics.
		/// </summary>
		bool PrintStats = false;
		/// <summary>
		/// Guards the notice box in Print_BeginPrint against showing again while it is already
		/// open.
		/// </summary>
		bool ShowingNotice = false;
		/// <summary>
		/// Divisor for every font size; 1 for the preview and on .NET, 0.72 on a Mono printer, set
		/// per page by ScaleForPrinter.
		/// </summary>
		float FontScale = 1;
		#endregion
		#region Eventhandlers
		public PrinPage(Cow CowInfo, PrintPreviewControl pc, Image img)
		{
			CowData = CowInfo;
			newImage = img;
			printPreviewControl1 = pc;
			Reg = new RegApp(CowData.Settings);
		}

		/// <summary>
		/// Without a preview control, page counts are not pushed to any preview.
		/// </summary>
		public PrinPage(Cow CowInfo, Image img)
		{
			CowData = CowInfo;
			newImage = img;
			Reg = new RegApp(CowData.Settings);
		}

		public void Print_BeginPrint(object sender, PrintEventArgs ev)
		{
			try
			{
				// The notice comes before the counters are reset: the preview repaints while it is
				// open and starts the document again, and that nested start, which shows no notice,
				// must not leave its counters to this one.
				if(!Reg.CheckReg() && !ShowingNotice)
				{
					ShowingNotice = true;
					MessageBox.Show("TELLETIA Cowculator is Unregistered\n\rThe Print Function will not print correctly until you regester", "TELLETIA Cowculator", MessageBoxButtons.OK, MessageBoxIcon.Error);
					ShowingNotice = false;
				}

				// Set to -1 so that each handler's first pre-increment reads row 0.
				CurrentDBRow = -1;
				CurrentPageNo  = 1;
				TotalCowsPrinted = 0;
				PrintStats = false;

				// incase the printpreviewcontrol is still open and has pages open, make sure to clear those out
				if (printPreviewControl1 != null)
					printPreviewControl1.Rows = 1;
			}
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to begin printing.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}


		/// <summary>
		/// On Mono's printer Graphics text is placed as if each unit were a point while lines use
		/// the page unit (1/100 inch), so text past 595 x 841 units falls off an A4 page. There
		/// the page is drawn in points scaled to hundredths of an inch, and the fonts are sized up
		/// by as much as that scale shrinks them. The preview and .NET keep the page unit.
		/// </summary>
		private void ScaleForPrinter(object sender, PrintPageEventArgs ev)
		{
			// Reset on every page so a preview drawn after a Mono print job does not keep the 0.72
			// scale.
			FontScale = 1;
			// Type.GetType("Mono.Runtime") returns a type only when running on Mono.
			if (Type.GetType("Mono.Runtime") == null || ((PrintDocument)sender).PrintController.IsPreview)
				return;
			// One hundredth of an inch is 0.72 points, so the transform maps page units to points:
			// the 820-unit rule becomes 590.4 points, inside the 595-point A4 width, and an 8-unit
			// font is requested at 8 / 0.72 ≈ 11.1 so it comes out at 8 after scaling.
			FontScale = 0.72f;
			ev.Graphics.PageUnit = GraphicsUnit.Point;
			// Set anew on each page, as Mono hands every page the same Graphics.
			ev.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(FontScale, 0, 0, FontScale, 0, 0);
		}

		public void PrintEID_PrintPage(object sender, PrintPageEventArgs ev)
		{
			try
			{		
				ScaleForPrinter(sender, ev);
				// Fonts are divided by FontScale so the transform set in ScaleForPrinter brings
				// them back to the nominal size on Mono.
				Font printFont = new Font(FontFamily.GenericSansSerif, 14 / FontScale);
				SolidBrush printBrush = new SolidBrush(Color.Black);
				Pen printPen = new Pen(printBrush, 2);

				ev.Graphics.DrawString("TELLETIA Cowculator - Electronic Identity Listing" , printFont, printBrush, 45, 10);
				printFont = new Font(FontFamily.GenericSansSerif, 10 / FontScale);
				ev.Graphics.DrawString("Example Dairy Equipment Ltd. 1 Sample Lane, Sampleton, EX1 1AA" , printFont, printBrush, 45, 30);
				ev.Graphics.DrawImage(newImage, 10, 10);
				ev.Graphics.DrawLine(printPen, 10, 70, 820, 70);
				printFont = new Font(FontFamily.GenericSansSerif, 8 / FontScale);
				ev.Graphics.DrawString(DateTime.Now.ToShortTimeString()+" - "+DateTime.Now.ToLongDateString() , printFont, printBrush, 10, 50);

				ev.Graphics.DrawString("Cow No" , printFont, printBrush, 15, 115);
				ev.Graphics.DrawString("Group" , printFont, printBrush, 100, 115);

				ev.Graphics.DrawString("Cow Name" , printFont, printBrush, 200, 115);
				ev.Graphics.DrawString("Electronic Identity" , printFont, printBrush, 400, 115);

				ev.Graphics.DrawLine(printPen, 10, 130, 820, 130);

				// if the soft is unregistered print a notice on the page
				if(!Reg.CheckReg())
				{
					System.Drawing.Font StringFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 / FontScale, FontStyle.Italic|FontStyle.Bold);
					System.Drawing.SolidBrush StringBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
					StringFormat Format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
					ev.Graphics.DrawString("Unregistered", StringFont, StringBrush, 100, 1, Format);
				}
				int i = 0;
				// Each page holds rows at y = 150 + i*20 for i from 0 to 44, so the last row sits
				// at y = 1030, above the footer rule at 1100.
				for( ; i < 45; i ++)
				{
                    // Pre-incrementing the shared cursor moves it past the row drawn on the
                    // previous page; reaching NumCows means every cow has been drawn.
                    if (++CurrentDBRow == CowData.NumCows())
                        break;
					CowInfo = CowData.GetCow(CurrentDBRow);

					ev.Graphics.DrawString(CowInfo.Cow.ToString(), printFont, printBrush, 15, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.Group.ToString(), printFont, printBrush, 100, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.Name.ToString(), printFont, printBrush, 200, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.TagCode.ToString(), printFont, printBrush, 400, 150+(i*20));
					// Unregistered, the extra step plus the loop's own step leaves a blank line
					// after every cow: i runs 0, 2, …, 44, so a page holds 23 cows instead of 45.
					if(!Reg.CheckReg())
						i++;
				}
				ev.Graphics.DrawString("Page : "+CurrentPageNo, printFont, printBrush, 395, 1110);
				ev.Graphics.DrawLine(printPen, 10, 1100, 820, 1100);			
				
				// After a break the cursor equals NumCows, so this is false; a full page that did
				// not break leaves the cursor on its last drawn row, and another page is
				// requested.
				if(CurrentDBRow < CowData.NumCows())
				{
					ev.HasMorePages = true;
	                
					// if the page isnt null tell it there is another page
					if (printPreviewControl1 != null)
						printPreviewControl1.Rows = printPreviewControl1.Rows + 1;
					CurrentPageNo ++;
				}
				else
				{
					ev.HasMorePages = false;
					// The total goes two lines below the last used row; with 10 cows the loop
					// breaks at i = 10 and the total is drawn at y = 150 + 12*20 = 390.
					int row = i+2;
					ev.Graphics.DrawString("Total Cows : "+CowData.NumCows(), printFont, printBrush, 15, 150+(row*20));
				}		
			} 
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to print the Identity Listing.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}

		/// <summary>
		/// i is the number of listing rows already used on the page and offset is the y where those
		/// rows start; the block begins 5 rows further down. It makes its own full pass over the
		/// herd, so it moves CurrentDBRow regardless of where the listing stopped.
		/// </summary>
		private void PrintStatsPage(int i, int offset, PrintPageEventArgs ev)
		{
			try
			{
				int index 	= 0;
				float milkAverage = 0;
				float feedAverage = 0;
				float Tolerance		= 0;
		
				int totalAi 		= 0;
				int ai 		= 0; int due = 0; int vet 	= 0;int mas 	= 0; int dry 	= 0;int test 	= 0;int bull 	= 0;int slow 	= 0;int Yield = 0;
						
				System.Drawing.Font		printFont 		= new System.Drawing.Font(FontFamily.GenericSansSerif, 8 / FontScale);
				System.Drawing.SolidBrush	printBrush	= new System.Drawing.SolidBrush(System.Drawing.Color.Black);
				System.Drawing.Pen			printPen		= new System.Drawing.Pen(printBrush, 2);


				i+=5;
			
				// Rewinds the shared cursor to walk every cow from the start, independent of page
				// boundaries.
				CurrentDBRow = -1;
				milkAverage = 0;
				feedAverage = 0;

				while(++CurrentDBRow != CowData.NumCows())
				{
					CowInfo = CowData.GetCow(CurrentDBRow);

					// Feed is summed over all cows and printed as a total; only milk is averaged.
					feedAverage += CowInfo.IP_Feed.ToKgs(CowData.Settings.MilkingsPerDAY, (CowData.Settings.FeedPerUnit));
					milkAverage += CowInfo.Milk.MilkYield;
				
					// cyc the warnings
					if(CowInfo.Warnings.DueAi == 0 && CowInfo.Warnings.Ai)
						due ++;
					else if(CowInfo.Warnings.DueAi <= 7 && CowInfo.Warnings.DueAi >= 1)
						ai ++;
					if(CowInfo.Warnings.Ai)
						totalAi ++;
					if(CowInfo.Warnings.Vet)
						vet ++;
					if(CowInfo.Warnings.Mas)
						mas ++;
					if(CowInfo.Warnings.Dry)
						dry ++;
					if(CowInfo.Warnings.Test)
						test ++;
					if(CowInfo.Warnings.Bull)
						bull ++;
					if(CowInfo.Warnings.Slow)
						slow ++;

					// calculate the yield variabnces
					if(!CowInfo.Warnings.Dry)
					{
						index ++;
						// Tolerance is Percentage percent of the first morning milking; with
						// Morning 20 and Percentage 10 it is 2, so a yield of 23 counts as a
						// variation and a yield of 21 does not.
						Tolerance = CowInfo.Milk.Milkings[0].Morning / 100.0f * CowData.Settings.Percentage;
						if(CowInfo.Milk.MilkYield > (CowInfo.Milk.Milkings[0].Morning + Tolerance))
							Yield ++;
						else if(CowInfo.Milk.MilkYield < (CowInfo.Milk.Milkings[0].Morning - Tolerance))
							Yield ++;
					}
				}

				// The divisor is the number of non-dry cows, not the herd size.
				milkAverage /= index;

				// Every line is placed at offset + 20*k + i*20. Called with row 33 and offset 130,
				// i becomes 38, the heading lands at 890 and the last line at 1090, just above the
				// footer rule at 1100.
				ev.Graphics.DrawString("Statistics" , new Font(FontFamily.GenericSansSerif, 10 / FontScale, FontStyle.Bold), printBrush, 10 , offset+ i*20);

				ev.Graphics.DrawString("Total Cows : "+TotalCowsPrinted.ToString()+"    Total Feed : "+feedAverage+"    Average : "+milkAverage.ToString("0000.0") , printFont, printBrush, 20 , offset+20+ i*20);

				ev.Graphics.DrawString(due+" - Cows due for AI Today (●)" , printFont, printBrush, 20 , offset+40 + i*20);
				ev.Graphics.DrawString(ai+" - Cows due for AI in the next seven days (□)" , printFont, printBrush, 20, offset+60 + i*20);
				
				ev.Graphics.DrawString(totalAi+" - Cow(s) Flagged with AI", printFont, printBrush, 20 , offset+80 + i*20);
				ev.Graphics.DrawString(vet+" - Cow(s) Flagged with VET", printFont, printBrush, 20 , offset+100 + i*20);
				ev.Graphics.DrawString(mas+" - Cow(s) Flagged with MAS", printFont, printBrush, 20 , offset+120 + i*20);
				ev.Graphics.DrawString(dry+" - Cow(s) Flagged with DRY", printFont, printBrush, 20 , offset+140 + i*20);
				ev.Graphics.DrawString(test+" - Cow(s) Flagged with TST", printFont, printBrush, 20, offset+160 + i*20);
				ev.Graphics.DrawString(bull+" - Cow(s) Flagged with BULL", printFont, printBrush, 20 , offset+180 + i*20);
				
				ev.Graphics.DrawString(Yield+" - Cow(s) with yield variations above "+CowData.Settings.Percentage+"%" , printFont, printBrush, 20, offset+200 + i*20);
			} 
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to print the stats page.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}

		/// <summary>
		/// Unlike the other listings, its last page may be followed by an extra page holding only
		/// the statistics block when the block does not fit below the rows.
		/// </summary>
		public void PrintIP_PrintPage(object sender, PrintPageEventArgs ev)
		{
			try
			{		
				ScaleForPrinter(sender, ev);
				float TempData; 
				int row = 0;
				Font printFont = new Font(FontFamily.GenericSansSerif, 14 / FontScale);
				SolidBrush printBrush = new SolidBrush(Color.Black);
				Pen printPen = new Pen(printBrush, 2);


				ev.Graphics.DrawString("TELLETIA Cowculator - In Parlour Listing" , printFont, printBrush, 45, 10);
				printFont = new Font(FontFamily.GenericSansSerif, 10 / FontScale);
				ev.Graphics.DrawString("Example Dairy Equipment Ltd. 1 Sample Lane, Sampleton, EX1 1AA" , printFont, printBrush, 45, 30);	
				printFont = new Font(FontFamily.GenericSansSerif, 8 / FontScale);

				ev.Graphics.DrawString(DateTime.Now.ToShortTimeString()+" - "+DateTime.Now.ToLongDateString() , printFont, printBrush, 10, 50);
				ev.Graphics.DrawImage(newImage, 10, 10);
				ev.Graphics.DrawLine(printPen, 10, 70, 820, 70);

				if(!Reg.CheckReg())
				{
					System.Drawing.Font StringFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 / FontScale, FontStyle.Italic|FontStyle.Bold);
					System.Drawing.SolidBrush StringBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
					StringFormat Format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
					ev.Graphics.DrawString("Unregistered", StringFont, StringBrush, 100, 1, Format);
				}
						
				// The first branch draws listing pages; once PrintStats is set, the next call goes
				// to the else branch and draws the statistics alone.
				if(!PrintStats)
				{
					ev.Graphics.DrawString("Cow\n\r No" , printFont, printBrush, 15, 100);
					ev.Graphics.DrawString("Group" , printFont, printBrush, 60, 115);
					ev.Graphics.DrawString("In Parlour\n\r   Feed" , printFont, printBrush, 125, 100);
					ev.Graphics.DrawString("Total\n\rFeed" , printFont, printBrush, 200, 100);
					ev.Graphics.DrawString("Daily\n\rYield" , printFont, printBrush, 270, 100);
					ev.Graphics.DrawString("Total\n\rYield" , printFont, printBrush, 340, 100);
					ev.Graphics.DrawString("Milk Recordings" , printFont, printBrush, 430, 100);
					ev.Graphics.DrawString("Rec 1" , printFont, printBrush, 410, 115);
					ev.Graphics.DrawString("Rec 2" , printFont, printBrush, 460, 115);
					ev.Graphics.DrawString("Rec 3" , printFont, printBrush, 510, 115);
					ev.Graphics.DrawString("Due AI" , printFont, printBrush, 560, 115);
					ev.Graphics.DrawString("Warnings" , printFont, printBrush, 620, 115);
					ev.Graphics.DrawString("Mastitis" , printFont, printBrush, 700, 115);
					ev.Graphics.DrawLine(printPen, 10, 130, 820, 130);
					row = 0;
					for( ; row < 45; row ++)
					{
						if(++CurrentDBRow == CowData.NumCows())
							break;
						CowInfo = CowData.GetCow(CurrentDBRow);
						// Counts every cow drawn across all pages, which the statistics block
						// reports as its total.
						TotalCowsPrinted ++;

						// Marks are drawn just left of the cow number at x = 8: ● for AI due
						// today, □ for AI due within seven days.
						if(CowInfo.Warnings.DueAi == 0 && CowInfo.Warnings.Ai)
							ev.Graphics.DrawString("●", printFont, printBrush, 8, 149+(row*20));
						else if(CowInfo.Warnings.DueAi <= 7 && CowInfo.Warnings.DueAi >= 1)
							ev.Graphics.DrawString("□", printFont, printBrush, 8, 148+(row*20));	
						
						ev.Graphics.DrawString(CowInfo.Cow.ToString(), printFont, printBrush, 15, 150+(row*20));
						// Group is zero-padded to two digits, unlike the identity and
						// out-of-parlour listings.
						ev.Graphics.DrawString(CowInfo.Group.ToString("00"), printFont, printBrush, 60, 150+(row*20));
						TempData = CowInfo.IP_Feed.ToKgs(CowData.Settings.MilkingsPerDAY, CowData.Settings.FeedPerUnit);
						ev.Graphics.DrawString(TempData.ToString("0.00"), printFont, printBrush, 130, 150+(row*20));
						// Total feed converts the stored unit count using FeedPerUnit only, while
						// the per-day figure above also uses MilkingsPerDAY through ToKgs.
						TempData = (CowInfo.IP_Feed.TotalInParlourFeed) * (CowData.Settings.FeedPerUnit);
						ev.Graphics.DrawString(TempData.ToString("0.0"), printFont, printBrush, 205, 150+(row*20));

						TempData = CowInfo.Milk.MilkYield;
						ev.Graphics.DrawString(TempData.ToString("0.00"), printFont, printBrush, 270, 150+(row*20));
						ev.Graphics.DrawString(CowInfo.Milk.TotalMilkYield.ToString("0.00"), printFont, printBrush, 345, 150+(row*20));		
						
						ev.Graphics.DrawString(CowInfo.Milk.MilkRecording1.ToString("0.00"), printFont, printBrush, 415, 150+(row*20));
						ev.Graphics.DrawString(CowInfo.Milk.MilkRecording2.ToString("0.00"), printFont, printBrush, 465, 150+(row*20));
						ev.Graphics.DrawString(CowInfo.Milk.MilkRecording3.ToString("0.00"), printFont, printBrush, 515, 150+(row*20));

						ev.Graphics.DrawString(CowInfo.Warnings.DueAi.ToString("00"), printFont, printBrush, 565, 150+(row*20));



						// Each flag letter has its own fixed x offset, so any combination can show
						// in one row without overlap.
						if(CowInfo.Warnings.Ai)
							ev.Graphics.DrawString("A", printFont, printBrush, 620, 150+(row*20));	
						if(CowInfo.Warnings.Vet)
							ev.Graphics.DrawString("V", printFont, printBrush, 628, 150+(row*20));	
						if(CowInfo.Warnings.Mas)
							ev.Graphics.DrawString("M", printFont, printBrush, 637, 150+(row*20));	
						if(CowInfo.Warnings.Dry)
							ev.Graphics.DrawString("D", printFont, printBrush, 648, 150+(row*20));	
						if(CowInfo.Warnings.Test)
							ev.Graphics.DrawString("T", printFont, printBrush, 656, 150+(row*20));	
						if(CowInfo.Warnings.Bull)
							ev.Graphics.DrawString("B", printFont, printBrush, 664, 150+(row*20));	
						if(CowInfo.Warnings.Slow)
							ev.Graphics.DrawString("S", printFont, printBrush, 672, 150+(row*20));

						// A negative MasDays leaves the mastitis column blank.
						if( CowInfo.Warnings.MasDays >= 0 )
							ev.Graphics.DrawString(CowInfo.Warnings.MasDays.ToString("0"), printFont, printBrush, 705, 150+(row*20));
						// Unregistered, a blank line follows every cow, as in the identity
						// listing, and the row count used below is doubled too.
						if(!Reg.CheckReg())
							row++;
					}
	
					ev.Graphics.DrawString("Page : "+CurrentPageNo, printFont, printBrush, 395, 1110);			
					ev.Graphics.DrawLine(printPen, 10, 1100, 820, 1100);			
					
					if(CurrentDBRow < CowData.NumCows())
					{
						ev.HasMorePages = true;

						if (printPreviewControl1 != null)
							printPreviewControl1.Rows = printPreviewControl1.Rows + 1;
						CurrentPageNo ++;
					}
					else
					{
						// row < 34 means the 11 statistics lines, placed 5 rows below the last
						// listing row, still end above the footer; otherwise a separate page is
						// requested for them.
						if(row < 34)
						{
							PrintStatsPage(row, 130, ev);
							ev.HasMorePages = false;
						}
						else
						{
							PrintStats = true;
							ev.HasMorePages = true;

							if (printPreviewControl1 != null)
								printPreviewControl1.Rows = printPreviewControl1.Rows + 1;
							CurrentPageNo ++;
						}
					}
				}
				else
				{
					// On its own page the block starts just under the header: i 0 becomes 5, with
					// offset 60 the heading sits at 160 and the last line at 360.
					PrintStatsPage(0, 60, ev);
					ev.HasMorePages = false;
				}

			} 
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to print the In Parlour Listing.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}

		public void PrintOOP_PrintPage(object sender, PrintPageEventArgs ev)
		{
			try
			{		
				ScaleForPrinter(sender, ev);
				// Holds the per-cow average after NaN and infinities have been replaced with 0.
				double TotalAverage = 0;
				Font printFont = new Font(FontFamily.GenericSansSerif, 14 / FontScale);
				SolidBrush printBrush = new SolidBrush(Color.Black);
				Pen printPen = new Pen(printBrush, 2);

				ev.Graphics.DrawString("TELLETIA Cowculator - Out of Parlour Listing" , printFont, printBrush, 45, 10);
				printFont = new Font(FontFamily.GenericSansSerif, 10 / FontScale);
				ev.Graphics.DrawString("Example Dairy Equipment Ltd. 1 Sample Lane, Sampleton, EX1 1AA" , printFont, printBrush, 45, 30);
				ev.Graphics.DrawImage(newImage, 10, 10);
				ev.Graphics.DrawLine(printPen, 10, 70, 820, 70);	
				printFont = new Font(FontFamily.GenericSansSerif, 8 / FontScale);
				ev.Graphics.DrawString(DateTime.Now.ToShortTimeString()+" - "+DateTime.Now.ToLongDateString() , printFont, printBrush, 10, 50);
				ev.Graphics.DrawString("Cow\n\r No" , printFont, printBrush, 15, 100);
				ev.Graphics.DrawString("Group" , printFont, printBrush, 60, 115);

				ev.Graphics.DrawString("Feed A" , printFont, printBrush, 200, 85);
				ev.Graphics.DrawString("Feed" , printFont, printBrush, 140, 115);
				ev.Graphics.DrawString("Total" , printFont, printBrush, 200, 115);
				ev.Graphics.DrawString("Feed\n\r Left" , printFont, printBrush, 260, 100);

				ev.Graphics.DrawString("Feed B" , printFont, printBrush, 400, 85);
				ev.Graphics.DrawString("Feed" , printFont, printBrush, 340, 115);
				ev.Graphics.DrawString("Total" , printFont, printBrush, 400, 115);
				ev.Graphics.DrawString("Feed\n\r Left" , printFont, printBrush, 460, 100);

				ev.Graphics.DrawString("Add" , printFont, printBrush, 530, 115);
				ev.Graphics.DrawString("Days" , printFont, printBrush, 565, 115);
				ev.Graphics.DrawString("Visits" , printFont, printBrush, 600, 115);
				ev.Graphics.DrawString("Time" , printFont, printBrush, 650, 115);
				ev.Graphics.DrawString("Average" , printFont, printBrush, 700, 115);

				// if the soft is unregistered print a notice on the page
				if(!Reg.CheckReg())
				{
					System.Drawing.Font StringFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 / FontScale, FontStyle.Italic|FontStyle.Bold);
					System.Drawing.SolidBrush StringBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
					StringFormat Format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
					ev.Graphics.DrawString("Unregistered", StringFont, StringBrush, 100, 1, Format);
				}
				ev.Graphics.DrawLine(printPen, 10, 130, 820, 130);
				// The loop counter is local here, so unlike the identity listing no total line is
				// drawn after the rows.
				for(int i = 0 ; i < 45; i ++)
				{
					if(++CurrentDBRow == CowData.NumCows())
						break;
					CowInfo = CowData.GetCow(CurrentDBRow);

					ev.Graphics.DrawString(CowInfo.Cow.ToString(), printFont, printBrush, 15, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.Group.ToString(), printFont, printBrush, 60, 150+(i*20));

					ev.Graphics.DrawString(CowInfo.OOP_Feed.FeedA.ToString("00.00"), printFont, printBrush, 145, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.TotalA.ToString("0000.0"), printFont, printBrush, 205, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.UneatenA.ToString("00.00"), printFont, printBrush, 265, 150+(i*20));

					ev.Graphics.DrawString(CowInfo.OOP_Feed.FeedB.ToString("00.00"), printFont, printBrush, 345, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.TotalB.ToString("0000.0"), printFont, printBrush, 405, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.UneatenB.ToString("00.00"), printFont, printBrush, 465, 150+(i*20));

					ev.Graphics.DrawString(CowInfo.OOP_Feed.Adjust.ToString(), printFont, printBrush, 530, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.Days.ToString(), printFont, printBrush, 565, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.Visits.ToString(), printFont, printBrush, 600, 150+(i*20));
					ev.Graphics.DrawString(CowInfo.OOP_Feed.VisitLength.ToString(), printFont, printBrush, 650, 150+(i*20));

					// NaN or infinity from Average, and any exception while reading it, all print
					// as 00.00 instead of stopping the page.
					try
					{
						TotalAverage = CowInfo.OOP_Feed.Average;

						if(double.IsNaN(TotalAverage))
							TotalAverage = 0;
						if(double.IsInfinity(TotalAverage))
							TotalAverage = 0;
						if(double.IsNegativeInfinity(TotalAverage))
							TotalAverage = 0;
						if(double.IsPositiveInfinity(TotalAverage))
							TotalAverage = 0;
					}
					catch
					{
						TotalAverage = 0;
					}
					
					ev.Graphics.DrawString(TotalAverage.ToString("00.00"), printFont, printBrush, 700, 150+(i*20));
					// Unregistered, every other line is left blank, as in the other listings.
					if(!Reg.CheckReg())
						i++;
				}
				ev.Graphics.DrawString("Page : "+CurrentPageNo, printFont, printBrush, 395, 1110);
				ev.Graphics.DrawLine(printPen, 10, 1100, 820, 1100);			
				
				// Uses != rather than <, with the same result because a break leaves the cursor
				// equal to NumCows.
				if(CurrentDBRow != CowData.NumCows())
				{
					ev.HasMorePages = true;

					if (printPreviewControl1 != null)
						printPreviewControl1.Rows = printPreviewControl1.Rows + 1;
					CurrentPageNo ++;
				}
				else
					ev.HasMorePages = false;

			} 
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to print the Out of Parlour Listing.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}
		public void PrintAttnetionList_PrintPage(object sender, PrintPageEventArgs ev)
		{
			try
			{		
				ScaleForPrinter(sender, ev);
				Font printFont = new Font(FontFamily.GenericSansSerif, 14 / FontScale);
				SolidBrush printBrush = new SolidBrush(Color.Black);
				Pen printPen = new Pen(printBrush, 2);

				ev.Graphics.DrawString("TELLETIA Cowculator - Out of Parlour Attention List" , printFont, printBrush, 45, 10);
				printFont = new Font(FontFamily.GenericSansSerif, 10 / FontScale);
				ev.Graphics.DrawString("Example Dairy Equipment Ltd. 1 Sample Lane, Sampleton, EX1 1AA" , printFont, printBrush, 45, 30);
				ev.Graphics.DrawImage(newImage, 10, 10);
				ev.Graphics.DrawLine(printPen, 10, 70, 820, 70);	
				printFont = new Font(FontFamily.GenericSansSerif, 8 / FontScale);
				ev.Graphics.DrawString(DateTime.Now.ToShortTimeString()+" - "+DateTime.Now.ToLongDateString() , printFont, printBrush, 10, 50);
				ev.Graphics.DrawString("Cow\n\r No" , printFont, printBrush, 15, 100);

				ev.Graphics.DrawString("Message" , printFont, printBrush, 60, 115);

				// if the soft is unregistered print a notice on the page
				if(!Reg.CheckReg())
				{
					System.Drawing.Font StringFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 18 / FontScale, FontStyle.Italic|FontStyle.Bold);
					System.Drawing.SolidBrush StringBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
					StringFormat Format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
					ev.Graphics.DrawString("Unregistered", StringFont, StringBrush, 100, 1, Format);
				}
				ev.Graphics.DrawLine(printPen, 10, 130, 820, 130);

				// With no attention list downloaded, a single message line is drawn and the
				// document ends after this page.
				if(CowData.AttentionList == null)
					ev.Graphics.DrawString("There are no Attentions to print. Please download them using the Attentions dialog.", printFont, printBrush, 15, 150);
				else
				{
					for(int i = 0 ; i < 45; i ++)
					{
						// The cursor here indexes AttentionList, not the cow table;
						// Print_BeginPrint's reset to -1 applies to it in the same way.
						if(++CurrentDBRow == CowData.AttentionList.Length)
							break;

						oopAttention.Attn Attn = CowData.AttentionList[CurrentDBRow];

						// if the enrty is an error, then skip it (the i-- is to counter the i++ in the for loop)
						if(Attn.Error == 0)
							i--;
						else
						{
							ev.Graphics.DrawString(Attn.Cow.ToString(), printFont, printBrush, 15, 150+(i*20));
							ev.Graphics.DrawString(Attn.Message , printFont, printBrush, 60, 150+(i*20));
							if(!Reg.CheckReg())
								i++;
						}
					}
				}
				ev.Graphics.DrawString("Page : "+CurrentPageNo, printFont, printBrush, 395, 1110);
				ev.Graphics.DrawLine(printPen, 10, 1100, 820, 1100);			
				
				// The null check comes first because the list may be missing; in that case there
				// is never a further page.
				if(CowData.AttentionList != null && CurrentDBRow != CowData.AttentionList.Length)
				{
					ev.HasMorePages = true;

					if (printPreviewControl1 != null)
						printPreviewControl1.Rows = printPreviewControl1.Rows + 1;
					CurrentPageNo ++;
				}
				else
					ev.HasMorePages = false;

			} 
			catch(Exception e) 
			{
				MessageBox.Show("There was an error while trying to print the Out of Parlour Attention List.\r\nThe Exception is as follows: "+ e.ToString()+"\r\n\r\nStack Trace: "+e.StackTrace);
			}
		}
		#endregion
	}
}
