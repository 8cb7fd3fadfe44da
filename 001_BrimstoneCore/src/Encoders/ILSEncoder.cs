#define CODE_ANALYSIS

#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;

using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;

#endregion "Using Directives"

namespace BrimstoneCore.Encoders
{
  /// <summary>
  /// Concrete Implementation of <see cref="BaseEncoder"/> for the ILS Device.
  /// </summary>
  public class ILSEncoder : BaseConfigEncoder
  {
    #region "ILSEncoder - Enum"
    /// <summary>
    /// Specifies what tags are to be passed to the ILS encoder or read by the EVB.
    /// </summary>
    [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
    public enum AttributeName : int
    {
      #region "ILSEncoder - Enum Declarations"

      /// <summary>
      /// AttributeName values double as KLV tag numbers: only NotUsed00 (0), Focus (1) and
      /// ZenrolioSerialMessage (149) are pinned, and every other member takes the previous value
      /// plus one. Inserting, removing or reordering a member renumbers every later tag. For
      /// example, FocusApproach is 5, PositionX is 11, EnableAutomaticIntelligentLensSystem is 21,
      /// BootVersion is 44 and PositionYSTAT is 77.
      /// </summary>
      NotUsed00 = 0,
      [CacheDataType(typeof(int))]
      Focus = 1,

      [CacheDataType(typeof(int))]
      FocusRelative,

      [CacheDataType(typeof(int))]
      FocusRangeLower,

      [CacheDataType(typeof(int))]
      FocusRangeUpper,

      [CacheDataType(typeof(byte))]
      FocusApproach,

      [CacheDataType(typeof(int))]
      Zoom,

      [CacheDataType(typeof(int))]
      ZoomRelative,

      [CacheDataType(typeof(int))]
      ZoomRangeLower,

      [CacheDataType(typeof(int))]
      ZoomRangeUpper,

      [CacheDataType(typeof(byte))]
      ZoomApproach,

      [CacheDataType(typeof(int))]
      PositionX,

      [CacheDataType(typeof(int))]
      PositionXRelative,

      [CacheDataType(typeof(int))]
      PositionXRangeLower,

      [CacheDataType(typeof(int))]
      PositionXRangeUpper,

      [CacheDataType(typeof(byte))]
      PositionXApproach,

      [CacheDataType(typeof(int))]
      PositionY,

      [CacheDataType(typeof(int))]
      PositionYRelative,

      [CacheDataType(typeof(int))]
      PositionYRangeLower,

      [CacheDataType(typeof(int))]
      PositionYRangeUpper,

      [CacheDataType(typeof(byte))]
      PositionYApproach,

      [CacheDataType(typeof(bool))]
      EnableAutomaticIntelligentLensSystem,

      QuickReset,

      MALMReset,

      /// <summary>
      /// This member's value is 24, not 16, because it follows MALMReset (23) in the implicit
      /// count. The name is kept as it stands.
      /// </summary>
      NotUsed16,

      StartXMotor,

      StopXMotor,

      StartYMotor,

      StopYMotor,

      StartFocusMotor,

      StopFocusMotor,

      StartZoomMotor,

      StopZoomMotor,

      AutoLensMountEnable,

      Default,

      Calibrate,

      [CacheDataType(typeof(int))]
      FocusBacklashLower,

      [CacheDataType(typeof(int))]
      FocusBacklashUpper,

      [CacheDataType(typeof(int))]
      ZoomBacklashLower,

      [CacheDataType(typeof(int))]
      ZoomBacklashUpper,

      [CacheDataType(typeof(int))]
      PositionXBacklashLower,

      [CacheDataType(typeof(int))]
      PositionXBacklashUpper,

      [CacheDataType(typeof(int))]
      PositionYBacklashLower,

      [CacheDataType(typeof(int))]
      PositionYBacklashUpper,

      /// <summary>
      /// From here to PowerState the members are marked BackupRestoreResetCategory.None, which
      /// overrides the Configuration category set on the enum itself.
      /// </summary>
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(string))]
      BootVersion,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(string))]
      MainVersion,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(string))]
      HardwareVersion,

      [CacheDataType(typeof(bool))]
      ILSInstalled,

      /// <summary>
      /// The second CacheDataType argument gives the cached default. Here it is a zero byte, so no
      /// sensor flags are set until a reading arrives.
      /// </summary>
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(byte), (((byte) 0x00)))]
      SensorFlags,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(int), 0x00)]
      BoardTemperature,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]

      [CacheDataType(typeof(bool), (false))]
      CRCCheck,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(string), (""))]
      SerialNumber,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(byte), (((byte) 0x00)))]
      PowerState,

      /// <summary>
      /// The four LensEnable tags default to true in the cache. CreateAxisEnableRequest sends the
      /// same value, true.
      /// </summary>
      [CacheDataType(typeof(bool), (true))]
      LensEnableX,

      [CacheDataType(typeof(bool), (true))]
      LensEnableY,

      [CacheDataType(typeof(bool), (true))]
      LensEnableFocus,

      [CacheDataType(typeof(bool), (true))]
      LensEnableZoom,

      CalibrateSingleAxis,

      ResetSingleAxis,

      CalibrateStatus,
      ResetStatus,
      MoveAllAxis,
      EVBTimeOutReply,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      ResetProgress,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      CalibrateProgress,

      /// <summary>
      /// DefaultDevice has no cached default. The attribute says one is not required, and
      /// CreateResetToFactorySettingsRequest always writes true to this tag.
      /// </summary>
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
      DefaultDevice,

      /// <summary>
      /// The calibration and drive torque tags default to 250 in the cache. That matches the
      /// constructor defaults and the placeholder sent by the torque Get methods, and it fits
      /// inside the byte range the torque setters accept.
      /// </summary>
      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      ZoomTRQC,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      ZoomTRQD,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      ZoomSTAT,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      FocusTRQC,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      FocusTRQD,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      FocusSTAT,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionXTRQC,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionXTRQD,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionXSTAT,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionYTRQC,

      [CacheDataType(typeof(int), (250))]
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionYTRQD,

      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      PositionYSTAT,

      /// <summary>
      /// This is the only explicit value after Focus. It leaves a gap from 78 to 148, so new
      /// members appended before it stay below 149 until that gap is used up.
      /// </summary>
      [BackupRestoreCategory(BackupRestoreResetCategory.None)]
      ZenrolioSerialMessage = 149

      #endregion "ILSEncoder - Enum Declarations"
    }
    #endregion "ILSEncoder - Enum"

    #region "ILSEncoder - Constants and Vars"

    /// <summary>
    /// This is the device key every ILSEncoder instance copies into the base ObjectKey in its
    /// constructor.
    /// </summary>
    static byte s_ObjectKey = 22;

    /// <summary>
    /// These file keys are written into the same message as the AttributeName tags by the file
    /// methods. They sit above the largest AttributeName value (149), so they cannot share a tag
    /// number with an attribute.
    /// </summary>
    const int ActiveFileNameKey = 302;
    const int NewFileNameKey = 313;
    const int FileDataKey = 314;

    #endregion "ILSEncoder - Constants and Vars"

    #region "ILSEncoder - Properties"

    /// <summary>
    /// Contains the value of the focus lower limit.
    /// </summary>
    public int FocusRangeLower { get; set; }

    /// <summary>
    /// Contains the value of the focus upper limit.
    /// </summary>
    public int FocusRangeUpper { get; set; }

    /// <summary>
    /// Contains the value of the focus lower backlash.
    /// </summary>
    public int FocusBacklashLower { get; set; }

    /// <summary>
    /// Contains the value of the focus upper backlash.
    /// </summary>
    public int FocusBacklashUpper { get; set; }

    /// <summary>
    /// Contains the value of the focus calibration torque.
    /// </summary>
    public int FocusCalibrationTorque { get; set; }

    /// <summary>
    /// Contains the value of the focus drive torque.
    /// </summary>
    public int FocusDriveTorque { get; set; }

    /// <summary>
    /// Contains the value of the zoom lower limit.
    /// </summary>
    public int ZoomRangeLower { get; set; }

    /// <summary>
    /// Contains the value of the zoom upper limit.
    /// </summary>
    public int ZoomRangeUpper { get; set; }

    /// <summary>
    /// Contains the value of the zoom lower backlash.
    /// </summary>
    public int ZoomBacklashLower { get; set; }

    /// <summary>
    /// Contains the value of the zoom upper backlash.
    /// </summary>
    public int ZoomBacklashUpper { get; set; }

    /// <summary>
    /// Contains the value of the zoom calibration torque.
    /// </summary>
    public int ZoomCalibrationTorque { get; set; }

    /// <summary>
    /// Contains the value of the zoom drive torque.
    /// </summary>
    public int ZoomDriveTorque { get; set; }

    /// <summary>
    /// Contains the value of the positionX lower limit.
    /// </summary>
    public int PositionXRangeLower { get; set; }

    /// <summary>
    /// Contains the value of the positionX upper limit.
    /// </summary>
    public int PositionXRangeUpper { get; set; }

    /// <summary>
    /// Contains the value of the positionX lower backlash.
    /// </summary>
    public int PositionXBacklashLower { get; set; }

    /// <summary>
    /// Contains the value of the positionX upper backlash.
    /// </summary>
    public int PositionXBacklashUpper { get; set; }

    /// <summary>
    /// Contains the value of the positionX calibration torque.
    /// </summary>
    public int PositionXCalibrationTorque { get; set; }

    /// <summary>
    /// Contains the value of the positionX drive torque.
    /// </summary>
    public int PositionXDriveTorque { get; set; }

    /// <summary>
    /// Contains the value of the positionY lower limit.
    /// </summary>
    public int PositionYRangeLower { get; set; }

    /// <summary>
    /// Contains the value of the positionY upper limit.
    /// </summary>
    public int PositionYRangeUpper { get; set; }

    /// <summary>
    /// Contains the value of the positionY lower backlash.
    /// </summary>
    public int PositionYBacklashLower { get; set; }

    /// <summary>
    /// Contains the value of the positionY upper backlash.
    /// </summary>
    public int PositionYBacklashUpper { get; set; }

    /// <summary>
    /// Contains the value of the positionY calibration torque.
    /// </summary>
    public int PositionYCalibrationTorque { get; set; }

    /// <summary>
    /// Contains the value of the positionY drive torque.
    /// </summary>
    public int PositionYDriveTorque { get; set; }

    /// <summary>
    /// Contains the value of the encoder automatic ILS mode.
    /// </summary>
    public bool EnableAutomaticILS { get; set; }

    /// <summary>
    /// Specifies an encoders mounted device type/function. Each device Encoder has a device key assigned to it that
    /// must match this expected value.
    /// </summary>
    /// <value>
    /// A byte value specifying the classes current <see cref="KlvObjectKeys"/> value.
    /// </value>
    public static byte ObjectKey
    {
      get
      {

        return (s_ObjectKey);
      }        
    }

    /// <summary>
    /// Lists the enum types whose tags this encoder's messages may carry. It returns a new list on
    /// each call, so callers may modify it without affecting later calls.
    /// </summary>
    public static IList<Type> GetEnumAttributes() 
    {
      var list = new List<Type>(){
        typeof(FileCacheKeys),
        typeof(ILSEncoder.AttributeName),
        typeof(BaseEncoder.GlobalAttributeName)
      };
      
      return list;
    }

    #endregion "ILSEncoder - Properties"

    #region "ILSEncoder - Methods"

    #region "ILSEncoder - Constructors and Destructors"

    /// <summary>
    /// Default constructor for this class. 
    /// </summary>
    public ILSEncoder() 
    {
      // The base object key must be set before anything is encoded, so messages built by this
      // instance carry the ILS device key (22).
      base.ObjectKey = s_ObjectKey;

      // Registering the factory lets the base config encoder create ILSFileData instances when it
      // reads or lists files for this device.
      RegisterFileDefinitionFactory(new ILSFileFactory());

      // These defaults stay in force for any value FromMessage does not find in a message. Each
      // range is symmetric about zero, for example focus runs from -1250 to 1250. Every backlash
      // defaults to 100 and every torque to 250.
      FocusRangeLower = -1250;
      FocusRangeUpper = 1250;
      FocusBacklashLower = 100;
      FocusBacklashUpper = 100;
      FocusCalibrationTorque = 250;
      FocusDriveTorque = 250;

      ZoomRangeLower = -1350;
      ZoomRangeUpper = 1350;
      ZoomBacklashLower = 100;
      ZoomBacklashUpper = 100;
      ZoomCalibrationTorque = 250;
      ZoomDriveTorque = 250;

      PositionXRangeLower = -2350;
      PositionXRangeUpper = 2350;
      PositionXBacklashLower = 100;
      PositionXBacklashUpper = 100;
      PositionXCalibrationTorque = 250;
      PositionXDriveTorque = 250;

      PositionYRangeLower = -3500;
      PositionYRangeUpper = 3500;
      PositionYBacklashLower = 100;
      PositionYBacklashUpper = 100;
      PositionYCalibrationTorque = 250;
      PositionYDriveTorque = 250;

      // Automatic lens handling starts off until a message carrying
      // EnableAutomaticIntelligentLensSystem turns it on through FromMessage.
      EnableAutomaticILS = false;
    }
    #endregion "ILSEncoder - Constructors"

    #region "ILSEncoder - Public Methods"

    /// <summary>
    /// This method will Initialize the encoder from a KLV message.
    /// </summary>
    /// <param name="message"></param>
    public void FromMessage(KlvMessage message)
    {
      // Each key is read only when present, so a partial message updates just the limits it
      // contains and leaves the rest at their current values. Torque values are never read here,
      // even when the message carries them.
      if(message.KeyExists((int)AttributeName.FocusRangeLower))
      {
        FocusRangeLower = message.GetInt32((int)AttributeName.FocusRangeLower);
      }
      if(message.KeyExists((int)AttributeName.FocusRangeUpper))
      {
        FocusRangeUpper = message.GetInt32((int)AttributeName.FocusRangeUpper);
      }
      if(message.KeyExists((int)AttributeName.FocusBacklashLower))
      {
        FocusBacklashLower = message.GetInt32((int)AttributeName.FocusBacklashLower);
      }
      if(message.KeyExists((int)AttributeName.FocusBacklashUpper))
      {
        FocusBacklashUpper = message.GetInt32((int)AttributeName.FocusBacklashUpper);
      }
      if(message.KeyExists((int)AttributeName.ZoomRangeLower))
      {
        ZoomRangeLower = message.GetInt32((int)AttributeName.ZoomRangeLower);
      }
      if(message.KeyExists((int)AttributeName.ZoomRangeUpper))
      {
        ZoomRangeUpper = message.GetInt32((int)AttributeName.ZoomRangeUpper);
      }
      if(message.KeyExists((int)AttributeName.ZoomBacklashLower))
      {
        ZoomBacklashLower = message.GetInt32((int)AttributeName.ZoomBacklashLower);
      }
      if(message.KeyExists((int)AttributeName.ZoomBacklashUpper))
      {
        ZoomBacklashUpper = message.GetInt32((int)AttributeName.ZoomBacklashUpper);
      }
      if(message.KeyExists((int)AttributeName.PositionXRangeLower))
      {
        PositionXRangeLower = message.GetInt32((int)AttributeName.PositionXRangeLower);
      }
      if(message.KeyExists((int)AttributeName.PositionXRangeUpper))
      {
        PositionXRangeUpper = message.GetInt32((int)AttributeName.PositionXRangeUpper);
      }
      if(message.KeyExists((int)AttributeName.PositionXBacklashLower))
      {
        PositionXBacklashLower = message.GetInt32((int)AttributeName.PositionXBacklashLower);
      }
      if(message.KeyExists((int)AttributeName.PositionXBacklashUpper))
      {
        PositionXBacklashUpper = message.GetInt32((int)AttributeName.PositionXBacklashUpper);
      }
      if(message.KeyExists((int)AttributeName.PositionYRangeLower))
      {
        PositionYRangeLower = message.GetInt32((int)AttributeName.PositionYRangeLower);
      }
      if(message.KeyExists((int)AttributeName.PositionYRangeUpper))
      {
        PositionYRangeUpper = message.GetInt32((int)AttributeName.PositionYRangeUpper);
      }
      if(message.KeyExists((int)AttributeName.PositionYBacklashLower))
      {
        PositionYBacklashLower = message.GetInt32((int)AttributeName.PositionYBacklashLower);
      }
      if(message.KeyExists((int)AttributeName.PositionYBacklashUpper))
      {
        PositionYBacklashUpper = message.GetInt32((int)AttributeName.PositionYBacklashUpper);
      }
      if(message.KeyExists((int)AttributeName.EnableAutomaticIntelligentLensSystem))
      {
        // The automatic mode is read as a bool. CreateILSStateRequest, however, writes the same
        // tag as a byte.
        EnableAutomaticILS = message.GetBool((int)AttributeName.EnableAutomaticIntelligentLensSystem);
      }
    }

    /// <summary>
    /// Set the active values for the ILS motor
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="focus"></param>
    /// <param name="focusApproach"></param>
    /// <param name="zoom"></param>
    /// <param name="zoomApproach"></param>
    /// <param name="positionX"></param>
    /// <param name="positionXApproach"></param>
    /// <param name="positionY"></param>
    /// <param name="positionYApproach"></param>
    /// <returns></returns>
    public bool SetILSActiveDetails(string fileName, int focus, byte focusApproach, int zoom, byte zoomApproach, int positionX, byte positionXApproach, int positionY, byte positionYApproach)
    {
      // The result is never set to false, so this method always returns true. Failures from
      // SetString or SetMessage are not reflected in it.
      bool result = true;

      // The file is built as writable and stamped with the current UTC time. Its approach bytes
      // start at 1 and are all overwritten just below.
      ILSFileData data = new ILSFileData(fileName, false, DateTime.UtcNow);
      
      data.Focus = focus;
      data.FocusApproach = focusApproach;
      data.Zoom = zoom;
      data.ZoomApproach = zoomApproach;
      data.PositionX = positionX;
      data.PositionXApproach = positionXApproach;
      data.PositionY = positionY;
      data.PositionYApproach = positionYApproach;

      // ToMessage replaces an empty or null file name with "Temp" on the data object. The
      // active-name key below still receives the caller's original string.
      KlvMessage message = data.ToMessage();

      // The active file name and the file body go in under separate keys, so the name and the
      // position data travel side by side in one Set message.
      SetString(ActiveFileNameKey, fileName);
      SetMessage(FileDataKey, message);

      // Command is assigned directly here, without the CommandCheck call that the single-value
      // methods make first.
      base.Command = KlvMessageCommandId.Set;

      //set the base classes ErrorState flag
      base.ErrorState = ErrorCode.Ok;

      return result;
    }

    /// <summary>
    /// Save the present info as a file
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="focus"></param>
    /// <param name="focusApproach"></param>
    /// <param name="zoom"></param>
    /// <param name="zoomApproach"></param>
    /// <param name="positionX"></param>
    /// <param name="positionXApproach"></param>
    /// <param name="positionY"></param>
    /// <param name="positionYApproach"></param>
    /// <returns></returns>
    public bool AddILSFile(string fileName, int focus, byte focusApproach, int zoom, byte zoomApproach, int positionX, byte positionXApproach, int positionY, byte positionYApproach)
    {
      // This method always returns true, whatever the underlying set calls report.
      bool result = true;

      ILSFileData data = new ILSFileData(fileName, false, DateTime.UtcNow);
      
      data.Focus = focus;
      data.FocusApproach = focusApproach;
      data.Zoom = zoom;
      data.ZoomApproach = zoomApproach;
      data.PositionX = positionX;
      data.PositionXApproach = positionXApproach;
      data.PositionY = positionY;
      data.PositionYApproach = positionYApproach;

      KlvMessage message = data.ToMessage();

      // It differs from SetILSFile only in using the new-file-name key with an Add command, which
      // stores a file rather than making it active.
      SetString(NewFileNameKey, fileName);
      SetMessage(FileDataKey, message);

      base.Command = KlvMessageCommandId.Add;

      //set the base classes ErrorState flag
      base.ErrorState = ErrorCode.Ok;

      return result;
    }

    /// <summary>
    /// Load a file and set the ILS framework
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="focus"></param>
    /// <param name="focusApproach"></param>
    /// <param name="zoom"></param>
    /// <param name="zoomApproach"></param>
    /// <param name="positionX"></param>
    /// <param name="positionXApproach"></param>
    /// <param name="positionY"></param>
    /// <param name="positionYApproach"></param>
    /// <returns></returns>
    public bool SetILSFile(string fileName, int focus, byte focusApproach, int zoom, byte zoomApproach, int positionX, byte positionXApproach, int positionY, byte positionYApproach)
    {
      // This method builds the same message as SetILSActiveDetails: the active name key, the file
      // body and a Set command. It always returns true.
      bool result = true;

      ILSFileData data = new ILSFileData(fileName, false, DateTime.UtcNow);
      
      data.Focus = focus;
      data.FocusApproach = focusApproach;
      data.Zoom = zoom;
      data.ZoomApproach = zoomApproach;
      data.PositionX = positionX;
      data.PositionXApproach = positionXApproach;
      data.PositionY = positionY;
      data.PositionYApproach = positionYApproach;

      KlvMessage message = data.ToMessage();

      SetString(ActiveFileNameKey, fileName);
      SetMessage(FileDataKey, message);

      base.Command = KlvMessageCommandId.Set;

      //set the base classes ErrorState flag
      base.ErrorState = ErrorCode.Ok;

      return result;
    }

    /// <summary>
    /// This method will Initialize a KLV message for a get focus.
    /// </summary>
    public bool GetFocus()
    {
      // Every single-value method follows the same order: CommandCheck is called with the command,
      // then the tag is written, then that same command is stored in Command.
      CommandCheck(KlvMessageCommandId.Get);

      // For a Get, the integer is a placeholder sent with the tag. Changing it changes the bytes
      // sent but not which value is requested.
      bool result = SetInt32((Int32)AttributeName.Focus, 0);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the approach on the focus
    /// </summary>
    /// <returns></returns>
    public bool GetFocusApproach()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The approach is declared as a byte in the enum, but this Get writes it as an Int32
      // placeholder of 1.
      bool result = SetInt32((Int32)AttributeName.FocusApproach, 1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Set the focus
    /// </summary>
    /// <param name="focus">focus is the amount to travel in steps.</param>
    public bool SetFocus(int focus)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.Focus, focus);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus
    /// </summary>
    /// <param name="focus">focus is the amount to travel in steps.</param>
    /// <param name="fDir"> direction in which to travel. Values are 0 and 1. </param>
    public bool SetFocus(int focus, byte fDir)
    {
      // Both tags go into one Set message, so the position and its approach direction arrive
      // together. The result is false if either write fails.
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.Focus, focus);
      result &= SetByte((Int32)AttributeName.FocusApproach, fDir);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus to move in positive direction
    /// </summary>
    public bool SetFocusStartMovingPositive()
    {
      CommandCheck(KlvMessageCommandId.Set);

      // StartFocusMotor carries the direction as its value: 0x01 starts movement in the positive
      // direction and 0x00 in the negative. The stop tag, by contrast, carries only a bool.
      bool result = SetByte((Int32)AttributeName.StartFocusMotor, 0x01);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus to move in negative direction
    /// </summary>
    public bool SetFocusStartMovingNegative()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartFocusMotor, 0x00);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Stop moving the focus
    /// </summary>
    public bool SetFocusStopMoving()
    {
      CommandCheck(KlvMessageCommandId.Set);

      // Stopping sends true on a separate tag from starting, so a start message and a stop message
      // never share a tag.
      bool result = SetBool((Int32)AttributeName.StopFocusMotor, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus with a relative value
    /// </summary>
    /// <param name="focus">focus is the amount to travel in steps.</param>
    public bool SetFocusRelative(int focus)
    {
      CommandCheck(KlvMessageCommandId.Set);

      // The relative tag is separate from the absolute Focus tag, so the device is told which of
      // the two meanings applies.
      bool result = SetInt32((Int32)AttributeName.FocusRelative, focus);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Approach the focus from this direction of focus
    /// </summary>
    /// <param name="focusApproach">Focus Approach Direction</param>
    public bool SetFocusApproach(byte focusApproach)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.FocusApproach, focusApproach);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus calibration torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetFocusCalibrationTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      // The torque is accepted as a byte, giving a range of 0 to 255, and is widened to Int32
      // because the tag is cached as an int.
      bool result = SetInt32((Int32)AttributeName.FocusTRQC, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the focus drive torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetFocusDriveTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.FocusTRQD, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get the focus Range Lower value.
    /// </summary>
    public bool GetFocusRangeLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The limit and backlash Gets send -1 as their placeholder, and the torque Gets send 250.
      bool result = SetInt32((Int32)AttributeName.FocusRangeLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the focus Range Upper value.
    /// </summary>
    public bool GetFocusRangeUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.FocusRangeUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the focus calibration torque.
    /// </summary>
    public bool GetFocusCalibrationTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.FocusTRQC, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the focus drive torque.
    /// </summary>
    public bool GetFocusDriveTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.FocusTRQD, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the focus Range Lower Backlash value.
    /// </summary>
    public bool GetFocusBacklashLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.FocusBacklashLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the focus Range Upper Backlash value.
    /// </summary>
    public bool GetFocusBacklashUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.FocusBacklashUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// This method will Initialize a KLV message for a get zoom.
    /// </summary>
    public bool GetZoom()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The zoom Get sends -20 as its placeholder, where the focus Get sends 0.
      bool result = SetInt32((Int32)AttributeName.Zoom, -20);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom approch
    /// </summary>
    /// <returns></returns>
    public bool GetZoomApproach()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomApproach, 1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Set the zoom
    /// </summary>
    /// <param name="zoom">motor zoom is the amount to travel in steps.</param>
    public bool SetZoom(int zoom)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.Zoom, zoom);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }
    /// <summary>
    /// Set the zoom
    /// </summary>
    /// <param name="zoom">motor zoom is the amount to travel in steps.</param>
    /// <param name="zDir"> direction in which to travel. Values are 0 and 1. </param>
    public bool SetZoom(int zoom, byte zDir)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.Zoom, zoom);
      result &= SetByte((Int32)AttributeName.ZoomApproach, zDir);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the zoom to move in positive direction
    /// </summary>
    public bool SetZoomStartMovingPositive()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartZoomMotor, 0x01);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the zoom to move in negative direction
    /// </summary>
    public bool SetZoomStartMovingNegative()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartZoomMotor, 0x00);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Stop moving the zoom
    /// </summary>
    public bool SetZoomStopMoving()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.StopZoomMotor, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the zoom with a relative value
    /// </summary>
    /// <param name="zoom">zoom is the amount to travel in steps.</param>
    public bool SetZoomRelative(int zoom)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.ZoomRelative, zoom);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Approach the zoom from this direction of zoom
    /// </summary>
    /// <param name="zoomApproach">Zoom Approach Direction</param>
    public bool SetZoomApproach(byte zoomApproach)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.ZoomApproach, zoomApproach);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the zoom calibration torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetZoomCalibrationTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.ZoomTRQC, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the zoom drive torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetZoomDriveTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.ZoomTRQD, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get the zoom Range Lower value.
    /// </summary>
    public bool GetZoomRangeLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomRangeLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom Range Upper value.
    /// </summary>
    public bool GetZoomRangeUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomRangeUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom Range Lower Backlash value.
    /// </summary>
    public bool GetZoomBacklashLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomBacklashLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom Range Upper Backlash value.
    /// </summary>
    public bool GetZoomBacklashUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomBacklashUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom calibration torque.
    /// </summary>
    public bool GetZoomCalibrationTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomTRQC, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the zoom drive torque.
    /// </summary>
    public bool GetZoomDriveTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.ZoomTRQD, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// This method will Initialize a KLV message for a get PositionX.
    /// </summary>
    public bool GetPositionX()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionX, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    public bool GetPositionXApproach()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // This Get sends -1 for the X approach, while the focus, zoom and Y approach Gets send 1.
      bool result = SetInt32((Int32)AttributeName.PositionXApproach, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Set the positionX
    /// </summary>
    /// <param name="positionX">positionX is the amount to travel in steps.</param>
    public bool SetPositionX(int positionX)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionX, positionX);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// This is the X counterpart of SetFocus(int, byte). It writes the position and approach in one
    /// Set, and the result is false if either write fails.
    /// </summary>
    public bool SetPositionX(int positionX, byte xDir)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionX, positionX);
      result &= SetByte((Int32)AttributeName.PositionXApproach, xDir);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }


    /// <summary>
    /// Set the PositionX to move in positive direction
    /// </summary>
    public bool SetPositionXStartMovingPositive()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartXMotor, 0x01);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the PositionX to move in negative direction
    /// </summary>
    public bool SetPositionXStartMovingNegative()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartXMotor, 0x00);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Stop moving the PositionX
    /// </summary>
    public bool SetPositionXStopMoving()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.StopXMotor, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Approach the positionX from this direction of positionX
    /// </summary>
    /// <param name="positionXApproach">PositionX Approach Direction</param>
    public bool SetPositionXApproach(byte positionXApproach)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.PositionXApproach, positionXApproach);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionX calibration torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetPositionXCalibrationTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionXTRQC, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionX drive torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetPositionXDriveTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionXTRQD, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionX with a relative value
    /// </summary>
    /// <param name="positionXRelative">positionXRelative is the amount to travel in steps.</param>
    public bool SetPositionXRelative(int positionXRelative)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionXRelative, positionXRelative);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get the positionX Range Lower value.
    /// </summary>
    public bool GetPositionXRangeLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXRangeLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionX Range Upper value.
    /// </summary>
    public bool GetPositionXRangeUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXRangeUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionX calibration torque.
    /// </summary>
    public bool GetPositionXCalibrationTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXTRQC, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the PositionX drive torque
    /// </summary>
    public bool GetPositionXDriveTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXTRQD, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionX Range Lower Backlash value.
    /// </summary>
    public bool GetPositionXBacklashLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXBacklashLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionX Range Upper Backlash value.
    /// </summary>
    public bool GetPositionXBacklashUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionXBacklashUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// This method will Initialize a KLV message for a get PositionY.
    /// </summary>
    public bool GetPositionY()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionY, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    public bool GetPositionYApproach()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYApproach, 1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Set the positionY
    /// </summary>
    /// <param name="positionY">positionY is the amount to travel in steps.</param>
    public bool SetPositionY(int positionY)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionY, positionY);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// This is the Y counterpart of SetFocus(int, byte). It writes the position and approach in one
    /// Set, and the result is false if either write fails.
    /// </summary>
    public bool SetPositionY(int positionY, byte yDir)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionY, positionY);
      result &= SetByte((Int32)AttributeName.PositionYApproach, yDir);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the PositionY to move in positive direction
    /// </summary>
    public bool SetPositionYStartMovingPositive()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartYMotor, 0x01);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the PositionY to move in negative direction
    /// </summary>
    public bool SetPositionYStartMovingNegative()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.StartYMotor, 0x00);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Stop moving the PositionY
    /// </summary>
    public bool SetPositionYStopMoving()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.StopYMotor, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionY with a relative value
    /// </summary>
    /// <param name="positionYRelative">positionYRelative is the amount to travel in steps.</param>
    public bool SetPositionYRelative(int positionYRelative)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionYRelative, positionYRelative);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Approach the positionY from this direction of positionY
    /// </summary>
    /// <param name="positionYApproach">PositionY Approach Direction</param>
    public bool SetPositionYApproach(byte positionYApproach)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetByte((Int32)AttributeName.PositionYApproach, positionYApproach);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionY calibration torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetPositionYCalibrationTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionYTRQC, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Set the positionY drive torque.
    /// </summary>
    /// <param name="trq">Torque byte value</param>
    public bool SetPositionYDriveTorque(byte trq)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetInt32((Int32)AttributeName.PositionYTRQD, (Int32)trq);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get the positionY Range Lower value.
    /// </summary>
    public bool GetPositionYRangeLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYRangeLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionY Range Upper value.
    /// </summary>
    public bool GetPositionYRangeUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYRangeUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionY calibration torque.
    /// </summary>
    public bool GetPositionYCalibrationTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYTRQC, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionY drive torque.
    /// </summary>
    public bool GetPositionYDriveTorque()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYTRQD, 250);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionY Range Lower Backlash value.
    /// </summary>
    public bool GetPositionYBacklashLower()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYBacklashLower, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Get the positionY Range Upper Backlash value.
    /// </summary>
    public bool GetPositionYBacklashUpper()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetInt32((Int32)AttributeName.PositionYBacklashUpper, -1);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Attribute to initialize the KlvMessage to move all axis.
    /// </summary>
    public bool MoveAllAxis(Int32 posX, Int32 posY, Int32 zoom, Int32 fcs, Int32 xDir, Int32 yDir, Int32 zDir, Int32 fDir)
    {
      bool result = true;

      CommandCheck(KlvMessageCommandId.Set);

      // All four axes go into a nested message under a single MoveAllAxis tag, so one Set moves
      // everything together instead of sending four separate position tags.
      KlvMessage subMessage = new KlvMessage();

      result &= subMessage.SetInt32((Int32)AttributeName.PositionX, posX);
      result &= subMessage.SetInt32((Int32)AttributeName.PositionY, posY);
      result &= subMessage.SetInt32((Int32)AttributeName.Zoom, zoom);
      result &= subMessage.SetInt32((Int32)AttributeName.Focus, fcs);
      // Direction arrives as Int32 and is narrowed to a byte. In the default unchecked context
      // only the low 8 bits survive, so 256 becomes 0 and -1 becomes 255.
      result &= subMessage.SetByte((Int32)AttributeName.PositionXApproach, (Byte)xDir);
      result &= subMessage.SetByte((Int32)AttributeName.PositionYApproach, (Byte)yDir);
      result &= subMessage.SetByte((Int32)AttributeName.ZoomApproach, (Byte)zDir);
      result &= subMessage.SetByte((Int32)AttributeName.FocusApproach, (Byte)fDir);

      // Each write is combined with &=, so the method returns false if any single write fails.
      // Later writes are still attempted after a failure.
      result &= SetMessage((Int32)AttributeName.MoveAllAxis, subMessage);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get Enable Intelligent Lens System.
    /// </summary>
    public bool GetEnableAutomaticIntelligentLensSystem()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The Get carries false as its placeholder for this bool tag.
      bool result = SetBool((Int32)AttributeName.EnableAutomaticIntelligentLensSystem, false);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Enable Intelligent Lens System.
    /// </summary>
    public bool SetEnableAutomaticIntelligentLensSystem(bool enableAutomaticIntelligentLensSystem)
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.EnableAutomaticIntelligentLensSystem, enableAutomaticIntelligentLensSystem);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Send a quick reset ILS message
    /// </summary>
    public bool SendQuickReset()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.QuickReset, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Send a quick reset ILS message
    /// </summary>
    public bool SendQuickReset(string code)
    {
      CommandCheck(KlvMessageCommandId.Set);

      // This overload sends the code string on the ResetSingleAxis tag, not on QuickReset, so it
      // targets a single axis.
      bool result = SetString((Int32)AttributeName.ResetSingleAxis, code);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get reset status
    /// </summary>
    public bool GetResetStatus()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The reset status is requested through the QuickReset tag with false, not through the
      // ResetStatus tag.
      bool result = SetBool((Int32)AttributeName.QuickReset, false);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Send a calibration message
    /// </summary>
    public bool SendCalibrate()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.Calibrate, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Send a calibration message for a specific axis.
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public bool SendCalibrate(string code)
    {
      CommandCheck(KlvMessageCommandId.Set);

      // The code string selects the axis and is sent on CalibrateSingleAxis rather than on the
      // all-axis Calibrate tag.
      bool result = SetString((Int32)AttributeName.CalibrateSingleAxis, code);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// Get calibration status
    /// </summary>
    public bool GetCalibrateStatus()
    {
      CommandCheck(KlvMessageCommandId.Get);

      // The calibration status is requested through the Calibrate tag with false, not through the
      // CalibrateStatus tag.
      bool result = SetBool((Int32)AttributeName.Calibrate, false);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    /// <summary>
    /// Send a MALM reset message
    /// </summary>
    public bool SendMALMReset()
    {
      CommandCheck(KlvMessageCommandId.Set);

      bool result = SetBool((Int32)AttributeName.MALMReset, true);

      base.Command = KlvMessageCommandId.Set;
      return result;
    }

    /// <summary>
    /// This method sets Command before writing the tag and makes no CommandCheck call. It uses the
    /// AttributeName overload of SetBool.
    /// </summary>
    public bool GetILSInstalledState()
    {
      base.Command = KlvMessageCommandId.Get;

      return SetBool(AttributeName.ILSInstalled, false);
    }

    /// <summary>
    /// This is a factory that returns a new encoder, so constructor defaults apply. The three
    /// version tags are requested together with empty-string placeholders.
    /// </summary>
    public static ILSEncoder CreateaVersionRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetString(AttributeName.BootVersion, String.Empty);
      request.SetString(AttributeName.MainVersion, String.Empty);
      request.SetString(AttributeName.HardwareVersion, String.Empty);

      return request;
    }

    /// <summary>
    /// This is the instance form of CreateaVersionRequest. It returns false if any of the three
    /// writes fails.
    /// </summary>
    public bool GetVersions()
    {
      bool result = true;

      base.Command = KlvMessageCommandId.Get;

      result &= SetString(AttributeName.BootVersion, String.Empty);
      result &= SetString(AttributeName.MainVersion, String.Empty);
      result &= SetString(AttributeName.HardwareVersion, String.Empty);

      return result;
    }

    /// <summary>
    /// This method stores the Get command before writing the time-out value on EVBTimeOutReply.
    /// </summary>
    public bool SetEVBResponseTimeOut(Int32 timeOut)
    {
      base.Command = KlvMessageCommandId.Get;

      bool result = SetInt32(AttributeName.EVBTimeOutReply, timeOut);

      return result;
    }

    /// <summary>
    /// Any AttributeName may be passed. The given string is written under that tag with an Update
    /// command.
    /// </summary>
    public static ILSEncoder CreateaVersionUpdate(AttributeName versionType, string version)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      request.SetString(versionType, version);

      return request;
    }

    /// <summary>
    /// The caller chooses the tag. The serial string is written under it with an Update command.
    /// </summary>
    public static ILSEncoder CreateaSerialUpdate(AttributeName serialType, string serial)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      request.SetString(serialType, serial);

      return request;
    }

    public static ILSEncoder CreateaSerialRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetString(AttributeName.SerialNumber, String.Empty);

      return request;
    }

    public bool GetSerialNumber()
    {
      base.Command = KlvMessageCommandId.Get;

      bool result = SetString(AttributeName.SerialNumber, String.Empty);

      return result;
    }

    public static ILSEncoder CreateTemperatureUpdate(int value)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      // The temperature goes out as Int32 with an Update command. The request forms below use 0
      // and -1 as placeholders.
      request.SetInt32(AttributeName.BoardTemperature, value);

      return request;
    }

    public static ILSEncoder CreateTemperatureRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetInt32(AttributeName.BoardTemperature, 0x00);

      return request;
    }

    public bool GetTemperature()
    {
      base.Command = KlvMessageCommandId.Get;

      bool result = SetInt32(AttributeName.BoardTemperature, -1);

      return result;
    }

    /// <summary>
    /// The sensor byte is sent as given with Update. Its bits are not interpreted here.
    /// </summary>
    public static ILSEncoder CreateSensorStateUpdate(Byte value)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      request.SetByte(AttributeName.SensorFlags, value);

      return request;
    }

    public static ILSEncoder CreateSensorStateRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetByte(AttributeName.SensorFlags, (byte)0x00);

      return request;
    }

    /// <summary>
    /// A health request asks for the CRC check result and the sensor flags together in one Get.
    /// </summary>
    public static ILSEncoder CreateHealthRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetBool(AttributeName.CRCCheck, false);
      request.SetByte(AttributeName.SensorFlags, (byte)0x00);

      return request;
    }

    /// <summary>
    /// This is the instance counterpart of CreateHealthRequest. It returns false if either write
    /// fails.
    /// </summary>
    public bool GetHealth()
    {
      bool result = true;

      base.Command = KlvMessageCommandId.Get;

      result &= SetBool(AttributeName.CRCCheck, false);
      result &= SetByte(AttributeName.SensorFlags, (byte)0x00);

      return result;
    }

    public static ILSEncoder CreateCRCCheckUpdate(bool value)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      request.SetBool(AttributeName.CRCCheck, value);

      return request;
    }

    public static ILSEncoder CreatePowerStateUpdate(EnvironmentalEncoder.EVBIMCBPowerMode value)
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Update;

      // The enum is converted through IConvertible. Convert.ToByte throws OverflowException if the
      // underlying value is negative or above 255.
      request.SetByte(AttributeName.PowerState, Convert.ToByte(value, CultureInfo.CurrentCulture));

      return request;
    }

    public static ILSEncoder CreatePowerStateRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      request.SetByte(AttributeName.PowerState, (byte)0x00);

      return request;
    }

    /// <summary>
    /// Unlike the other power, version and serial getters, this one calls CommandCheck first.
    /// </summary>
    public bool GetPowerState()
    {
      CommandCheck(KlvMessageCommandId.Get);

      bool result = SetByte((Int32)AttributeName.PowerState, 0x00);

      base.Command = KlvMessageCommandId.Get;
      return result;
    }

    public static ILSEncoder CreateILSStateRequest()
    {
      ILSEncoder request = new ILSEncoder();

      request.Command = KlvMessageCommandId.Get;

      // The automatic-mode state is requested with a byte placeholder, though the tag is cached as
      // a bool.
      request.SetByte(AttributeName.EnableAutomaticIntelligentLensSystem, (byte)0x00);

      return request;
    }

    public static ILSEncoder CreateAxisEnableRequest()
    {
      ILSEncoder request = new ILSEncoder();

      // The four enable tags are written before Command is assigned, and no CommandCheck is
      // called.
      request.SetBool(AttributeName.LensEnableX, true);
      request.SetBool(AttributeName.LensEnableY, true);
      request.SetBool(AttributeName.LensEnableFocus, true);
      request.SetBool(AttributeName.LensEnableZoom, true);

      request.Command = KlvMessageCommandId.Get;

      return request;
    }

    public static ILSEncoder CreateResetToFactorySettingsRequest()
    {
      ILSEncoder request = new ILSEncoder();

      // true on DefaultDevice is sent as a Set, which asks the device to restore its factory
      // settings.
      request.SetBool(AttributeName.DefaultDevice, true);
      request.Command = KlvMessageCommandId.Set;

      return request;
    }
    #endregion "ILSEncoder - Public Methods"
    #endregion "ILSEncoder - Methods"

    #region "ILSEncoder - Nested Classes"
    #region "ILSEncoder - ILSFileFactory"
    /// <summary>
    /// Factory class used for creating <see cref="ILSFileData"/> objects.
    /// </summary>
    private class ILSFileFactory : IFileDefinitionFactory
    {
      /// <summary>
      /// This method will create a <see cref="BaseFileDefinition"/> object for use with a <see cref="BaseConfigEncoder"/>.
      /// </summary>
      /// <returns>Returns a <see cref="ILSFileData"/> as a <see cref="BaseFileDefinition"/> class.</returns>
      public BaseFileDefinition CreateFileDefinition()
      {
        // The parameterless form produces a file with zero positions and all four approaches at 1.
        return new ILSFileData();
      }

      /// <summary>
      /// This method will create a <see cref="BaseFileDefinition"/> object for use with a <see cref="BaseConfigEncoder"/>.
      /// </summary>
      /// <param name="inFileName">The name of the file to be created.</param>
      /// <param name="readOnly">If the file is created read only.</param>
      /// <param name="timeLastModified">When the file was last modified.</param>
      /// <returns>Returns a <see cref="ILSFileData"/> as a <see cref="BaseFileDefinition"/> class.</returns>
      public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
      {
        return new ILSFileData(inFileName, readOnly, timeLastModified);
      }

      /// <summary>
      /// This method will create a <see cref="BaseFileDefinition"/> object for use with a <see cref="BaseConfigEncoder"/>.
      /// </summary>
      /// <param name="message">The message to build the file from.</param>
      /// <returns>Returns a <see cref="ILSFileData"/> as a <see cref="BaseFileDefinition"/> class.</returns>
      public BaseFileDefinition CreateFileDefinition(KlvMessage message)
      {
        // A file built from a message keeps only the tags present in it. See the ILSFileData
        // message constructor.
        return new ILSFileData(message);
      }

      /// <summary>
      /// This method will create a <see cref="BaseFileDefinition"/> array of a given size for use with a <see cref="BaseConfigEncoder"/>.
      /// </summary>
      /// <param name="p">Sets the size of the array.</param>
      /// <returns>Returns an array of type <see cref="ILSFileData"/> sized to p.</returns>
      public BaseFileDefinition[] CreateFileDefinitionArray(int p)
      {
        // The array's elements are null. Callers must fill each slot before use.
        return new ILSFileData[p];
      }
    }
    #endregion "ILSEncoder - ILSFileFactory"
    #region "ILSEncoder - ILSFileData"
    /// <summary>
    /// Creates a <see cref="BaseConfigEncoder"/> specific ILS Device file object.
    /// </summary>
    [Serializable()]
    public class ILSFileData : BaseFileDefinition
    {
      #region "ILSEncoder - ILSFileData - Properties"
      /// <summary>
      /// Contains the value of the Focus.
      /// </summary>
      public int Focus { get; set; }

      /// <summary>
      /// Contains the value of the FocusApproach.
      /// </summary>
      public byte FocusApproach { get; set; }

      /// <summary>
      /// Contains the value of the Zoom.
      /// </summary>
      public int Zoom { get; set; }

      /// <summary>
      /// Contains the value of the ZoomApproach.
      /// </summary>
      public byte ZoomApproach { get; set; }

      /// <summary>
      /// Contains the value of the PositionX.
      /// </summary>
      public int PositionX { get; set; }

      /// <summary>
      /// Contains the value of the PositionXApproach.
      /// </summary>
      public byte PositionXApproach { get; set; }

      /// <summary>
      /// Contains the value of the PositionY.
      /// </summary>
      public int PositionY { get; set; }

      /// <summary>
      /// Contains the value of the PositionYApproach.
      /// </summary>
      public byte PositionYApproach { get; set; }
      #endregion "ILSEncoder - ILSFileData - Properties"


      #region "ILSEncoder - ILSFileData - Constructor"
      /// <summary>
      /// Constructor that allows the setting of the file information.
      /// </summary>
      /// <param name="inFileName">Name of the file.</param>
      /// <param name="readOnly">Flags whether the file is read only.</param>
      /// <param name="timeLastModified">The last time the file was edited.</param>
      public ILSFileData(string inFileName, bool readOnly, DateTime timeLastModified)
          : base(inFileName, readOnly, timeLastModified)
      {
        // The approach bytes default to 1 and the positions to 0. The parameterless constructor
        // uses the same values.
        Focus = 0;
        FocusApproach = 1;
        Zoom = 0;
        ZoomApproach = 1;
        PositionX = 0;
        PositionXApproach = 1;
        PositionY = 0;
        PositionYApproach = 1;
      }

      /// <summary>
      /// Message constructor to generate a <see cref="ILSFileData"/> object from a <see cref="KlvMessage"/>.
      /// </summary>
      /// <param name="message">The message used to derive the <see cref="ILSFileData"/> object.</param>
      [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
      public ILSFileData(KlvMessage message)
      {
        // No defaults are set before FromMessage here, so an approach missing from the message
        // stays 0, not 1 as the other constructors give. The base constructor runs before this
        // point, and FromMessage is overridable.
        FromMessage(message);
      }
      #endregion "ILSEncoder - ILSFileData - Constructor"

      #region "ILSEncoder - ILSFileData - Methods"
      /// <summary>
      /// This method defines a default constructor for the <see cref="ILSFileData"/> class.
      /// </summary>
      public ILSFileData()
      {
        Focus = 0;
        FocusApproach = 1;
        Zoom = 0;
        ZoomApproach = 1;
        PositionX = 0;
        PositionXApproach = 1;
        PositionY = 0;
        PositionYApproach = 1;
      }

      /// <summary>
      /// Sets the <see cref="ILSFileData"/> data members from a <see cref="KlvMessage"/> object.
      /// </summary>
      /// <param name="message">The message used to set the class.</param>
      /// <returns>Returns the evaluation of the correct name being used.</returns>
      public override bool FromMessage(KlvMessage message)
      {
        // Unknown tags are ignored, and the base FromMessage later reads the file fields from the
        // same message. When a tag appears more than once, the last pass wins, though each read
        // fetches by tag.
        foreach (Int32 tag in message.GetMessageKeys())
        {
          switch (tag)
          {
            case (int)ILSEncoder.AttributeName.Focus:
              Focus = message.GetInt32((int)ILSEncoder.AttributeName.Focus);
              break;

            case (int)ILSEncoder.AttributeName.FocusApproach:
              FocusApproach = message.GetByte((int)ILSEncoder.AttributeName.FocusApproach);
              break;

            case (int)ILSEncoder.AttributeName.Zoom:
              Zoom = message.GetInt32((int)ILSEncoder.AttributeName.Zoom);
              break;

            case (int)ILSEncoder.AttributeName.ZoomApproach:
              ZoomApproach = message.GetByte((int)ILSEncoder.AttributeName.ZoomApproach);
              break;

            case (int)ILSEncoder.AttributeName.PositionX:
              PositionX = message.GetInt32((int)ILSEncoder.AttributeName.PositionX);
              break;

            case (int)ILSEncoder.AttributeName.PositionXApproach:
              PositionXApproach = message.GetByte((int)ILSEncoder.AttributeName.PositionXApproach);
              break;

            case (int)ILSEncoder.AttributeName.PositionY:
              PositionY = message.GetInt32((int)ILSEncoder.AttributeName.PositionY);
              break;

            case (int)ILSEncoder.AttributeName.PositionYApproach:
              PositionYApproach = message.GetByte((int)ILSEncoder.AttributeName.PositionYApproach);
              break;
          }
        }

        // The return value comes only from the base, which checks the file's own fields. The
        // position values are assigned whatever it returns.
        return base.FromMessage(message);
      }

      /// <summary>
      /// Takes the members of <see cref="ILSFileData"/> and puts them into a <see cref="KlvMessage"/>.
      /// </summary>
      /// <returns>Returns the generated <see cref="KlvMessage"/> object. </returns>
      public override KlvMessage ToMessage()
      {
        // An empty or null name is replaced with "Temp" on this object itself, not just in the
        // message. Later calls therefore see "Temp" too.
        if (string.IsNullOrEmpty(base.FileName))
        {
          base.FileName = "Temp";
        }

        // The base message is built after the name fix so that it carries the non-empty name. The
        // eight position tags are then added to it.
        KlvMessage message = base.ToMessage();

        message.SetInt32((int)ILSEncoder.AttributeName.Focus, Focus);
        message.SetByte((int)ILSEncoder.AttributeName.FocusApproach, FocusApproach);

        message.SetInt32((int)ILSEncoder.AttributeName.Zoom, Zoom);
        message.SetByte((int)ILSEncoder.AttributeName.ZoomApproach, ZoomApproach);

        message.SetInt32((int)ILSEncoder.AttributeName.PositionX, PositionX);
        message.SetByte((int)ILSEncoder.AttributeName.PositionXApproach, PositionXApproach);

        message.SetInt32((int)ILSEncoder.AttributeName.PositionY, PositionY);
        message.SetByte((int)ILSEncoder.AttributeName.PositionYApproach, PositionYApproach);

        return message;
      }

      /// <summary>
      /// This method set the <see cref="ILSFileData"/> value to the correct members and data.
      /// </summary>
      /// <param name="valueId">Sorts the value and where it should go.</param>
      /// <param name="value">A 32-bit signed integer to set in the correct location.</param>
      public void SetValue(int valueId, int value)
      {
        // Ids outside the eight file tags are ignored silently. Approach values are narrowed to a
        // byte unchecked, so 257 is stored as 1.
        switch ((ILSEncoder.AttributeName)valueId)
        {
          case ILSEncoder.AttributeName.Focus:
            Focus = value;
            break;

          case ILSEncoder.AttributeName.FocusApproach:
            FocusApproach = (byte)value;
            break;

          case ILSEncoder.AttributeName.Zoom:
            Zoom = value;
            break;

          case ILSEncoder.AttributeName.ZoomApproach:
            ZoomApproach = (byte)value;
            break;

          case ILSEncoder.AttributeName.PositionX:
            PositionX = value;
            break;

          case ILSEncoder.AttributeName.PositionXApproach:
            PositionXApproach = (byte)value;
            break;

          case ILSEncoder.AttributeName.PositionY:
            PositionY = value;
            break;

          case ILSEncoder.AttributeName.PositionYApproach:
            PositionYApproach = (byte)value;
            break;
        }
      }

      /// <summary>
      /// Allows the value to be read via the <see cref="AttributeName"/>.
      /// </summary>
      /// <param name="valueId">The <see cref="AttributeName"/> value that is sent to get the tag.</param>
      /// <returns>Returns an 32-bit signed integer with the relative data that is requested.</returns>
      public int GetValue(int valueId)
      {
        // An id outside the eight file tags returns 0, which cannot be told apart from a genuine
        // zero position.
        int value = 0;

        switch ((ILSEncoder.AttributeName)valueId)
        {
          case ILSEncoder.AttributeName.Focus:
            value = Focus;
            break;

          case ILSEncoder.AttributeName.FocusApproach:
            value = FocusApproach;
            break;

          case ILSEncoder.AttributeName.Zoom:
            value = Zoom;
            break;

          case ILSEncoder.AttributeName.ZoomApproach:
            value = ZoomApproach;
            break;

          case ILSEncoder.AttributeName.PositionX:
            value = PositionX;
            break;

          case ILSEncoder.AttributeName.PositionXApproach:
            value = PositionXApproach;
            break;

          case ILSEncoder.AttributeName.PositionY:
            value = PositionY;
            break;

          case ILSEncoder.AttributeName.PositionYApproach:
            value = PositionYApproach;
            break;
        }

        return value;
      }
      #endregion "ILSEncoder - ILSFileData - Methods"
    }
    #endregion "ILSEncoder - ILSFileData"
    #endregion "ILSEncoder - Nested Classes"
  }
}
