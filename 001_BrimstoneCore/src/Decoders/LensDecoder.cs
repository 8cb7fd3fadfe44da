/*
 * Reads lens data from a Lens message: type and serial strings for the primary and aux lens at
 * literal keys 0 to 3, the lists of available primary and aux lens names, and keep-out range
 * values for satellite, prism and circular zones. The two list methods return null when their
 * attribute is absent; otherwise they unpack one nested message per entry. No getter catches
 * exceptions, so an absent scalar key is handled however Message handles it.
 */
using System.Collections.Generic;
using System.Text;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class LensDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            // Uses the encoder's constant so that encoder and decoder agree on the Lens object
            // key.
            return LensEncoder.ObjectKey;
        }

        public LensDecoder(KlvMessage message)
            : base(message)
        { }

        public string PrimaryLensType
        {
            get
            {
                // The primary type and serial are at keys 0 and 1, and the aux type and serial at
                // keys 2 and 3.
                return Message.GetString(0);
            }
        }

        public string PrimaryLensSerial
        {
            get
            {
                return Message.GetString(1);
            }
        }

        public string AuxLensType
        {
            get
            {
                return Message.GetString(2);
            }
        }

        public string AuxLensSerial
        {
            get
            {
                return Message.GetString(3);
            }
        }

        public IList<string> AvailablePrimaryLensList()
        {
            IList<string> lensList = null;
            // Presence is tested through the named AvailablePrimaryLensList attribute, while the
            // list itself is read from literal key 4.
            if (Message.KeyExists(LensEncoder.AttributeName.AvailablePrimaryLensList))
            {
                KlvMessage nested = Message.GetMessage(4);
                int[] msgKeys = nested.GetMessageKeys();
                // A null result means the attribute was absent, and an empty list means it was
                // present with no entries. Each name is the string at key 0 of its inner message,
                // added in GetMessageKeys order.
                lensList = new List<string>();

                foreach(int key in msgKeys)
                {
                    KlvMessage lensMsg = nested.GetMessage(key);
                    lensList.Add(lensMsg.GetString(0));
                }
            }
            return lensList;            
        }

        public IList<string> AvailableAuxLensList()
        {
            IList<string> lensList = null;
            // Has the same shape as the primary list. Presence is tested through the named
            // attribute and the list is read from literal key 5.
            if (Message.KeyExists(LensEncoder.AttributeName.AvailableAuxLensList))
            {
                KlvMessage nested = Message.GetMessage(5);
                int[] msgKeys = nested.GetMessageKeys();
                lensList = new List<string>();

                foreach (int key in msgKeys)
                {
                    KlvMessage lensMsg = nested.GetMessage(key);
                    // Each aux entry also stores its name at key 0 of the inner message.
                    lensList.Add(lensMsg.GetString(0));
                }
            }
            return lensList;
        }

        public int KeepOutSatelliteXRange
        {
            get
            {
                // The keep-out ranges are plain Int32 reads of named attributes, with no fallback
                // when an attribute is absent.
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutSatelliteXRange);
            }
        }

        public int KeepOutSatelliteYRange
        {
            get
            {
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutSatelliteYRange);
            }
        }

        public int KeepOutSatelliteFocusRange
        {
            get
            {
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutSatelliteFocusRange);
            }
        }

        public int KeepOutPrismXRange
        {
            get
            {
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutPrismXRange);
            }
        }

        public int KeepOutPrismYRange
        {
            get
            {
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutPrismYRange);
            }
        }

        public int KeepOutPrismFocusRange
        {
            get
            {
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutPrismFocusRange);
            }
        }

        public int KeepOutCircularRange
        {
            get
            {
                // The circular range is a single value, while satellite and prism each have
                // separate X, Y and focus ranges.
                return Message.GetInt32(LensEncoder.AttributeName.KeepOutCircularRange);
            }
        }
    } // end class
}
