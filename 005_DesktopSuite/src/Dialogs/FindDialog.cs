/*
 * Shows a find dialog that packs its search options into FindEventArgs, raises PerformSearch for
 * subscribers to act on, and keeps a history of search strings in a SQLite table in the working
 * directory. The constructor creates the table if needed and fills the combo box with the ten
 * newest entries. Each search that has a subscriber upserts its text and reloads that list.
 * Closing the form trims the table to the ten newest rows.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using PluginCommon;
using System.Data.SQLite;

#endregion Using Directives

namespace DesktopSuite.Dialogs
{
    public class FindDialog : Form
    {
        #region Member Variables

        /// <summary>
        /// Reassigned by each database step, which opens and closes its own connection, so it is
        /// only open inside one method.
        /// </summary>
        SQLiteConnection sqlConnection;

        #endregion Member Variables

        #region Event Declarations

        /// <summary>
        /// Subscribers do the actual searching; the dialog itself never inspects the document being
        /// searched.
        /// </summary>
        public event SearchEventHandler PerformSearch;
        public delegate void SearchEventHandler(object sender, FindEventArgs args);

        #endregion Event Declarations

        #region Constructor & Destructor

        public FindDialog()
        {
            InitializeComponent();

            sqlConnection = new SQLiteConnection("Data Source=.\\SIVDatabase.sqlite;Version=3;");
            sqlConnection.Open();

            // UNIQUE on search_value is what lets the INSERT OR REPLACE below refresh an existing
            // entry instead of duplicating it; SQLite does not enforce the VARCHAR length, so
            // longer strings are kept whole.
            string sql = "CREATE TABLE IF NOT EXISTS FindTable (search_value VARCHAR(20) UNIQUE, ts TIMESTAMP DEFAULT CURRENT_TIMESTAMP)";
            SQLiteCommand command = new SQLiteCommand(sql, sqlConnection);
            command.ExecuteNonQuery();

            // Newest first, at most ten, so the drop-down lists the most recent searches at the
            // top.
            sql = "SELECT * FROM FindTable ORDER BY ts DESC LIMIT 10";
            command = new SQLiteCommand(sql, sqlConnection);
            SQLiteDataReader read = command.ExecuteReader();
            m_tbxFindValue.Items.Clear();
            while (read.Read())
            {
                m_tbxFindValue.Items.Add((read)["search_value"].ToString());
            }
            sqlConnection.Close();
        }

        #endregion Constructor & Destructor

        #region Button Handling

        private void m_btnFindNext_Click(object sender, EventArgs e)
        {
            OnPerformSearch();
        }

        /// <summary>
        /// Copies the control states into the event args, so subscribers see exactly what the
        /// dialog showed at the moment of the click.
        /// </summary>
        private void OnPerformSearch()
        {
            FindEventArgs args = new FindEventArgs();

            args.MatchCase = m_cbxMatchCase.Checked;
            args.SearchText = m_tbxFindValue.Text;
            args.SearchUp = m_rbtnUp.Checked;
            args.WrapSearch = m_cbxWrapSearch.Checked;

            if (PerformSearch != null)
            {
                // History is written only after a subscriber has handled the search; with no
                // subscriber nothing is stored.
                PerformSearch(this, args);

                // Perform the insertion in the timestamped db table
                sqlConnection = new SQLiteConnection("Data Source=.\\SIVDatabase.sqlite;Version=3;");
                sqlConnection.Open();

                // Searching "foo" twice replaces the first row and gives it a new ts, moving it
                // back to the top. An empty search text is stored as well.
                string sql = "INSERT OR REPLACE INTO FindTable (search_value, ts) VALUES (@searchValue, CURRENT_TIMESTAMP)";
                SQLiteCommand command = new SQLiteCommand(sql, sqlConnection);
                command.Parameters.AddWithValue("@searchValue", args.SearchText);
                command.ExecuteNonQuery();

                sql = "SELECT * FROM FindTable ORDER BY ts DESC LIMIT 10";
                command = new SQLiteCommand(sql, sqlConnection);
                SQLiteDataReader read = command.ExecuteReader();
                m_tbxFindValue.Items.Clear();
                while (read.Read())
                {
                    m_tbxFindValue.Items.Add((read)["search_value"].ToString());
                }
                sqlConnection.Close();
            }

            // Runs whether or not a search happened, so the next typed text replaces the current
            // value.
            m_tbxFindValue.SelectAll();
        }

        /// <summary>
        /// The designer also sets DialogResult.Cancel on this button; closing here raises
        /// FormClosed, which trims the history.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Button Handling

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_tbxFindValue;
        private System.Windows.Forms.CheckBox m_cbxMatchCase;
        private System.Windows.Forms.CheckBox m_cbxWrapSearch;
        private System.Windows.Forms.Button m_btnFindNext;
        private System.Windows.Forms.GroupBox dataGroupBox;
        private System.Windows.Forms.RadioButton m_rbtnUp;
        private System.Windows.Forms.RadioButton m_rbtnDown;
        private System.Windows.Forms.Button m_btnCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_tbxFindValue = new System.Windows.Forms.ComboBox();
            this.m_cbxMatchCase = new System.Windows.Forms.CheckBox();
            this.m_cbxWrapSearch = new System.Windows.Forms.CheckBox();
            this.m_btnFindNext = new System.Windows.Forms.Button();
            this.dataGroupBox = new System.Windows.Forms.GroupBox();
            this.m_rbtnUp = new System.Windows.Forms.RadioButton();
            this.m_rbtnDown = new System.Windows.Forms.RadioButton();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.dataGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Find what:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbxFindValue
            // 
            this.m_tbxFindValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxFindValue.Location = new System.Drawing.Point(96, 22);
            this.m_tbxFindValue.Margin = new System.Windows.Forms.Padding(4);
            this.m_tbxFindValue.Name = "m_tbxFindValue";
            this.m_tbxFindValue.Size = new System.Drawing.Size(263, 22);
            this.m_tbxFindValue.TabIndex = 1;
            // 
            // m_cbxMatchCase
            // 
            this.m_cbxMatchCase.Location = new System.Drawing.Point(172, 86);
            this.m_cbxMatchCase.Margin = new System.Windows.Forms.Padding(4);
            this.m_cbxMatchCase.Name = "m_cbxMatchCase";
            this.m_cbxMatchCase.Size = new System.Drawing.Size(187, 23);
            this.m_cbxMatchCase.TabIndex = 5;
            this.m_cbxMatchCase.Text = "Match Case";
            // 
            // m_cbxWrapSearch
            // 
            this.m_cbxWrapSearch.Location = new System.Drawing.Point(172, 116);
            this.m_cbxWrapSearch.Margin = new System.Windows.Forms.Padding(4);
            this.m_cbxWrapSearch.Name = "m_cbxWrapSearch";
            this.m_cbxWrapSearch.Size = new System.Drawing.Size(187, 23);
            this.m_cbxWrapSearch.TabIndex = 6;
            this.m_cbxWrapSearch.Text = "Wrap Search";
            // 
            // m_btnFindNext
            // 
            this.m_btnFindNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnFindNext.Location = new System.Drawing.Point(384, 21);
            this.m_btnFindNext.Margin = new System.Windows.Forms.Padding(4);
            this.m_btnFindNext.Name = "m_btnFindNext";
            this.m_btnFindNext.Size = new System.Drawing.Size(111, 28);
            this.m_btnFindNext.TabIndex = 2;
            this.m_btnFindNext.Text = "Find Next";
            this.m_btnFindNext.Click += new System.EventHandler(this.m_btnFindNext_Click);
            // 
            // dataGroupBox
            // 
            this.dataGroupBox.Controls.Add(this.m_rbtnUp);
            this.dataGroupBox.Controls.Add(this.m_rbtnDown);
            this.dataGroupBox.Location = new System.Drawing.Point(16, 59);
            this.dataGroupBox.Margin = new System.Windows.Forms.Padding(4);
            this.dataGroupBox.Name = "dataGroupBox";
            this.dataGroupBox.Padding = new System.Windows.Forms.Padding(4);
            this.dataGroupBox.Size = new System.Drawing.Size(115, 100);
            this.dataGroupBox.TabIndex = 4;
            this.dataGroupBox.TabStop = false;
            this.dataGroupBox.Text = "Direction";
            // 
            // m_rbtnUp
            // 
            this.m_rbtnUp.Location = new System.Drawing.Point(21, 27);
            this.m_rbtnUp.Margin = new System.Windows.Forms.Padding(4);
            this.m_rbtnUp.Name = "m_rbtnUp";
            this.m_rbtnUp.Size = new System.Drawing.Size(86, 23);
            this.m_rbtnUp.TabIndex = 0;
            this.m_rbtnUp.Text = "Up";
            // 
            // m_rbtnDown
            // 
            this.m_rbtnDown.Checked = true;
            this.m_rbtnDown.Location = new System.Drawing.Point(21, 57);
            this.m_rbtnDown.Margin = new System.Windows.Forms.Padding(4);
            this.m_rbtnDown.Name = "m_rbtnDown";
            this.m_rbtnDown.Size = new System.Drawing.Size(86, 23);
            this.m_rbtnDown.TabIndex = 1;
            this.m_rbtnDown.TabStop = true;
            this.m_rbtnDown.Text = "Down";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(384, 57);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(111, 28);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // FindDialog
            // 
            this.AcceptButton = this.m_btnFindNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 174);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.dataGroupBox);
            this.Controls.Add(this.m_btnFindNext);
            this.Controls.Add(this.m_cbxWrapSearch);
            this.Controls.Add(this.m_cbxMatchCase);
            this.Controls.Add(this.m_tbxFindValue);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FindDialog_FormClosed);
            this.dataGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Lets the owner preset or read the search text, which is what OnPerformSearch sends.
        /// </summary>
        public string FindValue
        {
            get { return m_tbxFindValue.Text; }
            set { m_tbxFindValue.Text = value; }
        }

        #endregion PublicProperties

        private void FindDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            sqlConnection = new SQLiteConnection("Data Source=.\\SIVDatabase.sqlite;Version=3;");
            sqlConnection.Open();

            // Trimming happens only on close, so the table can exceed ten rows during a session.
            // With twelve rows, the two with the oldest ts are deleted.
            string sql = "DELETE FROM FindTable WHERE search_value NOT IN (SELECT search_value FROM FindTable ORDER BY ts DESC LIMIT 10)";
            SQLiteCommand command = new SQLiteCommand(sql, sqlConnection);
            command.ExecuteNonQuery();
            sqlConnection.Close();
        }
    }
}
