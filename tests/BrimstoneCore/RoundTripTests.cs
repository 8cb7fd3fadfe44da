/*
 * Builds messages with encoders, passes each one through Wire, and checks that the matching
 * decoder reads back the values that were set. Groups yields one row per message type, packed by
 * Case as a group name, a builder, a reader and the expected values. The theory runs every row.
 * Besides plain values, the cases cover nested message lists, a list read by key, and lists whose
 * entries lack an attribute, for which the decoders are expected to return empty arrays. Object
 * key and command are compared too, so the header must survive Wire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// A message built by an encoder, sent as bytes and read back, gives its decoder the values set.
    /// </summary>
    public class RoundTripTests
    {
        /// <summary>
        /// Goes through both forms in turn, ToBytes/FromBytes and then
        /// ToBytesWithCRC16/FromBytesWithCRC16. Anything lost by either form shows up in the
        /// assertions.
        /// </summary>
        private static KlvMessage Wire(KlvMessage message)
        {
            return KlvMessage.FromBytesWithCRC16(KlvMessage.FromBytes(message.ToBytes()).ToBytesWithCRC16());
        }

        public static IEnumerable<object[]> Groups()
        {
            // The first zone the machine reports, whichever that is. Only its StandardName is
            // compared.
            TimeZoneInfo zone = TimeZoneInfo.GetSystemTimeZones().First();
            yield return Case("projector", () =>
            {
                ProjectorEncoder e = new ProjectorEncoder();
                e.SetBeeperEnable(true);
                e.SetScreenSaverTimeOut(30);
                e.SetEmergAutoOn(1);
                e.SetBaudRate(19200);
                e.SetNIOSState(true);
                e.SetTPCDST(true);
                // The read side converts the decoded TimeZoneInfo to its StandardName, so the
                // comparison is between strings.
                e.SetTPCTimeZone(zone);
                e.SetNTPAddress(IPAddress.Loopback);
                return e;
            }, m =>
            {
                ProjectorDecoder d = new ProjectorDecoder(m);
                return new object[] { d.BeeperEnabled, d.ScreenSaverTimeOut, d.EmergAutoOn, d.Baud, d.NiosState, d.TPCDST, d.TPCTimeZone.StandardName, d.NTPAddress };
            }, true, 30, 1, 19200, true, true, zone.StandardName, IPAddress.Loopback);

            yield return Case("lamp", () =>
            {
                LampEncoder e = new LampEncoder();
                e.SetFootlambertMax(12.5f);
                e.SetIntensityUnits(2);
                e.SetLightIntensityMax(900);
                e.UpdateLampOn(true);
                return e;
            }, m =>
            {
                LampDecoder d = new LampDecoder(m);
                return new object[] { d.MaxFootlamberts, d.IntensityUnits, d.MaxLightIntensity, d.LampOn };
            }, 12.5f, 2, 900, true);

            yield return Case("security", () =>
            {
                SecurityEncoder e = new SecurityEncoder();
                e.SetLastSelectedUser("alice");
                return e;
            }, m => new object[] { new SecurityDecoder(m).LastSelectedUser }, "alice");

            // DateTime equality compares ticks only, so the value read back must hold the same
            // instant to the second.
            DateTime start = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            yield return Case("system logs", () =>
            {
                SystemLogsEncoder e = new SystemLogsEncoder();
                e.SetFileName("/tmp/report.xml");
                e.SetStartDateTime(start);
                e.SetReportState(true);
                e.UpdateProgressPercentage(40);
                return e;
            }, m =>
            {
                SystemLogsDecoder d = new SystemLogsDecoder(m);
                return new object[] { d.ReportFileName, d.StartDateTime, d.ReportStatus, d.ProgressPercentage };
            }, "report.xml", start, true, 40);

            yield return Case("upgrade", () =>
            {
                UpgradeEncoder e = new UpgradeEncoder();
                e.UpdateExtractUpgradeProgress(50);
                e.UpdateExtractUpgradeState(UpgradeEncoder.ExtractState.Verifying);
                e.UpdateExtractedUpgradePkgFileName("pkg.bin");
                e.UpdateMemoryRemaining(1234);
                return e;
            }, m =>
            {
                UpgradeDecoder d = new UpgradeDecoder(m);
                return new object[] { d.UpgradeExtractProgress, d.UpgradeExtractState, d.ExtractedUpgradePkgFileName, d.MemoryRemaining };
            }, (byte)50, UpgradeEncoder.ExtractState.Verifying, "pkg.bin", 1234L);

            yield return Case("config file", () =>
            {
                ConfigSourceEncoder e = new ConfigSourceEncoder();
                // The expected values follow the SourceItem constructor arguments and then the two
                // initialised properties, in that order.
                e.SetFileData(new ConfigSourceEncoder.SourceItem("flat", true, start) { XResolution = 1998, AspectRatio = 1.85f });
                return e;
            }, m =>
            {
                ConfigSourceEncoder.SourceItem item = new ConfigSourceDecoder(m).SourceInfo;
                return new object[] { item.FileName, item.ReadOnly, item.LastModified, item.XResolution, item.AspectRatio };
            }, "flat", true, start, 1998, 1.85f);

            yield return Case("environmental", () =>
            {
                EnvironmentalEncoder sensor = new EnvironmentalEncoder();
                sensor.ID = EnvironmentalEncoder.SensorID.GreenDmdThermal;
                sensor.SensorValue = 41;
                EnvironmentalEncoder list = EnvironmentalEncoder.CreateMiddleTierMessage();
                // An empty sensor is added first, so the configured sensor sits at index 1. The
                // read side picks index 1 from the ThermalList collection.
                list.AddSensorMessage(new EnvironmentalEncoder());
                list.AddSensorMessage(sensor);
                return EnvironmentalEncoder.CreateTopTierMessage(EnvironmentalEncoder.AttributeName.ThermalList, list);
            }, m =>
            {
                EnvironmentalDecoder d = new EnvironmentalDecoder(m.GetMessageCollection(EnvironmentalEncoder.AttributeName.ThermalList)[1]);
                return new object[] { d.ID, d.SensorValue };
            }, EnvironmentalEncoder.SensorID.GreenDmdThermal, 41);

            yield return Case("nios data store", () =>
            {
                KlvMessage store = new KlvMessage();
                store.SetString(3, "kept");
                NiosDataStoreEncoder e = new NiosDataStoreEncoder();
                // The inner message holds a string at attribute 3 and is stored under the Lamp id.
                // After the trip, its ObjectKey is expected to equal that id as a byte.
                e.SetDataStore(EncoderId.Lamp, store);
                return e;
            }, m =>
            {
                KlvMessage store = new NiosDataStoreDecoder(m).GetDataStore(EncoderId.Lamp);
                return new object[] { store.ObjectKey, store.GetString(3) };
            }, (byte)EncoderId.Lamp, "kept");

            yield return Case("alarm", () =>
            {
                AlarmEncoder.BrimstoneAlarm alarm = new AlarmEncoder.BrimstoneAlarm();
                // Inside namespace Tests.BrimstoneCore, a bare BrimstoneCore would bind to
                // Tests.BrimstoneCore, so global:: is needed to reach the library's namespace.
                alarm.ID = global::BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.EvbCrcFail;
                alarm.State = AlarmEncoder.AlarmState.Warning;
                alarm.Occurred = start;
                return alarm.ToMessage();
            }, m =>
            {
                AlarmEncoder.BrimstoneAlarm alarm = new AlarmEncoder.BrimstoneAlarm();
                alarm.FromMessage(m);
                return new object[] { alarm.ID, alarm.State, alarm.Occurred };
            }, global::BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.EvbCrcFail, AlarmEncoder.AlarmState.Warning, start);

            yield return Case("interlock list with an entry lacking its state", () =>
            {
                InterlockEncoder.BrimstoneInterlock door = new InterlockEncoder.BrimstoneInterlock();
                door.ID = InterlockEncoder.InterlockID.LampDoorInterlock;
                InterlockEncoder partial = new InterlockEncoder();
                partial.setInterlockId(InterlockEncoder.InterlockID.LampDoorInterlock);
                KlvMessage list = new KlvMessage();
                // The list holds one entry built from a BrimstoneInterlock with only its ID set
                // and one raw encoder with only its id. InterlockList is expected to return no
                // entries.
                list.SetMessage(0, door.ToMessage());
                list.SetMessage(1, partial);
                InterlockEncoder e = new InterlockEncoder();
                e.SetMessage(InterlockEncoder.AttributeName.InterlockList, list);
                return e;
            }, m => new object[] { new InterlockDecoder(m).InterlockList().Length }, 0);

            yield return Case("alarm list with an alarm lacking its state", () =>
            {
                KlvMessage partial = new KlvMessage();
                // This alarm entry has only its id, 7, and AlarmList is expected to come back
                // empty.
                partial.SetInt32(AlarmEncoder.AttributeName.AlarmId, 7);
                KlvMessage list = new KlvMessage();
                list.SetMessage(0, partial);
                AlarmEncoder e = new AlarmEncoder();
                e.SetMessage(AlarmEncoder.AttributeName.AlarmId, list);
                return e;
            }, m => new object[] { new AlarmDecoder(m).AlarmList().Length }, 0);

            yield return Case("lists read by key", () =>
            {
                KlvMessage list = new KlvMessage();
                // Strings at keys 5 and 9 are packed into a nested list and stored as the raw
                // bytes of InputPortList. InputList is expected to give them back in key order.
                list.SetString(5, "DVI-A");
                list.SetString(9, "SDI-B");
                ProjectorEncoder e = new ProjectorEncoder();
                e.SetProperty((int)ProjectorEncoder.AttributeName.InputPortList, list.ToBytes());
                return e;
            }, m => new ProjectorDecoder(m).InputList.Cast<object>().ToArray(), "DVI-A", "SDI-B");
        }

        /// <summary>
        /// params gathers the trailing expected values into one array, which becomes the fourth
        /// theory argument.
        /// </summary>
        private static object[] Case(string group, Func<KlvMessage> build, Func<KlvMessage, object[]> read, params object[] expected)
        {
            return new object[] { group, build, read, expected };
        }

        [Theory]
        [MemberData(nameof(Groups))]
        public void DecoderReadsWhatTheEncoderSet(string group, Func<KlvMessage> build, Func<KlvMessage, object[]> read, object[] expected)
        {
            KlvMessage sent = build();
            KlvMessage received = Wire(sent);

            Assert.Equal(sent.ObjectKey, received.ObjectKey);
            Assert.Equal(sent.Command, received.Command);
            // Element-wise comparison of the object arrays, so counts, order and boxed types must
            // all match.
            Assert.Equal(expected, read(received));
        }
    }
}
