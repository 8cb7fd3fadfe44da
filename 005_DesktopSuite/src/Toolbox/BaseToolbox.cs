/*
 * A UserControl base for toolboxes. It returns itself as the IToolbox control and stores the name,
 * title and tab text that callers assign.
 */
using System.Drawing;
using System.Windows.Forms;
using PluginCommon;
using System.ComponentModel;

namespace DesktopSuite.Toolbox
{
    public class BaseToolbox : UserControl, IToolbox
    {
        #region Public Methods

        public BaseToolbox()
        {
            InitializeComponent();
            
            // The control fills its parent only at run time. In the designer it keeps its 289 by
            // 462 size, so it stays visible while being edited.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                this.Dock = DockStyle.Fill;
            }
        }

        #region IToolbox Members

        public string ToolboxName { get; set; }

        public string TextTitle { get; set; }

        public string TextTab { get; set; }

        public UserControl GetToolboxControl()
        {
            return this;
        }
        #endregion
        #endregion

        #region Private Methods

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseToolbox
            // 
            this.Name = "BaseToolbox";
            this.Size = new System.Drawing.Size(289, 462);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
