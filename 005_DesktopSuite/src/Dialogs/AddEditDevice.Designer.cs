namespace DesktopSuite.Dialogs
{
    partial class AddEditDevice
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.m_btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.m_btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.m_cmbDevices = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.m_ipControl = new IPAddressControlLib.IPAddressControl();
            this.m_tbxName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cmbDevices)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.m_btnCancel);
            this.kryptonPanel.Controls.Add(this.m_btnOK);
            this.kryptonPanel.Controls.Add(this.m_cmbDevices);
            this.kryptonPanel.Controls.Add(this.m_ipControl);
            this.kryptonPanel.Controls.Add(this.m_tbxName);
            this.kryptonPanel.Controls.Add(this.kryptonLabel3);
            this.kryptonPanel.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.Size = new System.Drawing.Size(346, 177);
            this.kryptonPanel.TabIndex = 0;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(235, 65);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(98, 25);
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Values.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(235, 34);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(98, 25);
            this.m_btnOK.TabIndex = 6;
            this.m_btnOK.Values.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_cmbDevices
            // 
            this.m_cmbDevices.DropDownWidth = 187;
            this.m_cmbDevices.Location = new System.Drawing.Point(16, 141);
            this.m_cmbDevices.Name = "m_cmbDevices";
            this.m_cmbDevices.Size = new System.Drawing.Size(187, 22);
            this.m_cmbDevices.TabIndex = 5;
            // 
            // m_ipControl
            // 
            this.m_ipControl.AllowInternalTab = false;
            this.m_ipControl.AutoHeight = true;
            this.m_ipControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_ipControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_ipControl.Location = new System.Drawing.Point(16, 90);
            this.m_ipControl.MinimumSize = new System.Drawing.Size(87, 20);
            this.m_ipControl.Name = "m_ipControl";
            this.m_ipControl.ReadOnly = false;
            this.m_ipControl.Size = new System.Drawing.Size(187, 20);
            this.m_ipControl.TabIndex = 4;
            this.m_ipControl.Text = "...";
            // 
            // m_tbxName
            // 
            this.m_tbxName.Location = new System.Drawing.Point(16, 37);
            this.m_tbxName.Name = "m_tbxName";
            this.m_tbxName.Size = new System.Drawing.Size(187, 22);
            this.m_tbxName.TabIndex = 3;
            this.m_tbxName.Text = "Undefined";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(16, 116);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(73, 19);
            this.kryptonLabel3.TabIndex = 2;
            this.kryptonLabel3.Values.Text = "Device Type:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(16, 65);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(89, 19);
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Values.Text = "Device Address:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(16, 12);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(79, 19);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "Device Name:";
            // 
            // kryptonManager
            // 
            this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Office2010Silver;
            // 
            // AddEditDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 177);
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddEditDevice";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Device";
            this.Load += new System.EventHandler(this.AddDevice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cmbDevices)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox m_tbxName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private IPAddressControlLib.IPAddressControl m_ipControl;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox m_cmbDevices;
        private ComponentFactory.Krypton.Toolkit.KryptonButton m_btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonButton m_btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
    }
}
