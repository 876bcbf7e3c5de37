/*
 * Saves an object's own public state to an XML file with RegularXmlSerializer and reads it back.
 * Both directions use the object's concrete runtime type, so derived settings classes keep their
 * fields. Save and Load without arguments use FileName, which falls back to the derived class's
 * DefaultFileName. The one-argument overloads remember the path they were given. Failures are
 * traced as warnings and reported as false rather than thrown, and IsSaving and IsLoading are true
 * only while the matching operation runs.
 */
using System;
using System.IO;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;

namespace FenvoRix
{
    public abstract class SettingsFile
    {
        [RegularXmlSerializable(false)]
        public abstract string DefaultFileName { get; }

        private string fileName;

        [RegularXmlSerializable(false)]
        public bool IsLoading { get; private set; }

        [RegularXmlSerializable(false)]
        public bool IsSaving { get; private set; }

        [RegularXmlSerializable(false)]
        public string FileName
        {
            get
            {
                // An unset or empty name is replaced by DefaultFileName and kept, so later reads
                // return the same path.
                if (string.IsNullOrEmpty(fileName))
                    fileName = DefaultFileName;
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public bool Save()
        {
            return Save(FileName);
        }

        public virtual bool Save(string fileName)
        {
            // The path is stored before the attempt, so a failed save still changes FileName.
            FileName = fileName;
            try
            {
                IsSaving = true;
                return RegularXmlSerializer.Serialize(fileName, this.GetType(), this, true);
            }
            catch (Exception e)
            {
                TraceQueue.Trace(string.Format("{0} serializing: {1}.  {2}", e.GetType().Name, fileName, e.Message), TracingLevel.Warning, this);
                return false;
            }
            finally
            {
                IsSaving = false;
            }
        }

        public bool Load()
        {
            return Load(FileName);
        }

        public virtual bool Load(string fileName)
        {
            try
            {
                // A missing file is created from the current in-memory values and counts as a
                // successful load whatever Save returns; IsLoading stays false on this path.
                if (!File.Exists(fileName))
                {
                    Save(fileName);
                    return true;
                }

                IsLoading = true;
                FileName = fileName;
                // The current instance is passed as the target, together with its runtime type.
                RegularXmlSerializer.Deserialize(fileName, this.GetType(), this, true);
                return true;
            }
            catch (Exception e)
            {
                TraceQueue.Trace(string.Format("{0} deserializing: {1}.  {2}", e.GetType().Name, fileName, e.Message), TracingLevel.Warning, this);
                return false;
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
