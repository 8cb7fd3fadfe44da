using System;
using System.Text;
using System.Reflection;
using System.Net;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics;
using PluginInterface;
using Common.Logging;

namespace Common.IMBPlugin
{
    /// <summary>
    /// This class is used to load the plug-in dll 
    /// and provide methods to manage/use the plug-in.
    /// </summary>
    public class PluginManager
    {
        private const string PLUGIN_FILENAME_ROOT = "IMBPlugin.dll";

        /// <summary>
        /// Created eagerly when the type loads. Initialize must still run before download or load
        /// calls, because the two static fields build every file path and the download URL.
        /// </summary>
        private static PluginManager _instance = new PluginManager();
        
        /// <summary>
        /// Empty until Initialize runs. Path.Combine with an empty location yields only the bare
        /// file name.
        /// </summary>
        private static string _filesLocation = "";
        
        /// <summary>
        /// This is the update server IP address.  
        /// </summary>
        private static string _downloadHost = "";

        /// <summary>
        /// This static method must be called first by the CommonClient
        /// build before any other methods on the instance can be invoked.
        /// This method sets up the current directory where the plug-in
        /// dlls will be stored and also the web server host address
        /// where the plug-in update dlls can be downloaded from.
        /// </summary>
        /// <param name="filesLocation">local directory where the plug-in should be saved</param>
        /// <param name="downloadHost">Update server IP address</param>
        public static void Initialize(string filesLocation, string downloadHost)
        {
            _filesLocation = filesLocation;            
            _downloadHost = downloadHost;
        }

        /// <summary>
        /// Returns the current static instance of PluginManager;
        /// <b>Note</b>: Initialize(string filesLocation, string downloadHost) 
        /// must be called on the instance first before any commands are 
        /// invoked on the instance.
        /// </summary>
        /// <returns>Instance of PluginManager</returns>
        public static PluginManager GetInstance()
        {
            return PluginManager._instance;
        }
        /////////////////////////// 
        private Boolean m_DSTEnabled = false;
        /// <summary>
        /// These hold the last timezone and DST flag sent to the plug-in, so updateTimeData
        /// forwards only changes.
        /// </summary>
        private string m_TimezoneString = "";
        private IIMBPlugin m_plugin = null;
        private PluginHost m_pluginHost;
        /// <summary>
        /// Stays 0.0 until an assembly has been loaded, so before that any downloaded version
        /// counts as different.
        /// </summary>
        private Version m_dllVersion =  new Version(0,0);
        /// <summary>
        /// Holds the version last staged as ".new", so the same version is not staged again on
        /// every poll.
        /// </summary>
        private Version m_downloadedDLLVersion = null;
        private Boolean m_projectorPowerOn = false;
        /// <summary>
        /// This lock guards only the lazy creation of m_plugin; the other members here read
        /// m_plugin without it.
        /// </summary>
        private Object m_InstanceLock = new Object();
        /// <summary>
        /// Set after the first instantiation failure, so a missing or broken dll is logged once per
        /// process, not on every call.
        /// </summary>
        private bool m_GetPluginInstanceExceptionLogged = false;

        /// <summary>
        /// The last logged download error message.  This is kept around so that
        /// if the download error is the same as the last logged error, then it is
        /// not logged again.  This is to prevent the zone log from getting filled with
        /// repeated download error messages.
        /// </summary>
        private String m_lastLoggedDownloadErrorMessage = null;

        

        /// <summary>
        /// Private constructor to enforce singleton behavior
        /// </summary>
        private PluginManager()
        {
            m_pluginHost = new PluginHost();
        }

        /// <summary>
        /// Returns the current instance of plug-in object.
        /// </summary>
        /// <returns>plug-in object interface</returns>
        public PluginInterface.IIMBPlugin GetPluginInstance()
        {
            // Creation is retried on every call while m_plugin is null. A failed or absent load
            // leaves it null, and null is returned.
            lock (this.m_InstanceLock)
            {
                if (this.m_plugin == null)
                {
                    try
                    {
                        Type pluginType;
                        // LoadAssembly first swaps in a staged ".new" dll, so an update takes
                        // effect at the first successful call here.
                        Assembly assembly = LoadAssembly(out pluginType);

                        if (assembly != null)
                        {
                            // If no type implements the interface, pluginType is null and
                            // CreateInstance throws, which is caught below.
                            m_plugin = (IIMBPlugin)Activator.CreateInstance(pluginType);
                        }
                    }
                    catch (Exception e)
                    {
                        if (!m_GetPluginInstanceExceptionLogged)
                        {
                            EngineeringLog.loge("Exception when instantiating plugin:" + e.Message);
                            m_GetPluginInstanceExceptionLogged = true;
                        }
                    }
                }
            }
            return m_plugin;
        }

        /// <summary>
        /// Works like GetPluginInstance(), except that when UIthread is false it never loads the
        /// dll. It then returns the current instance, which may be null.
        /// </summary>
        public PluginInterface.IIMBPlugin GetPluginInstance(bool UIthread)
        {
            lock (this.m_InstanceLock)
            {
                if (this.m_plugin == null)
                {
                    if (UIthread)  // If it is not the main UI thread, we don't want to lysdexsub this because it is already happening on the UI thread
                    {
                        try
                        {
                            Type pluginType;
                            Assembly assembly = LoadAssembly(out pluginType);

                            if (assembly != null)
                            {
                                m_plugin = (IIMBPlugin)Activator.CreateInstance(pluginType);
                            }
                        }
                        catch (Exception e)
                        {
                            if (!m_GetPluginInstanceExceptionLogged)
                            {
                                EngineeringLog.loge("Exception when instantiating plugin:" + e.Message);
                                m_GetPluginInstanceExceptionLogged = true;
                            }
                        }

                    }
                }
            }
            return m_plugin;
        }

        /// <summary>
        /// This method is used to return an object if a default value should be returned.
        /// If value is null, this will create the default object of the appropriate type
        /// based on expectedObjectType
        /// Otherwise, the function returns the object value.
        /// </summary>
        /// <param name="value">the object returned from getStatusValue()</param>
        /// <param name="expectedObjectType">the type of the value expected to be returned for the status item</param>
        /// <returns>the object passed in or the default object</returns>
        private object generateReturnObject(object value, Type expectedObjectType)
        {
            if (value == null)
            {
                if (expectedObjectType.Equals(typeof(int)) || expectedObjectType.Equals(typeof(long)))
                {
                    value = -999;
                }
                else if (expectedObjectType.Equals(typeof(string)))
                {
                    value = "NA";
                }
                else if (expectedObjectType.Equals(typeof(System.Net.IPAddress)))
                {
                    value = "000.000.000.000";
                }
                else if (expectedObjectType.Equals(typeof(bool)))
                {
                    value = 3;
                }
            }

            // The some of the plugin data values need to be converted to mib-complaint values here. 
            else if (expectedObjectType == typeof(int))
            {
                // Non-null int and long values must arrive as strings. A non-string value or
                // non-numeric text throws here, and the exception reaches the caller of
                // GetOIDStatusValue.
                value = int.Parse((string)value);
            }
            else if (expectedObjectType == typeof(bool))
            {
                // A bool may arrive as a real bool or as text. bool.Parse accepts "true" or
                // "false" in any letter case and throws on anything else.
                value = (value is bool) ? (bool)value : bool.Parse((string)value);
                if ((bool)value)
                {
                    // Example: true becomes 1 and false becomes 2.
                    value = 1; // cdmbStateOn
                }
                else
                {
                    value = 2; // cdmbStateOff
                }
            }
            else if (expectedObjectType == typeof(long))
            {
                value = long.Parse((string)value);
            }
            else if (expectedObjectType == typeof(System.Net.IPAddress))
            {
                // An empty string gets the same placeholder as a null address. Any other value
                // passes through unchanged.
                if (value.Equals(string.Empty))
                {
                    value = "000.000.000.000";
                }
            }
            // Values whose expected type is not listed above are returned exactly as given.
            return value;
        }

        /// <summary>
        /// This method is invoked periodically to get the status value
        /// of the item specified by 'name'.  This name is specified  
        /// as the index of the item in the plug-in object.
        /// </summary>
        /// <param name="name">The name of the item to return the status for</param>
        /// <returns>An object containing the status information could be null</returns>		
        public object GetOIDStatusValue(string name)
        {
            // Returns null until a plug-in instance exists; this method never creates one.
            if (m_plugin != null)
            {
                // Table columns come back as arrays with one element per row, while plain items
                // come back as a single value.
                if (PluginOIDMaps.isNetworkTableEntry(name))
                {
                    // The plug-in keys for network row i start at 500 + 10*i. Config is at +0, IP
                    // at +1, netmask at +2 and MAC at +3. Example: the netmask of the second row
                    // (i = 1) is key 512.
                    int numRows = 2; // Hard-coded to 2
                    int cdmbNetworkStart = 500;  //plugin key for first network config entry
                    int offset = 10;  // distance from one network table entry to the next
                    if (name.Equals("cdmbNetworkIndex"))
                    {
                        int[] rtnval = new int[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            // Index columns are 1-based, running from 1 to numRows.
                            rtnval[i] = i + 1;
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNetworkConfig"))
                    {
                        // The string cast requires generateReturnObject to yield a string for this
                        // column's type; a non-string result throws here.
                        string[] rtnval = new string[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = (string)generateReturnObject(m_plugin.GetStatusValue(cdmbNetworkStart + (i * offset)), PluginOIDMaps.getNetworkTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNetworkIP"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(cdmbNetworkStart + (i * offset) + 1), PluginOIDMaps.getNetworkTableEntryType(name)); //IPAddress
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNetworkNetMask"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(cdmbNetworkStart + (i * offset) + 2), PluginOIDMaps.getNetworkTableEntryType(name)); // IPAddress
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNetworkMAC"))  //mac could be empty string
                    {
                        string[] rtnval = new string[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = (string)generateReturnObject(m_plugin.GetStatusValue(cdmbNetworkStart + (i * offset) + 3), PluginOIDMaps.getNetworkTableEntryType(name));
                        }
                        return rtnval;
                    }
                }
                else if (PluginOIDMaps.isNASTableEntry(name))
                {
                    int numRows = 0;
                    // The plug-in reports the row count as a string. Null means zero rows and
                    // empty arrays, while non-numeric text throws.
                    object numRowsObject = m_plugin.GetStatusValue(PluginOIDMaps.KeyNumConfiguredNAS);  // first get the number of rows
                    if (numRowsObject != null)
                    {
                        numRows = int.Parse((string)numRowsObject);
                    }

                    if (name.Equals("cdmbNASIndex"))
                    {
                        int[] rtnval = new int[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = i + 1;
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASModel"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            // The fields of NAS row i sit at NASStart + i*NASOffset plus a fixed
                            // field offset, running from model at 0 to CPU usage at 7.
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset)), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASSerial"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 1), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASFirmware"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 2), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASTemp"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 3), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASAlive"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 4), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;

                    }
                    else if (name.Equals("cdmbNASHDCount"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            // Field 5 is also read by the HD table below as the disk count that
                            // sizes each NAS row.
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 5), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASDesc"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 6), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                    else if (name.Equals("cdmbNASCPUUsage"))
                    {
                        object[] rtnval = new object[numRows];
                        for (int i = 0; i < numRows; i++)
                        {
                            rtnval[i] = generateReturnObject(m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (i * PluginOIDMaps.NASOffset) + 7), PluginOIDMaps.getNASTableEntryType(name));
                        }
                        return rtnval;
                    }
                }
                else if (PluginOIDMaps.isHDTableEntry(name))
                {
                    // because of the extra level(HD is a sub-table of NAS), need 2d arrays

                    //Find out how many NAS storage devices there are so we can loop through them
                    object numNASRowsObject = m_plugin.GetStatusValue(PluginOIDMaps.KeyNumConfiguredNAS);
                    int numNASRows = 0;
                    if (numNASRowsObject != null)
                    {
                        numNASRows = int.Parse((string)numNASRowsObject);
                    }

                    // The result is jagged, indexed as rtnval[nas][hd]. A name that matches none
                    // of the HD columns leaves every inner array null.
                    object[][] rtnval = new object[numNASRows][];  // first level is NAS,  second level is HD
                    for (int nasrow = 0; nasrow < numNASRows; nasrow++)
                    {
                        //now find out how many HDs are in each NAS so we know how inner dimension
                        object numHDRowsObject = m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset) + 5);  // first get the number of rows in hd table
                        // The disk count comes from NAS field 5, the same key that cdmbNASHDCount
                        // reports.
                        int numHDRows = 0;
                        if (numHDRowsObject != null)
                        {
                            numHDRows = int.Parse((string)numHDRowsObject);
                        }

                        if (name.Equals("cdmbHDIndex"))
                        {
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = i + 1;
                            }
                        }
                        else if (name.Equals("cdmbHDDesc"))
                        {
                            // Disk i of NAS row n is read at NASStart + n*NASOffset + KeyHDStart +
                            // i*KeyHDInc, plus a field offset from 0 to 5.
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc)), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbHDModel"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc) + 1), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbHDCapacity"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc) + 2), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbHDTemp"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc) + 3), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbHDStatus"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc) + 4), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbHDSmartStatus"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numHDRows];
                            for (int i = 0; i < numHDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyHDStart + (i * PluginOIDMaps.KeyHDInc) + 5), PluginOIDMaps.getHDTableEntryType(name));
                            }
                        }
                    }
                    return rtnval;
                }
                else if (PluginOIDMaps.isRAIDTableEntry(name))
                {
                    // because of the extra level(RAID is a sub-table of NAS), need 2d arrays

                    //Find out how many NAS storage devices there are so we can loop through them
                    object numNASRowsObject = m_plugin.GetStatusValue(PluginOIDMaps.KeyNumConfiguredNAS);
                    int numNASRows = 0;
                    if (numNASRowsObject != null)
                    {
                        numNASRows = int.Parse((string)numNASRowsObject);
                    }

                    // This uses the same layout as the HD table. The row count comes from NAS
                    // field KeyRAIDsFoundCount, and the fields use KeyRAIDStart and KeyRAIDInc.
                    object[][] rtnval = new object[numNASRows][];  // first level is NAS,  second level is RAID
                    for (int nasrow = 0; nasrow < numNASRows; nasrow++)
                    {
                        //now find out how many RAIDs are in each NAS so we know how inner dimension
                        object numRAIDRowsObject = m_plugin.GetStatusValue(PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset) + PluginOIDMaps.KeyRAIDsFoundCount);  // first get the number of rows in raid table
                        int numRAIDRows = 0;
                        if (numRAIDRowsObject != null)
                        {
                            numRAIDRows = int.Parse((string)numRAIDRowsObject);
                        }

                        if (name.Equals("cdmbRAIDIndex"))
                        {
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = i + 1;
                            }
                        }
                        else if (name.Equals("cdmbRAIDDesc"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc)), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbRAIDLevel"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc) + 1), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbRAIDFS"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc) + 2), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbRAIDTotalSize"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc) + 3), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbRAIDFreeSize"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc) + 4), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                        else if (name.Equals("cdmbRAIDStatus"))
                        {
                            int baseindex = PluginOIDMaps.NASStart + (nasrow * PluginOIDMaps.NASOffset);
                            rtnval[nasrow] = new object[numRAIDRows];
                            for (int i = 0; i < numRAIDRows; i++)
                            {
                                rtnval[nasrow][i] = generateReturnObject(m_plugin.GetStatusValue(baseindex + PluginOIDMaps.KeyRAIDStart + (i * PluginOIDMaps.KeyRAIDInc) + 5), PluginOIDMaps.getRAIDTableEntryType(name));
                            }
                        }
                    }
                    return rtnval;
                }
                else
                {
                    // For a plain item the name maps to a single plug-in key, and that key selects
                    // the expected type.
                    int key = PluginOIDMaps.GetIndex(name);

                    object value = m_plugin.GetStatusValue(key);
                    // The value can be null if no value is found for this item
                    // generateReturnObject() will handle this by generating a default
                    // return value.  Since IMBPlugin is an existing program, there are a number of 
                    //  functions that get called to generate these values.  Review generateReturnObject()
                    //  if there are new objects added or changes.
                    if (value == null)
                    {
                        value = generateReturnObject(value, PluginOIDMaps.getItemType(key));
                    }
                    //
                    // Boolean are given to us as actual Boolean objects, not strings that need to be parsed
                    //
                    else if (value.GetType() == typeof(System.Boolean))
                    {
                        // A real bool skips the type lookup, so it becomes 1 or 2 whatever
                        // getItemType reports for the key.
                        value = generateReturnObject(value, typeof(System.Boolean));
                    }
                    else
                    {
                        Type objType = PluginOIDMaps.getItemType(key);
                        value = generateReturnObject(value, objType);

                        //conversions happen here to MIB-Compliant values
                        //for 64-bit, we give MIB rounded integers so we don't have to use MIB2  *******
                        if (objType == typeof(System.Int64))
                        {
                            // Only non-null values reach this point, so generateReturnObject has
                            // already parsed the value into a long and this unboxing holds.
                            long valas64 = (long)value;
                            if (name.Equals("cdmbPlaybackTimeCodeSec") ||
                                name.Equals("cdmbPlaybackDurationSec") ||
                                name.Equals("cdmbPlaybackCurrentCPLOffsetSec")
                                )
                            {
                                // Converts milliseconds to whole seconds, rounded half up and
                                // narrowed to Int32. Example: 1500 gives 2 and 1499 gives 1.
                                value = (Int32)(0.5 + ((double)valas64 / 1000.0)); //convert ms to seconds
                            }
                            else if (name.Equals("cdmbStoragePrimaryDiskTotalMBytes") ||
                                name.Equals("cdmbStoragePrimaryDiskFreeMBytes") ||
                                name.Equals("cdmbSystemSMSTotalMemMBytes") ||
                                name.Equals("cdmbSystemSMSFreeMemMBytes"))
                            {
                                // Divides by 2^20 with the same rounding. Example: 3,670,016 is
                                // 3.5 and becomes 4. Other Int64 items stay as long.
                                value = (Int32)(0.5 + ((double)valas64 / 1048576.0));  // 2**20 MB
                            }

                        }


                    }
                    return value;
                }
            }
            // Reached when no plug-in is loaded, or when a network or NAS column name matches none
            // of the branches above.
            return null;
        }

        /// <summary>
        /// Called by the Common client when it has detected a change
        /// in the projector power from the playback software.  The plugin
        /// will later in the polling phase if it is safe to turn off
        /// the power to the projector by calling IsProjectorPowerOn()
        /// </summary>
        /// <param name="powerOn">Indicator to turn power on or off</param>
        public void SetProjectorPowerOn(Boolean powerOn)
        {
            // The plug-in is told only about changes. A plug-in loaded later can read the stored
            // state through IsProjectorPowerOn.
            if (powerOn != m_projectorPowerOn)
            {
                m_projectorPowerOn = powerOn;
                if (m_plugin != null)
                {
                    m_plugin.ProjectorStateChanged(m_projectorPowerOn);
                }
            }
        }

        /// <summary>
        /// Called by the rms to change the time offset in situation where there is daylight savings time
        /// and no current cpl, so the offset cannot be calculated
        /// </summary>
        public bool ChangeTimeOffset(int offset)
        {
            // Returns false while no plug-in is loaded; otherwise it returns whatever the plug-in
            // reports.
            if (m_plugin != null)
            {
                return m_plugin.SetTimeOffset(offset);
            }
            return false;
        }

        /// <summary>
        /// This is called from the plugin to determine if it is safe to turn
        /// off the power for the projector at this time.
        /// </summary>
        /// <returns>Current state of the power for the projector</returns>
        public Boolean IsProjectorPowerOn()
        {
            return m_projectorPowerOn;
        }

        public PluginHost GetPluginHost()
        {
            return m_pluginHost;
        }

        /// <summary>
        /// This method will download the plug-in dll from the update server.
        /// </summary>
        /// <returns>true if a download of a new plug-in dll is available,
        /// otherwise no new version available</returns>
        public Boolean DownloadPlugin()
        {
            // The download lands in ".candidate" and moves to ".new" only when its version
            // differs. LoadAssembly later installs ".new" as the live dll.
            String downloadFileName = Path.Combine(_filesLocation, PLUGIN_FILENAME_ROOT) + ".candidate";
            String newDownloadFileName = Path.Combine(_filesLocation, PLUGIN_FILENAME_ROOT) + ".new";

            AppDomain candidateAppDomain = null;
            WebClient client = null;
            try
            {
                if (!Directory.Exists(_filesLocation))
                {
                    // CreateDirectory also creates any missing parent directories.
                    Directory.CreateDirectory(_filesLocation);
                }

                client = new WebClient();
                
                client.DownloadFile("http://" + _downloadHost + "/" + PLUGIN_FILENAME_ROOT, downloadFileName);

                //  download to a temporary app domain to check version

                AppDomainSetup candidateDomainSetup = new AppDomainSetup();
                candidateDomainSetup.ApplicationBase = _filesLocation;

                PermissionSet candidateDomainPS = new PermissionSet(PermissionState.Unrestricted);
                candidateAppDomain = AppDomain.CreateDomain("checkvers", null, candidateDomainSetup, candidateDomainPS);

                // GetAssemblyName reads only the manifest, so the version is checked without
                // loading the dll into this domain.
                Version newVersion = AssemblyName.GetAssemblyName(downloadFileName).Version;
                // Any version other than the loaded one counts, older versions included. A version
                // already staged is skipped, so each new version returns true once.
                if (newVersion.CompareTo(m_dllVersion) != 0)
                {
                    if (m_downloadedDLLVersion == null || newVersion.CompareTo(m_downloadedDLLVersion) != 0)
                    {
                        // Copying with overwrite and then deleting replaces any ".new" left by an
                        // earlier download.
                        File.Copy(downloadFileName, newDownloadFileName, true);
                        File.Delete(downloadFileName);

                        m_downloadedDLLVersion = newVersion;

                        return true;
                    }
                }
                // When the version matches, the ".candidate" file stays on disk, and the next
                // download overwrites it.
                return false;
            }
            catch (Exception e)
            {
                // Only log the exception if this exception is different than the last one we logged.
                // If it were the same as the last one, then it would make a huge mess of the zone log
                // if the exception is generated every time this method is called.
                String newErrorMessage = "Unable to download plug-in dll: " + e.Message;
                // Each distinct message is logged once. The same message is logged again only
                // after a different one has come in between.
                if ((m_lastLoggedDownloadErrorMessage == null) || (!m_lastLoggedDownloadErrorMessage.Equals(newErrorMessage)))
                {
                    Logging.EngineeringLog.logw(newErrorMessage);
                    m_lastLoggedDownloadErrorMessage = newErrorMessage;
                }
                return false;
            }                
            finally
            {
                // Errors during cleanup are swallowed, so they cannot replace the method's return
                // value.
                try
                {
                    if (candidateAppDomain != null)
                    {
                        AppDomain.Unload(candidateAppDomain);
                    }
                    if(client != null)
                    {
                        client.Dispose();
                    }
                }
                catch (Exception)
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// updates the timezone string and DST flag and sends them to the IMB plugin
        /// </summary>
        public void updateTimeData(String tz, Boolean dstEnabled)
        {
                // The cached values change only when they are sent. A call made before the plug-in
                // loads is therefore compared again on the first call after loading.
                if (m_plugin != null)
                {
                    // tz must not be null, or Equals throws here.
                    if (!(dstEnabled == m_DSTEnabled && tz.Equals(m_TimezoneString)))  // there is a change
                    {
                        m_plugin.SetTimezone(tz, dstEnabled);
                        m_TimezoneString = tz;
                        m_DSTEnabled = dstEnabled;
                    }
                }
        }

        /// <summary>
        /// This method loads the dll into the current app domain,
        /// creates an object of type defined as 'plug-in' in this dll,
        /// then gets an interface to the 'plug-in' object
        /// </summary>
        /// <param name="pluginType">the plugin interface object</param>
        /// <returns>assembly loaded</returns>
        private Assembly LoadAssembly(out Type pluginType)
        {
            // A staged ".new" replaces the live dll, after the live dll is copied to ".old". The
            // live dll is then loaded and scanned for a type that implements
            // PluginInterface.IIMBPlugin. Any failure is logged and yields a null assembly and a
            // null pluginType.
            String downloadFile = Path.Combine(_filesLocation, PLUGIN_FILENAME_ROOT) + ".new";
            String permanentFile = Path.Combine(_filesLocation, PLUGIN_FILENAME_ROOT);
            String backupFile = Path.Combine(_filesLocation, "IMBPlugin.dll.old");
       
            try
            {
                if (File.Exists(downloadFile))
                {
                    //get the path of the 'uninstall'/'install' programs
                    String ENGINE_PATH = Environment.GetEnvironmentVariable("SystemRoot") + "\\Microsoft.NET\\Framework\\v2.0.50727\\ngen.exe";

                    //
                    // 1) Uninstall from the image file
                    //
                    
                    //build the process to execute
                    ProcessStartInfo processInfoU = new ProcessStartInfo(ENGINE_PATH);
                    processInfoU.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfoU.CreateNoWindow = true;
                    // Waiting for the uninstall to finish ensures ngen is done before the copy
                    // below overwrites the file.
                    processInfoU.Arguments = "uninstall \"" + permanentFile + "\" /NoDependencies /nolog /silent";

                    Logging.EngineeringLog.logi("launching ngen with the following parameters:  ngen.exe " + processInfoU.Arguments);

                    //execute the process
                    Process uprocess = System.Diagnostics.Process.Start(processInfoU);
                    uprocess.WaitForExit();

                    //
                    // 2) replace the IMBPlugin.dll with the new one -- now that ngen has the lock released
                    //
                    // back up the existing dll  -- then copy the .new dll into place
                    //
                    if (File.Exists(permanentFile))
                    {
                        // Only one backup is kept; each update overwrites the previous ".old".
                        File.Copy(permanentFile, backupFile, true);   // copy the current into the backup location
                    }

                    //
                    // copy IMBPlugin.dll.new to IMBPlugin.dll
                    //
                    File.Copy(downloadFile, permanentFile, true);
                    // Deleting ".new" only after the copy means that a failed copy leaves it in
                    // place, so the swap is tried again on the next load.
                    File.Delete(downloadFile);

                    //start the ngen install process to recreate the image file
                    ProcessStartInfo processInfo = new ProcessStartInfo(ENGINE_PATH);
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processInfo.CreateNoWindow = true;
                    processInfo.Arguments = "install \"" + permanentFile + "\" /NoDependencies /nolog /silent";

                    Logging.EngineeringLog.logi("launching ngen with the following parameters:  ngen.exe " + processInfo.Arguments);


                    // DON'T WAIT -- NEED TO ALLOW ENGINIOR TO RELOAD CORRECT IMAGE FILE
                    Process process = System.Diagnostics.Process.Start(processInfo);
                }

                //
                // at this point, the current PLUGIN_FILENAME_ROOT should be valid
                // we always run that file

                // check to make sure it exists
                //
                if (!File.Exists(permanentFile))
                {
                    // A missing live dll returns null without any log entry, so GetPluginInstance
                    // keeps m_plugin null.
                    pluginType = null;
                    return null;
                }

                AppDomain domain = AppDomain.CurrentDomain;
                // The handler answers dependency lookups with assemblies already loaded in this
                // domain, and it is removed after the type scan.
                domain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

                pluginType = null;

                Assembly assembly = Assembly.LoadFile(permanentFile);
                

                // Recorded so that DownloadPlugin ignores a download that matches the running
                // version.
                m_dllVersion = assembly.GetName().Version;

                Type[] types = assembly.GetTypes();
                foreach (Type type in types)
                {
                    // The first type implementing the interface wins. If none does, pluginType
                    // stays null while the assembly is still returned.
                    if (type.GetInterface("PluginInterface.IIMBPlugin") != null)
                    {
                        pluginType = type;
                        break;
                    }
                }

                domain.AssemblyResolve -= new ResolveEventHandler(ResolveAssembly);
                return assembly;
            }
            catch (ReflectionTypeLoadException rtle)
            {
                // GetTypes throws this exception when some types cannot load. Each loader
                // exception is appended so that its cause appears in the log.
                System.Exception[] exceptions = rtle.LoaderExceptions;
                StringBuilder errorMessage = new StringBuilder();
                errorMessage.Append("Unable to load plug-in dll: ");
                errorMessage.Append(rtle);

                for (int i = 0; i < exceptions.Length; i++)
                {
                    errorMessage.Append("\n    LoaderExceptions[");
                    errorMessage.Append(i);
                    errorMessage.Append("]: ");
                    errorMessage.Append(exceptions[i]);
                }
                Logging.EngineeringLog.logw(errorMessage.ToString());
                Console.WriteLine(errorMessage.ToString());

                pluginType = null;
                return null;
            }
            catch (Exception e)
            {
                Logging.EngineeringLog.logw("Unable to load plug-in dll: " + e.ToString());
                pluginType = null;
                return null;
            }
        }


// Resolve method

        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
           Assembly assemblyToReturn = null;
            try
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                string namePrefix = args.Name.Substring(0, args.Name.LastIndexOf('='));
                foreach (Assembly asm in assemblies)
                {
                    // The first match wins. Null is returned when nothing matches, which leaves
                    // the lookup unresolved.
                    if (asm.GetName().ToString().StartsWith(namePrefix))
                    {
                        assemblyToReturn = asm;
                        break;
                    }
                }
            } 
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                assemblyToReturn = null;
            }
            return assemblyToReturn;
        }
    }
}
