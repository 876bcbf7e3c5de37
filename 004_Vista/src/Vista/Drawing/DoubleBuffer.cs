/*
 * Blend option flags, which can be combined, and 24- and 32-bit pixel structs whose fields are
 * laid out in the order blue, green, red, then alpha.
 */
using System;
using System.Drawing.Imaging;
using Vista.HAL;

namespace Vista.Drawing
{
    [Flags]
    public enum BlendImageOptions
    {
        GenerateBlend = 1,
        GenerateBlackLevel = 2,
    }

    public struct Pixel24
    {
        public byte Blue;
        public byte Green;
        public byte Red;
    }

    public struct Pixel32
    {
        public byte Blue;
        public byte Green;
        public byte Red;
        public byte Alpha;
    }

}
