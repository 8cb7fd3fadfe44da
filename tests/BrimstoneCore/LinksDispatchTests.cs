using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Handlers;
using BrimstoneCore.Messaging;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// Message dispatch, the file handler's cache and the DataStore; and the retry rules
    /// the serial NIOS link rests on.
    /// </summary>
    public class LinksDispatchTests
    {
        private class Element : BaseElementDispatcher
        {
            public readonly List<KlvMessageCommandId> Calls = new List<KlvMessageCommandId>();

            public Element(int key) : base(key, null) { }

            public override bool Get(KlvMessage message) { Calls.Add(KlvMessageCommandId.Get); return true; }

            public override bool Set(KlvMessage message) { Calls.Add(KlvMessageCommandId.Set); return true; }
        }

        private class FileHandler : BaseFileHandler
        {
            public DataStore Store { get { return Cache; } }
        }

        /// <summary>
        /// Each key goes to the element registered for it; a Set carrying an error goes nowhere,
        /// an unregistered key counts as handled.
        /// </summary>
        [Theory]
        [InlineData(KlvMessageCommandId.Get, MessageTable.ErrorCode.Ok, 5, true, 1)]
        [InlineData(KlvMessageCommandId.Set, MessageTable.ErrorCode.Ok, 5, true, 1)]
        [InlineData(KlvMessageCommandId.Set, MessageTable.ErrorCode.GenericError, 5, false, 0)]
        [InlineData(KlvMessageCommandId.Get, MessageTable.ErrorCode.Ok, 9, true, 0)]
        public void DispatcherRoutesEachKey(KlvMessageCommandId command, MessageTable.ErrorCode error, int key, bool processed, int calls)
        {
            MessageDispatcher dispatcher = new MessageDispatcher();
            Element element = new Element(5);
            dispatcher.Add(element);
            KlvMessage message = KlvMessage.CreateSetMessage(ProjectorEncoder.ObjectKey);
            message.ErrorState = error;
            message.SetInt32(key, 1);

            Assert.Equal(processed, dispatcher.Process(message, command));
            Assert.Equal(calls, element.Calls.Count);
        }

        [Fact]
        public void FileHandlerFindsCachedFileAndStoresItsData()
        {
            FileHandler handler = new FileHandler();
            try
            {
                KlvMessage file = new KlvMessage();
                file.SetString(BaseFileEncoder.FileAttributes.Filename, "flat.scr");
                handler.Store.Add(1030, file.ToBytes());

                KlvMessage update = KlvMessage.CreateSetMessage(ProjectorEncoder.ObjectKey);
                update.Command = KlvMessageCommandId.Update;
                file.SetString(BaseFileEncoder.FileAttributes.LastModified, "2026-01-02");
                update.SetMessage(BaseFileEncoder.FileHandlerAttributes.FileData, file);
                update.SetString(BaseFileEncoder.FileHandlerAttributes.ActiveFileName, "flat.scr");
                handler.Process(update);

                Assert.Equal(1030, handler.Store.GetInt32(BaseFileEncoder.FileHandlerAttributes.ActiveFileIndex));
                Assert.Equal("2026-01-02", KlvMessage.FromBytes(handler.Store.Get(1030)).GetString(BaseFileEncoder.FileAttributes.LastModified));
            }
            finally
            {
                handler.DeleteDataCacheFile();
            }
        }

        /// <summary>
        /// Saved values come back on Restore, from a backup when the main file is spoilt; a key
        /// never stored is reported with its number.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DataStoreSavesAndRestores(bool spoilMainFile)
        {
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, "Lamp.xml");
            try
            {
                using (DataStore store = new DataStore(path))
                {
                    store.AddInt32(LampEncoder.AttributeName.PowerTarget, 1234);
                    store.SaveDataToDisk();
                }
                if (spoilMainFile)
                {
                    File.WriteAllText(path, "<broken");
                }
                using (DataStore restored = new DataStore(path))
                {
                    Assert.True(restored.Restore());
                    Assert.Equal(1234, restored.GetInt32(LampEncoder.AttributeName.PowerTarget));
                    InvalidOperationException missing = Assert.Throws<InvalidOperationException>(() => restored.Get(4242));
                    Assert.Equal("DataStore_KeyNotFound 4242 key='4242' 0 1", missing.Message);
                }
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// An unanswered message is resent twice, then dropped; every sequence number, answered or
        /// dropped, goes back to the pool of 254, and the last number taken still tracks its message.
        /// </summary>
        [Fact]
        public void RetryLogicResendsThenDropsAndFreesNumbers()
        {
            using (CommunicationRetryLogic retry = new CommunicationRetryLogic(50))
            {
                retry.Enable = true;
                List<object> resent = new List<object>();
                retry.OnRetryMessage += msg => { lock (resent) resent.Add(msg); };
                Assert.True(retry.SentMessage(retry.GetNextSequenceID(), "lost"));
                int answered = retry.GetNextSequenceID();
                Assert.True(retry.SentMessage(answered, "answered"));
                retry.ReceivedMessage(answered);

                Assert.True(SpinWait.SpinUntil(() => retry.TotalUnsuccessfulTransmissions == 1, 5000));
                Assert.Equal(new object[] { "lost", "lost" }, resent);
                int free = 0;
                while (retry.GetNextSequenceID() != -1)
                {
                    free++;
                }
                Assert.Equal(254, free);
                // A number freed by a reply is the last in the pool, and its message is still kept.
                retry.ReceivedMessage(7);
                Assert.True(retry.SentMessage(retry.GetNextSequenceID(), "last"));
            }
        }
    }
}
