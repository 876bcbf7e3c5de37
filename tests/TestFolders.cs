using System;
using System.Diagnostics;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
	/// <summary>Tests that change the process's current directory run one at a time.</summary>
	[CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
	public class CurrentDirectoryCollection { }

	/// <summary>Temporary folders, zips and program runs for the updater tests.</summary>
	static class TestFolders
	{
		public static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "vista-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>Writes a zip of the given entries (name, text); names ending in .sh or .bat are marked executable.</summary>
		public static void WriteZip(string zipPath, params string[][] entries)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
			using (var zos = new ZipOutputStream(File.Create(zipPath)))
			{
				foreach (var e in entries)
				{
					var entry = new ZipEntry(e[0]) { DateTime = DateTime.Now };
					if (e[0].EndsWith(".sh") || e[0].EndsWith(".bat"))
					{
						entry.HostSystem = (int)HostSystemID.Unix;
						entry.ExternalFileAttributes = 0x81ED << 16;   // regular file, rwxr-xr-x
					}
					zos.PutNextEntry(entry);
					byte[] data = System.Text.Encoding.ASCII.GetBytes(e[1]);
					zos.Write(data, 0, data.Length);
					zos.CloseEntry();
				}
			}
		}

		/// <summary>Copies a program and the libraries beside it into a folder of its own.</summary>
		public static string CopyProgram(string programPath, string folder)
		{
			string from = Path.GetDirectoryName(programPath);
			foreach (string file in Directory.GetFiles(from))
				if (file.EndsWith(".dll") || file.EndsWith(".so") || file == programPath || file == programPath + ".config")
					File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
			return Path.Combine(folder, Path.GetFileName(programPath));
		}

		/// <summary>How a .NET program is started under mono in a working folder, with Mono's registry (HKEY_LOCAL_MACHINE through MONO_REGISTRY_PATH, HKEY_CURRENT_USER under HOME) kept in that folder.</summary>
		public static ProcessStartInfo StartInfo(string programPath, string workingDirectory)
		{
			var info = new ProcessStartInfo("mono", "\"" + programPath + "\"")
			{
				WorkingDirectory = workingDirectory,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(workingDirectory, "registry");
			info.EnvironmentVariables["HOME"] = workingDirectory;
			return info;
		}

		/// <summary>Runs a .NET program under mono in a working folder; returns its exit code and output.</summary>
		public static int Run(string programPath, string workingDirectory, out string output, int timeoutMs = 60000)
		{
			var info = StartInfo(programPath, workingDirectory);
			using (var process = Process.Start(info))
			{
				var stdout = process.StandardOutput.ReadToEndAsync();
				var stderr = process.StandardError.ReadToEndAsync();
				if (!process.WaitForExit(timeoutMs))
				{
					process.Kill();
					throw new TimeoutException(programPath + " did not end: " + stdout.Result);
				}
				output = stdout.Result + stderr.Result;
				return process.ExitCode;
			}
		}
	}
}
