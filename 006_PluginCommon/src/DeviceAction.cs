/*
 * Describes one command the host can offer for a device. It holds an action name, a menu name,
 * flag masks for the device models and modes it applies to, and a callback run against a device.
 * Plugins build these objects and pass them to the host through
 * IApplicationInterface.AddDeviceAction.
 */
namespace PluginCommon
{
    /// <summary>
    /// Callback signature for an action; it receives the device passed to Invoke.
    /// </summary>
    public delegate void PerformDeviceAction(IZenrolioDevice device);

    public class DeviceAction
    {
        /// <summary>
        /// Bit flags, so one action can cover several models at once; ZenrolioDeviceModel.ALL sets
        /// every bit.
        /// </summary>
        private ZenrolioDeviceModel m_SupportedModels;
        private DeviceModes m_SupportedModes;
        private PerformDeviceAction m_ActionDelegate;
        private string m_MenuName;
        private string m_ActionName;
        /// <summary>
        /// Only the six-argument constructor sets this; the five-argument form leaves it false.
        /// </summary>
        private bool m_PrimaryAction;

        public DeviceAction(string actionName, string menuName, PerformDeviceAction action,
                            ZenrolioDeviceModel supportedModels, DeviceModes supportedModes)
        {
            m_ActionName = actionName;
            m_PrimaryAction = false;
            m_SupportedModes = supportedModes;
            m_SupportedModels = supportedModels;
            m_MenuName = menuName;
            m_ActionDelegate = action;
        }

        public DeviceAction(string actionName, string menuName, PerformDeviceAction action,
                            ZenrolioDeviceModel supportedModels, DeviceModes supportedModes, bool primaryInterface) :
                            this(actionName, menuName, action, supportedModels, supportedModes)
        {
            m_PrimaryAction = primaryInterface;
        }

        public string ActionName
        {
            get { return m_ActionName; }
        }

        public string MenuName
        {
            get { return m_MenuName; }
        }

        public ZenrolioDeviceModel SupportedModels
        {
            get { return m_SupportedModels; }
        }

        public DeviceModes SupportedModes
        {
            get { return m_SupportedModes; }
        }

        public bool PrimaryAction
        {
            get { return m_PrimaryAction; }
        }

        /// <summary>
        /// Does nothing when no callback was supplied, so passing a null delegate to the
        /// constructor is allowed.
        /// </summary>
        public void Invoke(IZenrolioDevice device)
        {
            if (m_ActionDelegate != null)
            {
                m_ActionDelegate(device);
            }
        }
    }
}
