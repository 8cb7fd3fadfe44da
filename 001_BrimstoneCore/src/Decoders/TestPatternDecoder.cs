using Common.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Decodes TestPatternEncoder messages.
    /// </summary>
    public class TestPatternDecoder : BaseConfigDecoder
    {
        #region Constructors
        public TestPatternDecoder(KlvMessage msg)
            : base(msg)
        {
        }

        #endregion

        #region Virtual Member Overrides

        protected override byte GetObjectKey()
        {
            return TestPatternEncoder.ObjectKey;
        }

        #endregion

        /// <summary>
        /// Gets the currently active test pattern name
        /// </summary>
        public string ActiveTestPattern
        {
            get
            {
                // Key 302 is read directly with no KeyExists check, unlike the selected-names
                // getter below.
                return Message.GetString(302);
            }
        }

        /// <summary>
        /// Gets the current state of the full screen attribute
        /// </summary>
        public bool FullScreen
        {
            get
            {
                // Key 2 holds the full-screen flag; no presence check is made before reading it.
                return Message.GetBool(2);
            }
        }

        /// <summary>
        /// Gets a collection of Test Pattern file names that the TestPatternEncoder says were selected.
        /// </summary>
        public IList<string> SelectedTestPatternNames
        {
            get
            {
                List<string> selectedfileNames = new List<string>();

                // Split is only attempted when key 1 exists, so a missing key gives an empty list
                // rather than a list holding one empty name.
                if (Message.KeyExists(1))
                {
                    string slctPtrnName = SelectedTestPatternNamesCombined;
                    // Splitting on '|' keeps empty entries, so "a||b" gives three names, the
                    // middle one empty, and a stored empty string gives one empty name.
                    selectedfileNames.AddRange(slctPtrnName.Split('|'));
                }

                // A read-only wrapper over a fresh list built on each call, so callers cannot
                // change the message through it.
                return new ReadOnlyCollection<string>(selectedfileNames);
            }
        }

        /// <summary>
        /// Gets the pipe "|" delimitted string of Test Pattern file names that the TestPatternEncoder says were selected.
        /// </summary>
        public string SelectedTestPatternNamesCombined
        {
            get
            {
                // Reads key 1 directly; SelectedTestPatternNames relies on this for its content
                // once it has confirmed the key exists.
                return Message.GetString(1);
            }
        }

        /// <summary>
        /// Gets the current state of the selected all patterns attribute
        /// </summary>
        public bool AllPatterns
        {
            get
            {
                // Key 3 holds the select-all-patterns flag, read without a presence check.
                return Message.GetBool(3);
            }
        }

        /// <summary>
        /// Retrieves the Uncorrected Pattern value that determines
        /// what uncorrected test pattern will be shown for testing.
        /// </summary>
        public TestPatternEncoder.UncorrectedPattern UncorrectedPattern
        {
            get
            {
                // The stored byte is cast straight to the enum, so it must use the
                // UncorrectedPattern numbering.
                return (TestPatternEncoder.UncorrectedPattern)Message.GetByte(TestPatternEncoder.AttributeName.ShowUncorrectedPattern);
            }
        }

        /// <summary>
        /// When toggle down channel we remember the state of the test pattern so when the down channel is toggled back up to the original state
        /// This attribute is used to determined if we need to restore the test pattern or not when the test pattern engine becomes active again.
        /// </summary>
        public bool KeepTestPatternBetweenChannelChanges
        {
            get
            {
                return Message.GetBool(TestPatternEncoder.AttributeName.KeepTestPatternBetweenChannelChanges);
            }
        }

        /// <summary>
        /// Supplies the matching encoder type for this decoder, as BaseConfigDecoder requires.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new TestPatternEncoder();
        }
    }
}
