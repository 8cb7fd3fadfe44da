/*
 * Decodes upgrade status from a KlvMessage: available packages, component information and
 * per-component install progress, plus extract progress and state, disk, memory and startup
 * values. The three list methods return null when their attribute key is absent. Otherwise each
 * walks the child keys of a nested KlvMessage and builds one entry per child. The scalar
 * properties call the typed getters directly with no KeyExists check, and enum-valued results are
 * plain byte casts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrimstoneCore.Decoders
{
    using BrimstoneCore.Encoders;
	using BrimstoneCore.Messaging;
    using BrimstoneCore.Upgrade;

    public class UpgradeDecoder : BaseDecoder
    {
        protected override byte GetObjectKey() { return UpgradeEncoder.ObjectKey; }
        public UpgradeDecoder(BrimstoneCore.Messaging.KlvMessage message) : base(message) { }

        /// <summary>
        /// Returns null, not an empty list, when the key is missing. Otherwise it returns one
        /// string per child of the nested message read from key 0, in the order GetMessageKeys
        /// returns them.
        /// </summary>
        public IList<string> AvailableUpgradeList()
        {
            IList<string> list = null;
            if (Message.KeyExists(UpgradeEncoder.AttributeName.AvailableUpgradeList))
            {
                KlvMessage msg = Message.GetMessage(0);
                int[] keyList = msg.GetMessageKeys();
                list = new List<string>();
                for (int i = 0; i < keyList.Length; ++i) list.Add(msg.GetString(keyList[i]));
            }
            return list;
        }

        /// <summary>
        /// Get the component list.
        /// </summary>
        public IDictionary<UpgradeEncoder.Component, UpgradeEncoder.ComponentInformation> ComponentList()
        {
            Dictionary<UpgradeEncoder.Component, UpgradeEncoder.ComponentInformation> info = null;
            if (Message.KeyExists(UpgradeEncoder.AttributeName.ComponentList))
            {
                // Also guards against a null nested message, in which case the method returns null
                // too.
                KlvMessage clmsg = Message.GetMessage(4);
                if (clmsg != null)
                {
                    int[] clkeys = clmsg.GetMessageKeys();
                    // ArrayList.Adapter wraps the int array itself, so Sort reorders clkeys in
                    // place and the children are visited in ascending key order.
                    ArrayList.Adapter(clkeys).Sort();
                    info = new Dictionary<UpgradeEncoder.Component, UpgradeEncoder.ComponentInformation>();
                    for (int i = 0; i < clkeys.Length; ++i)
                    {
                        KlvMessage component = clmsg.GetMessage(clkeys[i]);
                        UpgradeEncoder.Component type = (UpgradeEncoder.Component)(component.GetByte(UpgradeEncoder.ComponentAttribute.Type));
                        string file = component.GetString(UpgradeEncoder.ComponentAttribute.FileName);
                        string cver = component.GetString(UpgradeEncoder.ComponentAttribute.CurrentVersion);
                        string bever = component.GetString(UpgradeEncoder.ComponentAttribute.VersionInfoVersion);

                        UpgradeEncoder.ComponentInformation ci =
                            new UpgradeEncoder.ComponentInformation (type, file, cver, bever);
                        // NewVersion is set after construction because the ComponentInformation
                        // constructor takes only the type, the file name and the two version
                        // strings.
                        ci.NewVersion = component.GetString(UpgradeEncoder.ComponentAttribute.NewVersion);

                        // Dictionary.Add throws ArgumentException if two children report the same
                        // component ID, so each component may appear only once.
                        info.Add(ci.ComponentID, ci);
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Get the extract progress (as a percentage).
        /// </summary>
        public byte UpgradeExtractProgress
        {
            // Read with no KeyExists guard, so what a missing key gives depends on GetByte; the
            // same holds for every scalar property below.
            get { return Message.GetByte(UpgradeEncoder.AttributeName.ExtractUpgradeProgress); }
        }

        /// <summary>
        /// Get the extract state.
        /// </summary>
        public UpgradeEncoder.ExtractState UpgradeExtractState { get { return (UpgradeEncoder.ExtractState)Message.GetByte(UpgradeEncoder.AttributeName.ExtractUpgradeState); } }
        /// <summary>
        /// Get the name of the thing we extracted.
        /// </summary>
        public string ExtractedUpgradePkgFileName { get { return Message.GetString(UpgradeEncoder.AttributeName.ExtractedUpgradePkgFileName); } }
        /// <summary>
        /// Get the install progress state.
        /// </summary>
        public UpgradeEncoder.InstallProgressState InstallProgressState { get { return (UpgradeEncoder.InstallProgressState)Message.GetByte(UpgradeEncoder.AttributeName.InstallProgressState); } }
        /// <summary>
        /// Get the install progress list.
        /// </summary>
        public Dictionary<UpgradeEncoder.Component, 
            UpgradeEncoder.InstallProgressInfo> InstallProgressList()
        {
            Dictionary<UpgradeEncoder.Component, UpgradeEncoder.InstallProgressInfo> info = null;
            if (Message.KeyExists(UpgradeEncoder.AttributeName.InstallProgressList))
            {
                // Here the nested message is fetched by the InstallProgressList attribute itself.
                KlvMessage prmsg = Message.GetMessage(UpgradeEncoder.AttributeName.InstallProgressList);
                int[] prkeys = prmsg.GetMessageKeys();
                // Sorted in place like the component keys, so entries are read in ascending
                // child-key order.
                ArrayList.Adapter(prkeys).Sort();
                info = new Dictionary<UpgradeEncoder.Component,UpgradeEncoder.InstallProgressInfo>();
                for (int i = 0; i < prkeys.Length; ++i)
                {
                    KlvMessage component = prmsg.GetMessage(prkeys[i]);
                    UpgradeEncoder.InstallProgressInfo pi = 
                        new UpgradeEncoder.InstallProgressInfo();

                    pi.ComponentName = component.GetString(UpgradeEncoder.InstallProgressAttribute.Name);
                    pi.ComponentID = (UpgradeEncoder.Component)(component.GetByte(UpgradeEncoder.InstallProgressAttribute.Type));
                    pi.NewVersion = component.GetString(UpgradeEncoder.InstallProgressAttribute.NewVersion);
                    pi.Progress = component.GetByte(UpgradeEncoder.InstallProgressAttribute.Progress);
                    // Progress is stored as a byte, so it ranges from 0 to 255, and State is cast
                    // to UpgradeBase.UpgradeState without a range check.
                    pi.State = (UpgradeBase.UpgradeState)component.GetByte(UpgradeEncoder.InstallProgressAttribute.Status);

                    // The dictionary is keyed by component type, so a repeated type makes Add
                    // throw ArgumentException.
                    info.Add((UpgradeEncoder.Component)(component.GetByte(UpgradeEncoder.ComponentAttribute.Type)), pi);
                }
            }
            return info;
        }

        /// <summary>
        /// Get the total available space on the disk.
        /// </summary>
        public long DiskSpaceAvailable { get { return Message.GetInt64(UpgradeEncoder.AttributeName.DiskSpaceAvailable); } }
        /// <summary>
        /// Get the remaining available space on the disk.
        /// </summary>
        public long DiskSpaceRemaining { get { return Message.GetInt64(UpgradeEncoder.AttributeName.DiskSpaceRemaining); } }
        /// <summary>
        /// Get the remaining free memory.
        /// </summary>
        public long MemoryRemaining { get { return Message.GetInt64(UpgradeEncoder.AttributeName.MemoryRemaining); } }

        /// <summary>
        /// Get the startup mode.
        /// </summary>
        public byte StartupMode { get { return Message.GetByte(UpgradeEncoder.AttributeName.StartupMode); } }
    }
}
