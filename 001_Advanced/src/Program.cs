/*
 * Starts the program on an STA thread and runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace Advanced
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
