/*
 * Keeps two install-progress flags as the string values "1" or "0" under a fixed subkey of
 * HKEY_LOCAL_MACHINE\Software, so they survive the restart the updater triggers. Every access
 * opens Software for writing and calls CreateSubKey down the path, so even a read creates the key
 * when it is missing and needs write rights to the machine hive.
 */
using System;
using Microsoft.Win32;

namespace X20FrameworkUpdater
	{
	public class RegistryAccess
		{
		public static bool FrameworkV4UpdateCompleted
			{
			get
				{
				RegistryKey registryKey = null;
				try
					{
					registryKey = Registry.LocalMachine.
						OpenSubKey("Software", true).
						CreateSubKey("Vista Systems").
						CreateSubKey("SpyderServer");

					// A missing value reads as false; because of ToString, a DWORD 1 counts as set
					// just as the string "1" does.
					var currentToken = registryKey.GetValue("FrameworkV4UpdateCompleted");
					if(currentToken == null) return (false);
					return (currentToken.ToString() == "1");
					}
				catch(Exception ex)
					{
					Console.WriteLine("Exception getting FrameworkV4UpdateCompleted: "+ex.Message);
					// A failed read prints a message and returns false, so if both reads fail
					// netFramework4IsInstalled falls through to its folder check.
					return (false);
					}
				finally
					{
					if(registryKey != null)
						{
						registryKey.Close();
						}
					}
				}

			set
				{
				RegistryKey registryKey = null;
				try
					{
					registryKey = Registry.LocalMachine.
						OpenSubKey("Software", true).
						CreateSubKey("Vista Systems").
						CreateSubKey("SpyderServer");

					// The empty catch below swallows any failure to write.
					registryKey.SetValue("FrameworkV4UpdateCompleted", value ? "1" : "0");
					}
				catch
					{
					}
				finally
					{
					if(registryKey != null)
						{
						registryKey.Close();
						}
					}
				}
			}

		public static bool FrameworkV4UpdateStarted
			{
			get
				{
				RegistryKey registryKey = null;
				try
					{
					registryKey = Registry.LocalMachine.
						OpenSubKey("Software", true).
						CreateSubKey("Vista Systems").
						CreateSubKey("SpyderServer");

					var currentToken = registryKey.GetValue("FrameworkV4UpdateStarted");
					if(currentToken == null) return (false);
					return (currentToken.ToString() == "1");
					}
				catch(Exception ex)
					{
					Console.WriteLine("Exception getting FrameworkV4UpdateStarted: " + ex.Message);
					return (false);
					}
				finally
					{
					if(registryKey != null)
						{
						registryKey.Close();
						}
					}
				}

			set
				{
				RegistryKey registryKey = null;
				try
					{
					registryKey = Registry.LocalMachine.
						OpenSubKey("Software", true).
						CreateSubKey("Vista Systems").
						CreateSubKey("SpyderServer");

					registryKey.SetValue("FrameworkV4UpdateStarted", value ? "1" : "0");
					}
				catch
					{
					}
				finally
					{
					if(registryKey != null)
						{
						registryKey.Close();
						}
					}
				}
			}
		}
	}
