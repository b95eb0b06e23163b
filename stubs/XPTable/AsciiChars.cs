// Stand-in for the XPTable library's XPTable.Win32.AsciiChars (no registry serves XPTable):
// only the two members NewCows uses.
namespace XPTable.Win32
{
	public class AsciiChars
	{
		public static readonly char HorizontalTab = '\t';
		public static readonly char Backspace = '\b';
	}
}
