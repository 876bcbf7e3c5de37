/*
 * Runs an unattended update in order: it installs .NET Framework 4 from an installer beside the
 * executable unless the framework is judged present, unpacks a replacement-file zip under c:\,
 * then copies "Version *.zip" packages into the configured NewUpdate folder. The first two steps
 * set a shared ref flag when a restart is needed, and Main restarts the machine once at the end.
 * Flags kept by RegistryAccess let an interrupted framework install be retried on the next run.
 * UpdaterFrontPanelManager shows install progress on the front panel, and a failed install leaves
 * the program blocked for good.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using X20FrameworkUpdater.Properties;

namespace X20FrameworkUpdater
	{
	class Program
		{
		/// <summary>
		/// A completed flag wins. A started flag without a completed one means the last install was
		/// interrupted, so the framework counts as absent even if the v4.0.30319 folder exists.
		/// With neither flag, the folder's existence decides.
		/// </summary>
		private static bool netFramework4IsInstalled
			{
			get
				{
				if (RegistryAccess.FrameworkV4UpdateCompleted) return true;
				if (RegistryAccess.FrameworkV4UpdateStarted) return false;
				return System.IO.Directory.Exists(@"c:\windows\microsoft.net\framework\v4.0.30319");
				}
			}

		static void Main(string[] args)
			{
			Console.WriteLine("Starting...");
			bool restartRequired = false;

			Console.WriteLine("Checking for .NET Framework update");
			updateFrameworkIfRequired(ref restartRequired);

			Console.WriteLine("Processing replacement file(s)");
			processReplacementFiles(ref restartRequired);

			Console.WriteLine("Moving server to NewUpdate folder");
			moveUpdateToAppStart();

			if(restartRequired == true)
				{
				// -r restarts, -f forces running programs closed and -t 1 waits one second; the
				// endless sleep keeps the updater from exiting before the restart takes over.
				Process.Start("Shutdown.exe", "-r -f -t 1");

				Thread.Sleep(-1);
				}
			}

		private static void updateFrameworkIfRequired(ref bool rebootRequired)
			{
			if (netFramework4IsInstalled) return;

			UpdaterFrontPanelManager updaterFrontPanelManager = null;
			try
				{
				var installerFileName = Path.Combine(getAppPath(), Settings.Default.FrameworkFileName);
				if (!File.Exists(installerFileName))
					{
					// Must have the framework setup in the application directory to run this program
					Console.ForegroundColor = ConsoleColor.Red;
					Console.WriteLine("Framework installation file is missing. Installation cannot continue.");
					// With no installer the program stops here for good, before any front-panel or
					// registry state is touched.
					Thread.Sleep(-1);
					}

				updaterFrontPanelManager = new UpdaterFrontPanelManager();
				updaterFrontPanelManager.Startup();

				Console.WriteLine("Installing .NET 4.0 Framework");
				updaterFrontPanelManager.Line1 = "Updating Framework";
				updaterFrontPanelManager.Line2 = "Please Wait...";
				updaterFrontPanelManager.StartCountDown(Settings.Default.FrameworkInstallMinutes);

				DateTime start = DateTime.Now;
				// This flag is set before the installer starts, so a power loss mid-install makes
				// netFramework4IsInstalled report false on the next run.
				RegistryAccess.FrameworkV4UpdateStarted = true;
				Process process = Process.Start(new ProcessStartInfo(installerFileName, Settings.Default.FrameworkInstallArgs));
				process.WaitForExit();
				// 0 is success and 3010 is the Windows installer code for success with a reboot
				// pending; any other code goes to the catch block.
				if (process.ExitCode != 0 && process.ExitCode != 3010)
					throw new Exception(String.Format("Framework installer exited with code {0}", process.ExitCode));
				RegistryAccess.FrameworkV4UpdateCompleted = true;
				Console.WriteLine("Installation completed");

				updaterFrontPanelManager.Line2 = "Completed";
				updaterFrontPanelManager.StopCountDown();

				Directory.CreateDirectory(@"c:\temp");
				File.WriteAllText(@"c:\temp\Net4 Install Time.txt", String.Format("Install completed in {0}", DateTime.Now.Subtract(start)));
				rebootRequired = true;
				}
			catch (Exception ex)
				{
				if (updaterFrontPanelManager != null)
					{
					updaterFrontPanelManager.Line2 = "Update Failed";
					updaterFrontPanelManager.Line2Alternate = "Contact Support";
					}

				string errorText = string.Format("{0} occurred while updating .NET framework.\r\n\r\n{1}\r\n\r\nStack Trace:\r\n{2}",
					ex.GetType().Name, ex.Message, ex.StackTrace);
				EventLog.WriteEntry("Vista Updater", errorText, EventLogEntryType.Error);

				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine("Exception updating framework.  Check event log for details");
				// This sleep means the finally block never runs after a failure, so the panel
				// keeps alternating "Update Failed" with "Contact Support" and Main never reaches
				// its later steps.
				Thread.Sleep(-1);
				}
			finally
				{
				if (updaterFrontPanelManager != null)
					{
					updaterFrontPanelManager.Shutdown();
					updaterFrontPanelManager = null;
					}
				}
			}

		private static bool moveUpdateToAppStart()
			{
			try
				{
				var newUpdateDirectory = Settings.Default.NewUpdateDirectory;
				Console.Write("Moving Update File(s) to NewUpdate: ");
				if(!Directory.Exists(newUpdateDirectory))
					{
					Directory.CreateDirectory(newUpdateDirectory);
					}

				// Copy any platform specific update zip files to destination for app to deal with at startup.
				string[] files = Directory.GetFiles(getAppPath(), "Version *.*");
				// The GetFiles pattern can match any extension, so each match is filtered to .zip
				// without regard to case; existing copies in the destination are overwritten.
				for(int index = 0; index < files.Length; index++)
					{
					string soucePathName = files[index];
					
					// Make sure it is the correct zip file
					if(String.Compare(Path.GetExtension(soucePathName), ".zip", true) == 0)
						{
						var destinationPathName = Path.Combine(newUpdateDirectory, Path.GetFileName(soucePathName));
						File.Copy(soucePathName, destinationPathName, true);
						}
					}

				Console.WriteLine("OK");
				return true;
				}
			catch(Exception ex)
				{
				Console.WriteLine(ex.Message);
				return false;
				}
			}

		/// <summary>
		/// Returns true when the zip is absent or every entry was placed; Main does not look at the
		/// result.
		/// </summary>
		private static bool processReplacementFiles(ref bool rebootRequired)
			{
			bool allFilesMoved = true;
			byte[] buffer = new byte[8096];

			// Look for the zip file
			var zipFileName = Path.Combine(getAppPath(), Settings.Default.ReplacementFilesName);
			if(!File.Exists(zipFileName))
				{
				// No work to do.
				return true;
				}

			Console.Write("Processing Replacement Files: ");
			ZipFile zipFile = null;
			// Errors from opening or iterating the archive, or from resolving an entry's path,
			// land in the outer catch and end the remaining entries; only extraction errors are
			// caught per entry.
			try
				{
				using(FileStream fileStream = File.OpenRead(zipFileName))
					{
					zipFile = new ZipFile(fileStream);
					foreach(ZipEntry zipEntry in zipFile)
						{
						string fileToWriteTo = combineWithinBase(@"c:\", zipEntry.Name);
						if(fileToWriteTo == null)
							{
							Console.WriteLine(" - Skipping entry outside target folder: " + zipEntry.Name);
							allFilesMoved = false;
							continue;
							}
						// A folder entry only makes its folder; a file's folder is made before it is
						// written.
						if(zipEntry.IsDirectory)
							{
							Directory.CreateDirectory(fileToWriteTo);
							continue;
							}
						// Each file is unpacked beside its target with a ".new" suffix, and
						// MoveFile then copies it over the target or schedules the move for the
						// next boot, which sets rebootRequired.
						string fileToWriteFrom = fileToWriteTo + ".new";
						try
							{
							Directory.CreateDirectory(Path.GetDirectoryName(fileToWriteTo));
							if(File.Exists(fileToWriteFrom))
								File.Delete(fileToWriteFrom);

							Stream inputStream = zipFile.GetInputStream(zipEntry);
							using(FileStream outputStream = File.Create(fileToWriteFrom))
								{
								int numBytesToWrite = 0;
								do
									{
									numBytesToWrite = inputStream.Read(buffer, 0, buffer.Length);
									if(numBytesToWrite > 0)
										outputStream.Write(buffer, 0, numBytesToWrite);
									}
								while(numBytesToWrite > 0);
								}
							}
						catch(Exception ex)
							{
							Console.WriteLine(" - Exception unpacking {0}: {1}", Path.GetFileName(fileToWriteTo), ex.Message);
							allFilesMoved = false;
							}

						if(ExtractedFileProcessor.MoveFile(fileToWriteFrom, fileToWriteTo, ref rebootRequired) == false)
							{
							Console.WriteLine(" - Failed to move file: "+Path.GetFileName(fileToWriteTo));
							allFilesMoved = false;
							}
						}
					}
				}
			catch(Exception ex)
				{
				Console.WriteLine(" - Exception in main loop: "+ex.Message);
				allFilesMoved = false;
				}
			finally
				{
				if(zipFile != null)
					{
					zipFile.Close();
					zipFile = null;
					}
				}

			return allFilesMoved;
			}

		/// <summary>
		/// Resolves entryName under basePath and returns null if the result lands outside it. The
		/// trailing separator stops a base like c:\app from matching c:\apple. Example: entry
		/// "d:\x.dll" is rooted, so Path.Combine returns it unchanged, it does not start with "c:\"
		/// and null comes back.
		/// </summary>
		private static string combineWithinBase(string basePath, string entryName)
			{
			string baseFull = Path.GetFullPath(basePath);
			if(!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseFull += Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(baseFull, entryName));
			if(!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
				return null;
			return fullPath;
			}

		/// <summary>
		/// The folder of the running executable, where the installer, the replacement zip and the
		/// Version zips are looked up.
		/// </summary>
		private static string getAppPath()
			{
			return (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
			}
		}
	}
