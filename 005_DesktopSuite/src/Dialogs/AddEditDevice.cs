/*
 * Shows a modal form for entering or editing a device's name, IP address and model. The
 * constructor stores the device and the add-or-edit flag. On load, the form fills the model list
 * and, when editing, the current values. The OK button checks the input and closes with
 * DialogResult.OK, after which the caller reads IPAddress, DeviceName and Model.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Resources;
using System.Windows.Forms;

using PluginCommon;

namespace DesktopSuite.Dialogs
{
    public partial class AddEditDevice : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private IZenrolioDevice m_Device;
        private Dictionary<ZenrolioDeviceModel, string> m_DeviceList;

        /// <summary>
        /// Set only by the OK handler, so read the IPAddress property only after the dialog has
        /// returned OK.
        /// </summary>
        private IPAddress m_IPAddress;
        private ZenrolioDeviceModel m_Model;
      
        private bool m_AddDevice;

        public string IPAddress
        {
            get { return m_IPAddress.ToString(); }
        }

        public string DeviceName
        {
            get { return this.m_tbxName.Text; }
        }

        /// <summary>
        /// Keeps the enum's default value until the OK handler matches a model name.
        /// </summary>
        public ZenrolioDeviceModel Model
        {
            get { return m_Model; }
        }

        #region Constructor

        /// <summary>
        /// Pass false for addDevice only with a non-null device, because the load handler then
        /// reads its name and address.
        /// </summary>
        public AddEditDevice(IZenrolioDevice device, bool addDevice)
        {
            m_AddDevice = addDevice;
            m_Device = device;

            InitializeComponent();                              
        }

        #endregion

        #region Event Handlers

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            Boolean found = false;
            Boolean valid = true;
                      
            // The control's bytes are read again on every OK click, so a rejected address can be
            // fixed and resubmitted.
            m_IPAddress = new IPAddress(m_ipControl.GetAddressBytes());

            // Check the IP Address
            if (m_IPAddress.ToString().Equals("0.0.0.0"))
            {
                MessageBox.Show("Please provide a valid IP address.", "Invalid Address",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1, 0);
                valid = false;
            }


            if (valid)
            {
                // check the device type against our device type list.
                foreach (KeyValuePair<ZenrolioDeviceModel, string> pair in m_DeviceList)
                {
                    if (pair.Value.Equals(m_cmbDevices.Text))
                    {
                        m_Model = pair.Key;
                        found = true;
                        break;
                    }
                }

                // Check the model
                if (!found)
                {
                    MessageBox.Show("Please select a valid device type.", "Invalid Device",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1, 0);
                    valid = false;
                }
            }

            // The form closes only when both checks pass; after a warning it stays open for
            // correction.
            if (valid)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the model-to-name table that the OK handler searches, so that handler relies on
        /// Load having run first.
        /// </summary>
        private void AddDevice_Load(object sender, EventArgs e)
        {
            m_DeviceList = new Dictionary<ZenrolioDeviceModel, string>();
            m_DeviceList.Add(ZenrolioDeviceModel.ACT, "Zenrolio ACT");
            m_DeviceList.Add(ZenrolioDeviceModel.CP2000M, "CP2000-M");
            m_DeviceList.Add(ZenrolioDeviceModel.CP2000ZX, "CP2000-ZX");
            m_DeviceList.Add(ZenrolioDeviceModel.CP2210, "CP2210");
            m_DeviceList.Add(ZenrolioDeviceModel.CP2220, "CP2220");
            m_DeviceList.Add(ZenrolioDeviceModel.CP2230, "CP2230");
            m_DeviceList.Add(ZenrolioDeviceModel.MSERIES, "M-Series");
            m_DeviceList.Add(ZenrolioDeviceModel.WILD, "Wild");

            m_cmbDevices.Items.Clear();
            foreach (KeyValuePair<ZenrolioDeviceModel, string> pair in m_DeviceList)
            {
                m_cmbDevices.Items.Add(pair.Value);
            }

            // Preselects the device's own model when the table knows it; otherwise, and in add
            // mode, it falls back to "CP2220".
            if (m_Device != null)
            {             
                if (m_DeviceList.ContainsKey(m_Device.ModelID))
                {
                    m_cmbDevices.SelectedText = m_DeviceList[m_Device.ModelID];
                }
                else
                {
                    m_cmbDevices.SelectedText = "CP2220";
                }           
            }
            else
            {
                m_cmbDevices.SelectedText = "CP2220";
            }

            // Edit mode copies the existing device's name and address into the fields and retitles
            // the form.
            if (!m_AddDevice)
            {
                m_tbxName.Text = m_Device.DeviceName;
                m_ipControl.Text = m_Device.IPAddress;
                Text = "Edit Device";
            }
        }
        #endregion
    }
}
