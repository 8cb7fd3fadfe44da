using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IMBLogViewer.Logs;
using PluginCommon;

namespace IMBLogViewer.Controls
{
    /// <summary>
    /// Shows one log report: its rows in a grid with a quick filter per filterable column, rows
    /// styled by their "Colour" and "Height" values and the reader's highlight rules, and, for a
    /// report built from a logs folder, the projector facts above them.
    /// </summary>
    public partial class IMBLogViewerControl : UserControl
    {
        private const string ColourColumn = "Colour";
        private const string HeightColumn = "Height";
        private const string PlainColour = "White";
        private const string HighlightColour = "Yellow";
        private const string AllValues = "(All)";

        private DataView m_View;
        private List<LogReaderRowHighLight> m_HighLights = new List<LogReaderRowHighLight>();
        private List<ComboBox> m_Filters = new List<ComboBox>();
        private Font m_BoldFont;

        /// <summary>
        /// Projector facts, set by the document after the report is shown; they are displayed when
        /// the control loads. A null tmpDirPath means the report was not built from a folder.
        /// </summary>
        public string tmpDirPath { get; set; }
        public string tmpFilePath { get; set; }
        public string Name_tbx { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string PackageVersion { get; set; }
        public string Location_cbx { get; set; }
        public string Gateway { get; set; }
        public string Netmask { get; set; }
        public string IP { get; set; }
        public string MAC { get; set; }
        public ProjectorInfo projInfo = new ProjectorInfo();

        public IMBLogViewerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the reader's rows: one grid column per table column (Colour and Height hidden),
        /// widths from the preferred sizes where given (0 fills the rest), and a filter list per
        /// filterable column.
        /// </summary>
        public void DisplayLogs(IMBLogReader reader)
        {
            DataTable table = reader.GetLogData();
            Dictionary<string, int> sizes = reader.PreferredColumnSizes();
            m_HighLights = reader.HighLightColumns();

            foreach (DataColumn column in table.Columns)
            {
                DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.Name = column.ColumnName;
                gridColumn.HeaderText = column.ColumnName;
                gridColumn.DataPropertyName = column.ColumnName;
                gridColumn.Visible = (column.ColumnName != ColourColumn) && (column.ColumnName != HeightColumn);
                if (column.DataType == typeof(DateTime))
                {
                    gridColumn.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss.fff";
                }
                int size;
                if (sizes.TryGetValue(column.ColumnName, out size))
                {
                    if (size == 0)
                    {
                        gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    }
                    else
                    {
                        gridColumn.Width = size;
                    }
                }
                m_grid.Columns.Add(gridColumn);
            }

            foreach (KeyValuePair<string, List<string>> column in reader.FilterableColumns())
            {
                ComboBox filter = new ComboBox();
                filter.Name = column.Key;
                filter.DropDownStyle = ComboBoxStyle.DropDownList;
                filter.Items.Add(AllValues);
                filter.Items.AddRange(column.Value.ToArray());
                filter.SelectedIndex = 0;
                filter.SelectedIndexChanged += new EventHandler(Filter_SelectedIndexChanged);
                m_Filters.Add(filter);

                Label label = new Label();
                label.Text = column.Key + ":";
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                m_pnlFilters.Controls.Add(label);
                m_pnlFilters.Controls.Add(filter);
            }

            m_View = new DataView(table);
            m_grid.DataSource = m_View;
        }

        /// <summary>
        /// Copies the selected rows to the clipboard as tab separated text.
        /// </summary>
        public void Copy()
        {
            DataObject content = m_grid.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content, true);
            }
        }

        public void Highlight()
        {
            SetSelectedColour(HighlightColour);
        }

        public void Unhighlight()
        {
            SetSelectedColour(PlainColour);
        }

        /// <summary>
        /// Gives every row its default height again.
        /// </summary>
        public void ResetRowHeight()
        {
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                ((DataRowView)row.DataBoundItem)[HeightColumn] = 0;
                row.Height = m_grid.RowTemplate.Height;
            }
        }

        /// <summary>
        /// Moves to the nearest highlighted row above the current one.
        /// </summary>
        public void NavPrev()
        {
            for (int index = CurrentRowIndex - 1; index >= 0; index--)
            {
                if (IsHighlighted(index))
                {
                    SelectRow(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves to the nearest highlighted row below the current one.
        /// </summary>
        public void NavNext()
        {
            for (int index = CurrentRowIndex + 1; index < m_grid.Rows.Count; index++)
            {
                if (IsHighlighted(index))
                {
                    SelectRow(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the next row, up or down from the current one, whose shown text holds the
        /// search text; past the first or last row it goes on from the other end when wrapping.
        /// </summary>
        public void PerformSearch(FindEventArgs args)
        {
            int count = m_grid.Rows.Count;
            int step = args.SearchUp ? -1 : 1;
            int start = CurrentRowIndex;
            if ((start < 0) && args.SearchUp)
            {
                start = count;
            }
            StringComparison comparison = args.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            for (int n = 1; n <= count; n++)
            {
                int index = start + (step * n);
                if ((index < 0) || (index >= count))
                {
                    if (args.WrapSearch == false)
                    {
                        break;
                    }
                    index = ((index % count) + count) % count;
                }

                foreach (DataGridViewCell cell in m_grid.Rows[index].Cells)
                {
                    string text = cell.Visible ? cell.FormattedValue as string : null;
                    if ((text != null) && (text.IndexOf(args.SearchText, comparison) >= 0))
                    {
                        SelectRow(index);
                        return;
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (tmpDirPath != null)
            {
                m_lblProjector.Text = String.Format(
                    "Name: {0}    Model: {1}    Serial Number: {2}    Package Version: {3}    Location: {4}\n" +
                    "IP: {5}    Netmask: {6}    Gateway: {7}    MAC: {8}\n" +
                    "IMB: {9}    LD Installed: {10}    TPC: {11}    PIB: {12}    Projector Hours: {13}    Lamp Hours: {14}",
                    Name_tbx, Model, SerialNumber, PackageVersion, Location_cbx, IP, Netmask, Gateway, MAC,
                    projInfo.IMBModel, projInfo.LDInstalled, projInfo.TPCModel, projInfo.PIBModel, projInfo.m_ProjHours, projInfo.m_LampHours);
                m_lblProjector.Visible = true;
            }
        }

        private int CurrentRowIndex
        {
            get
            {
                return (m_grid.CurrentCell != null) ? m_grid.CurrentCell.RowIndex : -1;
            }
        }

        private bool IsHighlighted(int index)
        {
            return (string)((DataRowView)m_grid.Rows[index].DataBoundItem)[ColourColumn] != PlainColour;
        }

        private void SelectRow(int index)
        {
            m_grid.ClearSelection();
            m_grid.CurrentCell = m_grid.Rows[index].Cells[0];
            m_grid.Rows[index].Selected = true;
        }

        private void SetSelectedColour(string colour)
        {
            foreach (DataGridViewRow row in m_grid.SelectedRows)
            {
                ((DataRowView)row.DataBoundItem)[ColourColumn] = colour;
                StyleRow(row);
            }
        }

        /// <summary>
        /// Back colour from the row's Colour, fore colour and bold font from the first highlight
        /// rule it matches, and its stored height when one was set.
        /// </summary>
        private void StyleRow(DataGridViewRow row)
        {
            DataRowView data = (DataRowView)row.DataBoundItem;
            row.DefaultCellStyle.BackColor = Color.FromName((string)data[ColourColumn]);
            foreach (LogReaderRowHighLight rule in m_HighLights)
            {
                if (rule.Value.Equals(data[rule.ColumnHeader].ToString()))
                {
                    row.DefaultCellStyle.ForeColor = rule.HighLightColor;
                    if (rule.BoldFont)
                    {
                        row.DefaultCellStyle.Font = m_BoldFont ?? (m_BoldFont = new Font(m_grid.Font, FontStyle.Bold));
                    }
                    break;
                }
            }
            if ((int)data[HeightColumn] > 0)
            {
                row.Height = (int)data[HeightColumn];
            }
        }

        private void StyleRows()
        {
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                StyleRow(row);
            }
        }

        /// <summary>
        /// Rows are made anew on every binding.
        /// </summary>
        private void m_grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            StyleRows();
        }

        /// <summary>
        /// A height the user drags is kept in the row's Height, so it survives a filter change.
        /// </summary>
        private void m_grid_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            if ((e.Row.DataBoundItem != null) && (e.Row.Height != m_grid.RowTemplate.Height))
            {
                ((DataRowView)e.Row.DataBoundItem)[HeightColumn] = e.Row.Height;
            }
        }

        private void Filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> conditions = new List<string>();
            foreach (ComboBox filter in m_Filters)
            {
                if (filter.SelectedIndex > 0)
                {
                    conditions.Add(String.Format("[{0}] = '{1}'", filter.Name, filter.SelectedItem.ToString().Replace("'", "''")));
                }
            }
            m_View.RowFilter = String.Join(" AND ", conditions.ToArray());
            // The filtered rows are new rows.
            StyleRows();
        }
    }

    /// <summary>
    /// The projector's hardware and hours (in whole hours) as read from interrogaTemp.txt.
    /// </summary>
    public class ProjectorInfo
    {
        public string IMBModel;
        public string LDInstalled;
        public string TPCModel;
        public string PIBModel;
        public int m_ProjHours;
        public int m_LampHours;
    }
}
