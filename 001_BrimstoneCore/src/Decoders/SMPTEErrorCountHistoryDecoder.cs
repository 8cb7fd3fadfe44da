/*
 * Keeps a rolling history of four per-port error counts plus a timestamp, stored as nested
 * KlvMessages inside the decoder's message under integer slot keys. AddItem advances CurrentItem
 * and writes a fresh entry at that slot. The GetX(item) readers fetch one field of one slot, and
 * the CurrentX properties apply them to CurrentItem. CurrentItem lives only on this instance and
 * starts at 0, so a decoder built over an existing message does not know which slot was written
 * last until it is set. Missing slots or fields read back as -1 for counts and
 * KlvMessage.posixTimeOrigin for the date.
 */
using System;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class SMPTEErrorCountHistoryDecoder:BaseDecoder
    {
        /// <summary>
        /// This is the highest slot index AddItem writes before wrapping; slots run from 0 to 288,
        /// so the history holds up to 289 entries.
        /// </summary>
        public const int MAX_ENTRIES = 288;
        #region Constructors
        public SMPTEErrorCountHistoryDecoder(KlvMessage msg):base(msg) {}
        #endregion
        #region BaseDecoder overrides
        protected override byte GetObjectKey()
        {
            return TIStatusEncoder.ObjectKey;
        }
        public KlvMessage GetMessage()
        {
            return Message;
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Counts every key of the outer message, so it reports how many slots have been filled, up
        /// to 289, and would also count any other key the message carries.
        /// </summary>
        public int ItemCount
        {
            get { return Message.GetMessageKeys().Length;}
        }
        public int CurrentItem {get;set;}
        #endregion

        #region Operations
        /// <summary>
        /// Advances before writing: starting from CurrentItem 0, the first entry lands in slot 1;
        /// from 287 it writes 288, and from 288 it wraps to slot 0. Each entry is a new message
        /// holding all five fields, set with SetMessage at that slot.
        /// </summary>
        public void AddItem(DateTime date, int PortACount, int PortBCount, int PortCCount, int PortDCount)
        {
            int newItem = CurrentItem;

            if (newItem >= MAX_ENTRIES)
            {
                newItem = 0;
            }
            else
            {
                newItem ++;
            }

            KlvMessage msg = new KlvMessage();
            msg.SetDateTime(ProjectorEncoder.AttributeName.Port292Date, date);
            msg.SetInt32(ProjectorEncoder.AttributeName.Port292ACount,PortACount);
            msg.SetInt32(ProjectorEncoder.AttributeName.Port292BCount,PortBCount);
            msg.SetInt32(ProjectorEncoder.AttributeName.Port292CCount,PortCCount);
            msg.SetInt32(ProjectorEncoder.AttributeName.Port292DCount,PortDCount);
            
            Message.SetMessage(newItem, msg);

            // CurrentItem is updated only after the write, so CurrentDate and the CurrentPort
            // counts then read back the entry just added.
            CurrentItem = newItem;
        }
        public DateTime CurrentDate {get{return GetDate(CurrentItem);}}
        public DateTime GetDate(int item)
        {
            if (Message.KeyExists(item))
            {
                KlvMessage msg = Message.GetMessage(item);

                if (msg.KeyExists(ProjectorEncoder.AttributeName.Port292Date))
                {
                    return msg.GetDateTime(ProjectorEncoder.AttributeName.Port292Date);
                }
                else
                {
                    return KlvMessage.posixTimeOrigin;
                }
            }
            else
            {
                return KlvMessage.posixTimeOrigin;
            }
        }

        public int CurrentPortACount {get {return GetPortACount(CurrentItem);}}
        /// <summary>
        /// Returns -1 both when the slot is absent and when it lacks the A count, so callers cannot
        /// tell the two apart; the B, C and D readers below follow the same rule.
        /// </summary>
        public int GetPortACount(int item)
        {
            if (Message.KeyExists(item))
            {
                KlvMessage msg = Message.GetMessage(item);
                if (msg.KeyExists(ProjectorEncoder.AttributeName.Port292ACount))
                {
                    return msg.GetInt32(ProjectorEncoder.AttributeName.Port292ACount);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        public int CurrentPortBCount {get {return GetPortBCount(CurrentItem);}}
        public int GetPortBCount(int item)
        {
            if (Message.KeyExists(item))
            {
                KlvMessage msg = Message.GetMessage(item);
                if (msg.KeyExists(ProjectorEncoder.AttributeName.Port292BCount))
                {
                    return msg.GetInt32(ProjectorEncoder.AttributeName.Port292BCount);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        public int CurrentPortCCount {get {return GetPortCCount(CurrentItem);}}
        public int GetPortCCount(int item)
        {
            if (Message.KeyExists(item))
            {
                KlvMessage msg = Message.GetMessage(item);
                if (msg.KeyExists(ProjectorEncoder.AttributeName.Port292CCount))
                {
                    return msg.GetInt32(ProjectorEncoder.AttributeName.Port292CCount);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        public int CurrentPortDCount {get {return GetPortDCount(CurrentItem);}}
        public int GetPortDCount(int item)
        {
            if (Message.KeyExists(item))
            {
                KlvMessage msg = Message.GetMessage(item);
                if (msg.KeyExists(ProjectorEncoder.AttributeName.Port292DCount))
                {
                    return msg.GetInt32(ProjectorEncoder.AttributeName.Port292DCount);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        #endregion 
    }
}
