/*
 * Builds Get and Set requests for six faceplate status LEDs and two blink-speed settings under
 * object key 125. Each method sets Command first and then writes one Int32 entry. Requests write
 * 0, and setters write the LEDState cast to int or the given blink value. No method returns a
 * result, because the flag from SetInt32 is discarded.
 */
namespace BrimstoneCore.Encoders
{
    using BrimstoneCore.Messaging;
    using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;

    public class NiosFaceplateLEDControlEncoder : BaseEncoder
    {
        public enum AttributeNames
        {
            PIBStatusLED = 0,
            ICPStatusLED = 1,
            LDStatusLED = 2,
            RUNStatusLED = 3,
            IMBStatusLED = 4,
            MarriageStatusLED = 5,
            BlinkSpeed1 = 6,
            BlinkSpeed2 = 7
        };

        /// <summary>
        /// The yellow names are aliases: ON_Yellow shares 4 with ON_Green, and the yellow blink
        /// states share 2 and 3 with the red ones. A yellow setting therefore sends exactly the
        /// same number, and Enum.ToString on those values may print either name.
        /// </summary>
        public enum LEDState
        {
            OFF = 0,
            ON_Red = 1,
            Blink_Red_Speed1 = 2,
            Blink_Red_Speed2 = 3,
            ON_Green = 4,
            Blink_Green_Speed1 = 5,
            Blink_Green_Speed2 = 6,
            ON_Yellow = ON_Green,
            Blink_Yellow_Speed1 = Blink_Red_Speed1,
            Blink_Yellow_Speed2 = Blink_Red_Speed2
        };

        /// <summary>
        /// The constructor copies this into the inherited key. The static ObjectKey property below
        /// hides that inherited member, which is why the constructor writes base.ObjectKey.
        /// </summary>
        private static byte s_ObjectKey = 125;

        public NiosFaceplateLEDControlEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            // Each encoder starts with ErrorState set to Ok.
            this.ErrorState = ErrorCode.Ok;
        }

        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// There is no CommandCheck step, unlike the diagnostic encoder. Command is set first and
        /// the bool from SetInt32 is dropped, so the caller cannot tell from the call whether the
        /// entry was written.
        /// </summary>
        public void RequestPibLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.PIBStatusLED, 0);
        }

        /// <summary>
        /// The enum is cast straight to int with no check. A value outside LEDState, such as
        /// (LEDState)9, is sent as 9.
        /// </summary>
        public void SetPibLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.PIBStatusLED, (int)state);
        }

        public void RequestICPLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.ICPStatusLED, 0);
        }

        public void SetICPLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.ICPStatusLED, (int)state);
        }
        
        public void RequestLDLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.LDStatusLED, 0);
        }

        public void SetLDLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.LDStatusLED, (int)state);
        }
        
        public void RequestRUNLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.RUNStatusLED, 0);
        }

        public void SetRUNLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.RUNStatusLED, (int)state);
        }
        
        public void RequestIMBLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.IMBStatusLED, 0);
        }

        public void SetIMBLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.IMBStatusLED, (int)state);
        }
        
        public void RequestMarriageLED()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.MarriageStatusLED, 0);
        }

        public void SetMarriageLED(LEDState state)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.MarriageStatusLED, (int)state);
        }

        public void RequestBlinkSpeed1()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.BlinkSpeed1, 0);
        }

        /// <summary>
        /// Hz is passed through unchanged, with no range check.
        /// </summary>
        public void SetBlinkSpeed1(int Hz)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.BlinkSpeed1, Hz);
        }

        public void RequestBlinkSpeed2()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.BlinkSpeed2, 0);
        }

        public void SetBlinkSpeed2(int Hz)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.BlinkSpeed2, Hz);
        }
    }
}
