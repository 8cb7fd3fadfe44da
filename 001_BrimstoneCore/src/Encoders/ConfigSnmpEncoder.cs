using System;
using System.Collections.Generic;
using System.Net;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
   /// <summary>
    ///	<para>An object encoder for the SNMP configuration object. </para>
    /// 
    /// <para>It requests and sets the SNMP v2 state, the trap destinations, the lamp traps,
    /// the system identification strings and the copying of the MIB files.</para>
    /// </summary>
    public class ConfigSnmpEncoder : BaseEncoder
    {
        /// <summary>
        /// Key 0x24 marks every message from this encoder as an SNMP configuration message.
        /// </summary>
        static readonly byte s_ObjectKey = 0x24;

        /// <summary>
        /// Provide access to the object key of this general item
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            } // get
        } // ObjectKey

        /// <summary>
        /// Attributes 0 to 8 and 16 carry cached defaults, for example trap addresses default to
        /// four zero bytes. Attributes 9 to 15 have no cached default.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
        public enum AttributeName
        {
            /// <summary>
            /// Determines if v2 is enabled or disabled.
            /// </summary>
            [CacheDataType(typeof(Boolean), false)]
            V2Enabled = 0,

            /// <summary>
            /// Identifies the IP address of the trap destination. Returns "0.0.0.0" if the trap destination is not set.
            /// </summary>
            [CacheDataType(typeof(Byte[]), new Byte[] { 0, 0, 0, 0 })]
            TrapIPAddress = 1,

            /// <summary>
            /// Enables or disables sendig a trap when the lamp lifespan expires.
            /// </summary>
            [CacheDataType(typeof(Boolean), true)]
            LampExpireTrapEnabled = 2,

            /// <summary>
            /// Enables or disables sendig a trap when the lamp lifespan reaches half-life.
            /// </summary>
            [CacheDataType(typeof(Boolean), false)]
            LampHalfLifeTrapEnabled = 3,

            /// <summary>
            /// A textual description of the entity.
            /// </summary>
            [CacheDataType(typeof(String), "")]
            SysDescription = 4,

            /// <summary>
            /// The textual identification of the contact person for this managed node and how to contact this person.
            /// </summary>
            [CacheDataType(typeof(String), "")]
            SysContact = 5,

            /// <summary>
            /// The vendor's authoritative identification of the network management subsystem contained in the entity.
            /// </summary>
            [CacheDataType(typeof(String), "")]
            SysObjectID = 6,

            /// <summary>
            /// An administratively-assigned name for this managed node.
            /// </summary>
            [CacheDataType(typeof(String), "")]
            SysName = 7,

            /// <summary>
            /// The physical location of this node (e.g., 'room 103 3rd Floor').
            /// </summary>
            [CacheDataType(typeof(String), "")]
            SysLocation = 8,

            /// <summary>
            /// The license text for the SNMP MIBs in U.S. English.
            /// </summary>
            LicenseText = 9,

            /// <summary>
            /// Username needed for file copying.
            /// </summary>
            Username = 10,

            /// <summary>
            /// Used for getting the copy results.
            /// </summary>
            UserNotice = 11,

            /// <summary>
            /// Used for setting the files to be copied to USB drive.
            /// </summary>
            CopyFilesToUSB = 12,

            /// <summary>
            /// Used for setting the files to be copied to FTP location.
            /// </summary>
            CopyFilesToFTP = 13,

            /// <summary>
            /// The license text language code.
            /// "en-us" for U.S. English.
            /// "zh-cn" for Chinese.
            /// </summary>
            LicenseTextLanguage = 14,

            /// <summary>
            /// Gets translated license text string based on configured language.
            /// If not available, the original license text string will be sent.
            /// </summary>
            LicenseTextTranslated = 15,

            /// <summary>
            /// Identifies the 2nd IP address of the trap destination. Returns "0.0.0.0" if the trap destination is not set.
            /// </summary>
            [CacheDataType(typeof(Byte[]), new Byte[] { 0, 0, 0, 0 })]
            TrapIPAddress2 = 16,
        }; // AttributeName

        /// <summary>
        /// Definitions of the user message text
        /// </summary>
        public enum UserMessage
        {
            /// <summary>
            /// files have been copied successfully to the USB drive
            /// </summary>
            MsgFilesCopiedToUSB = 1,
            /// <summary>
            /// files have been copied successfully to the FTP location
            /// </summary>
            MsgFilesCopiedToFTP = 2,
            /// <summary>
            /// files already exist on USB drive, file copy canceled
            /// </summary>
            MsgFilesExistOnUSB = 3,
            /// <summary>
            /// Specified files not found in source directory, file copy canceled
            /// </summary>
            MsgSourceFilesNotFound = 4,
            /// <summary>
            /// error copying files, file copy canceled
            /// </summary>
            MsgErrorCopyingFiles = 5,
            /// <summary>
            /// No files copied, check if copy files command was sent correctly
            /// </summary>
            MsgErrorReadingFiles = 7,
            /// <summary>
            /// Files copy Request has not been initiated yet
            /// </summary>
            MsgNoFilesCopied = 6
        } // UserMessage

        /// <summary>
        /// this c'tor creates a new SNMP configuration encoder
        /// </summary>
        public ConfigSnmpEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Gets the Enabled attribute of Engine to see if v2 is enabled/disabled. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestEnableV2()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // A Get still needs the attribute present in the message; the false is only a
                    // placeholder that names which value is wanted.
                    _retVal = SetBool((int)AttributeName.V2Enabled, false);
                    // The command is set after the attribute, and only when CommandCheck has
                    // allowed a Get.
                    Command = KlvMessageCommandId.Get;
                    // The result of SetBool is replaced here, so true means only that the Get was
                    // accepted.
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                // Only ArgumentException becomes false; any other exception goes on to the caller.
                _retVal = false;
            }

            return _retVal;
        } // RequestEnableV2()

        /// <summary>
        /// Gets the SnmpLampExpireTrapEnabled attribute of Engine to enable/disable sending a trap when the lamp lifespan expires.
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestLampExpireTrapEnabled()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // The false is a placeholder marking which flag is requested.
                    _retVal = SetBool((int)AttributeName.LampExpireTrapEnabled, false);
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestLampExpireTrapEnabled()

        /// <summary>
        /// Gets the SnmpLampHalfLifeTrapEnabled attribute of Engine to enable/disable sending a trap when the lamp lifespan reaches half-life.
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestLampHalfLifeTrapEnabled()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // The false is a placeholder marking which flag is requested.
                    _retVal = SetBool((int)AttributeName.LampHalfLifeTrapEnabled, false);
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestLampHalfLifeTrapEnabled()


        /// <summary>
        /// Request engine SNMP Trap IP address, configured from SNMP manager.
        /// </summary>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool RequestTrapIPAddress()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    _retVal = SetProperty((int)AttributeName.TrapIPAddress, IPAddress.None.GetAddressBytes());
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestTrapIPAddress()

        /// <summary>
        /// Request engine SNMP Trap IP address2, configured from SNMP manager.
        /// </summary>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool RequestTrapIPAddress2()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // The same four-byte placeholder as for the first trap address, sent under
                    // attribute 16.
                    _retVal = SetProperty((int)AttributeName.TrapIPAddress2, IPAddress.None.GetAddressBytes());
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestTrapIPAddress2()

        /// <summary>
        /// Requests the SysContact attribute of Engine. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestSysContact()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // An empty string is the placeholder that marks SysContact as the value
                    // requested.
                    _retVal = SetString((int)AttributeName.SysContact, "");
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestSysContact()

        /// <summary>
        /// Requests the SysDescription attribute of Engine. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestSysDescription()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // An empty string is the placeholder that marks SysDescription as the value
                    // requested.
                    _retVal = SetString((int)AttributeName.SysDescription, "");
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestSysDescription()

        /// <summary>
        /// Requests the SysLocation attribute of Engine. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestSysLocation()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // An empty string is the placeholder that marks SysLocation as the value
                    // requested.
                    _retVal = SetString((int)AttributeName.SysLocation, "");
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestSysLocation()

        /// <summary>
        /// Requests the SysName attribute of Engine. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestSysName()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // An empty string is the placeholder that marks SysName as the value
                    // requested.
                    _retVal = SetString((int)AttributeName.SysName, "");
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestSysName()

        /// <summary>
        /// Requests the SysObjectID attribute of Engine. 
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestSysObjectID()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // An empty string is the placeholder that marks SysObjectID as the value
                    // requested.
                    _retVal = SetString((int)AttributeName.SysObjectID, "");
                    Command = KlvMessageCommandId.Get;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestSysObjectID()

        /// <summary>
        /// Gets the license text attribute from Engine
        /// </summary>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool RequestLicenseText()
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    // Here the result comes straight from SetString, since no later line
                    // overwrites it.
                    _retVal = SetString((int)AttributeName.LicenseText, string.Empty);
                    Command = KlvMessageCommandId.Get;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // RequestLicenseText()


        /// <summary>
        /// Sets the Enabled attribute of Engine to enable or disable v2.
        /// </summary>
        /// <param name="enable">true to enable SNMP v2c, or false to disable it.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetV2Enable(bool enable)
        {
            bool _retVal = false;

            try
            {
                // A Set command is allowed only if CommandCheck accepts Set in the encoder's
                // current state.
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    _retVal = SetBool((int)AttributeName.V2Enabled, enable);
                    Command = KlvMessageCommandId.Set;
                    // The result of SetBool is replaced here, so true means only that the Set
                    // command was accepted.
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetV2Enable()

        /// <summary>
        /// Sets the SnmpLampExpireTrapEnabled attribute of Engine to enable/disable sending a trap when the lamp lifespan expires.
        /// </summary>
        /// <param name="enable">true: enable sending a trap when the lamp lifespan expires.
        /// false: disable sending a trap when the lamp lifespan expires.</param>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool SetLampExpireTrapEnabled(bool enable)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    _retVal = SetBool((int)AttributeName.LampExpireTrapEnabled, enable);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetLampExpireTrapEnabled()

        /// <summary>
        /// Sets the SnmpLampHalfLifeTrapEnabled attribute of Engine to enable/disable sending a trap when the lamp lifespan reaches half-life.
        /// </summary>
        /// <param name="enable">true: enable sending a trap when the lamp lifespan reaches half-life.
        /// false: disable sending a trap when the lamp lifespan reaches half-life.</param>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool SetLampHalfLifeTrapEnabled(bool enable)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    _retVal = SetBool((int)AttributeName.LampHalfLifeTrapEnabled, enable);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetLampHalfLifeTrapEnabled()

        /// <summary>
        /// Set the SNMP Trap IP address.
        /// For SNMP V2, this parameter specifies where to send SNMP Traps.
        /// </summary>
        /// <param name="ipAddress">ip address of the Trap IP destination</param>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool SetTrapIPAddress(System.Net.IPAddress ipAddress)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // A null address throws NullReferenceException from GetAddressBytes. That is
                    // not an ArgumentException, so it reaches the caller. An IPv6 address gives 16
                    // bytes, not the four of the cached default.
                    _retVal = SetProperty((int)AttributeName.TrapIPAddress, ipAddress.GetAddressBytes());
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetTrapIPAddress()

        /// <summary>
        /// Set the SNMP Trap IP address2.
        /// For SNMP V2, this parameter specifies where to send SNMP Traps.
        /// </summary>
        /// <param name="ipAddress">ip address of the Trap IP destination</param>
        /// <returns> true if command is valid and true is returned from the inner Engine's operation, otherwise false</returns>
        public bool SetTrapIPAddress2(System.Net.IPAddress ipAddress)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The same rules as the first trap address apply, for the second destination
                    // under attribute 16.
                    _retVal = SetProperty((int)AttributeName.TrapIPAddress2, ipAddress.GetAddressBytes());
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetTrapIPAddress2()

        /// <summary>
        /// Set the SNMP SysContact.
        /// The textual identification of the contact person for the node and how to contact the person.
        /// If no information is available, set sysContact to null.
        /// </summary>
        /// <param name="sysContact">SysContact vendor ID to set.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetSysContact(String sysContact)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The string is passed on as given, including null or empty.
                    _retVal = SetString((int)AttributeName.SysContact, sysContact);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetSysContact()

        /// <summary>
        /// Set the SNMP SysDescription.
        /// The textual description of the entity. This value should include the full name and version identification of the entity's hardware type, software operating-system, and networking software.
        /// </summary>
        /// <param name="sysDescription">SysDescription  to set.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetSysDescription(String sysDescription)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The string is passed on as given, including null or empty.
                    _retVal = SetString((int)AttributeName.SysDescription, sysDescription);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetSysDescription()

        /// <summary>
        /// Set the SNMP SysLocation.
        /// The physical location of the node(e.g., 'Room 103, 3rd Floor'). If unknown, the value should be a zero-length string.
        /// </summary>
        /// <param name="sysLocation">SysLocation  to set.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetSysLocation(String sysLocation)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The string is passed on as given; an empty string is the value for an
                    // unknown location.
                    _retVal = SetString((int)AttributeName.SysLocation, sysLocation);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetSysLocation()

        /// <summary>
        /// Set the SNMP SysName.
        /// An administratively-assigned name for this node. By convention, this is the node's fully-qualified domain name. If the name is unknown, the value should be a zero-length string.
        /// </summary>
        /// <param name="sysName">SysName  to set.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetSysName(String sysName)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The string is passed on as given; an empty string is the value for an
                    // unknown name.
                    _retVal = SetString((int)AttributeName.SysName, sysName);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetSysName()

        /// <summary>
        /// Set the SNMP SysObjectID.
        /// The vendor's authoritative identification of the network management subsystem contained in the entity. This value is allocated within the SMI enterprises subtree (1.3.6.1.4.1) and provides an easy and unambiguous means for determining what kind of box is being managed. For example, if vendor "Flintstones, Inc." was assigned the subtree 1.3.6.1.4.14998, it could assign the identifier 1.3.6.1.4.1.14998.1.1 to its "Fred Router".
        /// </summary>
        /// <param name="sysObjectID">SysObjectID to set.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool SetSysObjectID(String sysObjectID)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The text is passed through with no check that it is a dotted object
                    // identifier.
                    _retVal = SetString((int)AttributeName.SysObjectID, sysObjectID);
                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // SetSysObjectID()

        /// <summary>
        /// Sets the USB CopyFilesToUSB attribute of Engine to copy SNMP MIB and license text to the USB drive.
        /// </summary>
        /// <param name="username">username needed for file copying.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool CopyFilesToUSB(string username)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The copy flag and the username go in the same Set message, so the receiver
                    // gets both together.
                    _retVal = SetBool((int)AttributeName.CopyFilesToUSB, true);
                    // Username is attribute 10 and is shared with the FTP copy. The last value set
                    // in a message is the one sent.
                    _retVal = SetString((int)AttributeName.Username, username);
         
                    Command = KlvMessageCommandId.Set;
                    // Only the outcome of CommandCheck decides this result, not either of the set
                    // calls.
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // CopyFilesToUSB()

        

        /// <summary>
        /// Sets the FTP CopyFilesToFTP attribute of Engine to copy SNMP MIB and license text to the FTP location.
        /// </summary>
        /// <param name="username">username needed for file copying.</param>
        /// <returns>Returns true, if command has been recognized, otherwise returns false.</returns>
        public bool CopyFilesToFTP(string username)
        {
            bool _retVal = false;

            try
            {
                if (CommandCheck(KlvMessageCommandId.Set))
                {
                    // The FTP flag is attribute 13, and the shared Username attribute goes with it
                    // in the same message.
                    _retVal = SetBool((int)AttributeName.CopyFilesToFTP, true);
                    _retVal = SetString((int)AttributeName.Username, username);

                    Command = KlvMessageCommandId.Set;
                    _retVal = true;
                }
            }
            catch (ArgumentException)
            {
                _retVal = false;
            }

            return _retVal;
        } // CopyFilesToFTP()

        /// <summary>
        /// Provide help enumerating the mapping of the 
        /// attribute names in this object to their associated field definitions at the WIS level.
        /// </summary>
        /// <returns>a list of types to use to help build a mapping of attribute field to WIS definition</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> ret = new List<Type>();

            // Unlike the screen encoder, no base attribute type is listed here, only this
            // encoder's own names and the global ones.
            ret.Add(typeof(ConfigSnmpEncoder.AttributeName));
            ret.Add(typeof(GlobalAttributeName));

            return ret;
        } // GetEnumAttributes()
    } // BrimstoneCore.Encoders.ConfigSnmpEncoder { }
} // BrimstoneCore.Encoders
