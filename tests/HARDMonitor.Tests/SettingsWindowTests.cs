/*
 * Drives the settings window, frmHARDMonitorSettings, against the shared database and the
 * System.Management classes shown, which report processors from /proc/cpuinfo and adapters from
 * /sys/class/net and reach only local hosts. The tests cover the computer list and its search
 * filter, the add dialog, editing and removing computers, and online or offline status. They also
 * check the tri-state component tree and how its checks become saved log settings after a
 * confirmed save. Each test uses its own computer names, because the database and its rows persist
 * across all tests in the collection. Expected counts are read from the same system files the
 * System.Management classes read.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HARDMonitor.Tests
{
    [Collection("Database")]
    public class SettingsWindowTests
    {
        private readonly DatabaseFixture m_database;

        public SettingsWindowTests(DatabaseFixture database)
        {
            m_database = database;
        }

        /// <summary>
        /// DoEvents lets the form's load handling run, so the computer list is filled before the
        /// test reads it.
        /// </summary>
        private static frmHARDMonitorSettings ShowSettings()
        {
            frmHARDMonitorSettings form = new frmHARDMonitorSettings();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static ListView ComputerList(Form form)
        {
            return FormAccess.Get<ListView>(form, "listViewComputerList");
        }

        /// <summary>
        /// The selection is cleared first so that exactly one item is selected. Items[key] looks an
        /// item up by its Name, so a missing identificator gives null and the next access throws.
        /// DoEvents lets the selection handlers fill the detail fields and the tree.
        /// </summary>
        private static void Select(Form form, string computerIdentificator)
        {
            ComputerList(form).SelectedItems.Clear();
            ComputerList(form).Items[computerIdentificator].Selected = true;
            Application.DoEvents();
        }

        /// <summary>
        /// The settings form itself is always visible in OpenForms and is skipped, as are dialogs
        /// without a direct OK button. Returning true stops the polling timer in ClickAndAnswer.
        /// </summary>
        private static bool ConfirmMessageBox(Form dialog)
        {
            Button ok = FormAccess.ButtonWithText(dialog, "OK");
            if (dialog is frmHARDMonitorSettings || ok == null)
                return false;
            ok.PerformClick();
            return true;
        }

        private static int ProcessorCount()
        {
            // Counts "processor" lines in the same way the Win32_Processor instances are built, so
            // the result equals the number of processor nodes the form shows.
            return File.ReadAllLines("/proc/cpuinfo").Count(line => line.Split(':')[0].Trim() == "processor");
        }

        [Fact]
        public void ComputerListShowsKnownComputersAndSearchKeyFilters()
        {
            DatabaseManager.Instance.AddComputerToDatabase("search-alpha", "", "", "", false);
            DatabaseManager.Instance.AddComputerToDatabase("search-beta", "", "", "", false);
            DatabaseManager.Instance.AddComputerToDatabase("127.0.0.2", "", "", "", false);

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                Assert.NotNull(ComputerList(form).Items["search-alpha"]);
                Assert.NotNull(ComputerList(form).Items["search-beta"]);

                TextBox searchKey = FormAccess.Get<TextBox>(form, "textBox2");
                searchKey.Focus();
                Application.DoEvents();
                searchKey.Text = "alpha";

                Assert.Equal(new[] { "search-alpha" }, ComputerList(form).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray());

                // A computer checked before the search keeps its unsaved settings, also when hidden at Save.
                searchKey.Text = "";
                // The computer is checked while it is visible, then hidden by the "beta" search
                // and shown again; the check must survive that round trip.
                ComputerList(form).Items["127.0.0.2"].Checked = true;
                searchKey.Text = "beta";
                searchKey.Text = "";
                Assert.True(ComputerList(form).Items["127.0.0.2"].Checked);
                searchKey.Text = "alpha";
                FormAccess.ClickAndAnswer(FormAccess.Get<Button>(form, "btnSaveSettings"), ConfirmMessageBox);
            }
            // Three log settings are stored, one for each formula offered in the tree: CPU load,
            // network bytes received and network bytes sent.
            Assert.Equal(3, DatabaseManager.Instance.GetLogSettingsArray("127.0.0.2").Length);
        }

        [Fact]
        public void AddStoresTheComputerOnOkOnlyAndTheListShowsIt()
        {
            using (frmHARDMonitorSettings form = ShowSettings())
            {
                Button add = FormAccess.Get<Button>(form, "btnAdd");
                // Takes an identificator and a button name and returns a dialog answer. The answer
                // returns false for every form except the add dialog, so the timer keeps polling
                // until that dialog appears. It then fills the fields and clicks the given button,
                // and it cancels the dialog if the dialog is still open, so that the modal call
                // returns.
                Func<string, string, Func<Form, bool>> fillAndClick = (identificator, button) => dialog =>
                {
                    if (!(dialog is frmAddComputer))
                        return false;
                    FormAccess.Get<TextBox>(dialog, "textBoxIdentificator").Text = identificator;
                    FormAccess.Get<TextBox>(dialog, "textBoxDomain").Text = "corp";
                    FormAccess.Get<TextBox>(dialog, "textBoxUsername").Text = "bob";
                    FormAccess.Get<MaskedTextBox>(dialog, "maskedTextBoxPassword").Text = "secret";
                    FormAccess.Get<ComboBox>(dialog, "comboBoxAuthentication").SelectedItem = AuthenticationProtocol.WindowsKerberos;
                    FormAccess.Get<Button>(dialog, button).PerformClick();
                    if (dialog.Visible)
                        FormAccess.Get<Button>(dialog, "btnCancel").PerformClick();
                    return true;
                };

                FormAccess.ClickAndAnswer(add, fillAndClick("added-host", "btnOK"));
                FormAccess.ClickAndAnswer(add, fillAndClick("cancelled-host", "btnCancel"));
                // Adding added-host a second time must not create a second stored entry, which
                // Assert.Single checks below.
                FormAccess.ClickAndAnswer(add, fillAndClick("added-host", "btnOK"));

                Assert.NotNull(ComputerList(form).Items["added-host"]);
                Assert.Null(ComputerList(form).Items["cancelled-host"]);
                Assert.Single(DatabaseManager.Instance.GetInformationForAllKnownComputers("added-host"));
                Assert.Null(DatabaseManager.Instance.GetComputerInformation("cancelled-host"));
                ComputerInformation added = DatabaseManager.Instance.GetComputerInformation("added-host");
                Assert.Equal(new[] { "corp", "bob", "secret" }, new[] { added.Domain, added.Username, added.Password });
                Assert.Equal(AuthenticationProtocol.WindowsKerberos, added.HandshakeAuthenticationProtocol);
            }
        }

        [Fact]
        public void EditSavesComputerInformationAndCancelReloadsIt()
        {
            // With false as the last argument, the stored protocol reads back as
            // WindowsNtLanManager, as the assertion below shows.
            DatabaseManager.Instance.AddComputerToDatabase("info-host", "corp", "bob", "pw", false);

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                Select(form, "info-host");
                TextBox domain = FormAccess.Get<TextBox>(form, "textBoxDomain");
                ComboBox authentication = FormAccess.Get<ComboBox>(form, "comboBoxAuthentication");
                Button editCancel = FormAccess.Get<Button>(form, "btnEditCancel");
                Assert.Equal("corp", domain.Text);
                Assert.Equal(AuthenticationProtocol.WindowsNtLanManager, authentication.SelectedItem);
                Assert.False(domain.Enabled);

                // The same button switches the detail fields into edit mode. When pressed again
                // while editing, it drops the changes and shows the stored values.
                editCancel.PerformClick();
                Assert.True(domain.Enabled);
                domain.Text = "other";
                authentication.SelectedItem = AuthenticationProtocol.WindowsKerberos;
                FormAccess.Get<Button>(form, "btnSave").PerformClick();
                Assert.False(domain.Enabled);

                editCancel.PerformClick();
                domain.Text = "discarded";
                // Cancelling reloads the value saved before, "other", not the discarded text.
                editCancel.PerformClick();
                Assert.Equal("other", domain.Text);
            }

            ComputerInformation stored = DatabaseManager.Instance.GetComputerInformation("info-host");
            Assert.Equal("other", stored.Domain);
            Assert.Equal("bob", stored.Username);
            Assert.Equal(AuthenticationProtocol.WindowsKerberos, stored.HandshakeAuthenticationProtocol);
        }

        [Fact]
        public void RemoveDeletesTheComputerWithItsLogSettingsAndData()
        {
            DatabaseManager.Instance.AddComputerToDatabase("remove-host", "", "", "", false);
            DatabaseManager.Instance.AddComputerToDatabase("remove-host-next", "", "", "", false);
            LogSettings.FormulaManager cpuLoad = DatabaseManager.Instance.GetAllFormulaManagerFromDatabase()[0];
            // The component's storage column CPULoad_0 becomes a column of the [remove-host]
            // table, and the row inserted next gives the removal data to delete.
            DatabaseManager.Instance.SaveComputerLogSettings("remove-host", new[] { new LogSettings(cpuLoad, new[] { new LogSettings.ComponentManager("CPU", "path", "CPULoad_0") }) });
            m_database.Execute("INSERT INTO [remove-host] (CaptureMoment, CPULoad_0) VALUES (@Moment, 5)", "@Moment", DateTime.Now);

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                Select(form, "remove-host");
                // The row index is kept so that the item which moves into it after the removal can
                // be selected; its own identificator must then appear in the detail field.
                int removedRow = ComputerList(form).Items["remove-host"].Index;
                FormAccess.Get<Button>(form, "btnRemove").PerformClick();

                Assert.Null(ComputerList(form).Items["remove-host"]);
                string nowInRow = ComputerList(form).Items[removedRow].Text;
                Select(form, nowInRow);
                Assert.Equal(nowInRow, FormAccess.Get<TextBox>(form, "textBoxIdentificator").Text);
            }

            Assert.Null(DatabaseManager.Instance.GetComputerInformation("remove-host"));
            // A count of zero for that component name shows that the removed computer's log
            // settings were deleted as well.
            Assert.Equal(0, Convert.ToInt32(m_database.Execute("SELECT COUNT(*) FROM tblLogSettings WHERE ReadColumnName = 'CPULoad_0' AND ComponentName = 'CPU'")));
            // The computer's data table is dropped, so querying it throws.
            Assert.ThrowsAny<Exception>(() => m_database.Execute("SELECT COUNT(*) FROM [remove-host]"));
        }

        [Fact]
        public void ReachableComputerListsItsComponentsWithTheirFormulasAndUnreachableIsOffline()
        {
            // "localhost" is one of the local names accepted by the scope's Connect. Any other
            // host makes Connect throw COMException, which leaves that computer offline.
            DatabaseManager.Instance.AddComputerToDatabase("localhost", "", "", "", false);
            DatabaseManager.Instance.AddComputerToDatabase("unreachable-host", "", "", "", false);

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                TriStateTreeView tree = FormAccess.Get<TriStateTreeView>(form, "triStateTreeViewLogs");

                Select(form, "localhost");
                TreeNode[] processors = tree.Nodes.Cast<TreeNode>().Where(node => ((ComputerComponent)node.Tag).Type == ComputerComponentType.Processor).ToArray();
                TreeNode[] adapters = tree.Nodes.Cast<TreeNode>().Where(node => ((ComputerComponent)node.Tag).Type == ComputerComponentType.NetworkAdapter).ToArray();
                // Image index 0 marks a reachable computer and image index 1 an unreachable one.
                Assert.Equal(0, ComputerList(form).Items["localhost"].ImageIndex);
                // One processor node per processor entry in /proc/cpuinfo and one adapter node per
                // directory in /sys/class/net, matching the Win32 instances.
                Assert.Equal(ProcessorCount(), processors.Length);
                Assert.Equal(Directory.GetDirectories("/sys/class/net").Length, adapters.Length);
                Assert.All(processors, node => Assert.Equal(new[] { "CPU Load (%)" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text)));
                Assert.All(adapters, node => Assert.Equal(new[] { "Network Bytes Received (KB/s)", "Network Bytes Sent (KB/s)" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text)));

                Select(form, "unreachable-host");
                Assert.Equal(1, ComputerList(form).Items["unreachable-host"].ImageIndex);
                // An offline computer shows no components, and checking it does not fill the tree.
                Assert.Empty(tree.Nodes);
                ComputerList(form).Items["unreachable-host"].Checked = true;
                Assert.Empty(tree.Nodes);
            }
        }

        [Fact]
        public void LogSettingsFollowTheChecksAndAreSavedOnlyAfterConfirmation()
        {
            DatabaseManager.Instance.AddComputerToDatabase("127.0.0.1", "", "", "", false);
            DatabaseManager.Instance.AddComputerToDatabase("::1", "", "", "", false);
            int adapters = Directory.GetDirectories("/sys/class/net").Length;

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                TriStateTreeView tree = FormAccess.Get<TriStateTreeView>(form, "triStateTreeViewLogs");
                Select(form, "127.0.0.1");
                // Checking the computer in the list checks every formula node in its tree, which
                // the assertion below verifies.
                ComputerList(form).Items["127.0.0.1"].Checked = true;
                Application.DoEvents();
                TreeNode[] formulas = tree.Nodes.Cast<TreeNode>().SelectMany(node => node.Nodes.Cast<TreeNode>()).ToArray();
                Assert.All(formulas, node => Assert.Equal(TriStateTreeView.CheckState.Checked, tree.GetChecked(node)));

                TreeNode firstAdapter = tree.Nodes.Cast<TreeNode>().First(node => ((ComputerComponent)node.Tag).Type == ComputerComponentType.NetworkAdapter);
                // An adapter's second child is "Network Bytes Sent (KB/s)". Unchecking only that
                // child leaves its parent Indeterminate.
                tree.SetChecked(firstAdapter.Nodes[1], TriStateTreeView.CheckState.Unchecked);
                Assert.Equal(TriStateTreeView.CheckState.Indeterminate, tree.GetChecked(firstAdapter));
                // The tree lists processors first, so Nodes[0] is the first processor, and
                // unchecking it also unchecks its CPU load child.
                tree.SetChecked(tree.Nodes[0], TriStateTreeView.CheckState.Unchecked);

                FormAccess.ClickAndAnswer(FormAccess.Get<Button>(form, "btnSaveSettings"), ConfirmMessageBox);
            }

            LogSettings[] saved = DatabaseManager.Instance.GetLogSettingsArray("127.0.0.1");
            // Worked example with 4 processors and 3 adapters: [3, 3, 2]. CPU load is saved for
            // every processor except the first, bytes received for every adapter, and bytes sent
            // for every adapter except the first.
            Assert.Equal(new[] { ProcessorCount() - 1, adapters, adapters - 1 }, saved.Select(settings => settings.ComponentManagerList.Length));
            // Processor 0 was unchecked, yet the first saved CPU component stores into CPULoad_0,
            // so column numbers count the saved components rather than following the DeviceID.
            Assert.Equal("CPULoad_0", saved[0].ComponentManagerList[0].StorageColumnName);
            // The computer's table exists, so this query does not throw, but saving settings adds
            // no rows to it.
            Assert.Equal(0, Convert.ToInt32(m_database.Execute("SELECT COUNT(*) FROM [127.0.0.1]")));

            using (frmHARDMonitorSettings form = ShowSettings())
            {
                TriStateTreeView tree = FormAccess.Get<TriStateTreeView>(form, "triStateTreeViewLogs");
                // The reopened form reads the checks back from the saved settings.
                Assert.True(ComputerList(form).Items["127.0.0.1"].Checked);
                Select(form, "127.0.0.1");
                Assert.Equal(TriStateTreeView.CheckState.Unchecked, tree.GetChecked(tree.Nodes[0]));
                // tree.Nodes[ProcessorCount()] is the first adapter node, since the processors
                // come before it, and it stays Indeterminate because its sent child was left
                // unchecked.
                Assert.Equal(TriStateTreeView.CheckState.Indeterminate, tree.GetChecked(tree.Nodes[ProcessorCount()]));

                ComputerList(form).Items["::1"].Checked = true;
                // Cancel discards the check on ::1, so no log settings are stored for it.
                FormAccess.Get<Button>(form, "btnCancelSettings").PerformClick();
            }

            Assert.Empty(DatabaseManager.Instance.GetLogSettingsArray("::1"));
        }
    }
}
