/*
 * Checks a SystemMgr's frame password against a temporary settings file. Setting a password turns
 * both security settings on, authentication matches only that password, and the password never
 * appears as text in the file. After the file is reloaded, the password still authenticates and
 * must be given to change the settings, and a reset turns both settings off again.
 */
using System;
using System.IO;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	public class FramePasswordTests
	{
		[Fact]
		public void Authenticate_accepts_the_stored_password_refuses_another_and_reset_forgets_it()
		{
			// The GUID keeps each run's settings file apart from others in the temp folder.
			string file = Path.Combine(Path.GetTempPath(), "SystemSettings" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				var config = new SystemConfigFile(file);
				Assert.True(config.Save(file));
				var sys = new SystemMgr { ConfigFile = config };
				Assert.Equal((false, false), sys.GetSecuritySettings());

				Assert.True(sys.SetSecuritySettings(null, true, "secret"));
				Assert.Equal((true, true), sys.GetSecuritySettings());
				Assert.True(sys.Authenticate("secret"));
				Assert.False(sys.Authenticate("other"));
				Assert.DoesNotContain("secret", File.ReadAllText(file));

				// the password is kept with the frame's settings, and guards changing them
				sys.ConfigFile = new SystemConfigFile(file);
				Assert.True(sys.Authenticate("secret"));
				Assert.False(sys.Authenticate("other"));
				// A wrong current password refuses the change, so "secret" stays valid for the
				// next call.
				Assert.False(sys.SetSecuritySettings("other", false, null));
				Assert.True(sys.SetSecuritySettings("secret", true, "new"));
				Assert.True(sys.Authenticate("new"));

				sys.ResetSecuritySettings();
				Assert.Equal((false, false), sys.GetSecuritySettings());
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
