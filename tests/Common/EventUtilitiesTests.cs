/*
 * Checks EventUtilities' reflection over a named event of PluginHost. GetInvocationList returns
 * null before any handler is attached and the handler array afterwards, IsSubscriber matches
 * handlers by their target object, and names that are not events throw InvalidOperationException.
 */
using System;
using Common;
using Common.IMBPlugin;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// EventUtilities on a real event of Common (PluginHost.SNMPAlertEvent).
    /// </summary>
    public class EventUtilitiesTests
    {
        private void OnAlert(object sender, SNMPAlertEventArgs e)
        {
        }

        [Fact]
        public void IsSubscriberAndGetInvocationListSeeAnEventsHandlers()
        {
            var host = new PluginHost();
            Assert.Null(EventUtilities.GetInvocationList("SNMPAlertEvent", host));
            Assert.False(EventUtilities.IsSubscriber("SNMPAlertEvent", host, this));

            host.SNMPAlertEvent += OnAlert;
            // The handler of another instance counts in the list but does not make this instance a
            // subscriber, as the checks after removal show.
            host.SNMPAlertEvent += new EventUtilitiesTests().OnAlert;
            Assert.Equal(2, EventUtilities.GetInvocationList("SNMPAlertEvent", host).Length);
            Assert.True(EventUtilities.IsSubscriber("SNMPAlertEvent", host, this));
            // A different event of the same host holds no handler of this object.
            Assert.False(EventUtilities.IsSubscriber("PluginEvent", host, this));

            host.SNMPAlertEvent -= OnAlert;
            Assert.False(EventUtilities.IsSubscriber("SNMPAlertEvent", host, this));
        }

        [Theory]
        [InlineData("NoSuchEvent")]
        [InlineData("notificationsSent")]   // a field, not an event
        public void NamesThatAreNoEventThrow(string name)
        {
            Assert.Throws<InvalidOperationException>(() => EventUtilities.GetInvocationList(name, new PluginHost()));
        }
    }
}
