/*
 * Builds security request messages. Each instance method validates its arguments, calls
 * CommandCheck for the command it is about to use, writes attribute values under AttributeName
 * byte ids, then sets Command and returns a success flag. The steps are chained with &&, so the
 * first failure skips every later write, but Command is still assigned. Logins, password changes
 * and permission queries or changes build a nested KlvMessage stamped with key 4 and attach it
 * under a single attribute through SetMessage. Static helpers check usernames, passwords and
 * permission levels and map Permission to a compact 1 to 9 numbering for every level but
 * Anonymous.
 */
using System;
using System.Collections.Generic;

using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    public class SecurityEncoder : BaseEncoder
    {
        /// <summary>
        /// Key 4 is also written into each nested KlvMessage built below, through the static
        /// ObjectKey property.
        /// </summary>
        private static byte s_ObjectKey = 4;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        /// <summary>
        /// Member order fixes the byte ids cast in the methods below, from Username 0 up to
        /// LastSelectedUser 8, so inserting or moving a member changes the ids written into
        /// messages. Several members replace the enum-level User backup category with None or
        /// Configuration.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.User)]
        public enum AttributeName
        {
            [CacheDataType(typeof(String), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            Username,
            [CacheDataType(typeof(String), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            Password,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            Permissions,
            ActiveUser,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            NoOp,
            /// <summary>
            /// SerialRAL and EthernetRAL pass (byte)LoginRequired, which is 1, as the second
            /// CacheDataType argument where the other members pass a ReasonForNoDefault.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(byte), (byte)RemoteAccessLevel.LoginRequired)]
            SerialRAL,
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(byte), (byte)RemoteAccessLevel.LoginRequired)]
            EthernetRAL,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ConnectionAddress,

            [CacheDataType(typeof(String),CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            LastSelectedUser,
        };

        /// <summary>
        /// Values are spaced rather than consecutive, and the two static helpers below switch on
        /// exact members, so a level added here is rejected by ValidatePermission and translates to
        /// 0 until each switch gets a case.
        /// </summary>
        public enum Permission
        {
            Status = 0,
            Anonymous = 5,
            SNMP = 10,
            Operator = 20,
            Advanced = 30,
            Admin = 40,
            Service = 50,
            Marriage = 55,
            Engineering = 60,
            Factory = 70
        }

        /// <summary>
        /// Sent as a single byte by the remote access level setters: NoAccess 0, LoginRequired 1,
        /// FreeAccess 2.
        /// </summary>
        public enum RemoteAccessLevel
        {
            NoAccess = 0,
            LoginRequired,
            FreeAccess
        }

        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumType = new List<Type>();
            enumType.Add(typeof(AttributeName));
            enumType.Add(typeof(BaseEncoder.GlobalAttributeName));
            return enumType;
        }

        /// <summary>
        /// Accepts 4 to 32 characters, each an ASCII letter a to z or A to Z. For example "Admin"
        /// passes, while "abc" fails on length and "user1" fails on the digit. The loop keeps
        /// running after a failure, but the &amp;&amp; keeps the result false.
        /// </summary>
        public static bool ValidateUsername(string username)
        {
            bool validUsername = true;

            // Length validation
            validUsername = validUsername && username.Length >= 4;
            validUsername = validUsername && username.Length <= 32;

            // Valid characters validation (letters only)
            for (int i = 0; i < username.Length; i++)
            {
                validUsername = validUsername && (
                    (username[i] >= 'a' && username[i] <= 'z') ||
                    (username[i] >= 'A' && username[i] <= 'Z'));
            }
            return validUsername;
        }

        /// <summary>
        /// Checks length only, 4 to 32 characters inclusive; any characters are allowed.
        /// </summary>
        public static bool ValidatePassword(string password)
        {
            bool validPassword = true;

            // Length validation
            validPassword = validPassword && password.Length >= 4;
            validPassword = validPassword && password.Length <= 32;

            return validPassword;
        }

        /// <summary>
        /// Anonymous, Engineering and Factory fall through to false, so AddUser and
        /// ChangePermission cannot send those levels.
        /// </summary>
        public static bool ValidatePermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.Status:
                case Permission.SNMP:
                case Permission.Operator:
                case Permission.Advanced:
                case Permission.Admin:
                case Permission.Service:
                case Permission.Marriage:
                    return true;
            }

            return false;
        }

        // Taz code has different int's defined for their permission levels, so this function
        // translates them into whatever Taz' expectations are
        public static int TranslatePermissionToTazCompatability(Permission permission)
        {
            // Anonymous has no case, so it keeps this initial 0.
            int retVal = 0;

            switch (permission)
            {
                case Permission.Status:
                    retVal = 1;
                    break;
                case Permission.SNMP:
                    retVal = 2;
                    break;
                // Each level translates to its own value, so SNMP and Operator stay distinct after
                // translation.
                case Permission.Operator:
                    retVal = 3;
                    break;
                case Permission.Advanced:
                    retVal = 4;
                    break;
                case Permission.Admin:
                    retVal = 5;
                    break;
                case Permission.Service:
                    retVal = 6;
                    break;
                case Permission.Marriage:
                    retVal = 7;
                    break;
                case Permission.Engineering:
                    retVal = 8;
                    break;
                case Permission.Factory:
                    retVal = 9;
                    break;
            }

            return retVal;
        }

        public SecurityEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        // Adds a user to the security collection.
        public bool AddUser(string username, string password, Permission permissions)
        {
            // All validation runs before any write. A username of "ab", for example, fails the
            // length check, and the three Set calls are skipped, so the message gets no Username,
            // Password or Permissions.
            bool success = true;
            success = success && ValidateUsername(username);
            success = success && ValidatePassword(password);
            success = success && ValidatePermission(permissions);
            success = success && CommandCheck(KlvMessageCommandId.Add);

            success = success && SetString((byte)AttributeName.Username, username);
            success = success && SetString((byte)AttributeName.Password, password);
            success = success && SetInt32((byte)AttributeName.Permissions, (int)permissions);
            // Command is assigned even when a check failed, so the returned flag, not Command,
            // tells whether the attributes were written.
            Command = KlvMessageCommandId.Add;

            return success;
        }

        public bool DeleteUser(string username)
        {
            bool success = true;
            success = success && ValidateUsername(username);
            success = success && CommandCheck(KlvMessageCommandId.Delete);

            success = success && SetString((byte)AttributeName.Username, username);
            Command = KlvMessageCommandId.Delete;
            return success;
        }

        // Pic will request from Taz which user is currently logged in
        public bool RequestActiveUser()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);

            // ActiveUser goes out as an empty string placeholder on this Get.
            success = success && SetString((byte)AttributeName.ActiveUser, string.Empty);
            Command = KlvMessageCommandId.Get;
            return success;
        }

        public bool ChangePassword(string username, string password)
        {
            bool success = true;

            success = success && ValidateUsername(username);
            success = success && ValidatePassword(password);
            success = success && CommandCheck(KlvMessageCommandId.Set);
            // Username and new password travel together in a nested message attached under the
            // Password attribute, so the outer message carries one attribute.
            KlvMessage passwordPacket = new KlvMessage();
            passwordPacket.ObjectKey = ObjectKey;
            success = success && passwordPacket.SetString((byte)AttributeName.Username, username);
            success = success && passwordPacket.SetString((byte)AttributeName.Password, password);
            success = success && SetMessage((byte)AttributeName.Password, passwordPacket);

            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool RequestPermission(string username)
        {
            bool success = true;
            success = success && ValidateUsername(username);
            success = success && CommandCheck(KlvMessageCommandId.Get);
            // Same nested layout as ChangePassword, but the packet holds only the username and is
            // attached under Permissions for a Get.
            KlvMessage passwordPacket = new KlvMessage();
            passwordPacket.ObjectKey = ObjectKey;
            success = success && passwordPacket.SetString((byte)AttributeName.Username, username);
            success = success && SetMessage((byte)AttributeName.Permissions, passwordPacket);

            Command = KlvMessageCommandId.Get;
            return success;
        }

        public bool ChangePermission(string username, Permission permissions)
        {
            bool success = true;
            success = success && ValidateUsername(username);
            success = success && ValidatePermission(permissions);
            success = success && CommandCheck(KlvMessageCommandId.Set);

            // The nested packet holds the username and the new level as an Int32, and the whole
            // packet is attached under Permissions.
            KlvMessage permissionsPacket = new KlvMessage();
            permissionsPacket.ObjectKey = ObjectKey;
            success = success && permissionsPacket.SetString((byte)AttributeName.Username, username);
            success = success && permissionsPacket.SetInt32((byte)AttributeName.Permissions, (int)permissions);
            success = success && SetMessage((byte)AttributeName.Permissions, permissionsPacket);

            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool LogIn(string username, string password)
        {
            bool success = true;
            success = success && ValidateUsername(username);
            success = success && ValidatePassword(password);
            success = success && CommandCheck(KlvMessageCommandId.Set);

            // The login packet puts the username under the ActiveUser id, not Username, alongside
            // Password, and is attached under ActiveUser.
            KlvMessage logInPacket = new KlvMessage();
            logInPacket.ObjectKey = ObjectKey;
            success = success && logInPacket.SetString((byte)AttributeName.ActiveUser, username);
            success = success && logInPacket.SetString((byte)AttributeName.Password, password);
            success = success && SetMessage((byte)AttributeName.ActiveUser, logInPacket);

            Command = KlvMessageCommandId.Set;
            return success;

        }

        public bool LogOut()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Set);

            KlvMessage logOutPacket = new KlvMessage();
            logOutPacket.ObjectKey = ObjectKey;
            // An empty ActiveUser string in the nested packet is what separates this Set from
            // LogIn, which sends a username and password.
            success = success && logOutPacket.SetString((byte)AttributeName.ActiveUser, string.Empty);
            success = success && SetMessage((byte)AttributeName.ActiveUser, logOutPacket);

            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool RequestUserList()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.List);

            // The list request carries an empty Username as its only attribute.
            success = success && SetString((byte)AttributeName.Username, string.Empty);
            Command = KlvMessageCommandId.List;
            return success;
        }

        public bool RequestLastSelectedUser()
        {
            bool success = true;
            success = CommandCheck(KlvMessageCommandId.Get);
            success = success && SetString((byte)AttributeName.LastSelectedUser, string.Empty);
            Command = KlvMessageCommandId.Get;
            return success;
        }

        public bool SetLastSelectedUser(string selectedUser)
        {
            bool success = true;
            // Unlike the user methods, selectedUser is not passed through ValidateUsername; only
            // CommandCheck gates the write.
            success = CommandCheck(KlvMessageCommandId.Set);
            success = success && SetString((byte)AttributeName.LastSelectedUser, selectedUser);
            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool NoOp()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);

            // NoOp sends Int32 0 under the NoOp attribute as a Get.
            success = success && SetInt32((byte)AttributeName.NoOp, 0);
            Command = KlvMessageCommandId.Get;
            return success;
        }


        public bool RequestSerialRemoteAccessLevel()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);

            // Byte 0 is a placeholder in this Get; on a Set the same attribute carries the
            // RemoteAccessLevel byte.
            success = success && SetByte((byte)AttributeName.SerialRAL, (byte)0);
            Command = KlvMessageCommandId.Get;
            return success;
        }

        public bool RequestEthernetRemoteAccessLevel()
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);

            success = success && SetByte((byte)AttributeName.EthernetRAL, (byte)0);
            Command = KlvMessageCommandId.Get;
            return success;
        }

        public bool SetSerialRemoteAccessLevel(RemoteAccessLevel ral)
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Set);

            // The enum is cast straight to a byte, so FreeAccess is written as 2.
            success = success && SetByte((byte)AttributeName.SerialRAL, (byte)ral);
            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool SetEthernetRemoteAccessLevel(RemoteAccessLevel ral)
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Set);

            success = success && SetByte((byte)AttributeName.EthernetRAL, (byte)ral);
            Command = KlvMessageCommandId.Set;
            return success;
        }

        public bool SetConnectionAddress(string address)
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Set);

            // The address string is written as given, without the validation the user methods
            // apply.
            success = success && SetString((byte)AttributeName.ConnectionAddress, address);
            Command = KlvMessageCommandId.Set;
            return success;
        }


    }
}
