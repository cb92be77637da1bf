/*
 * Starts the program by running the main form on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace XIPPort
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
