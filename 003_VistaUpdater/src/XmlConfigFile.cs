/*
 * Lets config classes keep settings in a DataSet and move it to and from an XML file. Subclasses
 * implement LoadFromFile and SaveToFile on top of the protected helpers. Tables and columns are
 * added before rows, LoadDataSet and SaveDataSet do the file reads and writes, and GetTable,
 * GetRow, GetValue and GetEnum read back with null or a default where a lookup fails.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

/*
 * Base class that converts values to and from a dataset object
 */
namespace Vista.Updater
{
    [Serializable]
    public abstract class XmlConfigFile
    {
        /// <summary>
        /// Used exactly as the subclass passes it; no path is resolved here.
        /// </summary>
        protected String fileName;
        protected DataSet dataSet;

        abstract public bool LoadFromFile();
        abstract public bool SaveToFile();

        public XmlConfigFile(String fileName)
        {
            this.fileName = fileName;
            dataSet = new DataSet("DataSet");
        }

        /// <summary>
        /// A failed lookup (null row, unknown column) and a DBNull value both give defaultValue.
        /// </summary>
        protected object GetValue(DataRow row, string name, object defaultValue)
        {
            object value = null;
            try
            {
                value = row[name];
            }
            catch
            {
                value = defaultValue;
            }

            if (value == DBNull.Value)
                return defaultValue;

            return value;
        }

        /// <summary>
        /// enumType must be a name Type.GetType can resolve. A missing column, DBNull or text that
        /// does not parse gives defaultValue.
        /// </summary>
        protected object GetEnum(DataRow row, string name, string enumType, object defaultValue)
        {
            object value = null;

            try
            {
                value = Enum.Parse(Type.GetType(enumType), (string)row[name]);
            }
            catch
            {
                value = defaultValue;
            }

            if (value == DBNull.Value)
                return defaultValue;

            return value;
        }

        protected void AddTable(DataTable dataTable)
        {
            if (dataSet == null || dataTable == null)
                return;

            dataSet.Tables.Add(dataTable);
        }

        protected void AddField(DataTable dataTable, string name, Type type)
        {
            if (dataTable == null || name == null)
                return;

            dataTable.Columns.Add(name, type);
        }

        protected DataTable GetTable(string name)
        {
            DataTable table = null;
            try
            {
                // The string indexer of the table collection returns null for an unknown name.
                table = dataSet.Tables[name];
            }
            catch
            { 
            }

            return table;
        }

        protected DataSet LoadDataSet(string configFile)
        {
            if (dataSet == null || !File.Exists(configFile))
                return null;

            // Clear empties rows but keeps tables, so ReadXml can merge into an old schema unless
            // the caller removed the tables first.
            dataSet.Clear();

            try
            {
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(configFile, settings))
                    dataSet.ReadXml(reader, XmlReadMode.Auto);
            }
            catch
            {
            }

            return dataSet;
        }

        protected bool SaveDataSet(string configFile)
        {
            if (configFile == null || dataSet == null)
                return false;

            try
            {
                // Overwrites any existing file at that path.
                dataSet.WriteXml(configFile, XmlWriteMode.WriteSchema);

                return true;
            }
            catch
            {
                return false;
            }
        }

        protected DataRow GetRow(DataTable table, int index)
        {
            DataRow row = null;

            try
            {
                // A null table or an out-of-range index gives null.
                row = table.Rows[index];
            }
            catch
            { }

            return row;
        }

        /// <summary>
        /// Clears the dataset, does not modify the existing file.
        /// </summary>
        public void Clear()
        {
            // Removing the tables lets a subclass add them again under the same names.
            dataSet.Tables.Clear();
            dataSet.Clear();
        }
    }
}
