using System;
using System.Windows.Forms;
using FenvoRix;

namespace Calrevel.Spyder.Server
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			SystemConfigFile config = new SystemConfigFile();
			Application.Run(new ServerMaster(config));
		}
	}
}
