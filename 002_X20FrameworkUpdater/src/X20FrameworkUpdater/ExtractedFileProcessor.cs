using System;
using System.IO;
using NetFramework2Updater;

namespace X20FrameworkUpdater
	{
	/// <summary>
	/// Helpers for extracted files: reads the ProductVersion resource and puts an extracted ".new"
	/// file in place of its target.
	/// </summary>
	public static class ExtractedFileProcessor
		{
		/// <summary>
		/// Returns null when the file is missing, has no version resource, or any call throws, so
		/// callers get no error detail.
		/// </summary>
		public static unsafe string GetVersion(string fileName)
			{
			try
				{
				if(!System.IO.File.Exists(fileName)) return null;

				int handle;
				int size = Win32Imports.GetFileVersionInfoSize(fileName, out handle);
				if(size <= 0) return null;
				byte[] infoBuffer = new byte[size];

				if(!Win32Imports.GetFileVersionInfo(fileName, handle, size, infoBuffer))
					return null;

				short* outval = null;
				uint len = 0;
				if(!Win32Imports.VerQueryValue(infoBuffer, @"\VarFileInfo\Translation", out outval, out len))
					return null;

				string outvalstr;
				// The translation entry is two 16-bit values (language, code page), each formatted
				// as four hex digits to build the StringFileInfo path.
				string infoQuery = @"\StringFileInfo\" + (*outval).ToString("X4") + (*(outval + 1)).ToString("X4") + @"\ProductVersion";
				if(!Win32Imports.VerQueryValue(infoBuffer, infoQuery, out outvalstr, out len))
					return null;

				return outvalstr;
				}
			catch(Exception)
				{
				return null;
				}
			}

		/// <summary>
		/// Returns false unless the extracted file exists; a file in the archive with no current
		/// copy on disk is installed as new.
		/// </summary>
		public static bool MoveFile(string tempFileName, string targetFileName, ref bool restartRequired)
			{
			if(!File.Exists(tempFileName))
				return false;

			if(File.Exists(targetFileName))
				{
				var currentVersion = GetVersion(targetFileName);
				var updateVersion = GetVersion(tempFileName);
				// Equal versions count as success and leave the ".new" file in place; a target
				// with no version resource is always replaced.
				if(currentVersion != null && String.Compare(currentVersion, updateVersion) == 0)
					return true;
				}

			try
				{
				File.Copy(tempFileName, targetFileName, true);
				File.Delete(tempFileName);
				return true;
				}
			catch
				{
				// Attempt restart with delete flags
				try
					{
					// When the copy fails, usually because the target is locked, the move is
					// queued for the next boot and the caller is told to restart.
					var deleteFlags = (int)DeleteFlags.MoveOnReboot | (int)DeleteFlags.ReplaceExisting;
					bool success = Win32Imports.MoveFileEx(tempFileName, targetFileName, deleteFlags);
					if(success)
						restartRequired = true;
					return success;
					}
				catch
					{
					return false;
					}
				}
			}
		}
	}
