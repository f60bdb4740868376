/*
 * A struct with a single public UInt32, so it is copied by value and holds 0 to 4294967295.
 */
using System;

namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public UInt32 value;
    }
}
