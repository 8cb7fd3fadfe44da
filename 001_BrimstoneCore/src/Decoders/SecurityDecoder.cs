/*
 * Reads security attributes from a KlvMessage: the current, last-selected and active user names, a
 * permission level and the remote access levels for serial and Ethernet links. A list reply stores
 * its entries as a nested message under the Username key. Each child of that message is a user
 * entry carrying its own Username and Permissions values. UsernameList and GetPermissions walk
 * this nested structure. GetPermissions insists that the message command is List, while
 * UsernameList logs any failure to the engineering log and rethrows it.
 */
using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class SecurityDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return SecurityEncoder.ObjectKey;
        }

        public SecurityDecoder(KlvMessage message)
            : base(message)
        {
        }

        public string Username
        {
            get
            {
                return this.Message.GetString((int)SecurityEncoder.AttributeName.Username);
            }
        }

        public string LastSelectedUser {
            get {
                return this.Message.GetString((int)
                    SecurityEncoder.AttributeName.LastSelectedUser);
            }
        }

        public SecurityEncoder.Permission Permission
        {
            get
            {
                return (SecurityEncoder.Permission)this.Message.GetInt32((int)
                    SecurityEncoder.AttributeName.Permissions);
            }
        }

        /// <summary>
        /// Returns one name per child entry, in the order GetMessageKeys yields the keys. Because
        /// every error is rethrown, the initial null is never returned; an empty list gives an
        /// empty array.
        /// </summary>
        public string[] UsernameList()
        {
            /* Structure of Message:
                object key
                    list of objects:id = object id;
                       count = number of children;
                        child object:
                            username
                            password
                            permissions
             */

            string[] retVal = null;

            try
            {
                /* get the list */
                KlvMessage userListObj = this.Message.GetMessage((int)
                    SecurityEncoder.AttributeName.Username);
                int[] keys = userListObj.GetMessageKeys();
                retVal = new string[keys.Length];
                int currentIndex = 0;

                //loop through the list elements
                foreach (int key in keys)
                {
                    KlvMessage currentObject = userListObj.GetMessage(key);
                    retVal[currentIndex] = currentObject.GetString((int)
                        SecurityEncoder.AttributeName.Username);
                    ++currentIndex;
                }
            }
            catch (Exception exc)
            {
                // The full exception text goes to the engineering log before the bare throw, which
                // rethrows while keeping the original stack trace.
                string strMessage = "An exception was generated while decoding Security info.  Exception: " + exc.ToString();
                Common.Logging.EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error,
                    strMessage);
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Searches the nested user list for the given name and returns that user's stored
        /// permission value. It throws InvalidOperationException both when the message is not a
        /// List reply and when no entry matches. The Status default is therefore never returned as
        /// a result.
        /// </summary>
        public SecurityEncoder.Permission GetPermissions(
            string userName)
        {
            if (this.Message.Command != KlvMessageCommandId.List)
            {
                throw new InvalidOperationException("Message does not contain a list");
            }
            SecurityEncoder.Permission permissions =
                SecurityEncoder.Permission.Status;

            KlvMessage listMessage = this.Message.GetMessage((int)
                SecurityEncoder.AttributeName.Username);
            int[] keys = listMessage.GetMessageKeys();
            bool found = false;

            foreach (int key in keys)
            {
                KlvMessage currentItem = listMessage.GetMessage(key);
                // Entries without a Username attribute are skipped rather than treated as errors.
                if (currentItem.KeyExists((int)SecurityEncoder.AttributeName.Username))
                {
                    string tmpUser = currentItem.GetString((int)
                        SecurityEncoder.AttributeName.Username);
                    // Uses string.Equals, an ordinal and case-sensitive comparison; the first
                    // matching entry wins if a name appears twice. A null userName never matches,
                    // so it ends in the not-found exception.
                    if (tmpUser.Equals(userName))
                    {
                        permissions = (SecurityEncoder.Permission)currentItem.GetInt32((int)
                            SecurityEncoder.AttributeName.Permissions);
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                throw new InvalidOperationException("User: " + userName + " not found");
            }
            return permissions;
        }

        public string ActiveUser
        {
            get
            {
                return Message.GetString((int)SecurityEncoder.AttributeName.ActiveUser);
            }
        }

        public SecurityEncoder.RemoteAccessLevel SerialRAL
        {
            get
            {
                // The stored byte is cast straight to RemoteAccessLevel without a range check;
                // EthernetSerialRAL works the same way.
                return (SecurityEncoder.RemoteAccessLevel)this.Message.GetByte((int)
                    SecurityEncoder.AttributeName.SerialRAL);
            }
        }

        public SecurityEncoder.RemoteAccessLevel EthernetSerialRAL
        {
            get
            {
                return (SecurityEncoder.RemoteAccessLevel)this.Message.GetByte((int)
                    SecurityEncoder.AttributeName.EthernetRAL);
            }
        }
    }
}
