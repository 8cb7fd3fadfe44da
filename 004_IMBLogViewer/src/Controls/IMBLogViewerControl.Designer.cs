namespace IMBLogViewer.Controls
{
    partial class IMBLogViewerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_grid = new System.Windows.Forms.DataGridView();
            this.m_pnlFilters = new System.Windows.Forms.FlowLayoutPanel();
            this.m_lblProjector = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grid
            // 
            this.m_grid.AllowUserToAddRows = false;
            this.m_grid.AllowUserToDeleteRows = false;
            this.m_grid.AutoGenerateColumns = false;
            this.m_grid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.m_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_grid.Name = "m_grid";
            this.m_grid.ReadOnly = true;
            this.m_grid.RowHeadersVisible = false;
            this.m_grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_grid.TabIndex = 2;
            this.m_grid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.m_grid_DataBindingComplete);
            this.m_grid.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.m_grid_RowHeightChanged);
            // 
            // m_pnlFilters
            // 
            this.m_pnlFilters.AutoSize = true;
            this.m_pnlFilters.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlFilters.Name = "m_pnlFilters";
            this.m_pnlFilters.TabIndex = 1;
            // 
            // m_lblProjector
            // 
            this.m_lblProjector.AutoSize = true;
            this.m_lblProjector.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblProjector.Name = "m_lblProjector";
            this.m_lblProjector.Padding = new System.Windows.Forms.Padding(3);
            this.m_lblProjector.TabIndex = 0;
            this.m_lblProjector.Visible = false;
            // 
            // IMBLogViewerControl
            // 
            this.Controls.Add(this.m_grid);
            this.Controls.Add(this.m_pnlFilters);
            this.Controls.Add(this.m_lblProjector);
            this.Name = "IMBLogViewerControl";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView m_grid;
        private System.Windows.Forms.FlowLayoutPanel m_pnlFilters;
        private System.Windows.Forms.Label m_lblProjector;
    }
}
