/*
 * Keeps one animal's milking history as three parallel 30-slot arrays (yield, time and production
 * rate per milking) plus a lactation total, with slot 0 the most recent milking. Daily yield and
 * the average and current rates are computed from those arrays each time they are read. The state
 * is stored either as comma-separated text through ToString and Parse, or through ISerializable,
 * where the keys written by GetObjectData must match the keys read by the private constructor.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace MK3SLINK
{
	[Serializable()]
	public class MK4MilkRecording : ISerializable //ISerializable = backward compatibility
	{
		public MK4MilkRecording()
		{
			// Slot 0 is skipped, but the new arrays already hold zero and DateTime.MinValue, which
			// are the same values the loop writes.
			for (int i = MilkRecordSize-1; i > 0; i--)
			{
				iMilkRecords[i]=0;
				iMilkRecordTimes[i] = DateTime.MinValue;
				iProductionRates[i] = 0;
			}
		}

		
		//Lactation Total
		private float iLactationTotal = 0;
		public float LactationTotal
		{
			get
			{
				return this.iLactationTotal;
			}
			set
			{
				this.iLactationTotal = value;
			}
		}


		//Derived
		public float DailyMilkYield
		{
			get
			{
				float yield =0;
				for (int i = MilkRecordSize-1; i >= 0; i--)
				{
					// Checking day, month and year together matches only today's local date. For
					// example, milkings of 12 and 10 at 06:00 and 17:00 today sum to 22.
					if (iMilkRecordTimes[i].Day==DateTime.Now.Day)
					{
						if (iMilkRecordTimes[i].Month==DateTime.Now.Month)
						{
							if (iMilkRecordTimes[i].Year==DateTime.Now.Year)
							{
								yield += iMilkRecords[i];
							}								
						}			
					}					
				}
				return yield;
			}
		}




		//30 most recent milking records
		public static int MilkRecordSize = 30; 
		private float[] iMilkRecords = new float[MilkRecordSize];
		public float[] MilkRecords
		{
			get
			{
				return this.iMilkRecords;
			}
			set
			{
				this.iMilkRecords = value;
			}
		}


		//times of those 30 records
		private DateTime[] iMilkRecordTimes = new DateTime[MilkRecordSize];
		public DateTime[] MilkRecordTimes
		{
			get
			{
				return this.iMilkRecordTimes;
			}
			set
			{
				this.iMilkRecordTimes = value;
			}
		}


		//production rates
		private float[] iProductionRates = new float[MilkRecordSize];
		public float[] ProductionRates
		{
			get
			{
				return this.iProductionRates;
			}
			set
			{
				this.iProductionRates = value;
			}
		}


		//derived values
		public float AverageProductionRate
		{
			get
			{
				// last 14 milkings
				float average =0;

				// Averages slots 1 to 14 and always divides by 14, so unused slots count as zero.
				for (int i= 1; i<15;i++) //dont include 0, it is being milked
				{															 
					average+=iProductionRates[i];
				}

				average/=14;				
				return average;
			}
		}

		public float CurrentProductionRate
		{
			get
			{
				//most recent milking
				return iProductionRates[0];
			}
		}






		#region ToString, Parse
		
		public override string ToString()
		{
			string s = "";

			// Numbers are written with a '.' whatever the culture, as the ',' separates the parts.
			s += "LactationTotal:" + this.iLactationTotal.ToString(CultureInfo.InvariantCulture)+",";

			for (int i = MilkRecordSize-1; i >= 0; i--)
			{
				// Records are written oldest first, from index 29 down to 0, each as
				// yield-time-rate, so Parse can refill them from the top index down.
				s+=this.iMilkRecords[i].ToString(CultureInfo.InvariantCulture)+"-" + this.iMilkRecordTimes[i].ToString() + "-"+ this.iProductionRates[i].ToString(CultureInfo.InvariantCulture)+",";
			}


			return s;
		}

		
		public static MK4MilkRecording Parse(string s)
		{
			try
			{
				string[] parts = s.Split(',');
				MK4MilkRecording record = new MK4MilkRecording();
				// Starts at the last slot and decreases once per record, matching ToString's
				// order. A 31st record would index below zero, throw, and fall through to the
				// catch.
				int count = MK3SLINK.MK4MilkRecording.MilkRecordSize-1;
				string[] childparts = new string[] {};
				foreach (string p in parts)
				{
					if (!p.Equals(""))
					{
						if (p.StartsWith("LactationTotal:"))
						{
							childparts = p.Split(':');
							record.LactationTotal = float.Parse(childparts[1], CultureInfo.InvariantCulture);
							
						}
						else
						{
							childparts = p.Split('-');
							record.MilkRecords[count] = float.Parse(childparts[0], CultureInfo.InvariantCulture);
							record.MilkRecordTimes[count] = DateTime.Parse(childparts[1]);
							// A negative rate brings its own '-'. For example, "12-t--1.5" splits
							// into "12", "t", "" and "1.5", and joining the last two gives "-1.5".
							if (childparts.Length==4) {childparts[2]+="-"+childparts[3];}
							record.ProductionRates[count] = float.Parse(childparts[2], CultureInfo.InvariantCulture);
							count--;
						}
					}
				}							
				return record;
			}
			catch
			{
				// Any parse error drops the part already read and returns an empty record.
				return new MK4MilkRecording();
			}
				
		}

		#endregion

		/// <summary>
		/// If a read throws, the fields not yet read keep their freshly allocated defaults, because
		/// the catch swallows the error.
		/// </summary>
		private MK4MilkRecording(SerializationInfo info,StreamingContext c)
		{
			//THIS CONSTRUCTOR MUST BE INCLUDED FOR
			//BACKWARD COMPATIBILITY.

			try
			{
				iLactationTotal = info.GetSingle("iLactationTotal");
			            
				iMilkRecords = (float[])info.GetValue("iMilkRecords",typeof(float[]));
            
				iMilkRecordTimes = (DateTime[])info.GetValue("iMilkRecordTimes",typeof(DateTime[]));
            
				iProductionRates = (float[])info.GetValue("iProductionRates",typeof(float[]));
			}
			catch{}
		}



		#region ISerializable Members
		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			//THIS FUNCTION MUST BE INCLUDED
			//FOR BACKAWRAS COMPATIBILITY!
			//YOU CANNOT REMOVE ANY MEMBERS FROM THIS
			//CLASS, OR THEY CANNOT BE LOADED LATER ON.

			info.AddValue("iLactationTotal",iLactationTotal);      
            
			info.AddValue("iMilkRecords",iMilkRecords);      
            
			info.AddValue("iMilkRecordTimes",iMilkRecordTimes);      
                        
			info.AddValue("iProductionRates",iProductionRates);      




		}




		#endregion
	}
}
