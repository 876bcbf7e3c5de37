/*
 * Builds a typed data set by hand. Each of the four tables gets an auto-incrementing integer ID as
 * its primary key, and each child table has a column holding its parent's ID. Each table overrides
 * the row factory so NewRow returns its own row class, and an Add method fills one new row and
 * appends it. Callers add parents before children, because a child's Add method reads the ID of a
 * parent row it is given.
 */
using System;
using System.Data;
using Vista.SystemManager.TestModules;

namespace Vista.SystemManager.Spider.TestModules
{
    /// <summary>
    /// The results of a Spyder production test as a data set: one TestInfo row for the run, a
    /// ModuleInfo row per board, a TestElements row per test of a board and a SubResults row per
    /// sub-result of a multi-result test. Each child row points at its parent through the
    /// parent's ID column, and the relations let a grid show the rows as a tree.
    /// </summary>
    public partial class SpiderTest : DataSet
    {
        /// <summary>
        /// The tables must be in Tables before the relations are added, since Relations.Add only
        /// accepts columns of tables that belong to this data set.
        /// </summary>
        public SpiderTest()
        {
            DataSetName = "SpiderTest";
            TestInfo = new TestInfoDataTable();
            ModuleInfo = new ModuleInfoDataTable();
            TestElements = new TestElementsDataTable();
            SubResults = new SubResultsDataTable();
            Tables.Add(TestInfo);
            Tables.Add(ModuleInfo);
            Tables.Add(TestElements);
            Tables.Add(SubResults);
            // Relations.Add with a name and two columns also creates constraints: a unique one on
            // the parent ID and a foreign key on the child column. A child's parent ID must then
            // match an existing parent row or be null.
            Relations.Add("TestInfo_ModuleInfo", TestInfo.IDColumn, ModuleInfo.TestInfoIDColumn);
            Relations.Add("ModuleInfo_TestElements", ModuleInfo.IDColumn, TestElements.ModuleInfoIDColumn);
            Relations.Add("TestElements_SubResults", TestElements.IDColumn, SubResults.TestElementsIDColumn);
        }

        /// <summary>Raised while a test pass runs, with the share of the pass done so far.</summary>
        public event TestProgressHandler TestProgress;

        /// <summary>
        /// Set once in the constructor to the same instances added to Tables, so the typed
        /// properties and Tables name the same tables.
        /// </summary>
        public TestInfoDataTable TestInfo { get; private set; }
        public ModuleInfoDataTable ModuleInfo { get; private set; }
        public TestElementsDataTable TestElements { get; private set; }
        public SubResultsDataTable SubResults { get; private set; }

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot leave a null to invoke.
        /// </summary>
        protected void OnTestProgress(int percentDone)
        {
            TestProgressHandler handler = TestProgress;
            if (handler != null)
            {
                handler(this, percentDone);
            }
        }

        /// <summary>
        /// Added first, so ID is column 0 of every table. With seed 1 and the default step of 1,
        /// the first row gets ID 1, the second 2, and so on. As the primary key, it also makes rows
        /// findable by ID and keeps IDs unique.
        /// </summary>
        private static DataColumn idColumn(DataTable table)
        {
            DataColumn id = table.Columns.Add("ID", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            table.PrimaryKey = new DataColumn[] { id };
            return id;
        }

        public class TestInfoDataTable : DataTable
        {
            public TestInfoDataTable() : base("TestInfo")
            {
                IDColumn = idColumn(this);
                Columns.Add("Name", typeof(string));
                Columns.Add("StartTime", typeof(DateTime));
                Columns.Add("EndTime", typeof(DateTime));
                Columns.Add("LoopCount", typeof(int));
                Columns.Add("RunTime", typeof(TimeSpan));
            }

            public DataColumn IDColumn { get; private set; }

            /// <summary>
            /// The cast from NewRow is valid only because NewRowFromBuilder below builds a
            /// TestInfoRow. ID is not passed in; the auto-increment column supplies it, and it can
            /// be read from the returned row.
            /// </summary>
            public TestInfoRow AddTestInfoRow(string name, DateTime startTime, DateTime endTime, int loopCount, TimeSpan runTime)
            {
                TestInfoRow row = (TestInfoRow)NewRow();
                row.Name = name;
                row.StartTime = startTime;
                row.EndTime = endTime;
                row.LoopCount = loopCount;
                row.RunTime = runTime;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder together make the table produce TestInfoRow
            /// objects. CreateInstance makes copies of the table, such as those from Clone or Copy,
            /// again typed TestInfoDataTables.
            /// </summary>
            protected override Type GetRowType() { return typeof(TestInfoRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TestInfoRow(builder); }
            protected override DataTable CreateInstance() { return new TestInfoDataTable(); }
        }

        public class TestInfoRow : DataRow
        {
            internal TestInfoRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each accessor casts the stored value directly, so reading a column still holding
            /// DBNull throws. ID has no setter because the table assigns it.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } }
            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
            public DateTime StartTime { get { return (DateTime)this["StartTime"]; } set { this["StartTime"] = value; } }
            public DateTime EndTime { get { return (DateTime)this["EndTime"]; } set { this["EndTime"] = value; } }
            public int LoopCount { get { return (int)this["LoopCount"]; } set { this["LoopCount"] = value; } }
            public TimeSpan RunTime { get { return (TimeSpan)this["RunTime"]; } set { this["RunTime"] = value; } }
        }

        public class ModuleInfoDataTable : DataTable
        {
            public ModuleInfoDataTable() : base("ModuleInfo")
            {
                IDColumn = idColumn(this);
                Columns.Add("PortID", typeof(int));
                Columns.Add("SerialNumber", typeof(int));
                Columns.Add("ModuleType", typeof(string));
                Columns.Add("HardwareVersion", typeof(int));
                Columns.Add("VirtualHardwareVersion", typeof(int));
                Columns.Add("FirmwareVersion", typeof(int));
                TestInfoIDColumn = Columns.Add("TestInfoID", typeof(int));
                Columns.Add("Enabled", typeof(bool));
            }

            public DataColumn IDColumn { get; private set; }
            public DataColumn TestInfoIDColumn { get; private set; }

            /// <summary>
            /// Only PortID and Enabled have typed properties on ModuleInfoRow; the other columns
            /// are written by name through the indexer.
            /// </summary>
            public ModuleInfoRow AddModuleInfoRow(int portID, int serialNumber, string moduleType, int hardwareVersion,
                int virtualHardwareVersion, int firmwareVersion, TestInfoRow parentTestInfoRow, bool enabled)
            {
                ModuleInfoRow row = (ModuleInfoRow)NewRow();
                row.PortID = portID;
                row["SerialNumber"] = serialNumber;
                row["ModuleType"] = moduleType;
                row["HardwareVersion"] = hardwareVersion;
                row["VirtualHardwareVersion"] = virtualHardwareVersion;
                row["FirmwareVersion"] = firmwareVersion;
                // With no parent given, TestInfoID stays null. The foreign key then accepts the
                // row, but it is not a child of any TestInfo row, so a tree view does not show it
                // under the run.
                if (parentTestInfoRow != null)
                {
                    row["TestInfoID"] = parentTestInfoRow.ID;
                }
                row.Enabled = enabled;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(ModuleInfoRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ModuleInfoRow(builder); }
            protected override DataTable CreateInstance() { return new ModuleInfoDataTable(); }
        }

        public class ModuleInfoRow : DataRow
        {
            internal ModuleInfoRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// SerialNumber, ModuleType and the version columns have no typed getters; read them by
            /// column name.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } }
            public int PortID { get { return (int)this["PortID"]; } set { this["PortID"] = value; } }
            public bool Enabled { get { return (bool)this["Enabled"]; } set { this["Enabled"] = value; } }
        }

        public class TestElementsDataTable : DataTable
        {
            public TestElementsDataTable() : base("TestElements")
            {
                IDColumn = idColumn(this);
                Columns.Add("Test_Name", typeof(string));
                Columns.Add("Error_Count", typeof(int));
                Columns.Add("Run_Count", typeof(int));
                Columns.Add("Enabled", typeof(bool));
                ModuleInfoIDColumn = Columns.Add("ModuleInfoID", typeof(int));
            }

            public DataColumn IDColumn { get; private set; }
            public DataColumn ModuleInfoIDColumn { get; private set; }

            /// <summary>
            /// The enabled flag is stored as given and is not linked to the parent module row's
            /// Enabled. Keeping the two in step is the caller's job.
            /// </summary>
            public TestElementsRow AddTestElementsRow(string testName, int errorCount, int runCount, bool enabled, ModuleInfoRow parentModuleInfoRow)
            {
                TestElementsRow row = (TestElementsRow)NewRow();
                row.Test_Name = testName;
                row.Error_Count = errorCount;
                row.Run_Count = runCount;
                row.Enabled = enabled;
                // A null parent leaves ModuleInfoID null, so the test row belongs to no module in
                // the ModuleInfo_TestElements relation.
                if (parentModuleInfoRow != null)
                {
                    row["ModuleInfoID"] = parentModuleInfoRow.ID;
                }
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(TestElementsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TestElementsRow(builder); }
            protected override DataTable CreateInstance() { return new TestElementsDataTable(); }
        }

        /// <summary>
        /// Error_Count and Run_Count are plain ints with setters, so anyone holding the row, such
        /// as a running test writing its counts, can overwrite them.
        /// </summary>
        public class TestElementsRow : DataRow
        {
            internal TestElementsRow(DataRowBuilder builder) : base(builder) { }

            public int ID { get { return (int)this["ID"]; } }
            public string Test_Name { get { return (string)this["Test_Name"]; } set { this["Test_Name"] = value; } }
            public int Error_Count { get { return (int)this["Error_Count"]; } set { this["Error_Count"] = value; } }
            public int Run_Count { get { return (int)this["Run_Count"]; } set { this["Run_Count"] = value; } }
            public bool Enabled { get { return (bool)this["Enabled"]; } set { this["Enabled"] = value; } }
        }

        public class SubResultsDataTable : DataTable
        {
            public SubResultsDataTable() : base("SubResults")
            {
                IDColumn = idColumn(this);
                // Unlike the other child tables, the parent-ID column comes right after ID.
                // AddSubResultsRow likewise takes the parent row as its first argument.
                TestElementsIDColumn = Columns.Add("TestElementsID", typeof(int));
                Columns.Add("Test_Name", typeof(string));
                Columns.Add("Error_Count", typeof(int));
                Columns.Add("Run_Count", typeof(int));
            }

            public DataColumn IDColumn { get; private set; }
            public DataColumn TestElementsIDColumn { get; private set; }

            /// <summary>
            /// The parent ID is written before the name and counts, but this order has no effect:
            /// the row enters the table, and is checked against the TestElements_SubResults foreign
            /// key, only at Rows.Add.
            /// </summary>
            public SubResultsRow AddSubResultsRow(TestElementsRow parentTestElementsRow, string testName, int errorCount, int runCount)
            {
                SubResultsRow row = (SubResultsRow)NewRow();
                if (parentTestElementsRow != null)
                {
                    row["TestElementsID"] = parentTestElementsRow.ID;
                }
                row.Test_Name = testName;
                row.Error_Count = errorCount;
                row.Run_Count = runCount;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// The same three overrides as the other tables keep NewRow, Clone and Copy producing
            /// SubResultsRow and SubResultsDataTable objects.
            /// </summary>
            protected override Type GetRowType() { return typeof(SubResultsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SubResultsRow(builder); }
            protected override DataTable CreateInstance() { return new SubResultsDataTable(); }
        }

        public class SubResultsRow : DataRow
        {
            internal SubResultsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A sub-result row has no Enabled column; it carries only a name and counts under its
            /// parent test row.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } }
            public string Test_Name { get { return (string)this["Test_Name"]; } set { this["Test_Name"] = value; } }
            public int Error_Count { get { return (int)this["Error_Count"]; } set { this["Error_Count"] = value; } }
            public int Run_Count { get { return (int)this["Run_Count"]; } set { this["Run_Count"] = value; } }
        }
    }
}
