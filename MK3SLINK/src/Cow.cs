using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MK3SLINK
{
	/// <summary>
	/// A Generic Base Class that stores cow data.
	/// </summary>
	[Serializable()]
	[ClassInterface( ClassInterfaceType.AutoDual )]
	public class Cow : ISerializable
	{
		/// <summary>
		/// Cow Specific Parameters such as Feed per Unit
		/// </summary>
		[Serializable()]
		[ClassInterface( ClassInterfaceType.AutoDual )]
		public class settings : ISerializable
		{
			/// <summary>
			/// Feed Allowance for Dry Cows
			/// </summary>
			public float FeedforDRYCows;
			/// <summary>
			/// Kgs of Feed per Unit
			/// </summary>
			public float FeedPerUnit;
			/// <summary>
			/// Percentage Drop in Milk Yield Regarded as a Problem
			/// </summary>
			public int Percentage;
			/// <summary>
			/// Number of Milkings Per Day
			/// </summary>
			public int MilkingsPerDAY;
			/// <summary>
			/// Feed Percentage
			/// </summary>
			public int FeedPercentage;
			/// <summary>
			/// Source of the Milk Yields
			/// </summary>
			public short MilkYieldSource;
			/// <summary>
			/// Farmer Name
			/// </summary>
			public string Farmer;
			/// <summary>
			/// Activation Code
			/// </summary>
			public string Activation;
			/// <summary>
			/// Serial Port of the In Parlour Controller
			/// </summary>
			public string IP_Comm;
			/// <summary>
			/// Serial Port of the Out of Parlour Controller
			/// </summary>
			public string OOP_Comm;

			/// <summary>
			/// Method used to Retive a group from Gropis Array
			/// </summary>
			/// <param name="GroupNum">Group Number</param>
			/// <returns>Group Object</returns>
			public MK3SLINK.Cow.settings.groups GetGroup( int GroupNum )
			{
				// GroupNum must be 0 to 15, the size of Groups. An entry may be null if Groups was
				// replaced from outside.
				return Groups[GroupNum];
			}

			/// <summary>
			/// Method used to add a Group to Groups Array
			/// </summary>
			/// <param name="GroupNum"></param>
			/// <param name="Group"></param>
			public void SetGroup( int GroupNum, MK3SLINK.Cow.settings.groups Group )
			{
				// Replaces the slot. The same 0 to 15 index range applies.
				Groups[GroupNum] = Group;
			}

			/// <summary>
			/// Object Storage
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class groups : ISerializable
			{
				/// <summary>
				/// Private Deserialise for Groups
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private groups( SerializationInfo info, StreamingContext c )
				{
					mPlus = info.GetSingle( "mPlus" );
					minFeed = info.GetSingle( "minFeed" );
					maxFeed = info.GetSingle( "maxFeed" );
					concRate = info.GetSingle( "concRate" );
					Name = info.GetString( "Name" );
					// Files written before these fields existed load with the defaults from the
					// public constructor: adjust off, 10 percent, rations calculated, and the
					// split off at 80 percent.
					try
					{
						ApplyMaxFeedAdjust = info.GetBoolean( "ApplyMaxFeedAdjust" );
						MaximumFeedAdjustPercentage = info.GetSingle( "MaximumFeedAdjustPercentage" );
					}
					catch
					{
						ApplyMaxFeedAdjust = false;
						MaximumFeedAdjustPercentage = 10.0F;
					}
					try
					{
						CalculateRations = info.GetBoolean( "CalculateRations" );
					}
					catch
					{
						CalculateRations = true;
					}

					try
					{
						EnablePercentageSplit = info.GetBoolean( "EnablePercentageSplit" );
						PercentageSplit = info.GetInt32( "PercentageSplit" );
					}
					catch
					{
						EnablePercentageSplit = false;
						PercentageSplit = 80;
					}
				}

				/// <summary>
				/// Public Serialize
				/// </summary>
				/// <param name="info">Serialization Infomation</param>
				/// <param name="context">Streaming Context</param>
				void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue( "mPlus", mPlus );
					info.AddValue( "minFeed", minFeed );
					info.AddValue( "maxFeed", maxFeed );
					info.AddValue( "concRate", concRate );
					info.AddValue( "Name", Name );
					info.AddValue( "ApplyMaxFeedAdjust", ApplyMaxFeedAdjust );
					info.AddValue( "MaximumFeedAdjustPercentage", MaximumFeedAdjustPercentage );
					info.AddValue( "CalculateRations", CalculateRations );
					info.AddValue( "EnablePercentageSplit", EnablePercentageSplit );
					info.AddValue( "PercentageSplit", PercentageSplit );
				}

				/// <summary>
				/// Minimum Holding Yield.
				/// </summary>
				public float mPlus;
				/// <summary>
				/// Minimum Feed Holding Ration.
				/// </summary>
				public float minFeed;
				/// <summary>
				/// Maximum Feed Ration.
				/// </summary>
				public float maxFeed;
				/// <summary>
				/// Feed Proportion (of Ration) Allowed for InPalour feed.
				/// </summary>
				public float concRate;
				/// <summary>
				/// Group Name
				/// </summary>
				public string Name;
				/// <summary>
				/// Apply Max OOP Feed Adjust
				/// </summary>
				public bool ApplyMaxFeedAdjust;
				/// <summary>
				/// Maximum Feed Adjust Percentile for Group
				/// </summary>
				public float MaximumFeedAdjustPercentage;
				/// <summary>
				/// Whether Group Will be Calculated for Rations
				/// </summary>
				public bool CalculateRations = true;
				/// <summary>
				/// State wether the group should have a % of feed measured by parlour and a % determined by parlour
				/// </summary>
				public bool EnablePercentageSplit = false;
				/// <summary>
				/// The Percentage of in Paour feed measured by Parlour
				/// </summary>
				public int PercentageSplit = 80;

				/// <summary>
				/// Group Constructor
				/// </summary>
				/// <param name="MPlus">Minimum Holding Yield.</param>
				/// <param name="MinFeed">Minimum Feed Holding Ration.</param>
				/// <param name="MaxFeed">Maximum Feed Ration.</param>
				/// <param name="ConcRate">Feed Proportion (of Ration) Allowed for InPalour Feed.</param>
				/// <param name="str">Name of Group</param>
				public groups( float MPlus, float MinFeed, float MaxFeed, float ConcRate, string str )
				{
					// Every setting other than the five arguments gets the same defaults as a
					// deserialized group from a file that lacks them.
					mPlus = MPlus;
					minFeed = MinFeed;
					maxFeed = MaxFeed;
					concRate = ConcRate;
					Name = str;
					ApplyMaxFeedAdjust = false;
					MaximumFeedAdjustPercentage = 10.0F;
					CalculateRations = true;
					PercentageSplit = 80;
					EnablePercentageSplit = false;
				}
				/// <summary>
				/// Default Constructor for Generic Groups
				/// </summary>
				private groups()
				{
					// These generic defaults match the values the settings constructors pass for
					// each group: 10, 1, 10, 0.5.
					mPlus = 10.0F;
					minFeed = 1.0F;
					maxFeed = 10.0F;
					concRate = 0.5F;
					Name = "Unknown";
					ApplyMaxFeedAdjust = false;
					MaximumFeedAdjustPercentage = 10.0F;
					CalculateRations = true;
					PercentageSplit = 80;
					EnablePercentageSplit = false;
				}
			}
			/// <summary>
			/// Whether to Allow 4 Digit Cow Numbers
			/// </summary>
			public bool Allow4Digit = true;
			/// <summary>
			/// The Type of Micro-Control Hardware
			/// </summary>
			public enum MicroControlVersion
			{
				/// <summary>
				/// An MK3s
				/// </summary>
				MK3s,
				/// <summary>
				/// An MK4
				/// </summary>
				MK4
			}
			/// <summary>
			/// Whether to Enable the MaximumFeedAdjust % Value
			/// </summary>
			public bool MaxFeedAdjust = false;
			/// <summary>
			/// The Maximum Feed Adjust Value
			/// </summary>
			public decimal MaxFeedAdjustValue = 5;
			/// <summary>
			/// Whether to Delete the Cows on Feeder After Sending Rations.
			/// </summary>
			public bool DeleteCowsOnSend = false;
			/// <summary>
			/// ControlVersion is saved as an int, and a missing value loads as MK3s.
			/// </summary>
			public MicroControlVersion ControlVersion = MicroControlVersion.MK3s;

			/// <summary>
			/// Group Array for Group Processing Criteria
			/// </summary>
			public MK3SLINK.Cow.settings.groups[] Groups = new MK3SLINK.Cow.settings.groups[16];
			/// <summary>
			/// Public Serialize
			/// </summary>
			/// <param name="info">Serialization Infomation</param>
			/// <param name="context">Streaming Context</param>
			void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
			{
				info.AddValue( "FeedforDRYCows", FeedforDRYCows );
				info.AddValue( "FeedPerUnit", FeedPerUnit );
				info.AddValue( "Percentage", Percentage );
				info.AddValue( "MilkingsPerDAY", MilkingsPerDAY );
				info.AddValue( "FeedPercentage", FeedPercentage );
				info.AddValue( "MilkYieldSource", MilkYieldSource );
				info.AddValue( "Farmer", Farmer );
				info.AddValue( "Activation", Activation );
				info.AddValue( "IP_Comm", IP_Comm );
				info.AddValue( "OOP_Comm", OOP_Comm );
				info.AddValue( "Allow4Digit", Allow4Digit );
				info.AddValue( "MaxFeedAdjust", MaxFeedAdjust );
				info.AddValue( "MaxFeedAdjustValue", MaxFeedAdjustValue );
				info.AddValue( "DeleteCowsOnSend", DeleteCowsOnSend );
				// The whole 16-entry group array is stored in one value, so a load either gets
				// every group or falls back to defaults for all of them.
				info.AddValue( "Groups", Groups );
				info.AddValue( "ControlVersion", (int) ControlVersion );
			}
			/// <summary>
			/// Private Deserialiser For Settings
			/// </summary>
			/// <param name="info">Serialization Information</param>
			/// <param name="c">Streaming Context</param>
			private settings( SerializationInfo info, StreamingContext c )
			{
				FeedforDRYCows = info.GetSingle( "FeedforDRYCows" );
				FeedPerUnit = info.GetSingle( "FeedPerUnit" );
				Percentage = info.GetInt32( "Percentage" );
				MilkingsPerDAY = info.GetInt32( "MilkingsPerDAY" );
				FeedPercentage = info.GetInt32( "FeedPercentage" );
				MilkYieldSource = info.GetInt16( "MilkYieldSource" );
				Farmer = info.GetString( "Farmer" );
				Activation = info.GetString( "Activation" );
				Allow4Digit = info.GetBoolean( "Allow4Digit" );
				IP_Comm = info.GetString( "IP_Comm" );
				// Older files can hold a bare port number. Example: "3" becomes "COM3". A value
				// that already contains "COM" is kept as it is.
				if ( IP_Comm.IndexOf( "COM" ) == -1 )
				{
					IP_Comm = "COM" + IP_Comm;
				}
				OOP_Comm = info.GetString( "OOP_Comm" );
				if ( OOP_Comm.IndexOf( "COM" ) == -1 )
				{
					OOP_Comm = "COM" + OOP_Comm;
				}
				// Each later field is read in its own try block, so one missing field does not
				// reset the others.
				try
				{
					MaxFeedAdjust = info.GetBoolean( "MaxFeedAdjust" );
				}
				catch
				{
					MaxFeedAdjust = false;
				}
				try
				{
					MaxFeedAdjustValue = info.GetDecimal( "MaxFeedAdjustValue" );
				}
				catch
				{
					MaxFeedAdjustValue = 5;
				}

				try
				{
					Groups = (MK3SLINK.Cow.settings.groups[]) info.GetValue( "Groups", typeof( MK3SLINK.Cow.settings.groups[] ) );
				}
				catch
				{
					// If the groups cannot be read, all 16 are rebuilt with default rations. The
					// last fallback name here differs from the one the default constructor uses.
					string[] st = {"Other Cows", "January", "Febuary", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December", "Group 13", "Group 14", "Lead Feed Cows"};
					Groups = new MK3SLINK.Cow.settings.groups[16];
					for ( int t = 0; t < 16; t++ )
					{
						Groups[t] = new MK3SLINK.Cow.settings.groups( 10, 1, 10, 0.5F, st[t] );
					}
				}
				try
				{
					DeleteCowsOnSend = info.GetBoolean( "DeleteCowsOnSend" );
				}
				catch
				{
					DeleteCowsOnSend = false;
				}
				try
				{
					ControlVersion = (MicroControlVersion) info.GetInt32( "ControlVersion" );
				}
				catch
				{
					ControlVersion = MicroControlVersion.MK3s;
				}
			}

			/// <summary>
			/// Default Constructor
			/// </summary>
			public settings()
			{
				//Connection defaults
				IP_Comm = "COM1";
				OOP_Comm = "COM1";
				//Cow Defaults
				MilkYieldSource = 0;
				Percentage = 10;
				MilkingsPerDAY = 2;
				FeedforDRYCows = 0f;
				FeedPercentage = 10;
				FeedPerUnit = 0.5f;
				Allow4Digit = false;
				Farmer = "";
				Activation = "";
				// Group 0 is the catch-all "Other Cows", groups 1 to 12 are named after the
				// months, and there is one name per slot, 16 in all.
				string[] st = {"Other Cows", "January", "Febuary", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December", "Group 13", "Group 14", "Group 15" };
				for ( int t = 0; t < 16; t++ )
				{
					Groups[t] = new MK3SLINK.Cow.settings.groups( 10, 1, 10, 0.5f, st[t] );
				}
				DeleteCowsOnSend = false;
			}
		}
		/// <summary>
		/// Search Conditions For Filtering
		/// </summary>
		public enum SearchCol
		{
			/// <summary>
			/// Filter All
			/// </summary>
			ALL,
			/// <summary>
			/// Filter By Cow Number
			/// </summary>
			Cow,
			/// <summary>
			/// Filter By IP Feed Allowance
			/// </summary>
			InParlourFeed,
			/// <summary>
			/// Filter By Milk Yield
			/// </summary>
			MilkYield,
			/// <summary>
			/// Filter Above Milk Yield
			/// </summary>
			AboveMilkYield,
			/// <summary>
			/// Filter Below Milk Yield
			/// </summary>
			BelowMilkYield,
			/// <summary>
			/// Filter By A Milk Yield Problem
			/// </summary>
			ProblemMilkYields,
			/// <summary>
			/// Filter By Any Warning Parameters or Milk Yield Problems
			/// </summary>
			ProblemCows,
			Lactation,
			LactationDays,
			TotalIPFeed,
			TotalMilkYield,
			AI,
			VET,
			MAS,
			DRY,
			TEST,
			BULL,
			SLOW,
			MasDays,
			DueAI,
			Group,
			TagCode,
			Name,
			CalvingDate,
			OOPFeedA,
			OOPFeedB,
			UneatenFeedA,
			UneatenFeedB,
			TotalFeedA,
			TotalFeedB,
			OOPDays,
			OOPAdjust

		}
		/// <summary>
		/// Enum of a Result File Update
		/// </summary>
		private enum FileUpdatesEnum: int
		{
			/// <summary>
			/// The file version stored with the herd. u14012005 marks that the one-off milking-slot
			/// upgrade in UpdateCowData has been applied.
			/// </summary>
			UnUpdated = 0,
			u14012005 =1
		}
		/// <summary>
		/// Enumeration to state the Source of Value in a Merge
		/// </summary>
		public enum MergePrimary
		{
			/// <summary>
			/// Cows means this object's records are kept, and Argument means the merged object's
			/// records are kept.
			/// </summary>
			Cows,
			Argument
		}

		/// <summary>
		/// Defining the Settings to be Used.
		/// </summary>
		public settings Settings = new settings();
		/// <summary>
		/// Stores the list of Cows from this result set after Filtering Parameters are set.
		/// </summary>
		private ArrayList FilteredCows = new ArrayList();
		/// <summary>
		/// The Array of Cows on this File.
		/// </summary>
		private ArrayList Cows = new ArrayList();
		/// <summary>
		/// Reference to the Parent CowInfo
		/// </summary>
		public MK3SLINK.Cow Parent = null;
		/// <summary>
		/// The Value for the Filter
		/// </summary>
		public object FilterValue = null;
		/// <summary>
		/// Identifies whether there have been any changes
		/// </summary>
		public bool HasChanges = false;
		/// <summary>
		/// The Information for the Last Attention List stored
		/// </summary>
		public oopAttention.Attn[] AttentionList = null;

		/// <summary>
		/// The Column to be Filtered
		/// </summary>
		public SearchCol FilterIdent = SearchCol.ALL;
		/// <summary>
		/// The Column to be Sorted By
		/// </summary>
		private SearchCol SortKey = SearchCol.ALL;
		/// <summary>
		/// Files saved without this value load as UnUpdated, so the slot upgrade runs the first
		/// time UpdateCowData is called.
		/// </summary>
		private FileUpdatesEnum RequireClassDataUpdate = FileUpdatesEnum.UnUpdated;

		/// <summary>
		/// A Record of Messages to be Received
		/// </summary>
		[NonSerialized()]
		private ArrayList CurrentMessages = new ArrayList();

		/// <summary>
		/// Cows removed from the root list. Views never add to it.
		/// </summary>
		public ArrayList DeletedCows = new ArrayList();
	
		/// <summary>
		/// Private Serialiser
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="c">StreamingContext</param>
		private Cow(SerializationInfo info, StreamingContext c)
		{
			// Reset the property value using the GetValue method.
			try
			{
				// A missing or unreadable Settings value falls back to fresh defaults instead of
				// failing the whole load.
				Settings = (settings) info.GetValue("Settings", typeof(MK3SLINK.Cow.settings));
			}
			catch
			{
				Settings = new MK3SLINK.Cow.settings();
			}
			// Cows, FilterValue, HasChanges, FilterIdent and SortKey are read without a fallback,
			// so a file missing any of them fails to load.
			Cows =  (ArrayList) info.GetValue("Cows", typeof(ArrayList) );
			FilterValue = info.GetValue("FilterValue", typeof(object));
			HasChanges = info.GetBoolean("HasChanges");
			try
			{
				AttentionList = (oopAttention.Attn[]) info.GetValue( "AttentionList", typeof(oopAttention.Attn[] ) );
			}
			catch
			{
				 AttentionList = null;
			}
			try
			{
				DeletedCows = (ArrayList) info.GetValue( "DeletedCows", typeof(ArrayList) );
			}
			catch
			{
				DeletedCows = new ArrayList();
			}
			FilterIdent = (SearchCol) info.GetValue( "FilterIdent", typeof(SearchCol) );
			
			SortKey = (SearchCol) info.GetValue( "SortKey", typeof(SearchCol) );
			try
			{
				RequireClassDataUpdate = (FileUpdatesEnum) info.GetValue( "FileUpdatesEnum", typeof(FileUpdatesEnum) );
			}
			catch
			{
				RequireClassDataUpdate = FileUpdatesEnum.UnUpdated;
			}
		}

		/// <summary>
		/// Method which is called when the Result Is Serialized.
		/// </summary>
		/// <param name="info">Serialization Information</param>
		/// <param name="context">Streaming Context</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Set the property Name's value as the item name for the GetInfo call.
			info.AddValue("Settings", Settings);
			info.AddValue("Cows", Cows);
			info.AddValue("FilterValue", FilterValue);
			info.AddValue("HasChanges", HasChanges);
			info.AddValue("AttentionList", AttentionList);
			info.AddValue("FilterIdent", FilterIdent);
			info.AddValue("SortKey", SortKey);
			info.AddValue("FileUpdatesEnum",RequireClassDataUpdate);
			info.AddValue("DeletedCows", DeletedCows);
		}
		/// <summary>
		/// Initializes a new instance of the CowInfo class.
		/// </summary>
		public Cow()
		{
			//Constructor
			CurrentMessages = new ArrayList();
		}
		
		/// <summary>
		/// Initializes a new instance of the CowInfo class.
		/// </summary>
		public Cow( int NumMilkingsPerDay )
		{
			//Constructor
			CurrentMessages = new ArrayList();
			// Only the milkings setting differs from the defaults. The default constructor's
			// groups and ports still apply.
			Settings.MilkingsPerDAY = NumMilkingsPerDay;
		}

		/// <summary>
		/// Method used to find if parameters fit a set conditions
		/// </summary>
		/// <param name="CowInfo">Information to be Verified</param>
		/// <param name="Ident">Search with this column</param>
		/// <param name="Value">Considered wit this value</param>
		/// <returns>Whether or not it is applicable.</returns>
		public bool IsInSearch( MK3SLINK.Cow.Data CowInfo, SearchCol Ident, object Value)
		{
			// Value is cast to the type each column expects: int for Cow and Group, float for the
			// yield bounds, bool for the warning flags, string for TagCode and a DateTime for
			// CalvingDate. A boxed value of another type throws, and FilterCows reports that per
			// cow.
			if ( Ident == SearchCol.ALL )
			{
				return true;
			}
 
			if ( Ident == SearchCol.Cow )
			{
				if ( CowInfo.Cow == (int) Value )
				{
					return true;
				}
				return false;
			}
			
			if ( Ident == SearchCol.Group )
			{
				if ( CowInfo.Group == (int) Value )
				{
					return true;
				}
				return false;
			}

			// ProblemCows matches a yield drop or any of the Ai, Vet, Mas, Dry, Test or Bull
			// warnings. Slow is not checked here.
			if ( Ident == SearchCol.ProblemCows )
			{
				// A problem yield is the newest recording (MilkRecording3) falling more than
				// Settings.Percentage percent below MilkRecording1. Example: MilkRecording1 = 20
				// and Percentage = 10 gives 20 - (20 / 100 * 10) = 18, so a newest recording of
				// 17.9 is flagged and 18 is not.
				if ( CowInfo.Milk.MilkRecording3 < ( CowInfo.Milk.MilkRecording1 - (( CowInfo.Milk.MilkRecording1 / 100) * Settings.Percentage)))
				{
					return true;
				}
				if ( CowInfo.Warnings.Ai )
				{
					return true;
				}
				if ( CowInfo.Warnings.Vet )
				{
					return true;
				}
				if ( CowInfo.Warnings.Mas )
				{
					return true;
				}
				if ( CowInfo.Warnings.Dry )
				{
					return true;
				}
				if ( CowInfo.Warnings.Test )
				{
					return true;
				}
				if ( CowInfo.Warnings.Bull )
				{
					return true;
				}
				if ( CowInfo.Warnings.Ai )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.ProblemMilkYields )
			{
				if ( CowInfo.Milk.MilkRecording3 < ( CowInfo.Milk.MilkRecording1 - (( CowInfo.Milk.MilkRecording1 / 100) * Settings.Percentage)))
				{
					return true;
				}
				return false;
			}

			// Both yield bounds are inclusive, so a yield equal to Value matches both
			// AboveMilkYield and BelowMilkYield.
			if ( Ident == SearchCol.AboveMilkYield )
			{
				if ( CowInfo.Milk.MilkYield >= (float) Value )
				{
					return true;
				}
				return false;
			}

			if ( Ident == SearchCol.BelowMilkYield )
			{
				if ( CowInfo.Milk.MilkYield <= (float) Value )
				{
					return true;
				}
				return false;
			}

			if ( Ident == SearchCol.AI )
			{
				if ( CowInfo.Warnings.Ai == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.VET )
			{
				if ( CowInfo.Warnings.Vet == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.MAS )
			{
				if ( CowInfo.Warnings.Mas == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.DRY )
			{
				if ( CowInfo.Warnings.Dry == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.TEST )
			{
				if ( CowInfo.Warnings.Test == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.BULL )
			{
				if ( CowInfo.Warnings.Bull == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.SLOW )
			{
				if ( CowInfo.Warnings.Slow == (bool) Value )
				{
					return true;
				}
				return false;
			}
			if ( Ident == SearchCol.TagCode )
			{
				if ( CowInfo.TagCode == (string) Value )
				{
					return true;
				}
				return false;
			}
			// Matches cows calved on or after Value. A calving date that will not parse, such as
			// the "00/00/0000" placeholder, never matches.
			if ( Ident == SearchCol.CalvingDate )
			{
				try
				{
						if ( DateTime.Parse( CowInfo.CalvingDate ).CompareTo( Value ) >= 0 )
						{
							return true;
						}
					}
				catch{}
				return false;
			}
			// Columns without a branch here, for example Lactation or OOPFeedA, match no cow at
			// all.
			return false;
		}

		/// <summary>
		/// A Method used to create a filtered set of a Parent CowResult by a Search Parameter
		/// </summary>
		/// <param name="Parent">The Parent Array of Cows</param>
		public void UpdateCows( MK3SLINK.Cow Parent )
		{
			// Rebuilds this view from the parent using the stored filter, so a view can be
			// refreshed after the parent list has changed.
			Cows = Parent.FilterCows( FilterIdent, FilterValue ).Cows;
			this.Parent = Parent;
		}

		/// <summary>
		/// Method used to create a Filtered Information Set
		/// </summary>
		/// <param name="Ident">The Value to Search Cows By</param>
		/// <param name="Value">The Value to be Required by Search Pattern</param>
		/// <returns>Filters a Results set by a search criteria</returns>
		public MK3SLINK.Cow FilterCows( SearchCol Ident, object Value )
		{
			//Check to see it all cows reqested to be filtered 
			try
			{
				// FilteredCows is rebuilt on every call, so NumFilteredCows reports the result of
				// the last filter only.
				FilteredCows = new ArrayList();
				for ( int i = 0; i<Cows.Count;i++ )
				{
					try
					{
						if ( IsInSearch( (MK3SLINK.Cow.Data) Cows[i], Ident, Value ) )
						{
							FilteredCows.Add( Cows[i] );
						}
					}
					catch( Exception er )
					{
						// A cow whose check throws is reported and left out, and the rest of the
						// list is still filtered.
						MessageBox.Show("Exception in Search Patten For Cow: " + ((MK3SLINK.Cow.Data) Cows[i]).Cow.ToString() + "\r\nError: " + er.ToString() );
					}
				}
				MK3SLINK.Cow RetCowResult = new MK3SLINK.Cow();
				RetCowResult.Cows = FilteredCows;
				RetCowResult.FilterIdent = Ident;
				RetCowResult.FilterValue = Value;
				RetCowResult.Settings = Settings;
				RetCowResult.Parent = this;
				return RetCowResult;
				
			}
			catch( Exception er)
			{
					// If building the view fails, every cow is returned unfiltered and the view is
					// marked ALL with no filter value, so the caller never gets a partial list.
					MessageBox.Show( "Error: Failed to Create the Filter View.\r\nError: " + er.ToString() );
					FilteredCows = new ArrayList();
					for ( int i = 0; i<Cows.Count;i++ )
					{
						try
						{
							FilteredCows.Add( Cows[i] );
						}
						catch( Exception err )
						{
							MessageBox.Show("Exception in Search Patten For Cow: " + ((MK3SLINK.Cow.Data) Cows[i]).Cow.ToString() + "\r\nError: " + err.ToString() );
						}
					}
					MK3SLINK.Cow RetCowResult = new MK3SLINK.Cow();
					RetCowResult.Cows = FilteredCows;
					RetCowResult.FilterIdent = SearchCol.ALL;
					RetCowResult.FilterValue = null;
					RetCowResult.Settings = Settings;
					RetCowResult.Parent = this;
					return RetCowResult;
			}
		}

		/// <summary>
		/// Determine if a Cow is already on the list.
		/// </summary>
		/// <param name="Cow">Cow Number to be found.</param>
		/// <returns>Whether it is.</returns>
		public bool CowExists( int Cow )
		{
			// Data equality compares only the cow number, so a blank Data with the same number is
			// enough to find the stored cow.
			Cow.Data CowInfo = new Cow.Data( Cow );
			if ( Cows.Contains( CowInfo ) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Create a new Cow.
		/// </summary>
		/// <param name="Cow">Cow Number</param>
		/// <returns>The cow number requested.</returns>
		public Cow.Data CreateCow( int Cow )
		{
			// Returns the existing record when the number is already present, so calling this
			// twice never creates a duplicate cow.
			Cow.Data CowInfo = new Cow.Data( Cow );
			if ( Cows.Contains ( CowInfo ) )
			{
				return (Cow.Data) Cows[Cows.IndexOf(CowInfo)];
			}
			else
			{
				Cows.Add ( CowInfo );
				return CowInfo;
			}
		}
		
		/// <summary>
		/// Create a new Cow 
		/// </summary>
		/// <param name="Cow">Cow Number</param>
		/// <param name="reason">A Reason to Set the Cow</param>
		/// <returns>The cow updated or added.</returns>
		public Cow.Data CreateCow( Cow.Data Cow, string reason )
		{
			// An existing cow is updated through SetCow, which replaces the stored record and adds
			// a history entry. A new cow is appended with no checks and no history.
			if ( Cows.Contains ( Cow ) )
			{
				SetCow( Cow, reason );
				return Cow;
			}
			else
			{
				Cows.Add ( Cow );
				return Cow;
			}
		}
		/// <summary>
		/// Retrives the Number of Cows
		/// </summary>
		/// <returns>an int</returns>
		public int NumCows()
		{
			return Cows.Count;
		}
		/// <summary>
		/// Retrives the Number of Filtered Cows
		/// </summary>
		/// <returns>an int</returns>
		public int NumFilteredCows()
		{
			return FilteredCows.Count;
		}
		/// <summary>
		/// Used to delete a Cow
		/// </summary>
		/// <param name="Index">Specify the index of the Cow to be deleted</param>
		public void Delete( int Index )
		{
			// A filtered view passes the delete up to its parent. Only the root list (Parent ==
			// null) records the cow in DeletedCows, so each deletion is recorded once.
			if ( Parent != null )
			{
				Parent.Delete( (Cow.Data) Cows[Index] );
			}
			if ( Parent == null )
			{
				DeletedCows.Add( Cows[Index] );
			}
			// The parent is told first, while Cows[Index] still refers to the cow being removed.
			Cows.RemoveAt( Index );
		}
		/// <summary>
		/// Sic Above
		/// </summary>
		/// <param name="CowInfo">Cow to be Removed</param>
		public void Delete( Cow.Data CowInfo )
		{
			if ( Parent != null )
			{
				Parent.Delete( CowInfo );
			}
			if ( Parent == null )
			{
				DeletedCows.Add( CowInfo );
			}
			Cows.Remove( CowInfo );
		}
		/// <summary>
		/// Get Information for a cow by its index
		/// </summary>
		/// <param name="Index">The Cow Index</param>
		/// <returns>Its Information</returns>
		public Cow.Data GetCow( int Index )
		{
			return (Cow.Data) Cows[Index];
		}
		/// <summary>
		/// Retrieves a Cows's index
		/// </summary>
		/// <param name="CowInfo">The Cow to Grab the Index</param>
		/// <returns>The Cow's index</returns>
		public int GetCowIndex( Cow.Data CowInfo )
		{
			return Cows.IndexOf( CowInfo );
		}
		/// <summary>
		/// Method used to retrieve a Cow's information
		/// </summary>
		/// <param name="CowInfo">Specifies the cow to find</param>
		/// <returns>The Cows's Info</returns>
		public Cow.Data GetCow( Cow.Data CowInfo)
		{
			// Throws if the cow is not present, because IndexOf returns -1.
			return (Cow.Data) Cows[Cows.IndexOf(CowInfo)];
		}
		/// <summary>
		/// Sets the Column to Sort By.
		/// </summary>
		/// <param name="Ident">The Sort Column</param>
		public void SetSorting( SearchCol Ident )
		{
			SortKey = Ident;
		}
		/// <summary>
		/// Update Cow Data without a Progress Bar.
		/// </summary>
		public void UpdateCowData()
		{
			int i;
			int t; 

			for ( i = 0; i <  Cows.Count; i++ )
			{
				DateTime dtTemp;
				try
				{
					
					// t starts at 1 so that an unparsable calving date counts as "not in the past"
					// and gives 0 lactation days.
					t = 1;
					try
					{
						dtTemp = DateTime.Parse ( ((Cow.Data) Cows[i]).CalvingDate );
						t = dtTemp.CompareTo ( DateTime.Now );
					}
					catch{}
					if ( t < 0 )
					{
						dtTemp = DateTime.Now;
						TimeSpan ts = dtTemp.Subtract ( DateTime.Parse ( ((Cow.Data) Cows[i]).CalvingDate ) );
						((Cow.Data) Cows[i]).Milk.LactationDays = ts.Days;
						// Lactation days are capped at 999, the same upper bound that CheckCow and
						// FixCow accept.
						if ( ((Cow.Data) Cows[i]).Milk.LactationDays > 999 )
						{
							((Cow.Data) Cows[i]).Milk.LactationDays = 999;
						}
					}
					else
					{
						((Cow.Data) Cows[i]).Milk.LactationDays = 0;
					}
				}
				catch
				{
					//Probably A Null Date Time
					((Cow.Data) Cows[i]).Milk.LactationDays = 0;
				}
				try
				{
					// DueAiDateSet holds the target date, so the remaining days are recomputed
					// from today. Example: a date 5 days ahead gives DueAi = 5, and a date today
					// or earlier gives 0.
					t = ((Cow.Data) Cows[i]).Warnings.DueAiDateSet.CompareTo( DateTime.Now.Date );
					if ( t  > 0 )
					{
						TimeSpan  ti = ((Cow.Data) Cows[i]).Warnings.DueAiDateSet.Subtract ( DateTime.Now.Date );
						((Cow.Data) Cows[i]).Warnings.DueAi = ti.Days;
					}
					else
					{
						((Cow.Data) Cows[i]).Warnings.DueAi = 0;
					}
				}
				catch( Exception er )
				{
					MessageBox.Show ( "Exception in Due Ai Update\r\nError: " + er.ToString() );
				}
				try
				{
					t = ((Cow.Data) Cows[i]).Warnings.MasDaysDateSet.CompareTo( DateTime.Now.Date );
					if ( t  > 0 )
					{
						TimeSpan  ti = ((Cow.Data) Cows[i]).Warnings.MasDaysDateSet.Subtract ( DateTime.Now.Date );
						((Cow.Data) Cows[i]).Warnings.MasDays = ti.Days;
					}
					else
					{
						((Cow.Data) Cows[i]).Warnings.MasDays = 0;
					}
				}
				catch( Exception er )
				{
					MessageBox.Show ( "Exception in Mas Days Update\r\nError: " + er.ToString() );
				}
			}
			try
			{
				// This one-off file upgrade runs only while the file is still marked UnUpdated.
				// The flag is set before the data is moved, so the move is never applied twice.
				if ( RequireClassDataUpdate == FileUpdatesEnum.UnUpdated )
				{
					RequireClassDataUpdate = FileUpdatesEnum.u14012005;
					//Older files stored the evening milking in the midday slot
					if ( Settings.MilkingsPerDAY == 2 )
					{
						for ( int c = 0; c < Cows.Count; c++ )
						{
							// All ten slots are moved. Each moved Midday value is then set to zero.
							for ( int x = 0; x < ((Cow.Data) Cows[c]).Milk.Milkings.Length; x++ )
							{
								((Cow.Data) Cows[c]).Milk.Milkings[x].Evening = ((Cow.Data) Cows[c]).Milk.Milkings[x].Midday;
								((Cow.Data) Cows[c]).Milk.Milkings[x].Midday = 0;
							}
						}
					}
				}
			}
			catch( Exception er )
			{
				MessageBox.Show ( "Exception in Object File Update\r\nError: " + er.ToString() );

			}
			
		}


		/// <summary>
		/// Goes through and checks all the cows, if a Cow is not valid, then its values will be removed.
		/// </summary>
		/// <param name="progressBar">A progressBar to update as it goes through the list</param>
		public void FixAllCows( ProgressBar progressBar )
		{

			// The bar's Maximum equals the cow count with a step of 1, so it is full once every
			// cow has been fixed.
			progressBar.Maximum = Cows.Count;
			progressBar.Minimum = 0;
			progressBar.Step = 1;
			progressBar.Value = 0;

			for ( int i = 0; i <  Cows.Count; i++ )
			{
				FixCow( (Cow.Data) Cows[i] );
				progressBar.PerformStep();
				// DoEvents keeps the form responsive and repaints the bar during long lists.
				Application.DoEvents();
			}
			
		}

		/// <summary>
		/// Goes through all the cows and checks and fix them.
		/// </summary>
		public void FixAllCows()
		{
			for ( int i = 0; i <  Cows.Count; i++ )
			{
				FixCow( (Cow.Data) Cows[i] );
			}
			
		}
		
		/// <summary>
		/// Fixes an individual cow  
		/// </summary>
		/// <param name="CowInfo">The individual cow to be fixed.</param>
		public void FixCow( Cow.Data CowInfo )
		{
			// CurrentMessages is not serialized, so after deserialization it can be null until it
			// is recreated here.
			if ( CurrentMessages == null )
			{
				CurrentMessages = new ArrayList();
			}
			try
			{
				DateTime.Parse ( CowInfo.CalvingDate );
			}
			catch
			{
				// The placeholders "00/00/0000" and "00/00/00" mean there is no date. They are
				// left as they are, and any other unparsable text is reset to the placeholder.
				if ( CowInfo.CalvingDate != "00/00/0000" && CowInfo.CalvingDate != "00/00/00" )
				{
					CowInfo.CalvingDate = "00/00/0000";
				}
			}
			try
			{
				DateTime.Parse ( CowInfo.Date );
			}
			catch
			{
				if ( CowInfo.Date != "00/00/0000" && CowInfo.Date != "00/00/00" )
				{
					CowInfo.Date = "00/00/0000";
				}
			}
			// Group must index Settings.Groups, which has 16 entries (0 to 15).
			if ( CowInfo.Group > 15 || CowInfo.Group < 0 )
			{
				CowInfo.Group = 0;
			}
			// Negative, infinite and NaN amounts are all reset to zero, because none of them is a
			// usable feed or yield figure.
			if ( CowInfo.IP_Feed.InParlourFeed < 0 || float.IsInfinity ( CowInfo.IP_Feed.InParlourFeed ) || float.IsNaN ( CowInfo.IP_Feed.InParlourFeed ) )
			{
				CowInfo.IP_Feed.InParlourFeed = 0;
			}
			if ( CowInfo.IP_Feed.TotalInParlourFeed < 0 || float.IsInfinity ( CowInfo.IP_Feed.TotalInParlourFeed ) || float.IsNaN ( CowInfo.IP_Feed.TotalInParlourFeed ) )
			{
				CowInfo.IP_Feed.TotalInParlourFeed = 0;
			}
			if ( CowInfo.Milk.Lactation < 0 )
			{
				CowInfo.Milk.Lactation = 0;
			}
			if ( CowInfo.Milk.LactationDays < 0 || CowInfo.Milk.LactationDays > 999 )
			{
				CowInfo.Milk.LactationDays = 0;
			}
			if ( CowInfo.Milk.MilkYield < 0 || float.IsInfinity ( CowInfo.Milk.MilkYield ) || float.IsNaN ( CowInfo.Milk.MilkYield ) )
			{
				CowInfo.Milk.MilkYield = 0;
			}
			if ( CowInfo.Milk.TotalMilkYield < 0 || float.IsInfinity ( CowInfo.Milk.TotalMilkYield ) || float.IsNaN ( CowInfo.Milk.TotalMilkYield ) )
			{
				CowInfo.Milk.TotalMilkYield = 0;
			}

			if ( CowInfo.OOP_Feed.Adjust < 0 || float.IsInfinity ( CowInfo.OOP_Feed.Adjust ) || float.IsNaN ( CowInfo.OOP_Feed.Adjust ) )
			{
				CowInfo.OOP_Feed.Adjust = 0;
			}
			if ( CowInfo.OOP_Feed.Days < 0 )
			{
				CowInfo.OOP_Feed.Days = 0;
			}
			if ( CowInfo.OOP_Feed.FeedA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.FeedA ) || float.IsNaN ( CowInfo.OOP_Feed.FeedA ) )
			{
				CowInfo.OOP_Feed.FeedA = 0;
			}
			if ( CowInfo.OOP_Feed.FeedB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.FeedB ) || float.IsNaN ( CowInfo.OOP_Feed.FeedB ) )
			{
				CowInfo.OOP_Feed.FeedB = 0;
			}
			if ( CowInfo.OOP_Feed.TotalA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.TotalA ) || float.IsNaN ( CowInfo.OOP_Feed.TotalA ) )
			{
				CowInfo.OOP_Feed.TotalA = 0;
			}
			if ( CowInfo.OOP_Feed.TotalB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.TotalB ) || float.IsNaN ( CowInfo.OOP_Feed.TotalB ) )
			{
				CowInfo.OOP_Feed.TotalB = 0;
			}
			if ( CowInfo.OOP_Feed.UneatenA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.UneatenA ) || float.IsNaN ( CowInfo.OOP_Feed.UneatenA ) )
			{
				CowInfo.OOP_Feed.UneatenA = 0;
			}
			if ( CowInfo.OOP_Feed.UneatenB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.UneatenB ) || float.IsNaN ( CowInfo.OOP_Feed.UneatenB ) )
			{
				CowInfo.OOP_Feed.UneatenB = 0;
			}
			if ( CowInfo.OOP_Feed.VisitLength < 0 || float.IsInfinity ( CowInfo.OOP_Feed.VisitLength ) || float.IsNaN ( CowInfo.OOP_Feed.VisitLength ) )
			{
				CowInfo.OOP_Feed.VisitLength = 0;
			}
			if ( CowInfo.OOP_Feed.Visits < 0 )
			{
				CowInfo.OOP_Feed.Visits = 0;
			}
			// A tag code must be exactly 16 digit characters. Anything else is replaced with all
			// zeros.
			if ( CowInfo.TagCode.Length < 16 || CowInfo.TagCode.Length > 16 )
			{
				CowInfo.TagCode = "0000000000000000";
			}
			else
			{
				for ( int x = 0; x < CowInfo.TagCode.Length; x++ )
				{
					if (! char.IsDigit ( CowInfo.TagCode[x] ) )
					{
						CowInfo.TagCode = "0000000000000000";
						break;
					}
				}
			}
		}



		/// <summary>
		/// Method used to check all cows, and notify if there is any invalid entries.
		/// </summary>
		/// <param name="progressBar">Method used to check all cows, and notify if there is any invalid entries.</param>
		public void CheckAllCows( ProgressBar progressBar )
		{

			progressBar.Maximum = Cows.Count;
			progressBar.Minimum = 0;
			progressBar.Step = 1;
			progressBar.Value = 0;

			for ( int i = 0; i <  Cows.Count; i++ )
			{
				CheckCow( (Cow.Data) Cows[i] );
				progressBar.PerformStep();
				Application.DoEvents();
			}
			
		}
		/// <summary>
		/// Method used to check all cows, and notify if there is any invalid entries.
		/// </summary>
		public void CheckAllCows()
		{
			for ( int i = 0; i <  Cows.Count; i++ )
			{
				CheckCow( (Cow.Data) Cows[i] );
			}
			
		}

		/// <summary>
		/// Method used to check a cows's bounds.
		/// </summary>
		/// <param name="CowInfo">The Information to check</param>
		public void CheckCow( Cow.Data CowInfo )
		{
			// CheckCow only reports problems into CurrentMessages. The only value it changes is
			// the calving date it normalises. FixCow is the one that resets values.
			if ( CurrentMessages == null )
			{
				CurrentMessages = new ArrayList();
			}
			try
			{
				// Parsing and writing the date back in short date form normalises the stored
				// calving date. A time part is dropped, and the drop is reported.
				DateTime SetDate =  DateTime.Parse ( CowInfo.CalvingDate );
				if ( SetDate.Hour != 0 || SetDate.Minute != 0 || SetDate.Second != 0 )
				{
					CurrentMessages.Add ( "Extra Calving Date Information striped from Cow: " + CowInfo.Cow.ToString()  );			
				}
				CowInfo.CalvingDate = SetDate.ToShortDateString ();
			}
			catch
			{
				if ( CowInfo.CalvingDate != "00/00/0000" && CowInfo.CalvingDate != "00/00/00" )
				{
					CurrentMessages.Add ( "The Calving Date Was Invaild for Cow: " + CowInfo.Cow.ToString() );			
				}
			}

			try
			{
				DateTime.Parse ( CowInfo.Date );
			}
			catch
			{
				if ( CowInfo.Date != "00/00/0000" && CowInfo.Date != "00/00/00" )
				{
					CurrentMessages.Add ( "The Cow Date Was Invaild on Cow: " + CowInfo.Cow.ToString() );
				}
			}
			// Cow numbers above 999 are reported only when Allow4Digit is off. The cow itself is
			// left unchanged.
			if ( CowInfo.Cow  > 999 )
			{
				if ( !Settings.Allow4Digit )
				{
					CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " is not acceptable for upload due to its number and the Allow 4 Digit Setting" );			
				}
			}

			if ( CowInfo.Group > 15 || CowInfo.Group < 0 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incroorect value for group" );			
			}
			if ( CowInfo.IP_Feed.InParlourFeed < 0 || float.IsInfinity ( CowInfo.IP_Feed.InParlourFeed ) || float.IsNaN ( CowInfo.IP_Feed.InParlourFeed ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for In Palour Feed" );			
			}
			if ( CowInfo.IP_Feed.TotalInParlourFeed < 0 || float.IsInfinity ( CowInfo.IP_Feed.TotalInParlourFeed ) || float.IsNaN ( CowInfo.IP_Feed.TotalInParlourFeed ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Total In Palour Feed" );			
			}
			if ( CowInfo.Milk.Lactation < 0 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Lactation" );			
			}
			if ( CowInfo.Milk.LactationDays < 0 || CowInfo.Milk.LactationDays > 999 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Lactation Days" );			
			}
			if ( CowInfo.Milk.MilkYield < 0 || float.IsInfinity ( CowInfo.Milk.MilkYield ) || float.IsNaN ( CowInfo.Milk.MilkYield ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Milk Yield" );			
			}
			if ( CowInfo.Milk.TotalMilkYield < 0 || float.IsInfinity ( CowInfo.Milk.TotalMilkYield ) || float.IsNaN ( CowInfo.Milk.TotalMilkYield ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Total Milk Yield" );			
			}

			if ( CowInfo.OOP_Feed.Adjust < 0 || float.IsInfinity ( CowInfo.OOP_Feed.Adjust ) || float.IsNaN ( CowInfo.OOP_Feed.Adjust ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Palour Adjust" );			
			}
			if ( CowInfo.OOP_Feed.Days < 0 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Days" );			
			}
			if ( CowInfo.OOP_Feed.FeedA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.FeedA ) || float.IsNaN ( CowInfo.OOP_Feed.FeedA ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Feed A" );			
			}
			if ( CowInfo.OOP_Feed.FeedB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.FeedB ) || float.IsNaN ( CowInfo.OOP_Feed.FeedB ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Feed B" );			
			}
			if ( CowInfo.OOP_Feed.TotalA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.TotalA ) || float.IsNaN ( CowInfo.OOP_Feed.TotalA ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Total A" );			
			}
			if ( CowInfo.OOP_Feed.TotalB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.TotalB ) || float.IsNaN ( CowInfo.OOP_Feed.TotalB ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Total B" );			
			}
			if ( CowInfo.OOP_Feed.UneatenA < 0 || float.IsInfinity ( CowInfo.OOP_Feed.UneatenA ) || float.IsNaN ( CowInfo.OOP_Feed.UneatenA ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Uneaten Feed A" );			
			}
			if ( CowInfo.OOP_Feed.UneatenB < 0 || float.IsInfinity ( CowInfo.OOP_Feed.UneatenB ) || float.IsNaN ( CowInfo.OOP_Feed.UneatenB ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Uneaten Feed B" );			
			}
			if ( CowInfo.OOP_Feed.VisitLength < 0 || float.IsInfinity ( CowInfo.OOP_Feed.VisitLength ) || float.IsNaN ( CowInfo.OOP_Feed.VisitLength ) )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Visits Length" );			
			}
			if ( CowInfo.OOP_Feed.Visits < 0 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect value for Out of Parlour Visits" );			
			}

			if ( CowInfo.TagCode.Length < 16 || CowInfo.TagCode.Length > 16 )
			{
				CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect digit length for TagCode" );			
			}
			// This runs even after a length error, so a wrong-length tag with a non-digit
			// character gives both messages.
			for ( int x = 0; x < CowInfo.TagCode.Length; x++ )
			{
				if (! char.IsDigit ( CowInfo.TagCode[x] ) )
				{
					CurrentMessages.Add ( "The Cow " + CowInfo.Cow.ToString() + " has an incorrect digit in its TagCode" );			
					break;
				}
			}
		}

		/// <summary>
		/// Merges all the Cows on a another merge into this Cow
		/// </summary>
		/// <param name="cows2Merge">Argument of Cows to Merge Into this Result Array</param>
		/// <param name="primary">Specifies whether this values is primary, see MergePrimary Enum</param>
		public void Merge( Cow cows2Merge, MergePrimary primary )
		{
			// With Argument as primary, every cow from the argument goes through CreateCow. A cow
			// number already here is replaced by the argument's record through SetCow and gets a
			// merge history entry, and a new number is appended.
			if ( primary == MergePrimary.Argument )
			{
				//Argument, Cows2Merge Win.
				for ( int i = 0; i < cows2Merge.NumCows(); i++ )
				{
					CreateCow( cows2Merge.GetCow(i), "Cow Merged on " + DateTime.Now.ToShortDateString() );
				}
			}
			else if ( primary == MergePrimary.Cows )
			{
				//Primary, this cows win
				for ( int i = 0; i < Cows.Count; i++ )
				{
					// With Cows as primary, this list's cows are merged into the argument, and
					// then this object takes the argument's ArrayList itself. After this, both
					// objects share one list.
					cows2Merge.CreateCow( this.GetCow(i), "Cow Merged on " + DateTime.Now.ToShortDateString() );
				}
				//Clear
				Cows.Clear();
				//Set Our Value
				Cows = cows2Merge.Cows;
			}
			else
			{
				throw new Exception ( "No Merge Primary dictated" );
			}
		}

		/// <summary>
		/// Method used to add a cow to a set with a reason.
		/// </summary>
		/// <param name="CowInfo">The Cow to add.</param>
		/// <param name="Reason">The reason which is adding the cow.</param>
		/// <returns>Returns the cows added.</returns>
		public bool SetCow( Cow.Data CowInfo, string Reason )
		{
			// Makes sure the number is present so that IndexOf below finds a slot. The slot is
			// then overwritten with CowInfo itself.
			CreateCow( CowInfo.Cow );
			
			int Index = Cows.IndexOf ( CowInfo );
			// A view passes the update up to its parent, and only the root runs CheckCow and
			// writes the history entry, so each update is logged once.
			if ( Parent != null )
			{
				Parent.SetCow ( CowInfo, Reason );
			}
			else
			{
				CheckCow ( CowInfo );

			}

			CowInfo.Milk.Differences = new Cow.Data.milk.milkings ();
			try
			{
				// Differences are the newest day (slot 0) minus the day before (slot 1) for each
				// milking time.
				CowInfo.Milk.Differences.Morning = CowInfo.Milk.Milkings[0].Morning - CowInfo.Milk.Milkings[1].Morning;
				CowInfo.Milk.Differences.Midday  = CowInfo.Milk.Milkings[0].Midday  - CowInfo.Milk.Milkings[1].Midday;
				CowInfo.Milk.Differences.Evening = CowInfo.Milk.Milkings[0].Evening - CowInfo.Milk.Milkings[1].Evening;
			}
			catch
			{
				CowInfo.Milk.Differences.Morning = 0;
				CowInfo.Milk.Differences.Midday  = 0;
				CowInfo.Milk.Differences.Evening = 0;
			}

			try
			{
				// Average is VisitLength / Visits. Example: 30 over 4 visits gives 7.5. If the
				// result cannot be parsed back, Average is set to 0.
				CowInfo.OOP_Feed.Average = float.Parse ( ( CowInfo.OOP_Feed.VisitLength / CowInfo.OOP_Feed.Visits ).ToString() );
			}
			catch
			{
				CowInfo.OOP_Feed.Average = 0;
			}
			if ( Parent == null )
			{
				CowInfo.AddHistoryEvent( Reason );
			}
			Cows [ Index ] = CowInfo;
			HasChanges = true;
			return true;
		}
		/// <summary>
		/// Method Used to Sort a Set of Cows by their cow number
		/// </summary>
		public void Sort()
		{
			// Sorts by cow number through Data.CompareTo.
			Cows.Sort();
		}
		/// <summary>
		/// Method used to return a current list of messages.
		/// </summary>
		/// <returns>The internal message list</returns>
		public ArrayList GetMessages()
		{
			// This returns the live list, not a copy. ClearMessages replaces the list, so a list
			// returned earlier keeps its old entries.
			return this.CurrentMessages;
		}
		/// <summary>
		/// Method which indentifies whether there are messages to be displayed.
		/// </summary>
		/// <returns>Whether there are internal messages.</returns>
		public bool HasMessages()
		{
			if ( this.CurrentMessages == null )
			{
				return false;
			}
			else
			{
				if ( this.CurrentMessages.Count > 0 )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Clears the current messages list.
		/// </summary>
		public void ClearMessages()
		{
			CurrentMessages = new ArrayList();
		}

		/// <summary>
		/// Data stores for the cow.
		/// </summary>
		[Serializable()]
		[ClassInterface( ClassInterfaceType.AutoDual )]
		public class Data : IComparable, ISerializable
		{
            /// <summary>
            /// All Mk4 Milk Recordings;
            /// </summary>
            public MK4MilkRecording mk4Recordings = new MK4MilkRecording();
			
            /// <summary>
			/// Equilvence of a Cow Number.
			/// </summary>
			public int Cow = 0;
			/// <summary>
			/// Grouping within the System.
			/// </summary>
			public int Group = 0;
			/// <summary>
			/// A reserved name represnting the cow Name
			/// </summary>
			public string Name = "";
			/// <summary>
			/// The cow's tag code to be used in the 4 Byte cow formate.
			/// </summary>
			public string TagCode = "0000000000000000";
			/// <summary>
			/// The Cow's Calving Date
			/// </summary>
			public string CalvingDate = System.DateTime.Now.ToShortDateString();
			/// <summary>
			/// Date of Last Set.
			/// </summary>
			public string Date = System.DateTime.Now.ToShortDateString();
			/// <summary>
			/// The 16 Bit National Animal Number.
			/// </summary>
			public string NationalAnimalNumber = "0000000000000000";
			/// <summary>
			/// Milk Properties
			/// </summary>
			public Cow.Data.milk Milk = new MK3SLINK.Cow.Data.milk();
			/// <summary>
			/// Warning Properties
			/// </summary>
			public Cow.Data.warn Warnings = new MK3SLINK.Cow.Data.warn();
			/// <summary>
			/// In Parlour Feed Properties
			/// </summary>
			public Cow.Data.ipfeed IP_Feed = new MK3SLINK.Cow.Data.ipfeed();
			/// <summary>
			/// Out of Parlour Feed Properties
			/// </summary>
			public Cow.Data.oopfeed OOP_Feed = new MK3SLINK.Cow.Data.oopfeed();
			/// <summary>
			/// Event Store
			/// </summary>
			public ArrayList History = new ArrayList();
			/// <summary>
			/// Event Store
			/// </summary>
			public ArrayList Journal = new ArrayList();

			/// <summary>
			/// Equality Identifier Constructor
			/// </summary>
			/// <param name="Cow">The Cow Number</param>
			public Data( int Cow)
			{
				this.Cow = Cow;
			}
			/// <summary>
			/// Default Constructor
			/// </summary>
			public Data()
			{
				
			}
			/// <summary>
			/// Retrieves the Hash code for comparing cows in arrays
			/// </summary>
			/// <returns>Integer hash code of a cow number</returns>
			public override int GetHashCode()
			{
				// The hash uses the cow number only, to stay consistent with Equals.
				return this.Cow.GetHashCode ();
			}
			/// <summary>
			/// Overrides string
			/// </summary>
			/// <returns>string value of cow number</returns>
			public override string ToString()
			{
				return this.Cow.ToString ();
			}
			/// <summary>
			/// Overrides Equals, used for Array Set and Finds.
			/// </summary>
			/// <param name="obj">The Object</param>
			/// <returns>Whether or not they are equal</returns>
			public override bool Equals(object obj)
			{
				// obj must be a Cow.Data. Two records are equal when their cow numbers match,
				// whatever their other fields hold.
				if ( this.Cow == ((Cow.Data)obj).Cow )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			
			/// <summary>
			/// Interface Implementation of IComparable, used for cow searching.
			/// </summary>
			/// <param name="obj">The Parameter</param>
			/// <returns>Whether or not they are smaller, greater or equal</returns>
			public int CompareTo(object obj)
			{
				// Orders records by cow number, ascending.
				if ( this.Cow == ((Cow.Data)obj).Cow )
				{
					return 0;
				}
				else if ( this.Cow > ((Cow.Data)obj).Cow )
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			
			/// <summary>
			/// Adds a cow historical event to the Cow
			/// </summary>
			/// <param name="Event">Reason for Addition</param>
			public void AddHistoryEvent( string Event )
			{
				// History keeps at most the 10 most recent entries. The oldest are dropped before
				// the new entry is appended.
				if ( this.History.Count >= 10 )
				{
					while ( this.History.Count >= 10 )
					{
						this.History.RemoveAt ( 0 );
					}
				}
				this.History.Add ( new Cow.Data.HistoryInfo ( Event ) );
			}
			/// <summary>
			/// Adds a cow defined jounral event to the Cow
			/// </summary>
			/// <param name="EventTitle">A Title of Event</param>
			/// <param name="EventText">A Text Description of Event</param>
			/// <param name="Type">An Enum Type</param>
			public void AddJournalEvent( string EventTitle, string EventText, int Type )
			{
				this.Journal.Add ( new Cow.Data.JournalEvent ( EventTitle, EventText, Type ) );
			}
			/// <summary>
			/// Adds a cow defined jounral event to the Cow
			/// </summary>
			/// <param name="Event">A Predefined Journal Event Type</param>
			public void AddJournalEvent( Cow.Data.JournalEvent Event )
			{
				this.Journal.Add ( Event );
			}


			/// <summary>
			/// Private Serializer
			/// </summary>
			/// <param name="info">Serialization Information</param>
			/// <param name="c">Streaming Context</param>
			private Data( SerializationInfo info, StreamingContext c )
			{
				Cow = info.GetInt32( "Cow" );
				Group = info.GetInt32( "Group" );
				Name = info.GetString( "Name" );
				TagCode = info.GetString( "TagCode" );
				CalvingDate = info.GetString( "CalvingDate" );
                // The core fields are required, and a file without any of them fails to load.
                Date = info.GetString("Date");
                NationalAnimalNumber = info.GetString("NationalAnimalNumber");
                Milk = (Cow.Data.milk)info.GetValue("Milk", typeof(MK3SLINK.Cow.Data.milk));
                Warnings = (Cow.Data.warn)info.GetValue("Warnings", typeof(MK3SLINK.Cow.Data.warn));
                IP_Feed = (Cow.Data.ipfeed)info.GetValue("IP_Feed", typeof(MK3SLINK.Cow.Data.ipfeed));
                OOP_Feed = (Cow.Data.oopfeed)info.GetValue("OOP_Feed", typeof(MK3SLINK.Cow.Data.oopfeed));
                History = (ArrayList)info.GetValue("History", typeof(ArrayList));
                Journal = (ArrayList)info.GetValue("Journal", typeof(ArrayList));
                // Files written without MK4Recordings get an empty recording set instead of
                // failing to load.
                try
                {
                    mk4Recordings = (MK4MilkRecording)info.GetValue("MK4Recordings", typeof(MK4MilkRecording));
                }
                catch
                {
                    mk4Recordings = new MK4MilkRecording();
                }
			}

			/// <summary>
			/// Public Serializer
			/// </summary>
			/// <param name="info">Serialization Information</param>
			/// <param name="context">Streaming Context</param>
			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{

				info.AddValue("Cow", Cow ); 
				info.AddValue("Group", Group );
				info.AddValue("Name", Name );
				info.AddValue("TagCode", TagCode );
				info.AddValue("CalvingDate", CalvingDate );
                info.AddValue("Date", Date);
                info.AddValue("NationalAnimalNumber", NationalAnimalNumber);
                info.AddValue("Milk", Milk);
                info.AddValue("Warnings", Warnings);
                info.AddValue("IP_Feed", IP_Feed);
                info.AddValue("OOP_Feed", OOP_Feed);
                info.AddValue("History", History);
                info.AddValue("Journal", Journal);
                info.AddValue("MK4Recordings", mk4Recordings);
			}

			/// <summary>
			/// Class used to describe Cow Milk Info
			/// </summary>
			[Serializable()]
			public class milk: ISerializable
			{
				/// <summary>
				/// Default Constructor, creates the milkings.
				/// </summary>
				public milk()
				{
					// Milkings always has 10 slots, and slot 0 holds the newest day. The shift
					// code and SetMilking rely on all 10 existing.
					for ( int t = 0; t < 10; t++ )
					{
						Milkings[t] = new milkings();
					}
				}

				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private milk( SerializationInfo info, StreamingContext c )
				{
					MilkYield = info.GetSingle( "MilkYield" );
					LastMilkYield = info.GetSingle( "LastMilkYield" );
					TotalMilkYield = info.GetSingle( "TotalMilkYield" );
					Lactation = info.GetInt32( "Lactation" );
					LactationDays = info.GetInt32( "LactationDays" );
					// The milking history and Differences are stored whole, so the slot count
					// comes from the file.
					Milkings = (MK3SLINK.Cow.Data.milk.milkings[]) info.GetValue( "Milkings", typeof( MK3SLINK.Cow.Data.milk.milkings[] ) );
					Differences = (MK3SLINK.Cow.Data.milk.milkings) info.GetValue( "Differences", typeof( MK3SLINK.Cow.Data.milk.milkings ) );
					// Files without the four recordings load them as 0.
					try
					{
						MilkRecording0 = info.GetSingle( "MYR0" );
						MilkRecording1 = info.GetSingle( "MYR1" );
						MilkRecording2 = info.GetSingle( "MYR2" );
						MilkRecording3 = info.GetSingle( "MYR3" );
					}
					catch
					{
						this.MilkRecording0 = 0f;
						this.MilkRecording1 = 0f;
						this.MilkRecording2 = 0f;
						this.MilkRecording3 = 0f;

					}
				}

				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue("MilkYield", MilkYield);
					info.AddValue("LastMilkYield", LastMilkYield);
					info.AddValue("TotalMilkYield", TotalMilkYield);
					info.AddValue("Lactation", Lactation);
					info.AddValue("LactationDays", LactationDays);
					info.AddValue("Milkings", Milkings );
					info.AddValue("Differences", Differences );
					info.AddValue("MYR0", this.MilkRecording0 );
					info.AddValue("MYR1", this.MilkRecording1 );
					info.AddValue("MYR2", this.MilkRecording2 );
					info.AddValue("MYR3", this.MilkRecording3 );
				}
				/// <summary>
				/// The Cow's Latest Milk Yield
				/// </summary>
				public float MilkYield = 0;
				/// <summary>
				/// The Cow's Last Milk Yield
				/// </summary>
				public float LastMilkYield = 0;
				/// <summary>
				/// The Cow's Total Milk Yield
				/// </summary>
				public float TotalMilkYield = 0;
				/// <summary>
				/// The Cow's Lactation Cycle
				/// </summary>
				public int Lactation = 0;
				/// <summary>
				/// The Cow's Lactation Days
				/// </summary>
				public int LactationDays = 0;
				/// <summary>
				/// Last Day Milkings
				/// </summary>
				public MK3SLINK.Cow.Data.milk.milkings[] Milkings = new milkings[10];
				/// <summary>
				/// MilkYield is not a milking time. SetMilking accepts it to set the latest yield,
				/// while AddNewMilking rejects it.
				/// </summary>
				public enum MilkTimes
				{
					Morning = 0,
					Midday = 1,
					Evening = 2,
					MilkYield = 3
				}
				/// <summary>
				/// Milking Different
				/// </summary>
				public MK3SLINK.Cow.Data.milk.milkings Differences = new MK3SLINK.Cow.Data.milk.milkings();
				//MK3.1
				public float MilkRecording0 = 0;
				public float MilkRecording1 = 0;
				public float MilkRecording2 = 0;
				public float MilkRecording3 = 0;

			
				/// <summary>
				/// Finds the difference between MilkRecording 1 and the other for any milkings set
				/// </summary>
				/// <param name="MilkingsPerday">The milkings which milk was measured over</param>
				/// <returns>The difference of the milkings</returns>
				public float Difference ( int MilkingsPerday )
				{
					// Recordings run from MilkRecording0 (oldest) to MilkRecording3 (newest). The
					// newest is compared with the recording one day earlier: one back for 1
					// milking a day, two back for 2, and three back otherwise. Example: with 2
					// milkings, MYR3 = 12 and MYR1 = 10 gives +2.
					if ( MilkingsPerday == 1 )
					{
						return this.MilkRecording3 - this.MilkRecording2;
					}
					else if ( MilkingsPerday == 2 )
					{
						return this.MilkRecording3 - this.MilkRecording1;
					}
					else
					{
						return this.MilkRecording3 - this.MilkRecording0;
					}
				}
				/// <summary>
				/// Method used to find the difference of the milkings, used in the MiloutPrint method.
				/// </summary>
				/// <param name="MilkingsPerday">The milkings which milk was measured over</param>
				/// <returns>A string of the difference.</returns>
				public string DifferenceString( int MilkingsPerday )
				{
					float value;
					if ( MilkingsPerday == 1 )
					{
						value =  this.MilkRecording3 - this.MilkRecording2;
					}
					else if ( MilkingsPerday == 2 )
					{
						value =  this.MilkRecording3  - this.MilkRecording1;
					}
					else
					{
						value =  this.MilkRecording3 - this.MilkRecording0;
					}

					// Positive values get an explicit plus sign, for example "+2.00". Zero and
					// negative values format as "0.00" and "-1.50".
					if ( value > 0 )
					{
						return value.ToString( "+0.00" );
					}
					else
					{
						return value.ToString( "0.00" );
					}
				}

				/// <summary>
				/// Method used to add a milking measurement to a cow
				/// </summary>
				/// <param name="MY3_Newest">Yield of Milking</param>
				/// <param name="MY2">Yield of Milking</param>
				/// <param name="MY1">Yield of Milking</param>
				/// <param name="MY0">Yield of Milking</param>
				/// <param name="MilkingsPerDay">The milkings which milk was measured over</param>
	            public void AddNewMilking( float MY3_Newest, float MY2, float MY1, float MY0, int MilkingsPerDay )
				{
					// The four newest recordings replace the stored ones before the day history is
					// shifted.
					MilkRecording3 = MY3_Newest;
					MilkRecording2 = MY2;
					MilkRecording1 = MY1;
					MilkRecording0 = MY0;

					if ( MilkingsPerDay == 1 )
					{
						// With 1 milking a day, only Morning is shifted down one slot. Slot 9 is
						// lost and the newest yield goes into slot 0.
						Milkings[9].Morning = Milkings[8].Morning;
						Milkings[8].Morning = Milkings[7].Morning;
						Milkings[7].Morning = Milkings[6].Morning;
						Milkings[6].Morning = Milkings[5].Morning;
						Milkings[5].Morning = Milkings[4].Morning;
						Milkings[4].Morning = Milkings[3].Morning;
						Milkings[3].Morning = Milkings[2].Morning;
						Milkings[2].Morning = Milkings[1].Morning;
						Milkings[1].Morning = Milkings[0].Morning;
						Milkings[0].Morning = MY3_Newest;

					}
					else if ( MilkingsPerDay == 2 )
					{
						// With 2 milkings a day, MY3_Newest becomes Morning and MY2 becomes
						// Evening for the new day. Midday is left untouched.
						Milkings[9].Morning = Milkings[8].Morning;
						Milkings[9].Evening = Milkings[8].Evening;
						Milkings[8].Morning = Milkings[7].Morning;
						Milkings[8].Evening = Milkings[7].Evening;
						Milkings[7].Morning = Milkings[6].Morning;
						Milkings[7].Evening = Milkings[6].Evening;
						Milkings[6].Morning = Milkings[5].Morning;
						Milkings[6].Evening = Milkings[5].Evening;
						Milkings[5].Morning = Milkings[4].Morning;
						Milkings[5].Evening = Milkings[4].Evening;
						Milkings[4].Morning = Milkings[3].Morning;
						Milkings[4].Evening = Milkings[3].Evening;
						Milkings[3].Morning = Milkings[2].Morning;
						Milkings[3].Evening = Milkings[2].Evening;
						Milkings[2].Morning = Milkings[1].Morning;
						Milkings[2].Evening = Milkings[1].Evening;
						Milkings[1].Morning = Milkings[0].Morning;
						Milkings[1].Evening = Milkings[0].Evening;
						Milkings[0].Morning = MY3_Newest;
						Milkings[0].Evening = MY2;
					}
					else
					{
						// With 3 or more milkings a day, MY3_Newest, MY2 and MY1 fill Morning,
						// Midday and Evening. MY0 is kept only as MilkRecording0.
						Milkings[9].Morning = Milkings[8].Morning;
						Milkings[9].Midday = Milkings[8].Midday;
						Milkings[9].Evening = Milkings[8].Evening;
						Milkings[8].Morning = Milkings[7].Morning;
						Milkings[8].Midday = Milkings[7].Midday;
						Milkings[8].Evening = Milkings[7].Evening;
						Milkings[7].Morning = Milkings[6].Morning;
						Milkings[7].Midday = Milkings[6].Midday;
						Milkings[7].Evening = Milkings[6].Evening;
						Milkings[6].Morning = Milkings[5].Morning;
						Milkings[6].Midday = Milkings[5].Midday;
						Milkings[6].Evening = Milkings[5].Evening;
						Milkings[5].Morning = Milkings[4].Morning;
						Milkings[5].Midday = Milkings[4].Midday;
						Milkings[5].Evening = Milkings[4].Evening;
						Milkings[4].Morning = Milkings[3].Morning;
						Milkings[4].Midday = Milkings[3].Midday;
						Milkings[4].Evening = Milkings[3].Evening;
						Milkings[3].Morning = Milkings[2].Morning;
						Milkings[3].Midday = Milkings[2].Midday;
						Milkings[3].Evening = Milkings[2].Evening;
						Milkings[2].Morning = Milkings[1].Morning;
						Milkings[2].Midday = Milkings[1].Midday;
						Milkings[2].Evening = Milkings[1].Evening;
						Milkings[1].Morning = Milkings[0].Morning;
						Milkings[1].Midday = Milkings[0].Midday;
						Milkings[1].Evening = Milkings[0].Evening;
						Milkings[0].Morning = MY3_Newest;
						Milkings[0].Midday = MY2;
						Milkings[0].Evening = MY1;
					}
				}
				
				/// <summary>
				/// Method used to add a milking to a cow
				/// </summary>
				/// <param name="Yield">Yield of Milking</param>
				/// <param name="Milking">The period of milking</param>
				public void AddNewMilking( float Yield, MK3SLINK.Cow.Data.milk.MilkTimes Milking )
				{
					// Only the named milking time is shifted, so the three times can move on
					// independently.
					if ( Milking == MilkTimes.Morning )
					{
						Milkings[9].Morning = Milkings[8].Morning;
						Milkings[8].Morning = Milkings[7].Morning;
						Milkings[7].Morning = Milkings[6].Morning;
						Milkings[6].Morning = Milkings[5].Morning;
						Milkings[5].Morning = Milkings[4].Morning;
						Milkings[4].Morning = Milkings[3].Morning;
						Milkings[3].Morning = Milkings[2].Morning;
						Milkings[2].Morning = Milkings[1].Morning;
						Milkings[1].Morning = Milkings[0].Morning;
						Milkings[0].Morning = Yield;
					}
					else if ( Milking == MilkTimes.Midday )
					{
						Milkings[9].Midday = Milkings[8].Midday;
						Milkings[8].Midday = Milkings[7].Midday;
						Milkings[7].Midday = Milkings[6].Midday;
						Milkings[6].Midday = Milkings[5].Midday;
						Milkings[5].Midday = Milkings[4].Midday;
						Milkings[4].Midday = Milkings[3].Midday;
						Milkings[3].Midday = Milkings[2].Midday;
						Milkings[2].Midday = Milkings[1].Midday;
						Milkings[1].Midday = Milkings[0].Midday;
						Milkings[0].Midday = Yield;
					}
					else if ( Milking == MilkTimes.Evening )
					{
						Milkings[9].Evening = Milkings[8].Evening;
						Milkings[8].Evening = Milkings[7].Evening;
						Milkings[7].Evening = Milkings[6].Evening;
						Milkings[6].Evening = Milkings[5].Evening;
						Milkings[5].Evening = Milkings[4].Evening;
						Milkings[4].Evening = Milkings[3].Evening;
						Milkings[3].Evening = Milkings[2].Evening;
						Milkings[2].Evening = Milkings[1].Evening;
						Milkings[1].Evening = Milkings[0].Evening;
						Milkings[0].Evening = Yield;
					}
					else
					{
						throw new Exception ( "The Milking time was not a valid milking, Must be Morning, Midday or Evening" );
					}
				}
				/// <summary>
				/// Method used to set a Milking
				/// </summary>
				/// <param name="Index">Represnts the index of the milking to be set</param>
				/// <param name="Yield">The Milk Yield</param>
				/// <param name="Milking">The Milking to be Set</param>
				public void SetMilking( int Index, float Yield, MK3SLINK.Cow.Data.milk.MilkTimes Milking )
				{
					// Index must be 0 to 9, the slot range of Milkings. The check runs even when
					// MilkYield is set, although MilkYield does not use the index.
					if ( Index > 9 || Index < 0 )
					{
						throw new Exception ( "The Index was invaild, please use an index of 0 to 9" );
					}
					if ( Milking == MilkTimes.Morning )
					{
						Milkings[Index].Morning = Yield;
					}
					else if ( Milking == MilkTimes.Midday )
					{
						Milkings[Index].Midday = Yield;
					}
					else if ( Milking == MilkTimes.Evening )
					{
						Milkings[Index].Evening = Yield;
					}
					else if ( Milking == MilkTimes.MilkYield )
					{
						MilkYield = Yield;
					}
					else
					{
						throw new Exception ( "The Milking time was not a valid milking, Must be Morning, Midday or Evening" );
					}
				}

				/// <summary>
				/// Method used to convert any set of milkings to a 4 dimensional array of floats.
				/// </summary>
				/// <param name="MilkingsPerDay">The milkings which milk was measured over</param>
				/// <returns>The converted dimensional array of floats</returns>
				public float[] ConvMilkYield ( int MilkingsPerDay )
				{
					float[] RetMilking = new float[4];
					
					// This always returns four values, newest first. For 2 milkings a day that is
					// today's morning, today's evening, yesterday's morning and yesterday's
					// evening.
					if ( MilkingsPerDay == 1 )
					{
						RetMilking[0] = Milkings[0].Morning;
						RetMilking[1] = Milkings[1].Morning;
						RetMilking[2] = Milkings[2].Morning;
						RetMilking[3] = Milkings[3].Morning;
					}
					else if ( MilkingsPerDay == 2 )
					{
						RetMilking[0] = Milkings[0].Morning;
						RetMilking[1] = Milkings[0].Evening;
						RetMilking[2] = Milkings[1].Morning;
						RetMilking[3] = Milkings[1].Evening;
					}
					else
					{
						RetMilking[0] = Milkings[0].Morning;
						RetMilking[1] = Milkings[0].Midday;
						RetMilking[2] = Milkings[0].Evening;
						RetMilking[3] = Milkings[1].Morning;
					}
					return RetMilking;
				}
				/// <summary>
				/// Class used to identify Milk Times
				/// </summary>
				[Serializable()]
				public class milkings: ISerializable
				{
					/// <summary>
					/// Private Serializer to Serialize Milking Object.
					/// </summary>
					/// <param name="info">Serialization Information</param>
					/// <param name="c">Streaming Context</param>
					private milkings( SerializationInfo info, StreamingContext c )
					{
						Morning =  info.GetSingle("Morning");
						Midday =  info.GetSingle("Midday");
						Evening =  info.GetSingle("Evening");
					}

					/// <summary>
					/// Public Serializer to Serialize Milking Object.
					/// </summary>
					/// <param name="info">Serialization Information</param>
					/// <param name="context">Streaming Context</param>
					void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
					{
						info.AddValue("Morning", Morning );
						info.AddValue("Midday", Midday );
						info.AddValue("Evening", Evening );
					}

					/// <summary>
					/// Class used to identify Milk Times
					/// </summary>
					public milkings()
					{
					}

					/// <summary>
					/// The amount morning milking.
					/// </summary>
					public float Morning = 0;
					/// <summary>
					/// The amount midday milking.
					/// </summary>
					public float Midday = 0;
					/// <summary>
					/// The amount evening milking.
					/// </summary>
					public float Evening = 0;
				}
			}
			/// <summary>
			/// Class used to hold warnings on a cow.
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class warn : ISerializable
			{
				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private warn( SerializationInfo info, StreamingContext c )
				{		
					Ai =         info.GetBoolean( "Ai" );
					Vet =        info.GetBoolean( "Vet" );
					Mas =        info.GetBoolean( "Mas" );
					Dry =        info.GetBoolean( "Dry" );
					Test =       info.GetBoolean( "Test" );
					Bull =       info.GetBoolean( "Bull" );
					Slow =       info.GetBoolean( "Slow" );
					// The counts and their target dates are stored separately, and UpdateCowData
					// recomputes the counts from the dates.
					iDueAi =     info.GetInt32( "DueAi" );
					iMasDays =   info.GetInt32( "MasDays" );
					try
					{
						iMasDaysDateSet = info.GetDateTime( "MasDaysDateSet" );
					}
					catch
					{
						// Files without the stored date default to now. This date has a time part,
						// unlike the dates the setter stores.
						iMasDaysDateSet = DateTime.Now;
					}
					try
					{
						iDueAiDateSet =   info.GetDateTime( "DueAiDateSet" );
					}
					catch
					{
						iDueAiDateSet = DateTime.Now;
					}
				}

				
				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue( "Ai", Ai );
					info.AddValue( "Vet", Vet );
					info.AddValue( "Mas", Mas );
					info.AddValue( "Dry", Dry );
					info.AddValue( "Test", Test );
					info.AddValue( "Bull", Bull );
					info.AddValue( "Slow", Slow);
					info.AddValue( "DueAi", iDueAi );
					info.AddValue( "MasDays", iMasDays );
					info.AddValue( "MasDaysDateSet", iMasDaysDateSet );
					info.AddValue( "DueAiDateSet", iDueAiDateSet );
				}
				/// <summary>
				/// Default Constructor.
				/// </summary>
				public warn()
				{
				}

				/// <summary>
				/// Value Based on AI.
				/// </summary>
				public bool Ai = false;
				/// <summary>
				/// Value Based on Vet.
				/// </summary>
				public bool Vet = false;
				/// <summary>
				/// Value Based on Mas.
				/// </summary>
				public bool Mas = false;
				/// <summary>
				/// Value Based on Dry.
				/// </summary>
				public bool Dry = false;
				/// <summary>
				/// Value Based on Test.
				/// </summary>
				public bool Test = false;
				/// <summary>
				/// Value Based on Bull.
				/// </summary>
				public bool Bull = false;
				/// <summary>
				/// Value Based on Slow.
				/// </summary>
				public bool Slow = false;
				
				/// <summary>
				/// Internal DueAi Value.
				/// </summary>
				private int iDueAi = 0;
				/// <summary>
				/// The amount of days Due Ai.
				/// </summary>
				public int DueAi
				{
					get
					{
						return iDueAi;
					}
					set
					{
						iDueAi = value;
						// A value of 0 puts the target date at yesterday, so UpdateCowData keeps
						// DueAi at 0. Otherwise the target date is today plus value days, and the
						// count then falls day by day.
						if ( value == 0 )
						{
							iDueAiDateSet = DateTime.Now.Date.Subtract ( new TimeSpan ( 1, 0, 0, 0, 0 ) );
						}
						else
						{
							this.iDueAiDateSet = DateTime.Now.Date.AddDays ( value );
						}
					}
				}
				/// <summary>
				/// Internal MasDays value (computer readable).
				/// </summary>
				public int iMasDays = 0;
				/// <summary>
				/// The amount of days since Mas was last reset.
				/// MasDate Accessor.
				/// </summary>
				public int MasDays
				{
					get
					{
						return iMasDays;
					}
					set
					{
						iMasDays = value;
						// This works in the same way as DueAi. A value of 0 puts the target date
						// at yesterday, and any other value sets it to that many days from today.
						if ( value == 0 )
						{
							iMasDaysDateSet = DateTime.Now.Date.Subtract ( new TimeSpan ( 1, 0, 0, 0, 0 ) );
						}
						else
						{
							this.iMasDaysDateSet = DateTime.Now.Date.AddDays ( value );
						}
					}
				}
				/// <summary>
				/// Internal DateTime of Set Mas Date Time.
				/// </summary>
				private DateTime iMasDaysDateSet = DateTime.Now;
				/// <summary>
				/// Read Only Date Time of Mas Date Time
				/// </summary>
				public DateTime MasDaysDateSet
				{
					get
					{
						return this.iMasDaysDateSet;
					}
				}
				/// <summary>
				/// Internal Date Time of Due Ai Set.
				/// </summary>
				private DateTime iDueAiDateSet = DateTime.Now;
				/// <summary>
				/// Read Only Due Ai Date Time.
				/// </summary>
				public DateTime DueAiDateSet
				{
					get
					{
						return this.iDueAiDateSet;
					}
				}
			}
			/// <summary>
			/// Class used to hold in palour feed and other variables
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class ipfeed : ISerializable
			{
				/// <summary>
				/// Default Constructor.
				/// </summary>
				public ipfeed()
				{
				}

				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private ipfeed( SerializationInfo info, StreamingContext c )
				{
					// All three values are required when loading.
					InParlourFeed = info.GetSingle( "InParlourFeed" );
					TotalInParlourFeed = info.GetSingle( "TotalInParlourFeed" );
					OldFeed = info.GetSingle( "OldFeed" );
				}

				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue( "InParlourFeed", InParlourFeed );
					info.AddValue( "TotalInParlourFeed", TotalInParlourFeed );
					info.AddValue( "OldFeed", OldFeed );
				}
				/// <summary>
				/// Alloance of In Parlour Feed
				/// </summary>
				public float InParlourFeed = 0;
				/// <summary>
				/// Total Alloance of In Parlour Feed
				/// </summary>
				public float TotalInParlourFeed = 0;
				/// <summary>
				/// Old In Parlour Feed Adjust
				/// </summary>
				public float OldFeed = 0;

				/// <summary>
				/// Converts an InParlourFeed to Kgs
				/// </summary>
				/// <param name="MilkingsPerDay">Number of Milkings Per Day</param>
				/// <param name="FeedPerUnit">Number of Kgs per Unit</param>
				/// <returns>Kgs of Value</returns>
	            public float ToKgs(int MilkingsPerDay ,float FeedPerUnit)
				{
					// Units are per milking. Example: 4 units with 0.5 kg per unit and 2 milkings
					// a day gives 4 x 0.5 x 2 = 4 kg a day.
					float retV = InParlourFeed;
					retV *= FeedPerUnit;
					retV *= MilkingsPerDay;
					return retV;
				}
				/// <summary>
				/// Converts an amount of Kgs to units of in parlour feed.
				/// </summary>
				/// <param name="MilkingsPerDay">Number of Milkings Per Day</param>
				/// <param name="FeedPerUnit">Number of Kgs per Unit</param>
				/// <param name="Kgs">The Kg Amount</param>
				public void FromKgs(float MilkingsPerDay,float FeedPerUnit,float Kgs)
				{
					// This is the inverse of ToKgs. Example: 4 kg / 2 milkings / 0.5 kg per unit
					// gives 4 units. Zero milkings or zero feed per unit gives infinity or NaN,
					// which FixCow later resets to 0.
					InParlourFeed = Kgs / ( MilkingsPerDay ) / FeedPerUnit;
				}
				
				/// <summary>
				/// Converts a Unit to KGS
				/// </summary>
				/// <param name="units">Units of IP Feed</param>
				/// <param name="MilkingsPerDay">Milkings Per Day</param>
				/// <param name="FeedPerUnit">Kgs Per Unit</param>
				/// <returns>The Kgs Equvilant</returns>
				public float To_Kg( float units, float MilkingsPerDay, float FeedPerUnit )
				{
					// This uses the same conversion as ToKgs, but for any units value instead of
					// the stored allowance.
					units *= MilkingsPerDay;
					units *= FeedPerUnit;
					return units;
				}

				/// <summary>
				/// Converts an amount of Kgs to units of in parlour feed.
				/// </summary>
				/// <param name="MilkingsPerDay">Milkings Per Day</param>
				/// <param name="FeedPerUnit">Kgs Per Unit</param>
				/// <param name="Kgs">The Kg Amount</param>
				/// <returns>The Units Equvilant</returns>
				public float To_Units( float MilkingsPerDay, float FeedPerUnit, float Kgs )
				{
					// This uses the same conversion as FromKgs, but returns the result instead of
					// storing it.
					return Kgs / ( MilkingsPerDay ) / FeedPerUnit;
				}
			}
			/// <summary>
			/// Class used to hold Out Of Parlour Feed and other variables
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class oopfeed : ISerializable
			{
				/// <summary>
				/// Default Constructor.
				/// </summary>
				public oopfeed()
				{
				}

				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private oopfeed( SerializationInfo info, StreamingContext c )
				{
					// Every out-of-parlour field is required when loading.
					FeedA  =       info.GetSingle("FeedA");
					UneatenA =     info.GetSingle("UneatenA");
					TotalA =       info.GetSingle("TotalA");
					OldFeedA =     info.GetSingle("OldFeedA");
					FeedB =        info.GetSingle("FeedB");
					UneatenB =     info.GetSingle("UneatenB");
					TotalB =       info.GetSingle("TotalB");
					OldFeedB =     info.GetSingle("OldFeedB");
					Adjust =       info.GetSingle("Adjust");
					Average =      info.GetSingle("Average");
					VisitLength  = info.GetSingle("VisitLength");
					Visits  =      info.GetInt32("Visits");
					Days    =      info.GetInt32("Days");
				}

				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue("FeedA", FeedA );
					info.AddValue("UneatenA", UneatenA );
					info.AddValue("TotalA", TotalA );
					info.AddValue("OldFeedA", OldFeedA );
					info.AddValue("FeedB", FeedB );
					info.AddValue("UneatenB", UneatenB );
					info.AddValue("TotalB", TotalB );
					info.AddValue("OldFeedB", OldFeedB );
					info.AddValue("Adjust", Adjust );
					info.AddValue("Average", Average );
					info.AddValue("VisitLength", VisitLength );
					info.AddValue("Visits", Visits );
					info.AddValue("Days", Days );
				}
				/// <summary>
				/// Alloance of Out of Parlour Feed (Feed A)
				/// </summary>
				public float FeedA = 0;
				/// <summary>
				/// Alloance of Out of Parlour Feed (Feed B)
				/// </summary>
				public float FeedB = 0;
				/// <summary>
				/// Alloance of Out of Parlour Uneaten Feed
				/// </summary>
				public float UneatenA = 0;
				/// <summary>
				/// Alloance of Out of Parlour Uneaten Feed
				/// </summary>
				public float UneatenB = 0;
				/// <summary>
				/// Alloance of Out of Parlour Total Feed
				/// </summary>
				public float TotalA = 0;
				/// <summary>
				/// Alloance of Out of Parlour Total Feed
				/// </summary>
				public float TotalB = 0;
				/// <summary>
				/// In Parlour Feed Adjust
				/// </summary>
				public float Adjust = 0;
				/// <summary>
				/// Average of Visit,
				/// VisitLength / Visits.
				/// </summary>
				public float Average = 0;
				/// <summary>
				/// Old Feed A
				/// </summary>
				public float OldFeedA = 0;
				/// <summary>
				/// Old Feed B
				/// </summary>
				public float OldFeedB = 0;
				/// <summary>
				/// Visit Length
				/// </summary>
	            public float VisitLength = 0;
				/// <summary>
				/// Number of Days
				/// </summary>
				public int Days = 0;
				/// <summary>
				/// Visits
				/// </summary>
				public int Visits = 0;
			}

			/// <summary>
			/// Class used to store Journal Events
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class JournalEvent : ISerializable
			{
				/// <summary>
				/// The Date which the Journal Was Set, Default is Now.
				/// </summary>
				public string Date = System.DateTime.Now.ToShortDateString();
				/// <summary>
				/// Event Title used to identify reason for Event.
				/// </summary>
				public string Title = "";
				/// <summary>
				/// Event Text Contents.
				/// </summary>
				public string Text = "";
				/// <summary>
				/// Event Type (similar to RFID Event Type).
				/// </summary>
				public int Type = 0;

				/// <summary>
				/// Construtor used to set an Event
				/// </summary>
				/// <param name="Title">Title of Event</param>
				/// <param name="Text">Event Text Contents</param>
				/// <param name="Type">Event Type (similar to RFID Event Type)</param>
				public JournalEvent( string Title, string Text, int Type )
				{
					this.Title = Title;
					this.Text = Text;
					this.Type = Type;
				}

				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				private JournalEvent( SerializationInfo info, StreamingContext context )
				{
					// Date is stored as text in short date form.
					Date =  info.GetString( "Date" );
					Title = info.GetString( "Title" );
					Text =  info.GetString( "Text" );
					Type =  info.GetInt32(  "Type" );
				}

				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Infomation</param>
				/// <param name="context">Streaming Context</param>
				public void GetObjectData( SerializationInfo info, StreamingContext context )
				{
					info.AddValue("Date", Date );
					info.AddValue("Title", Title );
					info.AddValue("Text", Text );
					info.AddValue("Type", Type );
				}
			}
			/// <summary>
			/// Class used to store History Events
			/// </summary>
			[Serializable()]
			[ClassInterface( ClassInterfaceType.AutoDual )]
			public class HistoryInfo : ISerializable
			{
				/// <summary>
				///  The Date which the History Was Set, Default is Now.
				/// </summary>
				public string Date = System.DateTime.Now.ToShortDateString();
				/// <summary>
				/// The Reason which History was added.
				/// </summary>
				public string Reason = "";
				/// <summary>
				/// Constructor which adds a history event to the set.
				/// </summary>
				/// <param name="Reason">Set the reason</param>
				public HistoryInfo( string Reason )
				{
					this.Reason = Reason;
				}
				/// <summary>
				/// Private Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="c">Streaming Context</param>
				private HistoryInfo( SerializationInfo info, StreamingContext c )
				{
					// Date is stored as text in short date form.
					Date =  info.GetString("Date");
					Reason = info.GetString("Reason");
				}
				/// <summary>
				/// Public Serializer
				/// </summary>
				/// <param name="info">Serialization Information</param>
				/// <param name="context">Streaming Context</param>
				public void GetObjectData(SerializationInfo info, StreamingContext context)
				{
					info.AddValue("Date", Date );
					info.AddValue("Reason", Reason );
				}
			}
		}

	}



}
