/*
 * Settings window that lists known computers from DatabaseManager, lets the user edit each
 * computer's connection credentials, and lets them choose which log formulas are recorded for each
 * processor and network adapter found on it. Selecting a computer caches its components through
 * CreateCache, loads its credentials, and builds the formula tree from either the database or the
 * SettingsState held in the list item's Tag. Checking a list item selects every matching formula
 * and unchecking clears them, while checking tree nodes rebuilds the Tag's settings and keeps the
 * list checkbox in step; each handler detaches the other's event while it changes checks in code.
 * Modified SettingsState objects survive list rebuilds through m_htModifiedSettings and are
 * written to the database only by Save Settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using HARDMonitor.IO;
using HARDMonitor.Properties;
using System.ServiceProcess;

namespace HARDMonitor
{
    /// <summary>
    /// Per-computer working state lives in two places: hashtables keyed by computer identificator,
    /// and the SettingsState stored in each ListViewItem's Tag, whose Name is also the
    /// identificator so that Items[identificator] lookups work.
    /// </summary>
    public class frmHARDMonitorSettings : Form
    {
        /// <summary>
        /// Helper class used in order to keep track of UI settings inside a <see cref="TreeNode"/>'s Tag property.
        /// </summary>
        private class SettingsState
        {
            /// <summary>
            /// Starts false and can only become true; nothing resets it, so a state object counts
            /// as modified from its first Settings assignment until it is discarded.
            /// </summary>
            private bool m_boolSettingsModified = false;
            private LogSettings[] m_settings = null;

            /// <summary>
            /// Wrapping settings loaded from the database does not mark them modified; only later
            /// assignments through the Settings setter do.
            /// </summary>
            public SettingsState(LogSettings[] settings)
            {
                m_settings = settings;
            }

            public bool SettingsModified
            {
                get
                {
                    return m_boolSettingsModified;
                }
            }

            public LogSettings[] Settings
            {
                get
                {
                    return m_settings;
                }
                set
                {
                    // Any assignment marks the state modified, even one that stores the same
                    // array, and assigning null is how a computer's logging is cleared.
                    m_settings = value;
                    if (!m_boolSettingsModified)
                        m_boolSettingsModified = true;
                }
            }
        }

        /// <summary>
        /// Maps computer identificator to the ComputerComponent[] found on it; an entry exists only
        /// for computers whose component query returned at least one component.
        /// </summary>
        private Hashtable m_htComputerComponents;
        /// <summary>
        /// Maps computer identificator to the list image index: 0 for the online icon and 1 for the
        /// offline icon, matching the order the images are added in the Load handler.
        /// </summary>
        private Hashtable m_htOnlineComputersMap;
        /// <summary>
        /// Holds modified SettingsState objects, keyed by identificator, while PopulateComputers
        /// clears and rebuilds the list, so unsaved choices survive a search filter that hides
        /// their computer.
        /// </summary>
        private Hashtable m_htModifiedSettings;
        /// <summary>
        /// Loaded once at form load; components are matched to these formulas only by whether
        /// Description contains "CPU" or "Network".
        /// </summary>
        private LogSettings.FormulaManager[] m_availableFormulas;
        /// <summary>
        /// Index of the computer whose details are shown; -1 forces the next selection to reload,
        /// and is restored whenever the list is rebuilt because indices then refer to different
        /// items.
        /// </summary>
        private int m_intLastSelectedComputerIndex = -1;
        private bool m_boolSaveCanceledForLastItem = false;

        private System.ComponentModel.IContainer components = null;
        private ListView listViewComputerList;
        private Button btnAdd;
        private Button btnRemove;
        private TriStateTreeView triStateTreeViewLogs;
        private Label lblIdentificator;
        private TextBox textBoxIdentificator;
        private Label lblDomain;
        private TextBox textBoxDomain;
        private Label lblUsername;
        private Label lblPassword;
        private Label lblAuthentication;
        private TextBox textBoxUsername;
        private MaskedTextBox maskedTextBoxPassword;
        private ComboBox comboBoxAuthentication;
        private GroupBox groupBox1;
        private Button btnSave;
        private Button btnEditCancel;
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label1;
        private Button btnSaveSettings;
        private Button btnCancelSettings;

        public frmHARDMonitorSettings()
        {
            InitializeComponent();
            // The combo box holds the enum values themselves, so LoadCompInfoToUI can select by
            // value and btnSave_Click can cast SelectedItem back to AuthenticationProtocol.
            comboBoxAuthentication.Items.Add(AuthenticationProtocol.WindowsNtLanManager);
            comboBoxAuthentication.Items.Add(AuthenticationProtocol.WindowsKerberos);

            // All three tables start empty and are filled as computers are loaded, selected or
            // checked.
            m_htComputerComponents = new Hashtable();
            m_htOnlineComputersMap = new Hashtable();
            m_htModifiedSettings = new Hashtable();
        }

        /// <summary>
        /// Event handler for when the <see cref="frmHARDMonitorSettings"/> form is loaded.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void frmHARDMonitorSettings_Load(object sender, EventArgs e)
        {
            // The order of the images fixes the meaning of ImageIndex throughout the form: 0 is
            // online and 1 is offline.
            ImageList imglstIcons = new ImageList();
            imglstIcons.Images.Add(Resources.online);
            imglstIcons.Images.Add(Resources.offline);
            listViewComputerList.SmallImageList = imglstIcons;
            // If either database call throws, the exception is swallowed and the form stays open
            // with whatever the list and formula array held at that point.
            try
            {
                // A null result is replaced with an empty array, so the loops over
                // m_availableFormulas see no formulas rather than null.
                m_availableFormulas = DatabaseManager.Instance.GetAllFormulaManagerFromDatabase() ?? new LogSettings.FormulaManager[0];
                PopulateComputers(DatabaseManager.Instance.GetInformationForAllKnownComputers());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the specified computer information
        /// </summary>
        /// <param name="computerIdentificator">A <see cref="String"/> that represents the computer's identifier.</param>
        private void LoadCompInfoToUI(string computerIdentificator)
        {
            // Re-read from the database on every call, so calling it again replaces whatever was
            // typed into the fields; btnEditCancel_Click relies on this to cancel an edit.
            ComputerInformation compInfo = DatabaseManager.Instance.GetComputerInformation(computerIdentificator);
            textBoxIdentificator.Text = compInfo.ComputerIdentificator;
            textBoxDomain.Text = compInfo.Domain;
            textBoxUsername.Text = compInfo.Username;
            maskedTextBoxPassword.Text = compInfo.Password;
            comboBoxAuthentication.SelectedItem = compInfo.HandshakeAuthenticationProtocol;
        }

        /// <summary>
        /// Populates the computer list.
        /// </summary>
        private void PopulateComputers(ComputerInformation[] computersList)
        {
            // ItemCheck is detached while items are created and their Checked flags set; otherwise
            // each assignment would run listViewComputerList_ItemCheck and overwrite the Tag with
            // freshly computed settings.
            listViewComputerList.ItemCheck -= new ItemCheckEventHandler(listViewComputerList_ItemCheck);
            listViewComputerList.Columns.Clear();
            // Before the items are cleared, each modified SettingsState is moved into
            // m_htModifiedSettings by identificator; items whose Tag was set to null, as
            // btnRemove_Click does, are skipped.
            foreach (ListViewItem lviShown in listViewComputerList.Items)
            {
                if (lviShown.Tag != null && (lviShown.Tag as SettingsState).SettingsModified)
                    m_htModifiedSettings[lviShown.Text] = lviShown.Tag;
            }
            listViewComputerList.Items.Clear();
            listViewComputerList.Columns.Insert(0, "Identificator", 140, HorizontalAlignment.Center);
            if (computersList != null)
            {
                for (int i = 0; i < computersList.Length; i++)
                {
                    ListViewItem lviItem = new ListViewItem(computersList[i].ComputerIdentificator);
                    // Name is the key used by Items[string] in the rest of the form.
                    lviItem.Name = computersList[i].ComputerIdentificator;
                    LogSettings[] logSettingsArray = null;
                    // A failed lookup leaves logSettingsArray null, which is treated like a
                    // computer with no logging: the item stays unchecked.
                    try
                    {
                        logSettingsArray = DatabaseManager.Instance.GetLogSettingsArray(computersList[i].ComputerIdentificator);
                    }
                    catch (Exception)
                    {
                    }
                    if (logSettingsArray != null)
                    {
                        // A stored but empty settings set is removed from the database and the
                        // item is left unchecked; only a non-empty set checks the item.
                        if (logSettingsArray.Length == 0)
                        {
                            DatabaseManager.Instance.DeleteComputerLogSettings(computersList[i].ComputerIdentificator);
                        }
                        else
                        {
                            lviItem.Checked = true;
                        }
                    }
                    // Every item gets an unmodified SettingsState, even when the settings are
                    // null, so the Tag is never null right after this method.
                    lviItem.Tag = new SettingsState(logSettingsArray);
                    // A stashed modified state wins over the database copy and the checkbox
                    // follows it, with null settings meaning unchecked. The entry is removed, so
                    // it is stashed again only if still modified at the next rebuild.
                    if (m_htModifiedSettings.ContainsKey(computersList[i].ComputerIdentificator))
                    {
                        lviItem.Tag = m_htModifiedSettings[computersList[i].ComputerIdentificator];
                        lviItem.Checked = (lviItem.Tag as SettingsState).Settings != null;
                        m_htModifiedSettings.Remove(computersList[i].ComputerIdentificator);
                    }
                    // Computers not yet probed keep the default image; probed ones show the cached
                    // online or offline icon.
                    if (m_htOnlineComputersMap.ContainsKey(computersList[i].ComputerIdentificator))
                    {
                        lviItem.ImageIndex = Convert.ToInt32(m_htOnlineComputersMap[computersList[i].ComputerIdentificator]);
                    }
                    listViewComputerList.Items.Add(lviItem);
                }
            }
            listViewComputerList.ItemCheck += new ItemCheckEventHandler(listViewComputerList_ItemCheck);
        }

        /// <summary>
        /// Determines whether the settings for a certain computer contain a certain entry.
        /// </summary>
        /// <param name="computerIdentificator">A <see cref="String"/> that represents the computer's identifier.</param>
        /// <param name="formula">A <see cref="LogSettings.FormulaManager"/> object that represents the log formula.</param>
        /// <param name="manager">A <see cref="LogSettings.ComponentManager"/> object that represents the component manager to verify.</param>
        /// <returns>A <see cref="Boolean"/> value indicating whether the settings for a certain computer contain a certain entry.</returns>
        private bool SettingsContainEntry(string computerIdentificator, LogSettings.FormulaManager formula, LogSettings.ComponentManager manager)
        {
            // Reads only the in-memory Tag, never the database. Entries match by formula
            // Description and ComponentName, not by object identity.
            if ((listViewComputerList.Items[computerIdentificator].Tag != null) && ((SettingsState)listViewComputerList.Items[computerIdentificator].Tag).Settings != null)
            {
                foreach (LogSettings compSettings in (listViewComputerList.Items[computerIdentificator].Tag as SettingsState).Settings)
                {
                    if (compSettings.FormulaManagerObject.Description == formula.Description)
                    {
                        foreach (LogSettings.ComponentManager cm in compSettings.ComponentManagerList)
                        {
                            if (cm.ComponentName == manager.ComponentName)
                                return true;
                        }
                    }
                }
            }
            // Also returned when the item has no Tag or its settings are null.
            return false;
        }

        /// <summary>
        /// Populates the settings tree for a computer.
        /// </summary>
        /// <param name="computerName">A <see cref="String"/> that represents the computer's identifier.</param>
        /// <param name="populateFromComputerTag">If <c>true</c> then the settings will be taken from the computer's <see cref="ListViewItem"/>.Tag property, otherwise from the database.</param>
        private void PopulateSettings(string computerName, bool populateFromComputerTag)
        {
            Cursor.Current = Cursors.WaitCursor;
            // AfterCheck is detached while nodes are built and checked, so setting the initial
            // checks does not rewrite the computer's SettingsState or flip its list checkbox.
            triStateTreeViewLogs.AfterCheck -= new TreeViewEventHandler(triStateTreeViewLogs_AfterCheck);
            // The tree's Tag records which computer it shows; triStateTreeViewLogs_AfterCheck uses
            // it to find the list item to update.
            triStateTreeViewLogs.Tag = computerName;
            triStateTreeViewLogs.Nodes.Clear();
            // With no cached components, as for an offline computer or one whose query failed, the
            // tree is left empty but still enabled.
            if (m_htComputerComponents.ContainsKey(computerName))
            {
                foreach (ComputerComponent cc in (ComputerComponent[])m_htComputerComponents[computerName])
                {
                    TreeNode tnComponent = new TreeNode(cc.Manager.ComponentName);
                    tnComponent.Name = cc.Manager.ComponentName;
                    // Component nodes carry the ComputerComponent and formula child nodes carry
                    // the FormulaManager; GetSettingsFromTreeView casts both Tags back.
                    tnComponent.Tag = cc;
                    // Any component whose name contains "WAN" gets this tooltip; ShowNodeToolTips
                    // is enabled in the designer.
                    if (tnComponent.Text.Contains("WAN"))
                        tnComponent.ToolTipText = "WAN Miniport (PPPoE) is used when connecting to the internet with an username and password. Using this interface over the interface that uses your NIC adaptor name in order to monitor network traffic is advised.";
                    // Nodes to check are collected first and checked only once their component
                    // node is in the tree.
                    ArrayList arlCheckedNodes = new ArrayList();
                    foreach (LogSettings.FormulaManager fmgrManager in m_availableFormulas)
                    {
                        // A formula is offered under a component only when its Description
                        // contains "CPU" for a processor or "Network" for a network adapter; a
                        // formula whose Description contains both words appears under both kinds.
                        if ((cc.Type == ComputerComponentType.Processor) && fmgrManager.Description.Contains("CPU") ||
                            (cc.Type == ComputerComponentType.NetworkAdapter) && fmgrManager.Description.Contains("Network"))
                        {
                            TreeNode tnFormula = new TreeNode(fmgrManager.Description);
                            tnFormula.Name = fmgrManager.Description;
                            tnFormula.Tag = fmgrManager;
                            // Initial check state comes from the database when
                            // populateFromComputerTag is false, otherwise from the SettingsState
                            // in the computer's list item.
                            if (!populateFromComputerTag)
                            {
                                if (DatabaseManager.Instance.LogEntryExists(computerName, cc.Manager.ComponentName, fmgrManager))
                                    arlCheckedNodes.Add(tnFormula);
                            }
                            else
                            {
                                if (SettingsContainEntry(computerName, fmgrManager, cc.Manager))
                                    arlCheckedNodes.Add(tnFormula);
                            }
                            tnComponent.Nodes.Add(tnFormula);
                        }
                    }
                    // Components with no matching formula are left out of the tree, and so are the
                    // checks collected for them.
                    if (tnComponent.Nodes.Count != 0)
                    {
                        triStateTreeViewLogs.Nodes.Add(tnComponent);
                        foreach (TreeNode tn in arlCheckedNodes)
                        {
                            triStateTreeViewLogs.SetChecked(tn, TriStateTreeView.CheckState.Checked);
                        }
                    }
                }
            }
            // Reattached last, so only changes made after this point reach
            // triStateTreeViewLogs_AfterCheck.
            triStateTreeViewLogs.Enabled = true;
            triStateTreeViewLogs.AfterCheck += new TreeViewEventHandler(triStateTreeViewLogs_AfterCheck);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Toggles the state of the UI corresponding to displaying or updating the computer information.
        /// </summary>
        /// <param name="editable"><c>true</c> if the computer information should be editable, otherwise <c>false</c>.</param>
        private void ChangeComputerInformationState(bool editable)
        {
            // The button caption doubles as the edit-mode flag read by btnEditCancel_Click, so the
            // two strings must stay in step. The identificator box is never enabled here; it is
            // read-only in the designer.
            btnEditCancel.Text = (editable) ? "Cancel" : "Edit";
            btnSave.Enabled = textBoxDomain.Enabled = textBoxUsername.Enabled = maskedTextBoxPassword.Enabled = comboBoxAuthentication.Enabled = editable;
        }

        /// <summary>
        /// Retrieves and caches the online computer's component information.
        /// </summary>
        /// <param name="computerIdentificator">A <see cref="String"/> that represents the computer's identifier.</param>
        private void CreateCache(string computerIdentificator)
        {
            // Components are fetched at most once per computer while the form is open; a cached
            // computer just has its icon refreshed below. A computer that failed stays uncached,
            // so each later call queries it again.
            if (!m_htComputerComponents.ContainsKey(computerIdentificator))
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (m_htOnlineComputersMap.ContainsKey(computerIdentificator))
                    {
                        // The previous online/offline verdict is dropped so a retry records a
                        // fresh one.
                        m_htOnlineComputersMap.Remove(computerIdentificator);
                    }
                    ArrayList arlComps = new ArrayList();
                    try
                    {
                        // Processors are queried before network adapters; if the second query
                        // throws, the processors already added still count.
                        arlComps.AddRange(ComputerComponent.GetComponents(computerIdentificator, ComputerComponentType.Processor));
                        arlComps.AddRange(ComputerComponent.GetComponents(computerIdentificator, ComputerComponentType.NetworkAdapter));
                    }
                    catch (Exception)
                    {
                        // Any exception marks the computer offline (image 1), unless some
                        // components were collected before it, in which case the next step
                        // overrides it with online.
                        m_htOnlineComputersMap.Add(computerIdentificator, 1);
                    }
                    // Only a non-empty result is cached and marks the computer online (image 0).
                    if (arlComps.Count > 0)
                    {
                        m_htOnlineComputersMap[computerIdentificator] = 0;
                        m_htComputerComponents.Add(computerIdentificator, (ComputerComponent[])arlComps.ToArray(typeof(ComputerComponent)));
                    }
                    Cursor.Current = Cursors.Default;
                }
                catch (Exception)
                {
                }
            }
            // Runs even when nothing was fetched or the computer was already cached; the item is
            // found by its Name key.
            listViewComputerList.Items[computerIdentificator].ImageIndex = Convert.ToInt32(m_htOnlineComputersMap[computerIdentificator]);
        }


        #region Events

        /// <summary>
        /// Event handler for keeping track of changes in the tri state tree view.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void triStateTreeViewLogs_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only formula nodes, which have a parent, are handled; changes on component nodes are
            // ignored here.
            if (e.Node.Parent != null && listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()] != null)
            {
                if (listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()] != null)
                {
                    if (listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Tag == null)
                    {
                        // The SettingsState is rebuilt from the checked and indeterminate formula
                        // nodes now in the tree, and the setter marks it modified.
                        listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Tag = new SettingsState(GetSettingsFromTreeView(triStateTreeViewLogs.Tag.ToString(), false));
                    }
                    else
                    {
                        (listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Tag as SettingsState).Settings = GetSettingsFromTreeView(triStateTreeViewLogs.Tag.ToString(), false);
                    }
                }
                // The list checkbox is kept in step with the tree: null settings uncheck the
                // computer, and a single formula group checks it if it is unchecked. With two or
                // more groups the checkbox is left as it is.
                if ((listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Tag as SettingsState).Settings != null)
                {
                    if ((listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Tag as SettingsState).Settings.Length == 1)
                    {
                        if (!listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked)
                        {
                            // ItemCheck is detached around the flip; otherwise
                            // listViewComputerList_ItemCheck would replace the user's tree choices
                            // with GetFullSettings and rebuild the tree.
                            listViewComputerList.ItemCheck -= new ItemCheckEventHandler(listViewComputerList_ItemCheck);
                            listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked = !listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked;
                            listViewComputerList.ItemCheck += new ItemCheckEventHandler(listViewComputerList_ItemCheck);
                        }
                        return;
                    }
                }
                else if (listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked)
                {
                    // Detached for the same reason, so unchecking here neither runs
                    // listViewComputerList_ItemCheck nor rebuilds the tree.
                    listViewComputerList.ItemCheck -= new ItemCheckEventHandler(listViewComputerList_ItemCheck);
                    listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked = !listViewComputerList.Items[triStateTreeViewLogs.Tag.ToString()].Checked;
                    listViewComputerList.ItemCheck += new ItemCheckEventHandler(listViewComputerList_ItemCheck);
                }
            }
        }

        /// <summary>
        /// Event handler for keeping track of when a different computer is selected.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void listViewComputerList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection is cleared and set again;
            // comparing with m_intLastSelectedComputerIndex skips reloading the computer already
            // shown.
            if (listViewComputerList.SelectedItems.Count != 0 && listViewComputerList.SelectedItems[0].Index != m_intLastSelectedComputerIndex)
            {
                // Edit mode for the previous computer is left, and its unsaved field values are
                // overwritten by LoadCompInfoToUI below.
                if (btnSave.Enabled)
                {
                    ChangeComputerInformationState(false);
                }
                m_intLastSelectedComputerIndex = listViewComputerList.SelectedItems[0].Index;
                btnEditCancel.Enabled = true;
                // CreateCache must run before PopulateSettings, which builds the tree only from
                // m_htComputerComponents.
                CreateCache(listViewComputerList.SelectedItems[0].Text);
                LoadCompInfoToUI(listViewComputerList.SelectedItems[0].Text);
                btnRemove.Enabled = true;
                // A Tag means in-memory settings exist, which holds for every item after
                // PopulateComputers, so the tree shows unsaved choices; without one the database
                // is read.
                if (listViewComputerList.SelectedItems[0].Tag != null)
                {
                    PopulateSettings(listViewComputerList.SelectedItems[0].Text, true);
                }
                else
                {
                    PopulateSettings(listViewComputerList.SelectedItems[0].Text, false);
                }
            }
        }

        /// <summary>
        /// Gets the log settings from the selected tree view.
        /// </summary>
        /// <param name="computerIdentificator">A <see cref="String"/> that represents the computer's identifier.</param>
        /// <param name="includeUnchecked"><c>true</c> if the returned settings should contain all entries, <c>false</c> if they should only contain checked ones.</param>
        /// <returns>A <see cref="T:LogSettings[]"/> object containing the log settings.</returns>
        private LogSettings[] GetSettingsFromTreeView(string computerIdentificator, bool includeUnchecked)
        {
            // Builds one LogSettings per formula that has at least one selected component, reading
            // selection only from the nodes now in the tree, which PopulateSettings built for the
            // computer named in the tree's Tag.
            ArrayList arlSettings = new ArrayList();
            foreach (LogSettings.FormulaManager fmgrManager in m_availableFormulas)
            {
                ArrayList arlCmgrs = new ArrayList();
                foreach (TreeNode tn in triStateTreeViewLogs.Nodes)
                {
                    // Component nodes are matched to the formula with the same "CPU"/"Network"
                    // rule PopulateSettings used to create their children.
                    if ((fmgrManager.Description.Contains("CPU") && ((ComputerComponent)tn.Tag).Type == ComputerComponentType.Processor) ||
                        (fmgrManager.Description.Contains("Network") && ((ComputerComponent)tn.Tag).Type == ComputerComponentType.NetworkAdapter))
                    {
                        foreach (TreeNode n in tn.Nodes)
                        {
                            if ((n.Tag as LogSettings.FormulaManager).Description == fmgrManager.Description)
                            {
                                // Indeterminate counts as selected, since only Unchecked is
                                // excluded.
                                if (includeUnchecked || (!includeUnchecked && triStateTreeViewLogs.GetChecked(n) != TriStateTreeView.CheckState.Unchecked))
                                {
                                    LogSettings.ComponentManager cmgr = new LogSettings.ComponentManager(((ComputerComponent)tn.Tag).Manager.ComponentName, ((ComputerComponent)tn.Tag).Manager.ComponentInstancePath);
                                    // Storage columns are numbered per formula in the order
                                    // selected components are met: with base name B and two
                                    // selected adapters the columns are B_0 and B_1, and
                                    // unselecting the first renumbers the second to B_0.
                                    cmgr.StorageColumnName = DatabaseManager.Instance.GetBaseReadColumnNameFromDescription(fmgrManager.Description) + "_" + arlCmgrs.Count;
                                    arlCmgrs.Add(cmgr);
                                }
                            }
                        }
                    }
                }
                if (arlCmgrs.Count != 0)
                {
                    arlSettings.Add(new LogSettings(fmgrManager, (LogSettings.ComponentManager[])arlCmgrs.ToArray(typeof(LogSettings.ComponentManager))));
                }
            }
            // Null, not an empty array, means nothing is logged; PopulateComputers and
            // triStateTreeViewLogs_AfterCheck both treat null settings as an unchecked computer.
            if (arlSettings.Count == 0)
                return null;
            return (LogSettings[])arlSettings.ToArray(typeof(LogSettings));
        }
        /// <summary>
        /// Gets the full log settings.
        /// </summary>
        /// <param name="computerIdentificator">A <see cref="String"/> that represents the computer's identifier.</param>
        /// <returns>A <see cref="T:LogSettings[]"/> array containing the settings.</returns>
        private LogSettings[] GetFullSettings(string computerIdentificator)
        {
            // Works like GetSettingsFromTreeView with every node selected, but from the cached
            // components instead of the tree, so it serves computers the tree is not showing.
            ArrayList arlSettings = new ArrayList();
            for (int intFormulaIndex = 0; intFormulaIndex < m_availableFormulas.Length; intFormulaIndex++)
            {
                // The cache is filled on demand; for an offline computer CreateCache stores
                // nothing, and it is attempted again on each formula pass.
                if (!m_htComputerComponents.ContainsKey(computerIdentificator))
                {
                    CreateCache(computerIdentificator);
                }
                ArrayList arlSettingsComponents = new ArrayList();
                // An empty array stands in for a missing cache entry, so the loop adds nothing.
                foreach (ComputerComponent cc in (ComputerComponent[])m_htComputerComponents[computerIdentificator] ?? new ComputerComponent[0])
                {
                    if (m_availableFormulas[intFormulaIndex].Description.Contains("CPU") && cc.Type == ComputerComponentType.Processor)
                    {
                        // Same numbering as the tree path: the suffix is the count of components
                        // already collected for this formula.
                        arlSettingsComponents.Add(new LogSettings.ComponentManager(cc.Manager.ComponentName, cc.Manager.ComponentInstancePath, DatabaseManager.Instance.GetBaseReadColumnNameFromDescription(m_availableFormulas[intFormulaIndex].Description) + "_" + arlSettingsComponents.Count));
                    }
                    else if (m_availableFormulas[intFormulaIndex].Description.Contains("Network") && cc.Type == ComputerComponentType.NetworkAdapter)
                    {
                        arlSettingsComponents.Add(new LogSettings.ComponentManager(cc.Manager.ComponentName, cc.Manager.ComponentInstancePath, DatabaseManager.Instance.GetBaseReadColumnNameFromDescription(m_availableFormulas[intFormulaIndex].Description) + "_" + arlSettingsComponents.Count));
                    }
                }
                if (arlSettingsComponents.Count != 0)
                {
                    arlSettings.Add(new LogSettings(m_availableFormulas[intFormulaIndex], (LogSettings.ComponentManager[])arlSettingsComponents.ToArray(typeof(LogSettings.ComponentManager))));
                }
            }
            // With no matching components or no formulas the result is null, which leaves the
            // computer unchecked.
            if (arlSettings.Count == 0)
                return null;
            return (LogSettings[])arlSettings.ToArray(typeof(LogSettings));
        }

        /// <summary>
        /// Event handler for when a computer is removed.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (listViewComputerList.SelectedItems.Count != 0)
            {
                // The computer is deleted from the database at once, unlike log settings, which
                // wait for Save Settings.
                DatabaseManager.Instance.DeleteComputerFromDatabase(listViewComputerList.SelectedItems[0].Text);
                // Clearing the Tag keeps PopulateComputers from stashing this computer's unsaved
                // settings into m_htModifiedSettings.
                listViewComputerList.SelectedItems[0].Tag = null;
                m_intLastSelectedComputerIndex = -1;
                // Rebuilt with the current search text, so the filter the user typed stays
                // applied.
                PopulateComputers(DatabaseManager.Instance.GetInformationForAllKnownComputers(textBox2.Text));
                foreach (Control ctrl in groupBox1.Controls)
                {
                    // Exact type comparison: only plain TextBox children of the group box are
                    // cleared, which leaves out the MaskedTextBox password field and the combo
                    // box.
                    if (ctrl.GetType() == typeof(TextBox))
                    {
                        (ctrl as TextBox).Text = string.Empty;
                    }
                }
                btnEditCancel.Enabled = false;
                // Disabled until another computer is selected and PopulateSettings enables it
                // again.
                triStateTreeViewLogs.Enabled = false;
            }
        }

        /// <summary>
        /// Event handler for when the user checks or unchecks a computer.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">A <see cref="ItemCheckEventArgs"/> object that contains the event data.</param>
        private void listViewComputerList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the checkbox changes, so Checked still holds the old value:
            // true here means the user is unchecking.
            if (listViewComputerList.Items[e.Index].Checked)
            {
                (listViewComputerList.Items[e.Index].Tag as SettingsState).Settings = null;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                // CreateCache is called here only for computers already cached, which just
                // refreshes the icon; GetFullSettings fills a missing cache itself.
                if (m_htComputerComponents.ContainsKey(listViewComputerList.Items[e.Index].Text))
                {
                    CreateCache(listViewComputerList.Items[e.Index].Text);
                }
                // Checking selects every formula for every cached component of the computer.
                if (listViewComputerList.Items[e.Index].Tag == null)
                    listViewComputerList.Items[e.Index].Tag = new SettingsState(GetFullSettings(listViewComputerList.Items[e.Index].Text));
                else
                    (listViewComputerList.Items[e.Index].Tag as SettingsState).Settings = GetFullSettings(listViewComputerList.Items[e.Index].Text);
                Cursor.Current = Cursors.Default;
            }
            // If the toggled computer is the one shown, the tree is rebuilt from the new Tag so
            // its checks match.
            if (listViewComputerList.SelectedItems.Count != 0 && listViewComputerList.SelectedItems[0] == listViewComputerList.Items[e.Index])
            {
                PopulateSettings(listViewComputerList.Items[e.Index].Text, true);
            }
        }

        /// <summary>
        /// Event handler for toggline the <see cref="ComputerInformation"/> edit/cancel switch.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void btnEditCancel_Click(object sender, EventArgs e)
        {
            // The caption set by ChangeComputerInformationState decides whether this click enters
            // or leaves edit mode.
            if (btnEditCancel.Text == "Edit")
            {
                ChangeComputerInformationState(true);
            }
            else
            {
                // Cancel reloads the stored values, discarding the typed ones.
                LoadCompInfoToUI(textBoxIdentificator.Text);
                ChangeComputerInformationState(false);
            }
        }

        /// <summary>
        /// Event handler for computer info saving.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The last argument is true only for Kerberos and false for NTLM. Credentials are
            // written at once, apart from the log settings.
            DatabaseManager.Instance.UpdateComputerDataToDatabase(
                textBoxIdentificator.Text,
                textBoxDomain.Text,
                textBoxUsername.Text,
                maskedTextBoxPassword.Text,
                (AuthenticationProtocol)comboBoxAuthentication.SelectedItem == AuthenticationProtocol.WindowsKerberos);
            ChangeComputerInformationState(false);
            listViewComputerList.Focus();
        }
        /// <summary>
        /// Event handler for adding new computers to the database.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> that represents the sender.</param>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmAddComputer frm = new frmAddComputer();
            frm.StartPosition = FormStartPosition.CenterParent;

            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Rebuilt without a search filter, whatever the search box holds.
                m_intLastSelectedComputerIndex = -1;
                PopulateComputers(DatabaseManager.Instance.GetInformationForAllKnownComputers());
            }
        }

        /// <summary>
        /// The search box is bold while focused and bold italic otherwise; each replaced Font is
        /// disposed explicitly after the new one is assigned.
        /// </summary>
        private void textBox2_Enter(object sender, EventArgs e)
        {
            Font fntPrevious = textBox2.Font;
            textBox2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            fntPrevious.Dispose();
            // TextChanged is subscribed only while the box has focus and removed in
            // textBox2_Leave, so typing filters the list live and the pair never stacks duplicate
            // handlers.
            textBox2.TextChanged += new EventHandler(textBox2_TextChanged);
        }

        private void textBox2_Leave(object sender, EventArgs e)
        {
            textBox2.TextChanged -= new EventHandler(textBox2_TextChanged);
            Font fntPrevious = textBox2.Font;
            textBox2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, (byte)0);
            fntPrevious.Dispose();
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            // Each change queries the database again with the text as filter; modified settings of
            // computers that drop out of view are kept by PopulateComputers in
            // m_htModifiedSettings.
            m_intLastSelectedComputerIndex = -1;
            PopulateComputers(DatabaseManager.Instance.GetInformationForAllKnownComputers(textBox2.Text));
        }

        private void frmHARDMonitorSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs however the form closes, including after Save Settings and Cancel.
            DatabaseManager.Instance.CloseDatabaseConnection(false);
        }

        private void listViewComputerList_MouseDown(object sender, MouseEventArgs e)
        {
            ListViewItem itemUnderPointer = listViewComputerList.GetItemAt(e.X, e.Y);
            // Clicking an item that shows the offline icon runs the component query again; on
            // success the icon turns online.
            if (itemUnderPointer != null && itemUnderPointer.ImageIndex == 1)
            {
                CreateCache(itemUnderPointer.Text);
            }
        }

        private void btnCancelSettings_Click(object sender, EventArgs e)
        {
            // Closes without writing anything; unsaved log settings in the list Tags are discarded
            // with the form.
            Close();
        }

        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            bool itemSaveDesired = false;
            // Rebuilding with no filter puts modified states stashed during earlier searches back
            // on their items, so computers hidden by the current filter are saved too.
            PopulateComputers(DatabaseManager.Instance.GetInformationForAllKnownComputers());

            foreach (ListViewItem parentItem in listViewComputerList.Items)
            {
                // The Tag is never null here, since PopulateComputers has just given every item
                // one.
                if ((parentItem.Tag as SettingsState).SettingsModified)
                {
                    // The confirmation is asked once, at the first modified computer; OK applies
                    // to all of them.
                    if (!itemSaveDesired)
                    {
                        if (MessageBox.Show("Changing log settings for a certain computer will erase all logged information about it. Are you sure you want to continue?",
                            "Save New Log Settings", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            itemSaveDesired = true;
                            // Existing settings are deleted before the new ones are written, which
                            // the prompt warns erases the computer's logged data; Settings may be
                            // null for a computer the user unchecked.
                            DatabaseManager.Instance.DeleteComputerLogSettings(parentItem.Text);
                            DatabaseManager.Instance.SaveComputerLogSettings(parentItem.Text, ((SettingsState)parentItem.Tag).Settings);
                        }
                        else
                        {
                            // Cancel stops at the first modified computer, so nothing is saved,
                            // and the form still closes below.
                            break;
                        }
                    }
                    else
                    {
                        DatabaseManager.Instance.DeleteComputerLogSettings(parentItem.Text);
                        DatabaseManager.Instance.SaveComputerLogSettings(parentItem.Text, ((SettingsState)parentItem.Tag).Settings);
                    }
                }
            }
            Close();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal of the components container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Several controls start disabled and are enabled in code: btnRemove and
        /// the tree on selection, and the credential fields in edit mode; textBox2 starts bold
        /// italic, the same font textBox2_Leave restores.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewComputerList = new ListView();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.lblIdentificator = new Label();
            this.textBoxIdentificator = new TextBox();
            this.lblDomain = new Label();
            this.textBoxDomain = new TextBox();
            this.lblUsername = new Label();
            this.lblPassword = new Label();
            this.lblAuthentication = new Label();
            this.textBoxUsername = new TextBox();
            this.maskedTextBoxPassword = new MaskedTextBox();
            this.comboBoxAuthentication = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.btnSave = new Button();
            this.btnEditCancel = new Button();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.triStateTreeViewLogs = new TriStateTreeView();
            this.label1 = new Label();
            this.btnSaveSettings = new Button();
            this.btnCancelSettings = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewComputerList
            // 
            this.listViewComputerList.CheckBoxes = true;
            this.listViewComputerList.Location = new Point(4, 50);
            this.listViewComputerList.Name = "listViewComputerList";
            this.listViewComputerList.ShowItemToolTips = true;
            this.listViewComputerList.Size = new Size(153, 258);
            this.listViewComputerList.TabIndex = 0;
            this.listViewComputerList.UseCompatibleStateImageBehavior = false;
            this.listViewComputerList.View = View.List;
            this.listViewComputerList.SelectedIndexChanged += new EventHandler(this.listViewComputerList_SelectedIndexChanged);
            this.listViewComputerList.ItemCheck += new ItemCheckEventHandler(this.listViewComputerList_ItemCheck);
            this.listViewComputerList.MouseDown += new MouseEventHandler(this.listViewComputerList_MouseDown);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = Resources.add16x16_24_bit;
            this.btnAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new Point(3, 314);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Padding = new Padding(4, 0, 4, 0);
            this.btnAdd.Size = new Size(70, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextAlign = ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Enabled = false;
            this.btnRemove.Image = Resources._270;
            this.btnRemove.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRemove.Location = new Point(79, 314);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Padding = new Padding(3, 0, 3, 0);
            this.btnRemove.Size = new Size(78, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "Remove";
            this.btnRemove.TextAlign = ContentAlignment.MiddleRight;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // lblIdentificator
            // 
            this.lblIdentificator.AutoSize = true;
            this.lblIdentificator.Location = new Point(6, 24);
            this.lblIdentificator.Name = "lblIdentificator";
            this.lblIdentificator.Size = new Size(65, 13);
            this.lblIdentificator.TabIndex = 7;
            this.lblIdentificator.Text = "Identificator:";
            // 
            // textBoxIdentificator
            // 
            this.textBoxIdentificator.BorderStyle = BorderStyle.None;
            this.textBoxIdentificator.Font = new Font("Courier New", 14.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.textBoxIdentificator.Location = new Point(77, 19);
            this.textBoxIdentificator.Name = "textBoxIdentificator";
            this.textBoxIdentificator.ReadOnly = true;
            this.textBoxIdentificator.Size = new Size(142, 22);
            this.textBoxIdentificator.TabIndex = 8;
            // 
            // lblDomain
            // 
            this.lblDomain.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDomain.Location = new Point(14, 69);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new Size(65, 13);
            this.lblDomain.TabIndex = 9;
            this.lblDomain.Text = "Domain:";
            this.lblDomain.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxDomain
            // 
            this.textBoxDomain.Enabled = false;
            this.textBoxDomain.Location = new Point(77, 65);
            this.textBoxDomain.Name = "textBoxDomain";
            this.textBoxDomain.Size = new Size(129, 20);
            this.textBoxDomain.TabIndex = 11;
            // 
            // lblUsername
            // 
            this.lblUsername.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblUsername.Location = new Point(234, 16);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new Size(78, 13);
            this.lblUsername.TabIndex = 12;
            this.lblUsername.Text = "User Name:";
            this.lblUsername.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblPassword.Location = new Point(234, 43);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(78, 13);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "Password:";
            this.lblPassword.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblAuthentication
            // 
            this.lblAuthentication.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblAuthentication.Location = new Point(234, 69);
            this.lblAuthentication.Name = "lblAuthentication";
            this.lblAuthentication.Size = new Size(78, 13);
            this.lblAuthentication.TabIndex = 14;
            this.lblAuthentication.Text = "Authentication:";
            this.lblAuthentication.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Enabled = false;
            this.textBoxUsername.Location = new Point(312, 13);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new Size(129, 20);
            this.textBoxUsername.TabIndex = 15;
            // 
            // maskedTextBoxPassword
            // 
            this.maskedTextBoxPassword.Enabled = false;
            this.maskedTextBoxPassword.Location = new Point(312, 40);
            this.maskedTextBoxPassword.Name = "maskedTextBoxPassword";
            this.maskedTextBoxPassword.PasswordChar = '*';
            this.maskedTextBoxPassword.Size = new Size(129, 20);
            this.maskedTextBoxPassword.TabIndex = 16;
            // 
            // comboBoxAuthentication
            // 
            this.comboBoxAuthentication.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAuthentication.Enabled = false;
            this.comboBoxAuthentication.FormattingEnabled = true;
            this.comboBoxAuthentication.Location = new Point(312, 66);
            this.comboBoxAuthentication.Name = "comboBoxAuthentication";
            this.comboBoxAuthentication.Size = new Size(129, 21);
            this.comboBoxAuthentication.TabIndex = 17;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Controls.Add(this.btnEditCancel);
            this.groupBox1.Controls.Add(this.textBoxIdentificator);
            this.groupBox1.Controls.Add(this.comboBoxAuthentication);
            this.groupBox1.Controls.Add(this.lblIdentificator);
            this.groupBox1.Controls.Add(this.maskedTextBoxPassword);
            this.groupBox1.Controls.Add(this.lblDomain);
            this.groupBox1.Controls.Add(this.textBoxUsername);
            this.groupBox1.Controls.Add(this.textBoxDomain);
            this.groupBox1.Controls.Add(this.lblAuthentication);
            this.groupBox1.Controls.Add(this.lblUsername);
            this.groupBox1.Controls.Add(this.lblPassword);
            this.groupBox1.Location = new Point(191, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(453, 122);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Computer Information";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new Point(366, 93);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnEditCancel
            // 
            this.btnEditCancel.Location = new Point(17, 91);
            this.btnEditCancel.Name = "btnEditCancel";
            this.btnEditCancel.Size = new Size(75, 23);
            this.btnEditCancel.TabIndex = 18;
            this.btnEditCancel.Text = "Edit";
            this.btnEditCancel.UseVisualStyleBackColor = true;
            this.btnEditCancel.Click += new EventHandler(this.btnEditCancel_Click);
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new Point(177, 283);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(467, 45);
            this.textBox1.TabIndex = 19;
            this.textBox1.Text = "Note: If while the HARDMonitor Service Settings client is running the hardware configuration of a computer has been changed, in order to obtain the updated information the client must be reopened.";
            // 
            // textBox2
            // 
            this.textBox2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, (byte)0);
            this.textBox2.ForeColor = SystemColors.WindowText;
            this.textBox2.Location = new Point(4, 25);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(153, 21);
            this.textBox2.TabIndex = 20;
            this.textBox2.Leave += new EventHandler(this.textBox2_Leave);
            this.textBox2.Enter += new EventHandler(this.textBox2_Enter);
            // 
            // triStateTreeViewLogs
            // 
            this.triStateTreeViewLogs.Enabled = false;
            this.triStateTreeViewLogs.ImageIndex = 1;
            this.triStateTreeViewLogs.LineColor = Color.SteelBlue;
            this.triStateTreeViewLogs.Location = new Point(174, 135);
            this.triStateTreeViewLogs.Name = "triStateTreeViewLogs";
            this.triStateTreeViewLogs.SelectedImageIndex = 1;
            this.triStateTreeViewLogs.ShowNodeToolTips = true;
            this.triStateTreeViewLogs.Size = new Size(490, 142);
            this.triStateTreeViewLogs.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Search Key:";
            // 
            // btnSaveSettings
            // 
            this.btnSaveSettings.BackColor = Color.Cornsilk;
            this.btnSaveSettings.Image = Resources._378;
            this.btnSaveSettings.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSaveSettings.Location = new Point(557, 314);
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Padding = new Padding(3, 0, 3, 0);
            this.btnSaveSettings.Size = new Size(106, 25);
            this.btnSaveSettings.TabIndex = 21;
            this.btnSaveSettings.Text = "Save Settings";
            this.btnSaveSettings.TextAlign = ContentAlignment.MiddleRight;
            this.btnSaveSettings.UseVisualStyleBackColor = false;
            this.btnSaveSettings.Click += new EventHandler(this.btnSaveSettings_Click);
            // 
            // btnCancelSettings
            // 
            this.btnCancelSettings.Image = Resources.cancel_up;
            this.btnCancelSettings.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancelSettings.Location = new Point(463, 314);
            this.btnCancelSettings.Name = "btnCancelSettings";
            this.btnCancelSettings.Padding = new Padding(3, 0, 3, 0);
            this.btnCancelSettings.Size = new Size(81, 25);
            this.btnCancelSettings.TabIndex = 22;
            this.btnCancelSettings.Text = "Cancel";
            this.btnCancelSettings.TextAlign = ContentAlignment.MiddleRight;
            this.btnCancelSettings.UseVisualStyleBackColor = true;
            this.btnCancelSettings.Click += new EventHandler(this.btnCancelSettings_Click);
            // 
            // frmHARDMonitorSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(682, 354);
            this.Controls.Add(this.btnCancelSettings);
            this.Controls.Add(this.btnSaveSettings);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.triStateTreeViewLogs);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.listViewComputerList);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "frmHARDMonitorSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "HARDMonitor Service Settings";
            this.Load += new EventHandler(this.frmHARDMonitorSettings_Load);
            this.FormClosing += new FormClosingEventHandler(this.frmHARDMonitorSettings_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
