using System;
using System.Reflection;
using System.IO;

namespace FenvoRix
{
	/// <summary>
	/// VersionPathUtility helps to abstract retrieval of the local application version from the
	/// location of the executed application.  
	/// 
	/// In the new way to deploy Servers and Clients, paths the binaries are deployed to are tagged with their version since binaries
	/// for each version implement specific version of the protocols for specific versions of hardware and firmware.  Therefore,
	/// when viewing the paths in explorer, directories in the format d.d.d are noticed.
	/// </summary>
	public class VersionPathUtility
	{
		/// <summary>
		/// Filled once by the static constructor from the install folder name; each stays 0 when
		/// the name cannot be parsed.
		/// </summary>
		public static readonly int LocalMajor = 0;
		public static readonly int LocalMinor = 0;
		public static readonly int LocalBuild = 0;

		static VersionPathUtility()
		{
		    string applicationDirectory = GetApplicationPath();

		    //  extract out the last directory from the path.
		    FileInfo fileInfo = new FileInfo(applicationDirectory);
		    // The path ends with a separator, so FileInfo's Directory is the install folder
		    // itself; for C:\App\3.2.1\ that gives "3.2.1".
		    string directoryName = fileInfo.Directory.Name;

		    ParseVersionFromString(directoryName, out LocalMajor, out LocalMinor, out LocalBuild);
		}

		/// <summary>
		/// Get the local version from the path that the Vista.Net.Server is running at
		/// </summary>
		/// <param name="Major"></param>
		/// <param name="Minor"></param>
		/// <param name="Build"></param>
		public static void GetLocalVersion(out int Major, out int Minor, out int Build)
		{
			Major = LocalMajor;
			Minor = LocalMinor;
			Build = LocalBuild;
		}

		/// <summary>
		/// Gets the Major.Minor.Build version; its text is "Major.Minor.Build".
		/// </summary>
		public static Version GetLocalVersion()
		{
			return new Version(LocalMajor, LocalMinor, LocalBuild);
		}

		/// <summary>
		/// Gets the "Major.Minor.Build" version.
		/// </summary>
		public static string GetLocalVersionText()
		{
			return string.Format("{0}.{1}.{2}",LocalMajor, LocalMinor,LocalBuild);
		}

		/// <summary>
		/// Gets the path to execute Vista.Net.Server from
		/// </summary>
		public static string GetApplicationPath()
		{
			Assembly thisAssembly = Assembly.GetExecutingAssembly();
			return Path.GetDirectoryName(thisAssembly.Location) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Parses a Major Minor version number from the passed in string.
		/// </summary>
		public static void ParseVersionFromString(string directory, out int major, out int minor, out int build)
		{
			major = 0;
			minor = 0;
			build = 0;

			if(string.IsNullOrEmpty(directory))
				return;

			if(Path.IsPathRooted(directory))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(directory);
				directory = directoryInfo.Name;
			}

			// For "v3.2.15b" the digits kept are 3, 2 and 15. Names with fewer than two
			// dot-separated parts leave all three at 0.
			string[] dNumbers = directory.Split('.');
			if(dNumbers.Length >= 2)
			{
				string majorString = string.Empty;
				foreach(char c in dNumbers[0])
				{
					if(Char.IsNumber(c))
						majorString += c;
				}

				string minorString = string.Empty;
				foreach(char c in dNumbers[1])
				{
					if(Char.IsNumber(c))
						minorString += c;
				}
				
				string buildString = string.Empty;
				if (dNumbers.Length >= 3)
				{
					foreach (char c in dNumbers[2])
					{
						if (Char.IsNumber(c))
							buildString += c;
					}
				}

				// Major and minor must both hold digits or nothing is set; build is optional and
				// stays 0.
				if (majorString.Length > 0 && minorString.Length > 0)
				{
					major = Int32.Parse(majorString);
					minor = Int32.Parse(minorString);

					if (!string.IsNullOrEmpty(buildString))
					{
						build = Int32.Parse(buildString);
					}
				}
			}
		}
	}
}
