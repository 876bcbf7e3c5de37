/*
 * Holds the updater's start-up settings (update, processed-update and build folders, the current
 * build folder name and the executable name) as public fields. It stores them as one row of an
 * "AppStart" table through the dataset helpers of XmlConfigFile. The file sits in the process's
 * current working directory. CreateAppStartFile fills in defaults, picks the newest build folder
 * and saves. LoadFromFile reads the row back into the fields, and SaveToFile rebuilds the table
 * from the fields and writes it with its schema.
 */
using System;
using System.IO;
using System.Data;

namespace Vista.Updater
{
    public class AppStartConfigFile : XmlConfigFile
    {        
        public string UpdateRoot;
        public string UpdatesProcessedDirectory;
        public string UpdateDirectory;
        public string BuildRoot;
        /// <summary>
        /// A folder name under BuildRoot, such as one matching the "Version *" pattern, not a full
        /// path; callers join the two.
        /// </summary>
        public string CurBuild;
        public string AppExecutable;

        /// <summary>
        /// Read on every access, so the config path follows any change to the working directory
        /// made between loading and saving.
        /// </summary>
        public string MyPath
        {
            get
            {
                return Directory.GetCurrentDirectory();
            }
        }

        public string ConfigFileFullName
        {
            get
            {
                return Path.Combine(MyPath, fileName);
            }
        }

        public bool ConfigFileExists
        {
            get
            {
                // An existing but zero-length file counts as missing.
                if (File.Exists(ConfigFileFullName) && (new FileInfo(ConfigFileFullName)).Length > 0)
                    return true;

                return false;
            }
        }

        public AppStartConfigFile(String fileName) : base(fileName)
        { 
        }

        public void CreateAppStartFile()
        {
            // Defaults depend on which install folder exists; any machine without the first folder
            // gets the second set.
            if (Directory.Exists(@"c:\Applications\CricketServer"))
            {
                UpdateRoot = @"Applications\CricketServer\";
                BuildRoot = @"C:\Applications\CricketServer\";
                AppExecutable = "CricketServer.exe";
            }
            else
            {
                UpdateRoot = @"Applications\SpyderServer\";
                BuildRoot = @"C:\Applications\SpyderServer\";
                AppExecutable = "Vista.Spider.Server.exe";
            }

            UpdatesProcessedDirectory = @"C:\Applications\UpdatesProcessed\";
            UpdateDirectory = @"C:\Applications\NewUpdate\";
            // Used as the value when BuildRoot is missing or holds no "Version *" folder.
            CurBuild = "Version 0.0.0";

            // Chooses by latest creation time, not by the version text in the name: if "Version
            // 2.0" exists and "Version 1.9" was created after it, CurBuild becomes "Version 1.9".
            if (Directory.Exists(BuildRoot))
            {
                DateTime maxDt = DateTime.MinValue;
                var buildDirs = Directory.GetDirectories(BuildRoot, "Version *");
                for (int i = 0; i < buildDirs.Length; i++)
                {
                    var cur = buildDirs[i];
                    var dir = new DirectoryInfo(cur);

                    // Strict greater-than: when creation times tie, the folder GetDirectories
                    // returned first is kept.
                    if (dir.CreationTime > maxDt)
                    {
                        maxDt = dir.CreationTime;
                        CurBuild = dir.Name;
                    }
                }
            }

            // SaveToFile catches its own errors; its boolean result is discarded here.
            SaveToFile();
        }

        public override bool LoadFromFile()
        {
            try
            {
                // Dropping the existing tables makes ReadXml rebuild the schema from the file
                // instead of merging into an earlier load.
                Clear();

                // Null comes back only when the file is missing. A file that fails to parse still
                // returns the emptied dataset, and GetTable then yields null.
                if (LoadDataSet(ConfigFileFullName) == null)
                    return false;

                const String tableName = "AppStart";
                DataTable table = GetTable(tableName);

                if (table == null)
                    return false;

                // If the table has no rows, GetRow returns null. Each GetValue below then catches
                // the failed lookup and falls back to "", so the load still returns true with
                // blank fields.
                DataRow row = GetRow(table, 0);

                UpdateRoot = (string)GetValue(row, "UpdateRoot", "");
                UpdatesProcessedDirectory = (string)GetValue(row, "UpdatesProcessedDirectory", "");
                UpdateDirectory = (string)GetValue(row, "UpdateDirectory", "");
                BuildRoot = (string)GetValue(row, "BuildRoot", "");
                CurBuild = (string)GetValue(row, "CurBuild", "");
                AppExecutable = (string)GetValue(row, "AppExecutable", "");

                return true;
            }
            catch
            {
                return false;
            }
        }

        // Write to file.
        public override bool SaveToFile()
        {
            try
            {
                // Required before rebuilding: adding a second table named "AppStart" would throw,
                // and the catch would turn that into false.
                Clear();

                DataTable tAppStart = new DataTable("AppStart");
                AddField(tAppStart, "UpdateRoot", Type.GetType("System.String"));
                AddField(tAppStart, "UpdatesProcessedDirectory", Type.GetType("System.String"));
                AddField(tAppStart, "UpdateDirectory", Type.GetType("System.String"));
                AddField(tAppStart, "BuildRoot", Type.GetType("System.String"));
                AddField(tAppStart, "CurBuild", Type.GetType("System.String"));
                AddField(tAppStart, "AppExecutable", Type.GetType("System.String"));

                AddTable(tAppStart);

                DataRow drNew = tAppStart.NewRow();
                drNew["UpdateRoot"] = UpdateRoot;
                drNew["UpdatesProcessedDirectory"] = UpdatesProcessedDirectory;
                drNew["UpdateDirectory"] = UpdateDirectory;
                drNew["BuildRoot"] = BuildRoot;
                drNew["CurBuild"] = CurBuild;
                drNew["AppExecutable"] = AppExecutable;
                tAppStart.Rows.Add(drNew);

                // The schema is written inline so that LoadDataSet's Auto read mode restores the
                // string columns.
                return SaveDataSet(ConfigFileFullName);
            }
            catch
            {
                return false;
            }
        }
    }
}
