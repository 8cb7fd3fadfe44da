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
            Assert.Equal("Evb crc fail", MessageTable.AlarmToInvariantString(MessageTable.ErrorCode.EvbCrcFail, AlarmEncoder.AlarmState.Warning));
            Assert.Equal("Invalid username bob", MessageTable.ErrorCodeInvalidUserNameToString("bob", CultureInfo.InvariantCulture));

            InterlockEncoder.BrimstoneInterlock interlock = new InterlockEncoder.BrimstoneInterlock();
            interlock.ID = InterlockEncoder.InterlockID.LampDoorInterlock;
            Assert.StartsWith("Lamp door interlock: ", interlock.ToString());
        }

        [Theory]
        [InlineData(MessageTable.ErrorCode.Ok, "Alert.None")]
        [InlineData(MessageTable.ErrorCode.InsufficientPermission, "Insufficient permission")]
        [InlineData(MessageTable.ErrorCode.InvalidUsername, "Invalid username carol")]
        [InlineData(MessageTable.ErrorCode.DuplicateUsername, "Unknown")]
        public void AlertFactoryTurnsTheErrorStateIntoItsAlert(MessageTable.ErrorCode code, string text)
        {
            SecurityEncoder reply = new SecurityEncoder();
            reply.ErrorState = code;
            if (code == MessageTable.ErrorCode.InvalidUsername)
            {
                reply.SetString((int)SecurityEncoder.AttributeName.Username, "carol");
            }

            Alert alert = AlertFactory.NewAlert(KlvMessage.FromBytes(reply.ToBytes()));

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
