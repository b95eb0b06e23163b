using MK3SLINK;

namespace Cowculator
{
	/// <summary>
	/// The registration (licence) check. The activation algorithm is not part of this program's
	/// files, so this check always refuses: every copy counts as unregistered, and the printouts
	/// carry the unregistered notice.
	/// </summary>
	public class RegApp
	{
		public RegApp(Cow.settings Settings)
		{
		}

		public bool CheckReg()
		{
			return false;
		}
	}
}
