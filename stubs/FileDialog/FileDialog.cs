// Stand-in for the file dialog library of the desktop program. Nothing in the program calls it:
// it exists so that FileDialog.dll lies beside PriteLor.exe as a versioned assembly, which the
// About dialog lists with the other libraries.
namespace TalviMex.FileDialog
{
	public static class FileDialogInfo
	{
	}
}
