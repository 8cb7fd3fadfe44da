/*
 * Defines what the host application exposes to plugins. This covers its menu, status and tool
 * strips, a shared unzip directory, and opening files and directories. It also covers registering
 * documents, toolboxes, file types, directory handlers, device actions and extra menu items. The
 * file also declares the device type, model and mode enums used by DeviceAction and
 * IZenrolioDevice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PluginCommon
{
    public enum ToolBoxDockEdge
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>
    /// Plain numeric identifiers, not bit flags; UNKNOWN is 0 and the other values are not
    /// contiguous.
    /// </summary>
    public enum ZenrolioDeviceType
    {
        UNKNOWN = 0,
        ACT = 40,
        CP2000ZX = 41,
        CP2000M = 42,
        MSERIES = 44,
        WILD = 45,
		SOLARIA = 46
    }

    /// <summary>
    /// One bit per model, so sets of models combine with |; UNKNOWN has no bits set and ALL has all
    /// 32 set.
    /// </summary>
    [Flags]
    public enum ZenrolioDeviceModel : uint 
    {
        UNKNOWN = 0x00000000U,
        CP2210  = 0x00000001U,
        CP2220  = 0x00000002U,
        CP2230  = 0x00000004U,
        ACT     = 0x00000008U, 
        CP2000ZX= 0x00000010U,
        CP2000M = 0x00000020U,
        MSERIES = 0x00000040U,
        WILD    = 0x00000080U,
        ALL     = 0xFFFFFFFFU
    }

    /// <summary>
    /// Same flag scheme as the model mask: each mode is one bit, and ALL sets every bit.
    /// </summary>
    [Flags]
    public enum DeviceModes : uint
    {
        UNKNOWN = 0x00000000U,
        MANUAL_ONLY   = 0x00000001U,
        DETECTED_ONLY = 0x00000002U,
        ALL = 0xFFFFFFFFU
    }

    public interface IApplicationInterface
    {
        MenuStrip MainMenuStrip();
        StatusStrip StatusStrip();
        ToolStrip ToolBarStrip();

        string GetUnzipDir();
        void SetUnzipDir(string tempDir);

        bool OpenFile(string filename);
        bool OpenFiles(List<string> fileList);
        bool OpenDirectory(string directory, string filename);
        void ActivateMenuItemByTag(string tag);
        void ActivateToolbarItemByTag(string tag);        
        void AddNewDocument(IDocument document, string filename);
        void AddNewToolbox(IToolbox toolbox, ToolBoxDockEdge dockEdge);
        /// <summary>
        /// Registrations are keyed by the file type string, and RemoveFileOpenSupport takes that
        /// same string.
        /// </summary>
        void AddFileOpenSupport(string fileType, FileInterfaces fileInterface);
        void RemoveFileOpenSupport(string fileType);
        void AddDirectoryOpenSupport(DirectoryInterfaces directoryInterface);
        void RemoveDirectoryOpenSupport(DirectoryInterfaces directoryInterface);
        void AddDeviceAction(DeviceAction action);
        void AddMenuAdditionalItem(string name, EventHandler callback);
    }
}
