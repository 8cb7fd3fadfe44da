/*
 * Holds five geometry values of a source file. X and Y resolution are stored as Int32, and X
 * offset, Y offset and aspect ratio as float. Each property reads and writes through the base
 * class's typed accessors, keyed by FileAttributes. The public constants give the allowed range
 * for each value and the decimal places for the float ones.
 */
using System;

using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    public class SourceFileEncoder : BaseFileEncoder
    {
        // Range constants for translating floats/ints to bytes for sending to the PIC
        public const int ResolutionXLowerLimit = 0;
        /// <summary>
        /// (1 &lt;&lt; 13) - 1 is 8191, the largest 13-bit value; OffsetXUpperLimit of 8191.9
        /// likewise stays below 8192.
        /// </summary>
        public const int ResolutionXUpperLimit = (1 << 13) - 1;
        public const int ResolutionYLowerLimit = 0;
        public const int ResolutionYUpperLimit = 2160;
        public const float OffsetXLowerLimit = 0.0f;
        public const float OffsetXUpperLimit = 8191.9f;
        public const float OffsetYLowerLimit = 0.0f;
        public const float OffsetYUpperLimit = 2160.0f;
        public const int OffsetNumberOfDecimals = 3;
        public const float AspectRatioLowerLimit = 0.0f;
        public const float AspectRatioUpperLimit = 7.9998f;
        public const int AspectRatioNumberOfDecimals = 4;

        private static byte s_ObjectKey = 10;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        /// <summary>
        /// Member order sets the ids, None 0 and XResolution 1 through AspectRatio 5, so reordering
        /// changes which stored value each property reaches.
        /// </summary>
        public enum FileAttributes
        {
            None = 0,
            XResolution,
            YResolution,
            XOffset,
            YOffset,
            AspectRatio
        };

        public SourceFileEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        public int XResolution
        {
            get { return this.GetInt32(FileAttributes.XResolution); }
            set { this.SetInt32(FileAttributes.XResolution, value); }
        }
        public int YResolution
        {
            get { return this.GetInt32(FileAttributes.YResolution); }
            set { this.SetInt32(FileAttributes.YResolution, value); }
        }
        public float XOffset
        {
            get { return this.GetFloat(FileAttributes.XOffset); }
            set { this.SetFloat(FileAttributes.XOffset, value); }
        }
        public float YOffset
        {
            get { return this.GetFloat(FileAttributes.YOffset); }
            set { this.SetFloat(FileAttributes.YOffset, value); }
        }
        public float AspectRatio
        {
            get { return this.GetFloat(FileAttributes.AspectRatio); }
            set { this.SetFloat(FileAttributes.AspectRatio, value); }
        }
    }
}
