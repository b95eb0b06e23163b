using System;
using System.Runtime.Serialization;

namespace MK3SLINK
{
	/// <summary>
	/// This class is used to hold the LeadFeedInfo class for the OutOfParlourInfo
	/// class. This is stored as part of the 211/239 packets for the OOPs.
	/// </summary>
	[Serializable()]
	public class LeadFeedInfo : ISerializable
	{
		public bool			Enabled
		{
			get
			{
				return iEnabled;
			}
			set
			{
				iEnabled = value;
			}
		}

		public byte			Group
		{
			get
			{
				return iGroup;
			}
			set
			{
				iGroup = value;
			}
		}

		public decimal		IncrementPerDay
		{
			get
			{
				return iIncrementPerDay;
			}
			set
			{
				iIncrementPerDay = value;
			}
		}

		public decimal		Maximum
		{
			get
			{
				return iMaximum;
			}
			set
			{
				iMaximum = value;
			}
		}

		public bool			EnabledMigration
		{
			get
			{
				return iEnabledMigration;
			}
			set
			{
				iEnabledMigration = value;
			}
		}

		public byte			MigratoryGroup
		{
			get
			{
				return iMigratoryGroup;
			}
			set
			{
				iMigratoryGroup = value;
			}
		}

		private bool		iEnabled = false;
		private byte		iGroup = 15;
		private decimal		iIncrementPerDay = 0;
		// Crude indexing to avoid passing around samples per
		// day / feed per unit values...  The value is kept in
		// kgs and can be converted using the static methods.
		private decimal		iMaximum = 0;

		private bool		iEnabledMigration = false;
		private byte		iMigratoryGroup = 15;
		// Duplicates of Enabled and Group for 
		// migration feeding.
		
		public LeadFeedInfo(bool Enable, byte GroupNumber,
			decimal Increment, decimal Max)
		{
			iEnabled = Enable;
			iGroup = GroupNumber;
			iIncrementPerDay = Increment;
			iMaximum = Max;
		}

		// This region is required to serialize this class.
		#region Serialization

		private LeadFeedInfo(SerializationInfo info, StreamingContext c)
		{
			// The appropriate fields must be loaded up with the
			// stored values.

			iEnabled = info.GetBoolean("iEnabled");
			iGroup = info.GetByte("iGroup");
			iIncrementPerDay = info.GetDecimal("iIncrementPerDay");
			iMaximum = info.GetDecimal("iMaximum");

			iEnabledMigration = info.GetBoolean("iEnabledMigration");
			iMigratoryGroup = info.GetByte("iMigratoryGroup");
		}

		void ISerializable.GetObjectData(SerializationInfo info, 
			StreamingContext context)
		{
			info.AddValue("iEnabled", iEnabled);
			info.AddValue("iGroup", iGroup);
			info.AddValue("iIncrementPerDay", iIncrementPerDay);
			info.AddValue("iMaximum", iMaximum);

			info.AddValue("iEnabledMigration", iEnabledMigration);
			info.AddValue("iMigratoryGroup", iMigratoryGroup);
		}

		#endregion
		
		/// <summary>
		/// Quick function to decode the number of units (Interval pulses)
		/// into Kg with the provided kg/unit settings...
		/// </summary>
		public static decimal To_Kg(byte units, float FeedPerUnit)
		{
			decimal tmp = units;
			tmp *= (decimal) FeedPerUnit;
			return tmp;
		}

		/// <summary>
		/// Quick function to decode the number of units (Interval pulses
		/// per day) into Kg/day with the provided kg/unit and milkings per 
		/// day settings.
		/// </summary>
		public static decimal To_Kg_Per_Day(byte units, float FeedPerUnit, int MilkingsPerDay)
		{
			decimal tmp = units;
			tmp *= (decimal) FeedPerUnit;
			tmp *= MilkingsPerDay;
			return tmp;
		}

		/// <summary>
		/// Quick function to convert Kgs to units with the provided
		/// kg/unit settings. Loses decimal precision, but since
		/// base is 1 measly kg, shouldnt matter.
		/// </summary>
		public static byte To_Units(float FeedPerUnit, float Kgs)
		{
			float tmp = Kgs / FeedPerUnit;
			return Convert.ToByte(tmp);
		}

		/// <summary>
		/// Quick function to convert Kgs to units with the provided
		/// kg/unit and milking per day settings. Loses decimal 
		/// precision, but since base is 1 measly kg, shouldnt 
		/// matter.
		/// </summary>
		public static byte To_Units_Per_Milking(int MilkingsPerDay,
			float FeedPerUnit, float Kgs)
		{
			float tmp = Kgs / FeedPerUnit / MilkingsPerDay;
			return Convert.ToByte(tmp);
		}

		public bool IsDefault()
		{
			bool Default = !iEnabled;
			Default &= iGroup == 15;
			Default &= iIncrementPerDay == 0;
			Default &= iMaximum == 0;
			Default &= !iEnabledMigration;
			Default &= iMigratoryGroup == 15;
			return Default;
		}
	}
}
