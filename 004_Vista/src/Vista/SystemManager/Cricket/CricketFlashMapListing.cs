/*
 * Parses flash map entries from two text layouts into named address ranges classified by type.
 * ParsePofEntry reads a space-separated line whose length field is in bits. ParseFileLine reads a
 * tab-separated line with explicit hex start and end addresses. Both return null on a malformed
 * line and classify the entry through ParseType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Vista.SystemManager.Cricket
{
    public class CricketFlashMapListing
    {
        public CricketFlashMapListing()
        { }

        public string Name { get; set; }
        public int StartAddress { get; set; }
        public int EndAddress { get; set; }
        /// <summary>
        /// End is inclusive, so Length is one less than the byte count: a POF entry covering 8
        /// bytes from 0x100 has End 0x107 and Length 7.
        /// </summary>
        public int Length { get { return EndAddress - StartAddress; } }
        public CricketFlashMapListingType Type { get; set; }

        public static CricketFlashMapListing ParsePofEntry(string line)
        {
            if (String.IsNullOrEmpty(line)) return null;

            // The first character is dropped unconditionally before splitting, so a one-character
            // line becomes empty and then fails the three-chunk check.
            line = line.Remove(0, 1);
            var chunks = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (chunks == null || chunks.Length != 3) return null;

            int start;
            if (!int.TryParse(chunks[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out start)) return null;

            int length;
            if (!int.TryParse(chunks[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out length)) return null;

            // The length field counts bits: start 0x100 with length 0x40 gives byteCount 8 and end
            // 0x107. Integer division drops any bits beyond a whole byte.
            int byteCount = (length / 8);
            int end = start + byteCount - 1;

            return new CricketFlashMapListing() { Name = chunks[0].Trim(), StartAddress = start, EndAddress = end, Type = ParseType(chunks[0].Trim()) };
        }

        public static CricketFlashMapListing ParseFileLine(string line)
        {
            if (String.IsNullOrEmpty(line)) return null;

            line = line.Replace("\r", "").Replace("\n", "");

            var chunks = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (chunks == null || chunks.Length != 3) return null;

            int start;
            // The text is lowercased before the 0x prefix is removed, so a 0X prefix is also
            // stripped.
            string startStr = chunks[1].Trim().ToLower().Replace("0x", string.Empty);
            if (!int.TryParse(startStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out start)) return null;

            int end;
            string endStr = chunks[2].Trim().ToLower().Replace("0x", string.Empty);
            if (!int.TryParse(endStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out end)) return null;

            return new CricketFlashMapListing() { Name = chunks[0].Trim(), StartAddress = start, EndAddress = end, Type = ParseType(chunks[0].Trim()) };
        }

        public static CricketFlashMapListingType ParseType(string name)
        {
            var val = name.ToLower();
            // The checks run in order, so a name containing both default and icfg is BackupFlash,
            // and any name matching none of them is MainFlash.
            if (val.Contains("default"))
                return CricketFlashMapListingType.BackupFlash;
            if (val.Contains("option_bits"))
                return CricketFlashMapListingType.OptionBits;
            if (val.Contains("icfg") || val.Contains("ocfg"))
                return CricketFlashMapListingType.CPLD;

            return CricketFlashMapListingType.MainFlash;
        }
    }
}
