/*
 * Checks that error codes, interlocks and security replies turn into readable text. The expected
 * strings are resource names followed by the values put into them, such as a user name. The alert
 * cases go the full way: the test encodes a SecurityEncoder reply, parses it back with
 * KlvMessage.FromBytes, and passes it to AlertFactory.NewAlert.
 */
using System.Globalization;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// Alarm and error codes give their texts from BrimstoneCore.Properties.Resources.
    /// </summary>
    public class AlarmTextTests
    {
        [Fact]
        public void ErrorCodesAndInterlocksReadTheirResourceTexts()
        {
            Assert.Equal("Alarm_EvbCrcFail", MessageTable.AlarmToInvariantString(MessageTable.ErrorCode.EvbCrcFail, AlarmEncoder.AlarmState.Warning));
            Assert.Equal("Alarm_InvalidUsername bob", MessageTable.ErrorCodeInvalidUserNameToString("bob", CultureInfo.InvariantCulture));

            InterlockEncoder.BrimstoneInterlock interlock = new InterlockEncoder.BrimstoneInterlock();
            interlock.ID = InterlockEncoder.InterlockID.LampDoorInterlock;
            // StartsWith is used because the interlock's text goes on after the colon.
            Assert.StartsWith("BrimstoneCore_Encoders_InterlockEncoder_InterlockID_LampDoorInterlock: ", interlock.ToString());
        }

        [Theory]
        [InlineData(MessageTable.ErrorCode.Ok, "Alert.None")]
        [InlineData(MessageTable.ErrorCode.InsufficientPermission, "Alarm_InsufficientPermission")]
        [InlineData(MessageTable.ErrorCode.InvalidUsername, "Alarm_InvalidUsername carol")]
        [InlineData(MessageTable.ErrorCode.DuplicateUsername, "Alarm_UnknownError 4 2008")]
        public void AlertFactoryTurnsTheErrorStateIntoItsAlert(MessageTable.ErrorCode code, string text)
        {
            SecurityEncoder reply = new SecurityEncoder();
            reply.ErrorState = code;
            // Only the invalid-username case carries a Username attribute, so only its alert text
            // can include "carol".
            if (code == MessageTable.ErrorCode.InvalidUsername)
            {
                reply.SetString((int)SecurityEncoder.AttributeName.Username, "carol");
            }

            // The reply is turned into bytes and parsed back, so AlertFactory reads the error
            // state as it would arrive over a link.
            Alert alert = AlertFactory.NewAlert(KlvMessage.FromBytes(reply.ToBytes()));

            // Ok gives no alert at all, or the None alert, so only the other codes are compared by
            // text.
            if (code == MessageTable.ErrorCode.Ok)
            {
                Assert.True(Alert.IsNullOrNone(alert));
            }
            else
            {
                Assert.StartsWith(text, alert.ToString());
            }
        }
    }
}
