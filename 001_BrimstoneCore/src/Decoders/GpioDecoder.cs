/*
 * Reads GPIO data from a KLV message: per-pin configuration integers, three lists of available
 * names (actions, triggers and edge types) and the input-state byte. Each list is a nested message
 * whose sub-messages each carry one string at key 0. The strings are collected in the order
 * GetMessageKeys returns them.
 */
using System.Collections.Generic;
using System.Text;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class GpioDecoder : BaseDecoder
    {
        #region Public Methods

        protected override byte GetObjectKey()
        {
            return GpioEncoder.ObjectKey;
        }

        public GpioDecoder(KlvMessage message) : base(message)
        {
        }

        /// <summary>
        /// The enum value is cast to int and used directly as the message key; no KeyExists check
        /// is made before GetInt32.
        /// </summary>
        public int GetGpioConfig(GpioEncoder.AttributeName gpioindex)
        {
            return Message.GetInt32((int) gpioindex);
        }

        public IList<string> AvailableActionList()
        {
            // Stays null when the ActionList attribute is absent, while a present but empty nested
            // message yields an empty list. Callers can therefore tell "not reported" from
            // "reported with no entries".
            IList<string> actionList = null;

            if (Message.KeyExists(GpioEncoder.AttributeName.ActionList))
            {
                KlvMessage msg = Message.GetMessage((int) GpioEncoder.AttributeName.ActionList);

                int[] keys = msg.GetMessageKeys();

                actionList = new List<string>();
                
                foreach (int key in keys)
                {
                    KlvMessage actionMsg = msg.GetMessage(key);
                    // Only field 0 of each entry message is read; any other fields in it are
                    // ignored.
                    actionList.Add(actionMsg.GetString(0));
                }
            }

            return actionList;
        }

        /// <summary>
        /// Same nested layout and null-versus-empty rule as AvailableActionList, applied to
        /// TriggerList; AvailableEdgeTypes repeats it for EdgeTypes.
        /// </summary>
        public IList<string> AvailableTriggerList()
        {
            IList<string> triggerList = null;

            if (Message.KeyExists(GpioEncoder.AttributeName.TriggerList))
            {
                KlvMessage msg = Message.GetMessage((int)GpioEncoder.AttributeName.TriggerList);

                int[] keys = msg.GetMessageKeys();

                triggerList = new List<string>();

                foreach (int key in keys)
                {
                    KlvMessage triggerMsg = msg.GetMessage(key);
                    triggerList.Add(triggerMsg.GetString(0));
                }
            }

            return triggerList;
        }

        public IList<string> AvailableEdgeTypes()
        {
            IList<string> edgeTypes = null;

            if (Message.KeyExists(GpioEncoder.AttributeName.EdgeTypes))
            {
                KlvMessage msg = Message.GetMessage((int)GpioEncoder.AttributeName.EdgeTypes);

                int[] keys = msg.GetMessageKeys();

                edgeTypes = new List<string>();

                foreach (int key in keys)
                {
                    KlvMessage edgeMsg = msg.GetMessage(key);
                    edgeTypes.Add(edgeMsg.GetString(0));
                }
            }

            return edgeTypes;
        }

        public int GetGpiData()
        {
            // -1 marks an absent ReadInputs attribute. A present value is a byte widened to 0 to
            // 255, so the marker never collides with real input data; for example, inputs 0x05
            // return 5.
            int gpiData = -1 ;

            if (Message.KeyExists(GpioEncoder.AttributeName.ReadInputs))
            {
                gpiData = Message.GetByte((int)GpioEncoder.AttributeName.ReadInputs);
            }
            return gpiData;
        }

        #endregion
    }
}
