using System;
using System.Windows.Forms;

namespace PriteLor
{
	/// <summary>
	/// Starts the handheld program with its main window.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
