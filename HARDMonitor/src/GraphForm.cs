/*
 * Lets the user choose logged columns of one database table and plot them over time as ZedGraph
 * curves. On load, the form builds a column definition for the table and fills the "available"
 * list with each column's display name. Add and Remove keep the "selected" list and a parallel
 * array of curve settings in step. Generate Graph fetches rows for a chosen or full time range,
 * resets the pane and axis titles, then adds one curve per selected parameter. The curves drop to
 * zero across gaps in the capture times.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using HARDMonitor.IO.Logger;
using HARDMonitor.IO;
using HARDMonitor;

namespace HARDMonitor
{
    /// <summary>
    /// Graph window for a single table. The table name is given to the constructor, and Load
    /// expects the data collector and the database configuration to be reachable.
    /// </summary>
    public class GraphForm : System.Windows.Forms.Form
    {
        
        #region Class Members

        private System.ComponentModel.IContainer components;
        private ZedGraph.ZedGraphControl m_zgMainZedGraph;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox m_lboxAvailableColumns;
        private System.Windows.Forms.ListBox m_lboxAddedColumns;
        private System.Windows.Forms.Button m_btnAddColumn;
        private System.Windows.Forms.Button m_btnRemoveColumn;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button m_btnGenerateGraph;
        private System.Windows.Forms.DateTimePicker m_dtpEndTime;
        private System.Windows.Forms.DateTimePicker m_dtpEndDate;
        private System.Windows.Forms.DateTimePicker m_dtpStartTime;
        private System.Windows.Forms.DateTimePicker m_dtpStartDate;
        private System.Windows.Forms.Label m_lblStartDate;
        private System.Windows.Forms.Label m_lblEndDate;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label m_lblSimbolFillColor;
        private System.Windows.Forms.Label m_lblCurveColor;
        private System.Windows.Forms.Button m_btnAddParameter;
        private System.Windows.Forms.ComboBox m_cboxSimbolFillColor;
        private System.Windows.Forms.ComboBox m_cboxCurveColor;
        private System.Windows.Forms.Label m_lblParamName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_EnableDateSelectionCheckBox;
        private System.Windows.Forms.CheckBox m_RandomColorsCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_ShowSymbolsCheckBox;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Created in Load and used for every query: columns, display names, formulas and graph
        /// rows.
        /// </summary>
        private GraphDataCollector m_GraphDataRetriever;
        /// <summary>
        /// Rows from the last Generate Graph click, each with a "CaptureMoment" column and one
        /// column per selected parameter. AddParamater and CorrectGraphGapForServiceShutdown index
        /// it by row.
        /// </summary>
        private DataTable m_dtGraphDataTable;
        private string m_strTableName;
        
        /// <summary>
        /// Settings for one curve. m_strParamName holds the display name shown in the list, and
        /// m_strReadColumnName holds the real table column that AddParamater reads.
        /// </summary>
        protected struct GraphParamater
        {
            internal string m_strParamName;
            internal string m_strCurveColor;
            internal string m_strSimbolFillColor;
            internal string m_strReadColumnName;
            internal bool m_boolIsPercentageParamater;
        }
        /// <summary>
        /// Kept in the same order and with the same names as m_lboxAddedColumns. Insert adds at the
        /// end, and removal shifts later entries down by one.
        /// </summary>
        private GraphParamater[] m_arrGraphParamaterArray = new GraphParamater[0];
        /// <summary>
        /// Starts as an empty definition. Load replaces it with one built from m_strTableName and
        /// the table's columns, so TableName and GetColumnsArray are only meaningful after Load.
        /// </summary>
        private PseudoTableDefinition m_GraphPseudoTable = new PseudoTableDefinition();
        /// <summary>
        /// Color names picked from when "random colors" is checked. They must be names that
        /// Color.FromName knows.
        /// </summary>
        private string[] m_RandomCurveColors = { "Black", "Blue", "BlueViolet", "Brown", "Cyan", "Gray",
                                                 "Green", "Magenta", "Maroon", "Purple", "Red", "Violet"};
        /// <summary>
        /// Seconds between log samples. It stays 1 until Load reads it from the configuration, and
        /// it scales both the averaging and the gap detection.
        /// </summary>
        int m_intLogInterval = 1;
        /// <summary>
        /// Static, so all GraphForm instances share it. AddParamater sets it to a copy of the
        /// installed UI culture's number format before parsing any values.
        /// </summary>
        private static System.Globalization.NumberFormatInfo ni = null;
        /// <summary>
        /// Set by EnableSelectiveYaxisDisplay once the primary Y axis has a title. Generate Graph
        /// clears both flags so titles are chosen again for the current parameter list.
        /// </summary>
        private bool m_boolIsYAxisSet = false;
        private bool m_boolIsY2AxisSet = false;
        #endregion

        #region Public Methods
        public GraphForm(string paramTableName)
        {
            InitializeComponent();

            this.m_strTableName = paramTableName;

            // Runs before Load, so the pane is set up while the pseudo table is still the default,
            // empty definition.
            GraphInitialize();
        }
        #endregion

        #region Implementation

        #region Events

        private void GraphForm_Load(object sender, EventArgs e)
        {
            try
            {
                CenterToScreen();

                // The collector is created before the real table definition because its column
                // lookup is needed to build that definition.
                m_GraphDataRetriever = new GraphDataCollector(m_GraphPseudoTable);
                m_GraphPseudoTable = new PseudoTableDefinition(m_strTableName, m_GraphDataRetriever.GetColumnsForDatabaseTable(m_strTableName));

                // Both color combos are filled by InitializeComponent, so item 0 exists here. Any
                // failure is logged and leaves the form open.
                InitializeDefaultColors();
                FillAvailableColumnsListbox();
                
                // Read last, so an exception in the column lookup above skips it and the log
                // interval stays 1.
                m_intLogInterval = DatabaseManager.Instance.configFile.LogInterval;
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        private void GraphForm_Resize(object sender, EventArgs e)
        {
            try
            {
                // Point(int) packs x in the low 16 bits and y in the high 16 bits. For a positive
                // width this centers panel3 horizontally in panel2 with y = 0.
                panel3.Location = new System.Drawing.Point((this.panel2.ClientRectangle.Width / 2) - (this.panel3.ClientRectangle.Width / 2));
                // Gives the graph panel whatever height is left after the panel3 height and a
                // fixed 50-pixel margin.
                panel1.Height = this.Height - this.panel3.Height - 50;
                
                SetGraphSize();
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        private void m_btnGenerateGraph_Click(object sender, EventArgs e)
        {
            try
            {
                // Axis titles are decided again from scratch on every generation; otherwise the
                // first graph's titles would stick.
                m_boolIsYAxisSet = false;
                m_boolIsY2AxisSet = false;
                GraphInitialize();
                m_lblParamName.Visible = false;
                label3.Visible = false;

                if (m_EnableDateSelectionCheckBox.Checked == true)
                {
                    if (m_lboxAddedColumns.Items.Count > 0)
                    {
                        label4.Visible = false;

                        // Joins the date part of the date picker with the time part of the time
                        // picker. The start time is built the same way by GetGraphStartDateFomUI.
                        DateTime dtEndDate = new DateTime(m_dtpEndDate.Value.Year, m_dtpEndDate.Value.Month, m_dtpEndDate.Value.Day, m_dtpEndTime.Value.Hour, m_dtpEndTime.Value.Minute, m_dtpEndTime.Value.Second);
                        
                        m_dtGraphDataTable = m_GraphDataRetriever.GetGraphData(m_GraphPseudoTable.TableName, GetGraphParametersNames(), GetGraphStartDateFomUI(), dtEndDate);
                        
                        // With an explicit range, at least two rows are needed to draw. Otherwise
                        // the pane is just left cleared.
                        if (m_dtGraphDataTable.Rows.Count > 1)
                        {
                            CreateGraph();
                        }
                        else
                        {
                            GraphInitialize();
                        }
                    }
                    else
                    {
                        GraphInitialize();
                    }
                }
                else
                {
                    if (m_lboxAddedColumns.Items.Count > 0)
                    {
                        label4.Visible = true;

                        // Without date selection, everything from 2000-01-01 up to now is
                        // requested.
                        m_dtGraphDataTable = m_GraphDataRetriever.GetGraphData(m_GraphPseudoTable.TableName, GetGraphParametersNames(), new DateTime(2000, 1, 1), DateTime.Now);

                        if (m_dtGraphDataTable.Rows.Count > 0)
                        {
                            // The pickers are updated to the first and last row's CaptureMoment,
                            // so they show the range actually plotted. This treats the rows as
                            // coming back in time order.
                            m_dtpStartDate.Value = DateTime.Parse(m_dtGraphDataTable.Rows[0]["CaptureMoment"].ToString());
                            m_dtpStartTime.Value = DateTime.Parse(m_dtGraphDataTable.Rows[0]["CaptureMoment"].ToString());
                            m_dtpEndDate.Value = DateTime.Parse(m_dtGraphDataTable.Rows[m_dtGraphDataTable.Rows.Count - 1]["CaptureMoment"].ToString());
                            m_dtpEndTime.Value = DateTime.Parse(m_dtGraphDataTable.Rows[m_dtGraphDataTable.Rows.Count - 1]["CaptureMoment"].ToString());
                            CreateGraph();
                        }
                        else
                        {
                            GraphInitialize();
                        }
                    }
                    else
                    {
                        GraphInitialize();
                    }
                    
                }
            }
            catch (Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }
        #endregion

        #region Buttons Events

        private void m_btnAddColumn_Click(object sender, EventArgs e)
        {
            try
            {
                // m_lblParamName doubles as the carrier of the chosen display name.
                // InsertNewParameterToArray reads its Text, so it must be set before that call.
                m_lblParamName.Text = Convert.ToString(m_lboxAvailableColumns.SelectedItem);
                
                if (m_RandomColorsCheckBox.Checked == true)
                {
                    // Skips nothing-selected and names already in the added list, so a column is
                    // never added twice.
                    if (m_lboxAvailableColumns.SelectedItem != null && m_lboxAddedColumns.Items.IndexOf(m_lboxAvailableColumns.SelectedItem.ToString()) < 0)
                    {
                        // A new Random on each click is seeded from the clock. The same color is
                        // used for both the curve and the symbol fill.
                        System.Random rndCurveColor = new System.Random();
                        int intCurveColorIndex = rndCurveColor.Next(m_RandomCurveColors.Length);
                        InsertNewParameterToArray(m_RandomCurveColors[intCurveColorIndex], m_RandomCurveColors[intCurveColorIndex]);
                        
                        m_lboxAddedColumns.Items.Add(m_lboxAvailableColumns.SelectedItem);
                    }
                }
                else
                {
                    if (m_lboxAvailableColumns.SelectedItem != null)
                    {
                        m_lblParamName.Text = m_lboxAvailableColumns.SelectedItem.ToString();
                        // Manual colors: this disables the main panel and shows the color panel.
                        // m_btnAddParameter_Click completes the add and restores both panels.
                        panel3.Enabled = false;
                        panel4.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
                MessageBox.Show(ex.Message);
            }
        }

        private void m_btnRemoveColumn_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_lboxAddedColumns.SelectedItem != null)
                {
                    // Must run before the list item is removed, because RemoveParameterFromArray
                    // finds the entry by the list's SelectedItem.
                    RemoveParameterFromArray();
                    m_lboxAddedColumns.Items.Remove(m_lboxAddedColumns.SelectedItem);
                }
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        private void m_btnAddParameter_Click(object sender, EventArgs e)
        {
            m_lblParamName.Text = m_lboxAvailableColumns.SelectedItem.ToString();

            // Same duplicate check as the random-color path. The colors come from the two combo
            // boxes, which InitializeDefaultColors preselects.
            if (m_lboxAvailableColumns.SelectedItem != null && m_lboxAddedColumns.Items.IndexOf(m_lboxAvailableColumns.SelectedItem.ToString()) < 0)
            {
                m_lblParamName.Text = m_lboxAvailableColumns.SelectedItem.ToString();
                InsertNewParameterToArray(m_cboxCurveColor.SelectedItem.ToString(), m_cboxSimbolFillColor.SelectedItem.ToString());
                m_lboxAddedColumns.Items.Add(m_lboxAvailableColumns.SelectedItem);
            }

            // Runs whether or not an item was added, so the color panel always closes and the main
            // panel is re-enabled.
            panel4.Visible = false;
            panel3.Enabled = true;
        }

        private void m_EnableDateSelectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // All four pickers follow the checkbox. When it is unchecked, Generate Graph
                // ignores them and later overwrites them with the range of the data.
                m_dtpStartDate.Enabled = m_dtpEndDate.Enabled = m_dtpEndTime.Enabled = m_dtpStartTime.Enabled = m_EnableDateSelectionCheckBox.Checked;
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }
        #endregion

        #region Generic Methods

        private void InitializeDefaultColors()
        {
            try
            {
                m_cboxCurveColor.SelectedItem = m_cboxCurveColor.Items[0];
                m_cboxSimbolFillColor.SelectedItem = m_cboxSimbolFillColor.Items[0];
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        private void FillAvailableColumnsListbox()
        {
            try
            {
                // The list is filled in the same order as GetColumnsArray. GetGraphParametersNames
                // and InsertNewParameterToArray rely on a list index equaling a column index.
                for (int i = 0; i < m_GraphPseudoTable.GetColumnsArray().Length; i++)
                {
                    m_lboxAvailableColumns.Items.Add(m_GraphDataRetriever.GetGraphCurveDisplayName(m_GraphPseudoTable.TableName, m_GraphPseudoTable.GetColumnsArray()[i]));
                }
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        /// <summary>
        /// Resets the pane to an empty date-based chart. It clears curves, hides Y2 and removes its
        /// title, makes the Y scales automatic and removes X padding. It picks axis titles only
        /// when parameters exist.
        /// </summary>
        public void GraphInitialize()
        {
            GraphPane myPane = m_zgMainZedGraph.GraphPane;
            
            // CLEAR PANEL FOR ZEDGRAPH CONTROL
            myPane.CurveList.Clear();
            // Refreshes right after clearing, so old curves disappear even if no new curves are
            // added.
            m_zgMainZedGraph.Refresh();
            
            // SET PANEL TITLE
            myPane.Title.Text = m_GraphPseudoTable.TableName;
            myPane.Y2Axis.IsVisible = false;
            myPane.Y2Axis.Title.Text = "";
            // SET Y AXIS
            myPane.YAxis.Scale.MaxAuto = true;
            myPane.Y2Axis.Scale.MaxAuto = true;
            // Zero grace makes the X axis start and end exactly at the first and last plotted
            // times.
            myPane.XAxis.Scale.MaxGrace = 0;
            myPane.XAxis.Scale.MinGrace = 0;

            if (m_arrGraphParamaterArray.Length > 0)
            {
                EnableSelectiveYaxisDisplay(myPane);
            }

            myPane.XAxis.Title.Text = "Time";
            myPane.XAxis.Type = AxisType.Date;
            m_zgMainZedGraph.IsShowHScrollBar = true;
            m_zgMainZedGraph.IsShowVScrollBar = true;

            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.XAxis.MajorGrid.Color = Color.LightGray;
            myPane.YAxis.MajorGrid.Color = Color.LightGray;

            // AxisChange recalculates the scale ranges after the settings above. Without it the
            // axes keep the previous ranges.
            m_zgMainZedGraph.AxisChange();
        }

        /// <summary>
        /// Inserts zero-valued points before row i when the time since row i-1 is at least twice
        /// the log interval. This pulls the curve down to zero across gaps in logging.
        /// </summary>
        private void CorrectGraphGapForServiceShutdown(ZedGraph.PointPairList paramPointList, int i)
        {
            int intCorrectSeconds = 0;
            
            if (i > 0)
            {
                // For gaps of a minute or more, whole minutes times 60 plus the seconds component
                // are used. Shorter gaps use the seconds component alone.
                if ((DateTime.Parse( m_dtGraphDataTable.Rows[i]["CaptureMoment"].ToString()) - DateTime.Parse(m_dtGraphDataTable.Rows[i - 1]["CaptureMoment"].ToString())).TotalMinutes >= 1)
                {
                    intCorrectSeconds = ((int)(DateTime.Parse(m_dtGraphDataTable.Rows[i]["CaptureMoment"].ToString()) - DateTime.Parse(m_dtGraphDataTable.Rows[i - 1]["CaptureMoment"].ToString())).TotalMinutes) * 60
                        + ((DateTime.Parse(m_dtGraphDataTable.Rows[i]["CaptureMoment"].ToString()) - DateTime.Parse(m_dtGraphDataTable.Rows[i - 1]["CaptureMoment"].ToString())).Seconds);
                }
                else
                {
                    intCorrectSeconds = ((DateTime.Parse(m_dtGraphDataTable.Rows[i]["CaptureMoment"].ToString()) - DateTime.Parse(m_dtGraphDataTable.Rows[i-1]["CaptureMoment"].ToString())).Seconds);
                }

                // A gap of two to three intervals gets one zero point, one interval before row i.
                // For example, with an interval of 1 and a gap of 2 s, a zero goes at row i minus
                // 1 s.
                if ((intCorrectSeconds >= (2 * m_intLogInterval)) && (intCorrectSeconds <= (3 * m_intLogInterval)))
                {
                    paramPointList.Add(new PointPair(new ZedGraph.XDate(Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"]).AddSeconds(-m_intLogInterval)), 0.0));
                }

                // Longer gaps get zeros one interval after row i-1 and one interval before row i.
                // For example, with an interval of 1 and a gap of 5 s, zeros go at +1 s and at -1
                // s. Both are added before row i's own point, so the list stays in time order.
                if (intCorrectSeconds >= (3 * m_intLogInterval))
                {
                    paramPointList.Add(new PointPair(new ZedGraph.XDate(Convert.ToDateTime(m_dtGraphDataTable.Rows[i - 1]["CaptureMoment"]).AddSeconds(m_intLogInterval)),0.0));
                    paramPointList.Add(new PointPair(new ZedGraph.XDate(Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"]).AddSeconds(-m_intLogInterval)), 0.0));
                }
            }
        }

        /// <summary>
        /// Picks the Y axis title from the first parameter whose name matches CPU/Processor or
        /// KB/s/Network. For example, with ["CPU Total", "Net (KB/s)"], index 0 sets Y to "CPU Load
        /// (%)" and index 1 puts "(KB/s)" on a visible Y2.
        /// </summary>
        private void EnableSelectiveYaxisDisplay(GraphPane paramGraphPane)
        {
            for (int i = 0; i < m_arrGraphParamaterArray.Length; i++)
            {
                if (!m_boolIsYAxisSet)
                {
                    if (m_arrGraphParamaterArray[i].m_strParamName.Contains("CPU") || m_arrGraphParamaterArray[i].m_strParamName.Contains("Processor"))
                    {
                        paramGraphPane.YAxis.Title.Text = "CPU Load (%)";
                        m_boolIsYAxisSet = true;
                    }

                    else if (m_arrGraphParamaterArray[i].m_strParamName.Contains("(KB/s)") || m_arrGraphParamaterArray[i].m_strParamName.Contains("Network"))
                    {
                        paramGraphPane.YAxis.Title.Text = "(KB/s)";
                        m_boolIsYAxisSet = true;
                    }
                }

                // Y2 is considered only from the second parameter on, and only for the kind
                // opposite to the Y axis.
                if (i>=1 && !m_boolIsY2AxisSet)
                {
                    if (paramGraphPane.YAxis.Title.Text == "CPU Load (%)")
                    {
                        if (m_arrGraphParamaterArray[i].m_strParamName.Contains("(KB/s)") || m_arrGraphParamaterArray[i].m_strParamName.Contains("Network"))
                        {
                            paramGraphPane.Y2Axis.Title.Text = "(KB/s)";
                            paramGraphPane.Y2Axis.IsVisible = true; 
                            paramGraphPane.Y2Axis.Scale.Align = AlignP.Inside;
                        }
                    }
                    else if (paramGraphPane.YAxis.Title.Text == "(KB/s)")
                    {
                        if (m_arrGraphParamaterArray[i].m_strParamName.Contains("CPU") || m_arrGraphParamaterArray[i].m_strParamName.Contains("Processor"))
                        {
                            paramGraphPane.Y2Axis.Title.Text = "CPU Load (%)";
                            paramGraphPane.Y2Axis.IsVisible = true;
                            paramGraphPane.Y2Axis.Scale.Align = AlignP.Inside;
                            // When CPU load moves to Y2, its scale is fixed at 0 to 100 instead of
                            // auto-scaled.
                            paramGraphPane.Y2Axis.Scale.Min = 0;
                            paramGraphPane.Y2Axis.Scale.Max = 100;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Turns each display name in the added list into the real column name. It finds the
        /// display name's index in the available list and takes the column at that same index.
        /// </summary>
        private string[] GetGraphParametersNames()
        {
            string[] arrGraphParametersNames = new string[0];

            for (int i=0; i<m_lboxAddedColumns.Items.Count; i++)
            {
                // The array grows by one per item, so the result has exactly as many names as the
                // added list, in the same order.
                Array.Resize<string>(ref arrGraphParametersNames, arrGraphParametersNames.Length+1);
                arrGraphParametersNames[arrGraphParametersNames.Length-1] = m_GraphPseudoTable.GetColumnsArray()[m_lboxAvailableColumns.Items.IndexOf(m_lboxAddedColumns.Items[i].ToString())];
            }

            return arrGraphParametersNames;
        }

        private DateTime GetGraphStartDateFomUI()
        {
            return new DateTime(m_dtpStartDate.Value.Year, m_dtpStartDate.Value.Month, m_dtpStartDate.Value.Day, m_dtpStartTime.Value.Hour, m_dtpStartTime.Value.Minute, m_dtpStartTime.Value.Second);
        }

        /// <summary>
        /// Removes the entry whose name matches the list's selected item by shifting later entries
        /// left, then shrinks the array by one. On an empty array the resize throws and the empty
        /// catch ignores it.
        /// </summary>
        private void RemoveParameterFromArray()
        {
            try
            {
                for (int i=0; i<m_arrGraphParamaterArray.Length; i++)
                {
                    if (m_arrGraphParamaterArray[i].m_strParamName == m_lboxAddedColumns.SelectedItem.ToString())
                    {
                        for (int j = i; j < m_arrGraphParamaterArray.Length - 1; j++)
                        {
                            m_arrGraphParamaterArray[j] = m_arrGraphParamaterArray[j + 1];
                        }
                    }
                }
                Array.Resize<GraphParamater>(ref m_arrGraphParamaterArray, m_arrGraphParamaterArray.Length - 1);
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Appends one parameter. The name comes from m_lblParamName and the column from the
        /// selected index of the available list, so both must be set for the current selection
        /// first. Failures are swallowed after the resize has already added an entry.
        /// </summary>
        private void InsertNewParameterToArray(string paramCurveColor, string paramSymbolFillColor)
        {
            try
            {
                Array.Resize<GraphParamater>(ref m_arrGraphParamaterArray, m_arrGraphParamaterArray.Length + 1);
                m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1] = new GraphParamater();
                m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_strParamName = m_lblParamName.Text;
                m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_strCurveColor = paramCurveColor;
                m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_strSimbolFillColor = paramSymbolFillColor;
                m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_strReadColumnName = m_GraphPseudoTable.GetColumnsArray()[m_lboxAvailableColumns.SelectedIndex];
                // The formula is looked up for this table's computer ID and the chosen column, and
                // then classified by IsPercentageFormula.
                if (IsPercentageFormula(m_GraphDataRetriever.GetFormulaForReadColumnNameAndComputerID(m_GraphDataRetriever.GetIDForComputerIdentificator(m_GraphPseudoTable.TableName), m_GraphPseudoTable.GetColumnsArray()[m_lboxAvailableColumns.SelectedIndex] )))
                {
                    m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_boolIsPercentageParamater = true;
                }
                else
                {
                    m_arrGraphParamaterArray[m_arrGraphParamaterArray.Length - 1].m_boolIsPercentageParamater = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Strips spaces and apostrophes, then looks only at the text from the last '*' onward. For
        /// example, "A / B * 100" becomes "A/B*100", giving "*100", which is true. Text with no '*'
        /// returns false.
        /// </summary>
        private bool IsPercentageFormula (string paramFormulaText)
        {
            string formula = paramFormulaText.Replace(" ", String.Empty);
                    formula = formula.Replace("'", String.Empty);
                    if (formula.LastIndexOf("*") < 0)
                        return false;
                    formula = formula.Substring(formula.LastIndexOf("*"), formula.Length - (formula.LastIndexOf("*")));
                    if (formula.IndexOf("*100") >= 0)
                        return true;
                                      
            return false;
        }

        /// <summary>
        /// Builds one curve from m_dtGraphDataTable. Each row becomes a point at CaptureMoment,
        /// with a tooltip tag of the value and time. The curve is added only if its name marks it
        /// as network or CPU. The fill color and percentage flag parameters are not used here.
        /// </summary>
        public void AddParamater(string paramColumnName, string paramCurveColor, string paramSimbolFillColor, string paramCurveName, bool paramIsPercentageFormula, bool computeAverageOnLogInterval)
        {
            try
            {
                ZedGraph.PointPairList pplParamPointList = new PointPairList();

                // Values are parsed with the installed UI culture's number format, so decimal
                // separators must match that culture.
                ni = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
                // ADD POINT PAIRS TO THE LIST

                double ammount = 0.0;
                for (int i = 0; i < m_dtGraphDataTable.Rows.Count; i++)
                {
                    PointPair pairValue = null;

                    // When averaging, each stored value is divided by the log interval. For
                    // example, 600 with an interval of 60 plots as 10.
                    if (computeAverageOnLogInterval)
                    {
                        string str = string.Format("Value {0:#.##} at the time {1}.",
                            double.Parse(m_dtGraphDataTable.Rows[i][paramColumnName].ToString(), ni) / m_intLogInterval,
                            Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"]));

                        // Only network curves sum the raw, undivided values for the totals shown
                        // in the legend.
                        if (paramCurveName.Contains("(KB/s)") || paramCurveName.Contains("Network"))
                        {
                            ammount += double.Parse(m_dtGraphDataTable.Rows[i][paramColumnName].ToString(), ni);
                        }
                        pairValue = new PointPair(new ZedGraph.XDate(Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"])), 
                            double.Parse(m_dtGraphDataTable.Rows[i][paramColumnName].ToString(), ni) / m_intLogInterval, 
                            str);
                    }
                    else
                    {
                        string str = string.Format("Value {0:#.##} at the time {1}.", double.Parse(m_dtGraphDataTable.Rows[i][paramColumnName].ToString(), ni), Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"]));

                        pairValue = new PointPair(new ZedGraph.XDate(Convert.ToDateTime(m_dtGraphDataTable.Rows[i]["CaptureMoment"])), 
                            double.Parse(m_dtGraphDataTable.Rows[i][paramColumnName].ToString(), ni), str);
                    }

                    // Gap points for row i must be added before row i's point to keep the points
                    // ordered by time.
                    CorrectGraphGapForServiceShutdown(pplParamPointList, i);

                    pplParamPointList.Add(pairValue);
                }

                if (paramCurveName.Contains("(KB/s)") || paramCurveName.Contains("Network"))
                {
                    string curveText = "(KB)";
                    // The total starts in KB and is scaled by 1024 steps. For example, 3072
                    // becomes "3 (MB)" and 2,097,152 becomes "2 (GB)". Values up to 1024 stay in
                    // KB.
                    if (ammount > 1024 * 1024)
                    {
                        curveText = "(GB)";
                        ammount = ammount / (1024 * 1024);
                    }
                    else if (ammount > 1024)
                    {
                        curveText = "(MB)";
                        ammount = ammount / 1024;
                    }
                    LineItem litGenericCurve = m_zgMainZedGraph.GraphPane.AddCurve(
                        paramCurveName + string.Format(" - Totals {0:#.##} " + curveText, ammount), 
                        pplParamPointList, 
                        Color.FromName(paramCurveColor), 
                        SymbolType.Circle);

                    // The curve goes on Y2 only if EnableSelectiveYaxisDisplay gave Y2 the network
                    // title.
                    if (m_zgMainZedGraph.GraphPane.Y2Axis.Title.Text.Contains("(KB/s)") || m_zgMainZedGraph.GraphPane.Y2Axis.Title.Text.Contains("Network"))
                    {
                        litGenericCurve.IsY2Axis = true;
                    }

                    // A size of 0 hides the circle symbols while keeping the line.
                    if (m_ShowSymbolsCheckBox.Checked == true)
                    {
                        litGenericCurve.Symbol.Size = 2;
                    }
                    else
                    {
                        litGenericCurve.Symbol.Size = 0;
                    }

                    litGenericCurve.Line.Width = 1.5F;
                }
                else if (paramCurveName.Contains("CPU") || paramCurveName.Contains("Processor"))
                {
                    LineItem litGenericCurve = m_zgMainZedGraph.GraphPane.AddCurve(paramCurveName, pplParamPointList, Color.FromName(paramCurveColor), SymbolType.Circle);
                    if (m_zgMainZedGraph.GraphPane.Y2Axis.Title.Text.Contains("CPU") || m_zgMainZedGraph.GraphPane.Y2Axis.Title.Text.Contains("Processor"))
                    {
                        litGenericCurve.IsY2Axis = true;
                    }

                    if (m_ShowSymbolsCheckBox.Checked == true)
                    {
                        litGenericCurve.Symbol.Size = 2;
                    }
                    else
                    {
                        litGenericCurve.Symbol.Size = 0;
                    }

                    litGenericCurve.Line.Width = 1.5F;
                }

                // Lets the scroll bars shown by GraphInitialize follow the new data range.
                m_zgMainZedGraph.IsAutoScrollRange = true;

                m_zgMainZedGraph.AxisChange();
                m_zgMainZedGraph.Refresh();
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        private void SetGraphSize()
        {
            try
            {
                // Matches the graph control to panel1's client area after the resize handler has
                // changed panel1's height.
                m_zgMainZedGraph.Size = new System.Drawing.Size(panel1.ClientRectangle.Width, panel1.ClientRectangle.Height);
            }
            catch(Exception ex)
            {
                HARDMonitor.IO.Logger.SingleLogger.singleLogger.Log("HARDMonitor Graph Form", ex.Message, HARDMonitor.IO.Logger.Logger.Name(HARDMonitor.IO.Logger.Logger.Severity.Error));
            }
        }

        /// <summary>
        /// Clears the pane, then adds one curve per parameter in array order. Axis titles are
        /// chosen inside GraphInitialize, before any curve checks Y2's title.
        /// </summary>
        private void CreateGraph()
        {
            GraphInitialize();

            for (int i = 0; i < m_arrGraphParamaterArray.Length; i++)
            {
                // Averaging is skipped only when the name contains "CPU". A name that only
                // contains "Processor" is still divided by the log interval.
                bool computeAverageOnLogInterval = true; //don't compute average on log interval for CPU load
                if (m_arrGraphParamaterArray[i].m_strParamName.Contains("CPU"))
                    computeAverageOnLogInterval = false;
                AddParamater(m_arrGraphParamaterArray[i].m_strReadColumnName, m_arrGraphParamaterArray[i].m_strCurveColor, m_arrGraphParamaterArray[i].m_strSimbolFillColor, m_arrGraphParamaterArray[i].m_strParamName, m_arrGraphParamaterArray[i].m_boolIsPercentageParamater, computeAverageOnLogInterval);
            }
        }
        #endregion

        #region Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The graph fills panel1 and shows point tags as tooltips, and Shift-drag pans it. The
        /// color panel starts hidden, the date pickers start disabled and random colors start
        /// checked. Both color combos list named colors for Color.FromName.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_zgMainZedGraph = new ZedGraph.ZedGraphControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lboxAvailableColumns = new System.Windows.Forms.ListBox();
            this.m_lboxAddedColumns = new System.Windows.Forms.ListBox();
            this.m_btnAddColumn = new System.Windows.Forms.Button();
            this.m_btnRemoveColumn = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.m_lblSimbolFillColor = new System.Windows.Forms.Label();
            this.m_lblCurveColor = new System.Windows.Forms.Label();
            this.m_btnAddParameter = new System.Windows.Forms.Button();
            this.m_cboxSimbolFillColor = new System.Windows.Forms.ComboBox();
            this.m_cboxCurveColor = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.m_ShowSymbolsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_RandomColorsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_EnableDateSelectionCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblEndDate = new System.Windows.Forms.Label();
            this.m_lblStartDate = new System.Windows.Forms.Label();
            this.m_dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.m_btnGenerateGraph = new System.Windows.Forms.Button();
            this.m_dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.m_lblParamName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_zgMainZedGraph
            // 
            this.m_zgMainZedGraph.Dock = DockStyle.Fill;
            this.m_zgMainZedGraph.EditButtons = System.Windows.Forms.MouseButtons.Left;
            this.m_zgMainZedGraph.IsAntiAlias = true;
            this.m_zgMainZedGraph.IsShowPointValues = true;
            this.m_zgMainZedGraph.Location = new System.Drawing.Point(0, 0);
            this.m_zgMainZedGraph.Name = "m_zgMainZedGraph";
            this.m_zgMainZedGraph.PanModifierKeys = System.Windows.Forms.Keys.Shift;
            this.m_zgMainZedGraph.ScrollGrace = 0;
            this.m_zgMainZedGraph.ScrollMaxX = 0;
            this.m_zgMainZedGraph.ScrollMaxY = 0;
            this.m_zgMainZedGraph.ScrollMaxY2 = 0;
            this.m_zgMainZedGraph.ScrollMinX = 0;
            this.m_zgMainZedGraph.ScrollMinY = 0;
            this.m_zgMainZedGraph.ScrollMinY2 = 0;
            this.m_zgMainZedGraph.Size = new System.Drawing.Size(829, 364);
            this.m_zgMainZedGraph.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_zgMainZedGraph);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(829, 364);
            this.panel1.TabIndex = 2;
            // 
            // m_lboxAvailableColumns
            // 
            this.m_lboxAvailableColumns.FormattingEnabled = true;
            this.m_lboxAvailableColumns.HorizontalScrollbar = true;
            this.m_lboxAvailableColumns.Location = new System.Drawing.Point(3, 19);
            this.m_lboxAvailableColumns.Name = "m_lboxAvailableColumns";
            this.m_lboxAvailableColumns.Size = new System.Drawing.Size(245, 82);
            this.m_lboxAvailableColumns.TabIndex = 3;
            // 
            // m_lboxAddedColumns
            // 
            this.m_lboxAddedColumns.FormattingEnabled = true;
            this.m_lboxAddedColumns.HorizontalScrollbar = true;
            this.m_lboxAddedColumns.Location = new System.Drawing.Point(414, 19);
            this.m_lboxAddedColumns.Name = "m_lboxAddedColumns";
            this.m_lboxAddedColumns.Size = new System.Drawing.Size(245, 82);
            this.m_lboxAddedColumns.TabIndex = 4;
            // 
            // m_btnAddColumn
            // 
            this.m_btnAddColumn.Image = global::HARDMonitor.Properties.Resources.add16x16_24_bit;
            this.m_btnAddColumn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnAddColumn.Location = new System.Drawing.Point(294, 22);
            this.m_btnAddColumn.Name = "m_btnAddColumn";
            this.m_btnAddColumn.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_btnAddColumn.Size = new System.Drawing.Size(79, 23);
            this.m_btnAddColumn.TabIndex = 5;
            this.m_btnAddColumn.Text = "Add";
            this.m_btnAddColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_btnAddColumn.UseVisualStyleBackColor = true;
            this.m_btnAddColumn.Click += new System.EventHandler(this.m_btnAddColumn_Click);
            // 
            // m_btnRemoveColumn
            // 
            this.m_btnRemoveColumn.Image = global::HARDMonitor.Properties.Resources._270;
            this.m_btnRemoveColumn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnRemoveColumn.Location = new System.Drawing.Point(294, 51);
            this.m_btnRemoveColumn.Name = "m_btnRemoveColumn";
            this.m_btnRemoveColumn.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_btnRemoveColumn.Size = new System.Drawing.Size(79, 23);
            this.m_btnRemoveColumn.TabIndex = 6;
            this.m_btnRemoveColumn.Text = "Remove";
            this.m_btnRemoveColumn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_btnRemoveColumn.UseVisualStyleBackColor = true;
            this.m_btnRemoveColumn.Click += new System.EventHandler(this.m_btnRemoveColumn_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 401);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(829, 252);
            this.panel2.TabIndex = 7;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.m_lblSimbolFillColor);
            this.panel4.Controls.Add(this.m_lblCurveColor);
            this.panel4.Controls.Add(this.m_btnAddParameter);
            this.panel4.Controls.Add(this.m_cboxSimbolFillColor);
            this.panel4.Controls.Add(this.m_cboxCurveColor);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(696, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(133, 252);
            this.panel4.TabIndex = 19;
            this.panel4.Visible = false;
            // 
            // m_lblSimbolFillColor
            // 
            this.m_lblSimbolFillColor.AutoSize = true;
            this.m_lblSimbolFillColor.Location = new System.Drawing.Point(3, 94);
            this.m_lblSimbolFillColor.Name = "m_lblSimbolFillColor";
            this.m_lblSimbolFillColor.Size = new System.Drawing.Size(80, 13);
            this.m_lblSimbolFillColor.TabIndex = 7;
            this.m_lblSimbolFillColor.Text = "Simbol Fill Color";
            // 
            // m_lblCurveColor
            // 
            this.m_lblCurveColor.AutoSize = true;
            this.m_lblCurveColor.Location = new System.Drawing.Point(3, 43);
            this.m_lblCurveColor.Name = "m_lblCurveColor";
            this.m_lblCurveColor.Size = new System.Drawing.Size(62, 13);
            this.m_lblCurveColor.TabIndex = 5;
            this.m_lblCurveColor.Text = "Curve Color";
            // 
            // m_btnAddParameter
            // 
            this.m_btnAddParameter.Image = global::HARDMonitor.Properties.Resources.add16x16_24_bit;
            this.m_btnAddParameter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnAddParameter.Location = new System.Drawing.Point(29, 149);
            this.m_btnAddParameter.Name = "m_btnAddParameter";
            this.m_btnAddParameter.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_btnAddParameter.Size = new System.Drawing.Size(75, 23);
            this.m_btnAddParameter.TabIndex = 4;
            this.m_btnAddParameter.Text = "Add";
            this.m_btnAddParameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_btnAddParameter.UseVisualStyleBackColor = true;
            this.m_btnAddParameter.Click += new System.EventHandler(this.m_btnAddParameter_Click);
            // 
            // m_cboxSimbolFillColor
            // 
            this.m_cboxSimbolFillColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboxSimbolFillColor.FormattingEnabled = true;
            this.m_cboxSimbolFillColor.Items.AddRange(new object[] {
            "AliceBlue",
            "AntiqueWhite",
            "Aqua",
            "Aquamarine",
            "Azure",
            "Beige",
            "Bisque",
            "Black",
            "BlanchedAlmond",
            "Blue",
            "BlueViolet",
            "Brown",
            "BurlyWood",
            "CadetBlue",
            "Chartreuse",
            "Chocolate",
            "Coral",
            "CornflowerBlue",
            "Cornsilk",
            "Crimson",
            "Cyan",
            "DarkBlue",
            "DarkCyan",
            "DarkGoldenrod",
            "DarkGray",
            "DarkGreen",
            "DarkKhaki",
            "DarkMagenta",
            "DarkOliveGreen",
            "DarkOrange",
            "DarkOrchid",
            "DarkRed",
            "DarkSalmon",
            "DarkSeaGreen",
            "DarkSlateBlue",
            "DarkSlateGray",
            "DarkTurquoise",
            "DarkViolet",
            "DeepPink",
            "DeepSkyBlue",
            "DimGray",
            "DodgerBlue",
            "FireBrick",
            "FloralWhite",
            "ForestGreen",
            "Fuchsia",
            "Gainsboro",
            "GhostWhite",
            "Gold",
            "Goldenrod",
            "Gray",
            "Green",
            "GreenYellow",
            "Honeydew",
            "HotPink",
            "IndianRed",
            "Indigo",
            "Ivory",
            "Khaki",
            "Lavender",
            "LavenderBlush",
            "LawnGreen",
            "LemonChiffon",
            "LightBlue",
            "LightCoral",
            "LightCyan",
            "LightGoldenrodYellow",
            "LightGreen",
            "LightGrey",
            "LightPink",
            "LightSalmon",
            "LightSeaGreen",
            "LightSkyBlue",
            "LightSlateGray",
            "LightSteelBlue",
            "LightYellow",
            "Lime",
            "LimeGreen",
            "Linen",
            "Magenta",
            "Maroon",
            "MediumAquamarine",
            "MediumBlue",
            "MediumOrchid",
            "MediumPurple",
            "MediumSeaGreen",
            "MediumSlateBlue",
            "MediumSpringGreen",
            "MediumTurquoise",
            "MediumVioletRed",
            "MidnightBlue",
            "MintCream",
            "MistyRose",
            "Moccasin",
            "NavajoWhite",
            "Navy",
            "OldLace",
            "Olive",
            "OliveDrab",
            "Orange",
            "OrangeRed",
            "Orchid",
            "PaleGoldenrod",
            "PaleGreen",
            "PaleTurquoise",
            "PaleVioletRed",
            "PapayaWhip",
            "PeachPuff",
            "Peru",
            "Pink",
            "Plum",
            "PowderBlue",
            "Purple",
            "Red",
            "RosyBrown",
            "RoyalBlue",
            "SaddleBrown",
            "Salmon",
            "SandyBrown",
            "SeaGreen",
            "Seashell",
            "Sienna",
            "Silver",
            "SkyBlue",
            "SlateBlue",
            "SlateGray",
            "Snow",
            "SpringGreen",
            "SteelBlue",
            "Tan",
            "Teal",
            "Thistle",
            "Tomato",
            "Turquoise",
            "Violet",
            "Wheat",
            "White",
            "WhiteSmoke",
            "Yellow",
            "YellowGreen"});
            this.m_cboxSimbolFillColor.Location = new System.Drawing.Point(6, 109);
            this.m_cboxSimbolFillColor.Name = "m_cboxSimbolFillColor";
            this.m_cboxSimbolFillColor.Size = new System.Drawing.Size(121, 21);
            this.m_cboxSimbolFillColor.TabIndex = 3;
            // 
            // m_cboxCurveColor
            // 
            this.m_cboxCurveColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboxCurveColor.FormattingEnabled = true;
            this.m_cboxCurveColor.Items.AddRange(new object[] {
            "AliceBlue",
            "AntiqueWhite",
            "Aqua",
            "Aquamarine",
            "Azure",
            "Beige",
            "Bisque",
            "Black",
            "BlanchedAlmond",
            "Blue",
            "BlueViolet",
            "Brown",
            "BurlyWood",
            "CadetBlue",
            "Chartreuse",
            "Chocolate",
            "Coral",
            "CornflowerBlue",
            "Cornsilk",
            "Crimson",
            "Cyan",
            "DarkBlue",
            "DarkCyan",
            "DarkGoldenrod",
            "DarkGray",
            "DarkGreen",
            "DarkKhaki",
            "DarkMagenta",
            "DarkOliveGreen",
            "DarkOrange",
            "DarkOrchid",
            "DarkRed",
            "DarkSalmon",
            "DarkSeaGreen",
            "DarkSlateBlue",
            "DarkSlateGray",
            "DarkTurquoise",
            "DarkViolet",
            "DeepPink",
            "DeepSkyBlue",
            "DimGray",
            "DodgerBlue",
            "FireBrick",
            "FloralWhite",
            "ForestGreen",
            "Fuchsia",
            "Gainsboro",
            "GhostWhite",
            "Gold",
            "Goldenrod",
            "Gray",
            "Green",
            "GreenYellow",
            "Honeydew",
            "HotPink",
            "IndianRed",
            "Indigo",
            "Ivory",
            "Khaki",
            "Lavender",
            "LavenderBlush",
            "LawnGreen",
            "LemonChiffon",
            "LightBlue",
            "LightCoral",
            "LightCyan",
            "LightGoldenrodYellow",
            "LightGreen",
            "LightGrey",
            "LightPink",
            "LightSalmon",
            "LightSeaGreen",
            "LightSkyBlue",
            "LightSlateGray",
            "LightSteelBlue",
            "LightYellow",
            "Lime",
            "LimeGreen",
            "Linen",
            "Magenta",
            "Maroon",
            "MediumAquamarine",
            "MediumBlue",
            "MediumOrchid",
            "MediumPurple",
            "MediumSeaGreen",
            "MediumSlateBlue",
            "MediumSpringGreen",
            "MediumTurquoise",
            "MediumVioletRed",
            "MidnightBlue",
            "MintCream",
            "MistyRose",
            "Moccasin",
            "NavajoWhite",
            "Navy",
            "OldLace",
            "Olive",
            "OliveDrab",
            "Orange",
            "OrangeRed",
            "Orchid",
            "PaleGoldenrod",
            "PaleGreen",
            "PaleTurquoise",
            "PaleVioletRed",
            "PapayaWhip",
            "PeachPuff",
            "Peru",
            "Pink",
            "Plum",
            "PowderBlue",
            "Purple",
            "Red",
            "RosyBrown",
            "RoyalBlue",
            "SaddleBrown",
            "Salmon",
            "SandyBrown",
            "SeaGreen",
            "Seashell",
            "Sienna",
            "Silver",
            "SkyBlue",
            "SlateBlue",
            "SlateGray",
            "Snow",
            "SpringGreen",
            "SteelBlue",
            "Tan",
            "Teal",
            "Thistle",
            "Tomato",
            "Turquoise",
            "Violet",
            "Wheat",
            "White",
            "WhiteSmoke",
            "Yellow",
            "YellowGreen"});
            this.m_cboxCurveColor.Location = new System.Drawing.Point(6, 59);
            this.m_cboxCurveColor.Name = "m_cboxCurveColor";
            this.m_cboxCurveColor.Size = new System.Drawing.Size(121, 21);
            this.m_cboxCurveColor.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.m_ShowSymbolsCheckBox);
            this.panel3.Controls.Add(this.m_RandomColorsCheckBox);
            this.panel3.Controls.Add(this.m_EnableDateSelectionCheckBox);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.m_lboxAvailableColumns);
            this.panel3.Controls.Add(this.m_btnAddColumn);
            this.panel3.Controls.Add(this.m_lblEndDate);
            this.panel3.Controls.Add(this.m_lboxAddedColumns);
            this.panel3.Controls.Add(this.m_lblStartDate);
            this.panel3.Controls.Add(this.m_btnRemoveColumn);
            this.panel3.Controls.Add(this.m_dtpEndTime);
            this.panel3.Controls.Add(this.m_btnGenerateGraph);
            this.panel3.Controls.Add(this.m_dtpEndDate);
            this.panel3.Controls.Add(this.m_dtpStartDate);
            this.panel3.Controls.Add(this.m_dtpStartTime);
            this.panel3.Location = new System.Drawing.Point(10, 6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(680, 243);
            this.panel3.TabIndex = 18;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 185);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Graph between";
            this.label4.Visible = false;
            // 
            // m_ShowSymbolsCheckBox
            // 
            this.m_ShowSymbolsCheckBox.AutoSize = true;
            this.m_ShowSymbolsCheckBox.Location = new System.Drawing.Point(235, 126);
            this.m_ShowSymbolsCheckBox.Name = "m_ShowSymbolsCheckBox";
            this.m_ShowSymbolsCheckBox.Size = new System.Drawing.Size(163, 17);
            this.m_ShowSymbolsCheckBox.TabIndex = 21;
            this.m_ShowSymbolsCheckBox.Text = "Show Symbols on the curves";
            this.m_ShowSymbolsCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_RandomColorsCheckBox
            // 
            this.m_RandomColorsCheckBox.AutoSize = true;
            this.m_RandomColorsCheckBox.Checked = true;
            this.m_RandomColorsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_RandomColorsCheckBox.Location = new System.Drawing.Point(220, 107);
            this.m_RandomColorsCheckBox.Name = "m_RandomColorsCheckBox";
            this.m_RandomColorsCheckBox.Size = new System.Drawing.Size(207, 17);
            this.m_RandomColorsCheckBox.TabIndex = 20;
            this.m_RandomColorsCheckBox.Text = "Generate random colors for the curves";
            this.m_RandomColorsCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_EnableDateSelectionCheckBox
            // 
            this.m_EnableDateSelectionCheckBox.AutoSize = true;
            this.m_EnableDateSelectionCheckBox.Location = new System.Drawing.Point(136, 145);
            this.m_EnableDateSelectionCheckBox.Name = "m_EnableDateSelectionCheckBox";
            this.m_EnableDateSelectionCheckBox.Size = new System.Drawing.Size(434, 17);
            this.m_EnableDateSelectionCheckBox.TabIndex = 19;
            this.m_EnableDateSelectionCheckBox.Text = "Select Start And End Dates (Implicitly, the graph is done for all data logged in t" +
                "he table)";
            this.m_EnableDateSelectionCheckBox.UseVisualStyleBackColor = true;
            this.m_EnableDateSelectionCheckBox.CheckedChanged += new System.EventHandler(this.m_EnableDateSelectionCheckBox_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(411, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Items Selected For Graph";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Items Available For Graph";
            // 
            // m_lblEndDate
            // 
            this.m_lblEndDate.AutoSize = true;
            this.m_lblEndDate.Location = new System.Drawing.Point(351, 216);
            this.m_lblEndDate.Name = "m_lblEndDate";
            this.m_lblEndDate.Size = new System.Drawing.Size(99, 13);
            this.m_lblEndDate.TabIndex = 16;
            this.m_lblEndDate.Text = "End Date and Time";
            // 
            // m_lblStartDate
            // 
            this.m_lblStartDate.AutoSize = true;
            this.m_lblStartDate.Location = new System.Drawing.Point(133, 216);
            this.m_lblStartDate.Name = "m_lblStartDate";
            this.m_lblStartDate.Size = new System.Drawing.Size(102, 13);
            this.m_lblStartDate.TabIndex = 15;
            this.m_lblStartDate.Text = "Start Date and Time";
            // 
            // m_dtpEndTime
            // 
            this.m_dtpEndTime.Enabled = false;
            this.m_dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtpEndTime.Location = new System.Drawing.Point(354, 193);
            this.m_dtpEndTime.Name = "m_dtpEndTime";
            this.m_dtpEndTime.ShowUpDown = true;
            this.m_dtpEndTime.Size = new System.Drawing.Size(200, 20);
            this.m_dtpEndTime.TabIndex = 14;
            // 
            // m_btnGenerateGraph
            // 
            this.m_btnGenerateGraph.Image = global::HARDMonitor.Properties.Resources._367;
            this.m_btnGenerateGraph.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnGenerateGraph.Location = new System.Drawing.Point(274, 80);
            this.m_btnGenerateGraph.Name = "m_btnGenerateGraph";
            this.m_btnGenerateGraph.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.m_btnGenerateGraph.Size = new System.Drawing.Size(116, 23);
            this.m_btnGenerateGraph.TabIndex = 10;
            this.m_btnGenerateGraph.Text = "Generate Graph";
            this.m_btnGenerateGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_btnGenerateGraph.UseVisualStyleBackColor = true;
            this.m_btnGenerateGraph.Click += new System.EventHandler(this.m_btnGenerateGraph_Click);
            // 
            // m_dtpEndDate
            // 
            this.m_dtpEndDate.Enabled = false;
            this.m_dtpEndDate.Location = new System.Drawing.Point(354, 170);
            this.m_dtpEndDate.Name = "m_dtpEndDate";
            this.m_dtpEndDate.Size = new System.Drawing.Size(200, 20);
            this.m_dtpEndDate.TabIndex = 13;
            // 
            // m_dtpStartDate
            // 
            this.m_dtpStartDate.Enabled = false;
            this.m_dtpStartDate.Location = new System.Drawing.Point(136, 170);
            this.m_dtpStartDate.Name = "m_dtpStartDate";
            this.m_dtpStartDate.Size = new System.Drawing.Size(200, 20);
            this.m_dtpStartDate.TabIndex = 11;
            // 
            // m_dtpStartTime
            // 
            this.m_dtpStartTime.Enabled = false;
            this.m_dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtpStartTime.Location = new System.Drawing.Point(136, 193);
            this.m_dtpStartTime.Name = "m_dtpStartTime";
            this.m_dtpStartTime.ShowUpDown = true;
            this.m_dtpStartTime.Size = new System.Drawing.Size(200, 20);
            this.m_dtpStartTime.TabIndex = 12;
            // 
            // m_lblParamName
            // 
            this.m_lblParamName.AutoSize = true;
            this.m_lblParamName.Location = new System.Drawing.Point(54, 367);
            this.m_lblParamName.Name = "m_lblParamName";
            this.m_lblParamName.Size = new System.Drawing.Size(35, 13);
            this.m_lblParamName.TabIndex = 0;
            this.m_lblParamName.Text = "label1";
            this.m_lblParamName.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 367);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Added:";
            this.label3.Visible = false;
            // 
            // GraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(829, 653);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_lblParamName);
            this.Controls.Add(this.panel1);
            this.Name = "GraphForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reports";
            this.Load += new System.EventHandler(this.GraphForm_Load);
            this.Resize += new System.EventHandler(this.GraphForm_Resize);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
