/*
 * Shows a SpiderTest dataset in a hierarchical grid, lets the user enable or disable tests and
 * modules by checking rows, and runs the enabled tests on a BackgroundWorker. Startup must be
 * called first: it stores the system manager and dataset, subscribes to test progress and fills
 * the grid. Toolbar clicks are dispatched by command key in one handler. Run and Step start the
 * worker, and Stop clears a flag shared with the worker loop. The USB interrupt monitor is shut
 * down for the whole run and restarted when the worker completes, after which UpdateFromModules is
 * called on the dataset.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Vista.SystemManager;
using Vista.SystemManager.Spider.TestModules;
using Vista.HAL.Spider;
using Vista.SystemManager.TestModules;

namespace Vista.Controls.Diagnostics {
    public partial class ModuleTestControl : UserControl {
        #region Defines

        #endregion
        #region Members

        /// <summary>
        /// Both stay null until Startup; RefreshGrid returns early while either is null, but the
        /// grid and command handlers use them without that check, so Startup must run before the
        /// user can interact.
        /// </summary>
        private SystemMgr sys;
        private SpiderTest ds;
        /// <summary>
        /// running is written on the UI thread (Stop, Step, completion) and read by the worker
        /// loop; runOnce makes the loop end after a single pass.
        /// </summary>
        bool running;
        bool runOnce;

        #endregion
        #region Constructors

        public ModuleTestControl() {
            InitializeComponent();
        }
        #endregion
        #region Properties

        public bool Hierarchical {
            get { return grid.Hierarchical; }
            set { grid.Hierarchical = value; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each call adds one more TestProgress handler, so calling Startup twice on the same
        /// dataset reports every progress value twice.
        /// </summary>
        public void Startup(SystemMgr sys, SpiderTest ds) {
            this.sys = sys;
            this.ds = ds;
            status.Panels["message"].Text = "Ready";
            status.Panels["progress"].ProgressBarValue = 0;
            ds.TestProgress += new TestProgressHandler(ds_TestProgress);
            RefreshGrid();
        }

        /// <summary>
        /// Routes dataset progress through the worker so runTest_ProgressChanged updates the status
        /// bar on the UI thread; the designer sets WorkerReportsProgress to allow this.
        /// </summary>
        void ds_TestProgress(SpiderTest sender, Int32 percentDone) {
            runTest.ReportProgress(percentDone);
        }

        public void RefreshGrid() {
            if(sys == null || ds == null)
                return;
            ds.FillFromTesterData(sys);
            // The source and member are set again after the refill so the grid binds to the
            // refreshed ModuleInfo rows.
            grid.DataSource = ds;
            grid.DataMember = "ModuleInfo";
            grid.ExpandRecords();
            grid.CollapseRecords();
        }

        /// <summary>
        /// A null Row means the header checkbox was toggled, so every test is set to the new state
        /// through the dataset; otherwise the row is handled as a test row or a module row.
        /// </summary>
        private void grid_RowCheckStateChanged(object sender, RowCheckStateChangeEventArgs e) {
            Boolean check = e.CheckState == RowCheckState.Checked;
            if(e.Row == null) {
                ds.EnableAllTests(sys, check);
                return;
            }
            GridEXRow gridRow = e.Row;
            if(gridRow == null)
                return;
            DataRowView dataRowView = gridRow.DataRow as DataRowView;
            if(dataRowView == null)
                return;
            SpiderTest.TestElementsRow rowTest = dataRowView.Row as SpiderTest.TestElementsRow;
            if(rowTest != null) {
                rowTest.Enabled = check;
                ds.UpdateElementFromDataRow(rowTest);
            } else {
                SpiderTest.ModuleInfoRow rowModule = dataRowView.Row as SpiderTest.ModuleInfoRow;
                if(rowModule == null)
                    return;
                rowModule.Enabled = check;
                // The module row's PortID selects its board; every element on that board takes the
                // module's new state before UpdateFromModules runs.
                var board = ds.TestModules[rowModule.PortID];
                foreach(var test in board.Elements.Values) {
                    test.Enabled = check;
                }
                ds.UpdateFromModules();
            }
        }

        /// <summary>
        /// Result text for test and sub-result rows: any error gives "Failure" even if runs
        /// succeeded, for example Run_Count 5 and Error_Count 1; no runs and no errors give an
        /// empty cell; otherwise "Pass". Module rows keep their bound text.
        /// </summary>
        private void grid_FormattingRow(object sender, RowLoadEventArgs e) {
            if(sender == null)
                return;
            if(e.Row.RowType == RowType.Record) {
                DataRowView dataRowView = e.Row.DataRow as DataRowView;
                DataRow dataRow = dataRowView.Row;
                if(dataRow is SpiderTest.ModuleInfoRow) {
                    return;
                }
                if(dataRow is SpiderTest.TestElementsRow) {
                    SpiderTest.TestElementsRow rowTest = dataRow as SpiderTest.TestElementsRow;
                    if(rowTest.Error_Count > 0) {
                        e.Row.Cells["Result"].Text = "Failure";
                        return;
                    }
                    if(rowTest.Run_Count == 0) {
                        e.Row.Cells["Result"].Text = String.Empty;
                        return;
                    }
                    e.Row.Cells["Result"].Text = "Pass";
                }
                if(dataRow is SpiderTest.SubResultsRow) {
                    SpiderTest.SubResultsRow rowTest = dataRow as SpiderTest.SubResultsRow;
                    if(rowTest.Error_Count > 0) {
                        e.Row.Cells["Result"].Text = "Failure";
                        return;
                    }
                    if(rowTest.Run_Count == 0) {
                        e.Row.Cells["Result"].Text = String.Empty;
                        return;
                    }
                    e.Row.Cells["Result"].Text = "Pass";
                }
            }
        }

        private void cmd_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
            // The button's checked state and the grid's Hierarchical flag are flipped together so
            // they stay in step.
            if(e.Command.Key == "cmdShowTree") {
                if(e.Command.Checked == Janus.Windows.UI.InheritableBoolean.True) {
                    e.Command.Checked = Janus.Windows.UI.InheritableBoolean.False;
                }
                else
                    e.Command.Checked = Janus.Windows.UI.InheritableBoolean.True;
                Hierarchical = !Hierarchical;
            } else if(e.Command.Key == "cmdExpandAll") {
                grid.ExpandRecords();
            } else if(e.Command.Key == "cmdCollapseAll") {
                grid.CollapseRecords();
            } else if(e.Command.Key == "cmdSelectAll") {
                ds.EnableAllTests(sys, true);
            } else if(e.Command.Key == "cmdDisableAll") {
                ds.EnableAllTests(sys, false);
            } else if(e.Command.Key == "cmdFilterNone") {
                // Existing filters are removed first; the three filter commands pick StoredFilters
                // 2, 1 and 0 of the first child table, so the layout's stored filters must stay in
                // that order.
                grid.RemoveFilters();
                grid.RootTable.ChildTables[0].FilterCondition = grid.RootTable.ChildTables[0].StoredFilters[2];
            } else if(e.Command.Key == "cmdFilterErrors") {
                grid.RemoveFilters();
                grid.RootTable.ChildTables[0].FilterCondition = grid.RootTable.ChildTables[0].StoredFilters[1];
            } else if(e.Command.Key == "cmdFilterEnabled") {
                grid.RemoveFilters();
                grid.RootTable.ChildTables[0].FilterCondition = grid.RootTable.ChildTables[0].StoredFilters[0];
            } else if(e.Command.Key == "cmdTestRun") {
                // RunWorkerAsync throws if the worker is already busy, so a second Run while tests
                // are running is ignored.
                if(!runTest.IsBusy) {
                    runTest.RunWorkerAsync();
                }
            } else if(e.Command.Key == "cmdTestStop") {
                // Stop only clears the flag; the worker finishes its current RunOnce pass before
                // the loop sees it.
                running = false;
            } else if(e.Command.Key == "cmdTestStep") {
                if(!runTest.IsBusy) {
                    runOnce = true;
                    running = true;
                    runTest.RunWorkerAsync();
                }
            } else if(e.Command.Key == "cmdTestReset") {
                ds.ResetTestCounters();
            }

        }

        /// <summary>
        /// Tests run only when sys.HAL is a HALSpider with a USB object; otherwise DoWork returns
        /// at once and the completion handler still runs. The loop ends on Stop, after one pass in
        /// step mode, or on the first exception, including the one thrown when no tests are
        /// enabled.
        /// </summary>
        private void runTest_DoWork(object sender, DoWorkEventArgs e) {
            running = true;
            if(sys != null) {
                HALSpider hal = sys.HAL as HALSpider;
                if(hal != null) {
                    SpiderUSB usb = hal.USB;
                    if(usb != null) {
                        usb.ShutdownInterruptMonitor();
                        while(running) {
                            try {
                                Int32 cnt = ds.GetEnabledCount();
                                if(cnt == 0)
                                    throw new Exception("No Tests Are Enabled");
                                ds.RunOnce(sys);
                                if(runOnce) {
                                    running = false;
                                    runOnce = false;
                                } 
                            } catch(Exception ex) {
                                MessageBox.Show(ex.Message);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised on the UI thread with the percentage passed to ReportProgress.
        /// </summary>
        private void runTest_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            try {
                status.Panels["progress"].ProgressBarValue = e.ProgressPercentage;
            } catch(Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same HAL and USB checks as DoWork, so the interrupt monitor is restarted only
        /// in the case where DoWork shut it down.
        /// </summary>
        private void runTest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            running = false;
            if(sys != null) {
                HALSpider hal = sys.HAL as HALSpider;
                if(hal != null) {
                    SpiderUSB usb = hal.USB;
                    if(usb != null) {
                        usb.StartInterruptMonitor();
                    }
                }
            }
            ds.UpdateFromModules();
        }

        #endregion
    } //End Class
} //End Namespace
