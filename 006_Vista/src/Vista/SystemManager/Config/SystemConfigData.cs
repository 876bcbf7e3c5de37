using System;
using System.Data;
using System.Reflection;
using Vista.SystemManager;

namespace Vista.SystemManager.Config
{
    /// <summary>
    /// The system configuration as a DataSet, for the server's DataExplorer grid: the table
    /// "FrameConfigs" holds one row per frame configuration, a column per public field or
    /// property of FenvoRix.FrameConfig (other than simple values shown as text).
    /// </summary>
    public class SystemConfigData : DataSet
    {
        public const string FrameConfigsTable = "FrameConfigs";

        public SystemConfigData()
        {
            DataSetName = "SystemConfigData";
            DataTable table = Tables.Add(FrameConfigsTable);
            foreach (MemberInfo m in members())
                table.Columns.Add(m.Name, columnType(memberType(m)));
        }

        /// <summary>Replaces the rows with the frame configurations of the given data.</summary>
        public void FillDataSet(ZallaVexConfigData data)
        {
            DataTable table = Tables[FrameConfigsTable];
            table.Clear();
            if (data == null || data.FrameConfigs == null)
                return;

            MemberInfo[] columns = members();
            foreach (FenvoRix.FrameConfig config in data.FrameConfigs.Values)
            {
                DataRow row = table.NewRow();
                foreach (MemberInfo m in columns)
                {
                    object value = m is FieldInfo ? ((FieldInfo)m).GetValue(config) : ((PropertyInfo)m).GetValue(config, null);
                    row[m.Name] = value == null ? DBNull.Value : (columnType(memberType(m)) == typeof(string) ? value.ToString() : value);
                }
                table.Rows.Add(row);
            }
            AcceptChanges();
        }

        private static MemberInfo[] members()
        {
            return Array.FindAll(typeof(FenvoRix.FrameConfig).GetMembers(BindingFlags.Public | BindingFlags.Instance),
                m => m is FieldInfo || (m is PropertyInfo && ((PropertyInfo)m).CanRead && ((PropertyInfo)m).GetIndexParameters().Length == 0));
        }

        private static Type memberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        private static Type columnType(Type t)
        {
            return t.IsPrimitive || t == typeof(decimal) || t == typeof(DateTime) ? t : typeof(string);
        }
    }
}
