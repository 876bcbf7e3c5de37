/*
 * Compares and replaces files for the replacement-file step. When a target cannot be overwritten
 * now, it falls back to a move that Windows performs later. FilesAreSame runs cheap tests first
 * (existence, length, product version) before comparing bytes. CopyFile stages the source in a
 * temp file and passes it to MoveFile, which overwrites the target directly or schedules the move
 * and reports that through restartRequired. In that case the temp file is left in place for the
 * pending move.
 */
using System;
using System.IO;

namespace Vista.Updater
{
    public static class ExtractedFileProcessor
    {
        public static bool FilesAreSame(string file1, string file2)
        {
            // A file missing on either side counts as different.
            if (!File.Exists(file1) || !File.Exists(file2))
                return false;

            var fi1 = new FileInfo(file1);
            var fi2 = new FileInfo(file2);

            if (fi1.Length != fi2.Length)
                return false;

            // Files without a version resource give null on both sides; String.Compare treats two
            // nulls as equal, so these go on to the byte comparison.
            var v1 = getVersion(file1);
            var v2 = getVersion(file2);

            if (String.Compare(v1, v2, true) != 0)
                return false;

            // Both files are read fully into memory; lengths already matched above.
            byte[] b1 = File.ReadAllBytes(file1);
            byte[] b2 = File.ReadAllBytes(file2);
            if (b1.Length != b2.Length)
                return false;
            for (int i = 0; i < b1.Length; i++)
                if (b1[i] != b2[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Reads the ProductVersion string from the version resource, using the first language and
        /// code-page pair in the translation table. Any failure gives null.
        /// </summary>
        private static string getVersion(string fileName)
        {
            if (!File.Exists(fileName))
                return null;

            try
            {
                int handle;
                int size = Win32Imports.GetFileVersionInfoSize(fileName, out handle);

                if (size <= 0)
                    return null;

                byte[] buffer = new byte[size];

                if (!Win32Imports.GetFileVersionInfo(fileName, handle, size, buffer))
                    return null;

                unsafe
                {
                    short* langPtr;
                    uint len;

                    if (!Win32Imports.VerQueryValue(buffer, "\\VarFileInfo\\Translation", out langPtr, out len))
                        return null;

                    // Each 16-bit value becomes four hex digits, e.g. 0x0001 and 0x0002 give
                    // "\StringFileInfo\00010002\ProductVersion".
                    String langStr = string.Format("\\StringFileInfo\\{0:X4}{1:X4}\\ProductVersion", *langPtr, *(langPtr + 1));
                    string retValue;
                    uint retLen;

                    if (!(Win32Imports.VerQueryValue(buffer, langStr, out retValue, out retLen)))
                        return null;

                    return retValue;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the source to a temp file first, so the source stays untouched and MoveFile
        /// consumes only the copy. The result is MoveFile's result.
        /// </summary>
        public static bool CopyFile(string sourceFileName, string targetFileName, ref bool restartRequired)
        {
            if (!File.Exists(sourceFileName))
                return false;

            // GetTempFileName creates an empty file, which is why the copy below must overwrite.
            string tempFileName = Path.GetTempFileName();
            bool moveRequired = false;


            try
            {
                File.Copy(sourceFileName, tempFileName, true);
                var retValue = MoveFile(tempFileName, targetFileName, ref moveRequired);

                if (moveRequired)
                    restartRequired = true;

                return retValue;
            }
            catch
            {
                return false;
            }
            finally
            {
                try
                {
                    // The temp file is kept while a move is pending, because it is that move's
                    // source.
                    if (!moveRequired && File.Exists(tempFileName))
                        File.Delete(tempFileName);
                }
                catch 
                { 
                }
            }
        }

        /// <summary>
        /// Returns true without copying when the target is already identical. Otherwise it clears a
        /// read-only target, overwrites it and deletes the source.
        /// </summary>
        public static bool MoveFile(string sourceFileName, string targetFileName, ref bool restartRequired)
        {
            if (!File.Exists(sourceFileName))
                return false;

            if (File.Exists(targetFileName))
            {
                if (FilesAreSame(sourceFileName, targetFileName))
                    return true;
            }

            try
            {
                FileAttributes fa = File.Exists(targetFileName) ? File.GetAttributes(targetFileName) : FileAttributes.Normal;
                if ((fa & FileAttributes.ReadOnly) > 0)
                {
                    fa = fa & ~FileAttributes.ReadOnly;
                    File.SetAttributes(targetFileName, fa);
                }

                File.Copy(sourceFileName, targetFileName, true);
                File.Delete(sourceFileName);
                return true;
            }
            catch
            { 
            }

            // Reached when the direct copy throws, e.g. the target is locked. The MoveFileEx
            // result is folded into restartRequired, and that flag is what the method returns.
            try
            {
                int flags = 5;
                var retValue = Win32Imports.MoveFileEx(sourceFileName, targetFileName, flags);
                restartRequired = restartRequired || retValue;
                return restartRequired;
            }
            catch
            {
                return false;
            }
        }
    }
}
