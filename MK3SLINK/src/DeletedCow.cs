namespace MK3SLINK
{
	/// <summary>
	/// Class is used to keep a reference to the Deleted Cows
	/// which is unique and may be used to identify
	/// which cows are in certain logged qualities.
	/// </summary>
	public class DeletedCow
	{
		/// <summary>
		/// Read-only; returns the reference given to the constructor, possibly null.
		/// </summary>
		public Cow.Data Cow
		{
			get
			{
				return iCow;
			}
		}

		private Cow.Data iCow = null;

		public DeletedCow(Cow.Data Cow)
		{
			iCow = Cow;
		}
	}
}
