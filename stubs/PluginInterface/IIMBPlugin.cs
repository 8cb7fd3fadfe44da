// Stand-in for the IMB plug-in interface assembly (PluginInterface.dll): the contract between the
// IMB plug-in (IMBPlugin.dll) and its host, with the members Common's PluginManager and PluginHost use.
using System;

namespace PluginInterface
{
    /// <summary>
    /// The IMB plug-in, loaded from IMBPlugin.dll by Common.IMBPlugin.PluginManager.
    /// </summary>
    public interface IIMBPlugin
    {
        object GetStatusValue(int key);

        void ProjectorStateChanged(Boolean powerOn);

        bool SetTimeOffset(int offset);

        void SetTimezone(String timezone, Boolean dstEnabled);
    }

    /// <summary>
    /// The calls the plug-in makes back into its host.
    /// </summary>
    public interface IIMBPluginHost
    {
        void PanelClosed();

        void DisplayDialog(object userControl);

        void DialogClosed();

        void UpdateStatusLevel(byte newLevel);

        void IMBConnected(bool connected);

        Boolean GetProjectorPowerOn();

        void SendStatusAlert(int index, string description, byte newSeverity);

        Boolean isBeeperEnabled();

        object genericCommand(int commandId, object arg);
    }
}
