/*
 * Checks the reports window, GraphForm, against data seeded in the shared database, and checks
 * GraphDataCollector's lookups. The constructor stores a computer named graph-host once, with CPU
 * load and network-received log settings and thirteen rows that contain a one-hour gap. Each test
 * then drives the form through FormAccess: it moves items from the available list to the added
 * list, sets the options, clicks generate and reads back the ZedGraph pane's curves, axes and
 * points.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace HARDMonitor.Tests
{
    [Collection("Database")]
    public class ReportsWindowTests
    {
        /// <summary>
        /// A fixed start time makes every seeded CaptureMoment, and the XDate values derived from
        /// it, predictable.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 1, 1, 10, 0, 0);

        public ReportsWindowTests(DatabaseFixture database)
        {
            // xUnit builds a new instance of this class for each test, while the database lives
            // for the whole collection, so the data is seeded only by the first instance; without
            // this check the rows would be inserted again.
            if (DatabaseManager.Instance.GetComputerInformation("graph-host") != null)
                return;
            DatabaseManager.Instance.AddComputerToDatabase("graph-host", "", "", "", false);
            // The first two stored formulas are expected to be CPU load and network bytes
            // received, which matches the item names asserted in the first test.
            LogSettings.FormulaManager[] formulas = DatabaseManager.Instance.GetAllFormulaManagerFromDatabase();
            DatabaseManager.Instance.SaveComputerLogSettings("graph-host", new[] {
                new LogSettings(formulas[0], new[] { new LogSettings.ComponentManager("CPU A", "Win32_PerfRawData_PerfOS_Processor.Name='0'", "CPULoad_0") }),
                new LogSettings(formulas[1], new[] { new LogSettings.ComponentManager("eth9", "Win32_PerfRawData_Tcpip_NetworkInterface.Name='eth9'", "NetworkBytesReceived_0") }) });
            // Ten values every 5 seconds (the log interval), the service stopped for an hour, then three more.
            for (int i = 0; i < 13; i++)
            {
                // Worked offsets: i = 0..9 gives 0, 5, ..., 45 s; i = 10 gives 50 + 3600 = 3650 s;
                // i = 12 gives 3660 s. The CPU value is 10 × i, so 0 to 120, and every network
                // value is 1024.
                database.Execute("INSERT INTO [graph-host] (CaptureMoment, CPULoad_0, NetworkBytesReceived_0) VALUES (@Moment, @Cpu, @Received)",
                    "@Moment", Start.AddSeconds(5 * i + (i >= 10 ? 3600 : 0)), "@Cpu", 10.0 * i, "@Received", 1024.0);
            }
        }

        /// <summary>
        /// DoEvents lets the form's load and layout messages run, so its lists are filled before a
        /// test reads them.
        /// </summary>
        private static GraphForm ShowReports()
        {
            GraphForm form = new GraphForm("graph-host");
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void AddItem(GraphForm form, int index)
        {
            FormAccess.Get<ListBox>(form, "m_lboxAvailableColumns").SelectedIndex = index;
            FormAccess.Get<Button>(form, "m_btnAddColumn").PerformClick();
        }

        private static GraphPane Generate(GraphForm form)
        {
            FormAccess.Get<Button>(form, "m_btnGenerateGraph").PerformClick();
            return FormAccess.Get<ZedGraphControl>(form, "m_zgMainZedGraph").GraphPane;
        }

        [Fact]
        public void ReportsDrawTheSelectedItemsOverAllDataOnTheirAxes()
        {
            using (GraphForm form = ShowReports())
            {
                Assert.Equal(new[] { "CPU Load (%) - CPU A", "Network Bytes Received (KB/s) - eth9" }, FormAccess.Get<ListBox>(form, "m_lboxAvailableColumns").Items.Cast<string>());
                AddItem(form, 0);
                // With random colors off, the Orange chosen below becomes the network curve's
                // color, which the assertion on network.Color checks.
                FormAccess.Get<CheckBox>(form, "m_RandomColorsCheckBox").Checked = false;
                AddItem(form, 1);
                FormAccess.Get<ComboBox>(form, "m_cboxCurveColor").SelectedItem = "Orange";
                FormAccess.Get<Button>(form, "m_btnAddParameter").PerformClick();
                FormAccess.Get<CheckBox>(form, "m_ShowSymbolsCheckBox").Checked = true;

                GraphPane pane = Generate(form);

                Assert.Equal(new[] { "CPU Load (%) - CPU A", "Network Bytes Received (KB/s) - eth9" }, FormAccess.Get<ListBox>(form, "m_lboxAddedColumns").Items.Cast<string>());
                Assert.Equal(2, pane.CurveList.Count);
                LineItem cpu = (LineItem)pane.CurveList[0];
                LineItem network = (LineItem)pane.CurveList[1];
                Assert.Equal("CPU Load (%)", pane.YAxis.Title.Text);
                // The two items have different units, so the network curve goes on a visible Y2
                // axis whose title is only its unit.
                Assert.True(pane.Y2Axis.IsVisible);
                Assert.Equal("(KB/s)", pane.Y2Axis.Title.Text);
                Assert.False(cpu.IsY2Axis);
                Assert.True(network.IsY2Axis);
                // The total is 13 rows × 1024 = 13312 KB, and 13312 / 1024 = 13 MB.
                Assert.Equal("Network Bytes Received (KB/s) - eth9 - Totals 13 (MB)", network.Label.Text);
                Assert.Equal(System.Drawing.Color.Orange.ToArgb(), network.Color.ToArgb());
                Assert.Equal(2, network.Symbol.Size);
                // Thirteen values and two zero points where the service was stopped; network values per second of the log interval.
                Assert.Equal(15, cpu.Points.Count);
                // Index 9 is the last row before the gap (90 at 45 s). Indexes 10 and 11 are the
                // inserted zero points, and the rows after the gap follow them.
                Assert.Equal(new double[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 0, 0, 100, 110, 120 }, Enumerable.Range(0, 15).Select(i => cpu.Points[i].Y));
                // The first zero point lies one log interval after the last value before the gap:
                // 45 + 5 = 50 s. The two XLDate values are compared to six decimal places.
                Assert.Equal(new XDate(Start.AddSeconds(50)).XLDate, cpu.Points[10].X, 6);
                // Each stored 1024 is spread over the 5-second interval: 1024 / 5 = 204.8. The
                // zero points at indexes 10 and 11 are left out.
                Assert.All(Enumerable.Range(0, 15).Where(i => i != 10 && i != 11), i => Assert.Equal(204.8, network.Points[i].Y, 6));

                // Without the CPU item the network curve moves to the Y axis.
                FormAccess.Get<ListBox>(form, "m_lboxAddedColumns").SelectedIndex = 0;
                FormAccess.Get<Button>(form, "m_btnRemoveColumn").PerformClick();
                pane = Generate(form);
                Assert.Equal("(KB/s)", pane.YAxis.Title.Text);
                // With a single curve left, the network item moves to the primary Y axis, whose
                // title again shows only the unit.
                Assert.False(((LineItem)pane.CurveList.Single()).IsY2Axis);
            }
        }

        [Fact]
        public void DataCollectorFindsTheComputerOnItsOwnConnectionAndNoFormulaForAnUnloggedColumn()
        {
            // The collector is given null and must still reach the database; its connection is
            // closed explicitly at the end.
            GraphDataCollector collector = new GraphDataCollector(null);
            int computerID = collector.GetIDForComputerIdentificator("graph-host");

            Assert.True(computerID > 0);
            // CPULoad_9 is not a logged column of graph-host, so an empty string is expected
            // rather than null or an exception.
            Assert.Equal("", collector.GetFormulaForReadColumnNameAndComputerID(computerID, "CPULoad_9"));
            collector.CloseDatabaseConnection();
        }

        [Fact]
        public void ReportsDrawOnlyTheChosenDatesWhenDateSelectionIsOn()
        {
            using (GraphForm form = ShowReports())
            {
                AddItem(form, 0);
                FormAccess.Get<CheckBox>(form, "m_EnableDateSelectionCheckBox").Checked = true;
                // Each chained assignment sets both the date picker and the time picker: the range
                // runs from 10 s to 30 s after Start.
                FormAccess.Get<DateTimePicker>(form, "m_dtpStartDate").Value = FormAccess.Get<DateTimePicker>(form, "m_dtpStartTime").Value = Start.AddSeconds(10);
                FormAccess.Get<DateTimePicker>(form, "m_dtpEndDate").Value = FormAccess.Get<DateTimePicker>(form, "m_dtpEndTime").Value = Start.AddSeconds(30);

                GraphPane pane = Generate(form);

                // Rows i = 2..6 fall at 10..30 s, with both ends included, so the values are
                // 20..60. No zero points appear, because the range holds no gap.
                Assert.Equal(new double[] { 20, 30, 40, 50, 60 }, Enumerable.Range(0, pane.CurveList[0].Points.Count).Select(i => pane.CurveList[0].Points[i].Y));
                Assert.False(pane.Y2Axis.IsVisible);
            }
        }
    }
}
