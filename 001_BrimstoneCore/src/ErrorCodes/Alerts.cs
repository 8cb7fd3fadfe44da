/*
 * Turns the error state carried by a KlvMessage into an Alert object whose text describes that
 * error. AlertFactory.NewAlert switches on message.ErrorState and picks a subclass. Plain
 * subclasses forward only a fixed ErrorCode to the Alert base. SingleParameterAlert and
 * TwoParameterAlert also keep one or two values and build their ToString by using the converted
 * ErrorCode text as a composite format string. Codes that no case handles become a GenericAlert if
 * the enum defines them, and otherwise an UnknownErrorAlert that carries the raw number.
 */
using System;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.ErrorCodes
{
	#region InsufficientPermissionAlert
	/// <summary>
	/// Each parameterless alert here and below only passes one fixed ErrorCode to the Alert base,
	/// so its text depends entirely on how Alert renders that code.
	/// </summary>
	public class InsufficientPermissionAlert : Alert
	{
		public InsufficientPermissionAlert() : base(MessageTable.ErrorCode.InsufficientPermission) {}
	}
	#endregion // InsufficientPermissionAlert

	#region FailedLogOn
	public class FailedLogOn : Alert
	{
		public FailedLogOn() : base(MessageTable.ErrorCode.FailedLogOn) {}
	}
	#endregion // FailedLogOn

	public class InvalidPassword : Alert
	{
		public InvalidPassword() : base(MessageTable.ErrorCode.InvalidPassword) {}
	}

	#region PowerOnSuppressedEVBCommsAlert
	public class PowerOnSuppressedEVBCommsAlert : Alert
	{
		public PowerOnSuppressedEVBCommsAlert() : base(MessageTable.ErrorCode.PowerOnSuppressedEVBComms) {}
	}
	#endregion PowerOnSuppressedEVBCommsAlert

	#region LampOnSuppressedEVBCommsAlert
	public class LampOnSuppressedEVBCommsAlert : Alert
	{
		public LampOnSuppressedEVBCommsAlert() : base(MessageTable.ErrorCode.LampOnSuppressedEVBComms) {}
	}
	#endregion LampOnSuppressedEVBCommsAlert

	#region LampOnSuppressedInterlocks
	public class LampOnSuppressedInterlocks : Alert
	{
		public LampOnSuppressedInterlocks() : base(MessageTable.ErrorCode.LampOnSuppressedInterlocks) {}
	}
	#endregion LampOnSuppressedInterlocks

	#region LampOnSuppressedBallastComms
	public class LampOnSuppressedBallastComms : Alert
	{
		public LampOnSuppressedBallastComms() : base(MessageTable.ErrorCode.LampOnSuppressedBallastComms) {}
	}
	#endregion LampOnSuppressedBallastComms

	#region LampOnSuppressedDCBlowerAnode
	public class LampOnSuppressedDCBlowerAnode : Alert
	{
		public LampOnSuppressedDCBlowerAnode() : base(MessageTable.ErrorCode.LampOnSuppressedDCBlowerAnode) {}
	}
	#endregion LampOnSuppressedDCBlowerAnode

	#region LampOnSuppressedDCBlowerCathode
	public class LampOnSuppressedDCBlowerCathode : Alert
	{
		public LampOnSuppressedDCBlowerCathode() : base(MessageTable.ErrorCode.LampOnSuppressedDCBlowerCathode) {}
	}
	#endregion LampOnSuppressedDCBlowerCathode

	#region LampOnSuppressedRedDMDTemp
	public class LampOnSuppressedRedDMDTemp : Alert
	{
		public LampOnSuppressedRedDMDTemp() : base(MessageTable.ErrorCode.LampOnSuppressedRedDMDTemp) {}
	}
	#endregion LampOnSuppressedRedDMDTemp

	#region LampOnSuppressedGreenDMDTemp
	public class LampOnSuppressedGreenDMDTemp : Alert
	{
		public LampOnSuppressedGreenDMDTemp() : base(MessageTable.ErrorCode.LampOnSuppressedGreenDMDTemp) { }
	}
	#endregion //LampOnSuppressedGreenDMDTemp

	#region LampOnSuppressedBlueDMDTemp
	public class LampOnSuppressedBlueDMDTemp : Alert
	{
		public LampOnSuppressedBlueDMDTemp() : base(MessageTable.ErrorCode.LampOnSuppressedBlueDMDTemp) {}
	}
	#endregion LampOnSuppressedBlueDMDTemp


	public class InvalidPermissionAlert : Alert
    {
		public InvalidPermissionAlert() : base(MessageTable.ErrorCode.InvalidPermission) {}
	}
	
	/// <summary>
	/// Stores one value that is substituted into the error text when the alert is turned into a
	/// string; subclasses choose the ErrorCode.
	/// </summary>
	public class SingleParameterAlert : Alert
	{
		private readonly object m_Parameter;

		protected SingleParameterAlert(MessageTable.ErrorCode errorCode, object parameter)
			: base(errorCode)
		{
			m_Parameter = parameter;
		}

		/// <summary>
		/// The string the ErrorCode converter returns is used as the format, so a {0} in that text
		/// is replaced by m_Parameter, and text without a placeholder leaves the parameter out.
		/// </summary>
		public override string ToString()
		{
			TypeConverter tc = TypeDescriptor.GetConverter (typeof(MessageTable.ErrorCode));
		
			return string.Format(CultureInfo.CurrentUICulture, tc.ConvertToString(ErrorCode), m_Parameter);
		}
	}

	public class InvalidUserName : SingleParameterAlert
	{
		public InvalidUserName(string userName)
			: base(MessageTable.ErrorCode.InvalidUsername, userName) {}
	}

	public class DuplicateUserName : SingleParameterAlert
	{
		public DuplicateUserName(string userName)
			: base(MessageTable.ErrorCode.DuplicateUsername, userName) {}
	}

	class NoAlert : Alert
	{
		public NoAlert() : base(MessageTable.ErrorCode.Ok) {}
	}

	public class SecurityError : SingleParameterAlert
	{
		/// <summary>
		/// AlertFactory creates this with string.Empty, so a {0} placeholder in the SecurityError
		/// text is filled with nothing.
		/// </summary>
		public SecurityError(string message)
			: base(MessageTable.ErrorCode.SecurityError, message) { }
	}


	/// <summary>
	/// Same pattern as SingleParameterAlert but with two values, which fill {0} and {1} of the
	/// converted ErrorCode text.
	/// </summary>
	public class TwoParameterAlert : Alert
	{
		private readonly object m_Parameter1;
		private readonly object m_Parameter2;

		protected TwoParameterAlert(MessageTable.ErrorCode errorCode, object parameter1, object parameter2)
			: base(errorCode)
		{
			m_Parameter1 = parameter1;
			m_Parameter2 = parameter2;
		}

		/// <summary>
		/// For example, an UnknownErrorAlert with key K and code value 99 formats the UnknownError
		/// text with K as {0} and 99 as {1}.
		/// </summary>
		public override string ToString()
		{
			TypeConverter tc = TypeDescriptor.GetConverter (typeof(MessageTable.ErrorCode));
		
			return string.Format(CultureInfo.CurrentUICulture, tc.ConvertToString(ErrorCode), m_Parameter1, m_Parameter2);
		}
	}

	public class UnknownCommand: TwoParameterAlert
	{
		public UnknownCommand(object objectKey, object command) : base(MessageTable.ErrorCode.UnknownCommand, objectKey, command) {}

	}

	public class UnsupportedCommand: TwoParameterAlert
	{
		public UnsupportedCommand(object objectKey, object command): base (MessageTable.ErrorCode.UnsupportedCommand,objectKey,command) {}
	}

	public class ChannelChangeFailure : TwoParameterAlert
	{
		public ChannelChangeFailure(string error, string fileName) : base(MessageTable.ErrorCode.ChannelChangeError,error,fileName) {}
	}

	public static class AlertFactory
	{
		/// <summary>
		/// Ok maps to the shared Alert.None rather than a new object; every other case builds a new
		/// alert, pulling usernames, command or attributes from the message where the alert needs
		/// them.
		/// </summary>
		public static Alert NewAlert(KlvMessage message)
		{
			switch (message.ErrorState)
			{
				case MessageTable.ErrorCode.Ok:
					return Alert.None;
				case MessageTable.ErrorCode.InsufficientPermission:
					return new InsufficientPermissionAlert();
				case MessageTable.ErrorCode.InvalidPassword:
					return new InvalidPassword();
				case MessageTable.ErrorCode.InvalidPermission:
					return new InvalidPermissionAlert();
				case MessageTable.ErrorCode.FailedLogOn:
					return new FailedLogOn();
				case MessageTable.ErrorCode.InvalidUsername:
					// If building the SecurityDecoder or reading Username throws
					// MissingFieldException, the alert falls back to UnknownErrorAlert with the
					// object key and this error state instead of an InvalidUserName.
					try
					{
						SecurityDecoder decoder = new SecurityDecoder (message);
						return new InvalidUserName(decoder.Username);
					}
					catch (MissingFieldException)
					{
						return new UnknownErrorAlert(message.ObjectKey, message.ErrorState);
					}
				case MessageTable.ErrorCode.DuplicateUsername:
					try
					{
						SecurityDecoder decoder = new SecurityDecoder (message);
						return new DuplicateUserName(decoder.Username);
					}
					catch (MissingFieldException)
					{
						return new UnknownErrorAlert(message.ObjectKey, message.ErrorState);
					}
				case MessageTable.ErrorCode.SecurityError:
					return new SecurityError(string.Empty);
				case MessageTable.ErrorCode.UnknownCommand:
					return new UnknownCommand(message.ObjectKey, message.Command);
                case MessageTable.ErrorCode.UnsupportedCommand:
                    return new UnsupportedCommand(message.ObjectKey, message.Command);
				// Both attributes are optional; an absent one leaves its string empty, so
				// ChannelChangeFailure is returned even when the message carries neither.
				case MessageTable.ErrorCode.ChannelChangeError:
					string error = string.Empty;
					string fileName = string.Empty;
					
					if (message.KeyExists(ProjectorEncoder.AttributeName.InternalErrorCode))
					{
						// The stored integer is cast to ErrorCode and wrapped in a GenericAlert
						// only so that the Alert base can render it as text.
						GenericAlert internalError = new GenericAlert((MessageTable.ErrorCode)message.GetInt32((int)ProjectorEncoder.AttributeName.InternalErrorCode));
						error = internalError.ToString();
					}
					
					if (message.KeyExists(ProjectorEncoder.AttributeName.FailedFilename))
					{
						fileName = message.GetString((int)ProjectorEncoder.AttributeName.FailedFilename);
					}
	
					return new ChannelChangeFailure(error, fileName);
			 
				// Enum.IsDefined separates named codes that have no case above, which get a
				// GenericAlert, from values outside the enum, which get UnknownErrorAlert so that
				// the number itself is still shown.
				default:
					return Enum.IsDefined(typeof(MessageTable.ErrorCode), message.ErrorState)
						? new GenericAlert(message.ErrorState) 
						: new UnknownErrorAlert(message.ObjectKey, message.ErrorState);
			}
		}

		#region Nested type: GenericAlert

		private class GenericAlert : Alert
		{
			internal GenericAlert(MessageTable.ErrorCode errorCode) : base(errorCode)
			{
			}
		}

		#endregion

		#region Nested type: UnknownErrorAlert

		/// <summary>
		/// Casting errorCode to int passes the numeric value as the second parameter, so an
		/// undefined code shows as a number rather than as an enum name.
		/// </summary>
		private class UnknownErrorAlert : TwoParameterAlert
		{
			internal UnknownErrorAlert(object objectKey, MessageTable.ErrorCode errorCode)
				: base(MessageTable.ErrorCode.UnknownError, objectKey, (int)errorCode)
			{
			}
		}

		#endregion
	}
}
