/*
 * Reads board temperatures and supply voltages as floats from a status message keyed by
 * TIStatusEncoder.AttributeName. Every property checks the key first and returns float.MinValue
 * when it is missing, so callers should treat that value as no reading rather than a measurement.
 * Each Raw property reads the same key as its partner without Raw, so both return the same number.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class TIEnvironmentalDecoder : BaseDecoder
	{
		public TIEnvironmentalDecoder(KlvMessage msg) : base(msg) {}

		protected override byte GetObjectKey()
		{
			return TIStatusEncoder.ObjectKey;
		}
		public float Temperature_MAX6656
		{
			get 
			{
				// float.MinValue, about -3.4e38, is the no-reading value; check for it before
				// averaging or displaying, since it would swamp any real temperature.
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_MAX6656))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_MAX6656);
				}
                return val;
			}
		}

		/// <summary>
		/// Reads the Temperature_MAX6656 key, the same key as the property above, so no separate
		/// raw value is decoded.
		/// </summary>
		public float Temperature_MAX6656Raw
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_MAX6656))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_MAX6656);
				}
                return val;
			}
		}
		
		public float Temperature_ICPFPGA
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_ICPFPGA))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_ICPFPGA);
				}
                return val;
			}
		}

		/// <summary>
		/// Reads the same Temperature_ICPFPGA key as Temperature_ICPFPGA, and
		/// Temperature_FMTFPGARaw below likewise mirrors Temperature_FMTFPGA.
		/// </summary>
		public float Temperature_ICPFPGARaw
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_ICPFPGA))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_ICPFPGA);
				}
                return val;
			}
		}

		public float Temperature_FMTFPGA
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_FMTFPGA))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_FMTFPGA);
				}
                return val;
			}
		}

		public float Temperature_FMTFPGARaw
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Temperature_FMTFPGA))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Temperature_FMTFPGA);
				}
                return val;
			}
		}
		
		/// <summary>
		/// The voltages use the same float.MinValue result when their key is absent.
		/// </summary>
		public float Voltage_33
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Voltage_33))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Voltage_33);
				}
                return val;
			}
		}

		public float Voltage_25
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Voltage_25))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Voltage_25);
				}
                return val;
			}
		}

		public float Voltage_18
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Voltage_18))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Voltage_18);
				}
                return val;
			}
		}

		public float Voltage_12
		{
			get 
			{
				float val = float.MinValue;
				if (Message.KeyExists(TIStatusEncoder.AttributeName.Voltage_12))
				{
					val = Message.GetFloat(TIStatusEncoder.AttributeName.Voltage_12);
				}
                return val;
			}
		}
		
	}
}
