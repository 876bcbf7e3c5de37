/*
 * Keeps a 256-byte EDID image in one array and exposes its fields through nested view objects,
 * each holding a reference to that same array and a start offset, so every property get or set
 * reads or edits bits in place. The parameterless constructor places the views at fixed offsets
 * into the buffer. Loading and FromByteArray overwrite the array's contents rather than replacing
 * the array, so views made earlier stay attached. Byte 127 is a checksum over bytes 0..126:
 * SetDescriptionBlock, UpdateChecksum and ToByteArray recompute it, while plain property setters
 * leave it stale. Files ending in .dat are read and written as a hex text table; any other name is
 * treated as raw binary.
 */
using System;
using System.IO;
using System.Text;

namespace FenvoRix
{
	/// <summary>
	/// The nested view classes never copy data. A value set through VendorInformation, for example,
	/// is visible at once in Raw and in ToByteArray, though the checksum only changes when
	/// UpdateChecksum runs.
	/// </summary>
	[Serializable]
	public class EdidData
	{
		#region Nested Types
		/// <summary>
		/// Member order does not follow the two-bit codes.
		/// EdidStandardTimingDescription.AspectRatio maps each member explicitly, so AR_16x9 is
		/// stored as 11 even though it is the second member.
		/// </summary>
		public enum EdidAspectRatio
		{
			AR_16x10,
			AR_16x9,
			AR_5x4,
			AR_4x3
		}

		/// <summary>
		/// DataTagType maps these to tag bytes 255 down to 250, with 17..249 read as Undefined and
		/// anything else read as Custom. Its setter writes 0 for both Custom and Unused.
		/// </summary>
		public enum EdidDataTagtype
		{
			SerialNumber,
			ASCII,
			RangeLimits,
			Name,
			ColorPoint,
			StandardTimings,
			Undefined,
			Unused,
			Custom
		}

		/// <summary>
		/// Member order matches the two-bit code 00..11 that DisplayType reads from bits 4..3.
		/// </summary>
		public enum EdidDisplayType
		{
			Monochrome,
			Color_RGB,
			Color_NonRGB,
			Undefined
		}

		/// <summary>
		/// Member order matches the two-bit code in bits 4..3 of a detailed timing's flags byte, as
		/// decoded by HSyncType.
		/// </summary>
		public enum EdidHSyncType
		{
			AnalogComposite,
			BipolarAnalogComposite,
			DigitalComposite,
			DigitalSeperate
		}

		/// <summary>
		/// Positive corresponds to a set bit in the detailed timing flags byte, and Negative to a
		/// clear bit.
		/// </summary>
		public enum EdidPolarity
		{
			Positive,
			Negative
		}

		/// <summary>
		/// Member order matches the two-bit code 00..11 that SignalLevel reads from bits 6..5.
		/// </summary>
		public enum EdidSignalLevelStandard
		{
			Signal700_300,
			Signal714_286,
			Signal1_400,
			Signal700_000
		}

		/// <summary>
		/// StereoMode encodes these with bits 6, 5 and 0. Off is returned whenever bits 6 and 5 are
		/// both clear, whatever bit 0 holds.
		/// </summary>
		public enum EdidStereoMode
		{
			Off,
			FieldSequential_RightImageOn1,
			FieldSequential_LeftImageOn1,
			Interleaved2Way_RightImageOnEvenLines,
			Interleaved2Way_LeftImageOnEvenLines,
			Interleaved4Way,
			SideBySideInterleaved
		}

		/// <summary>
		/// A view over the ten bytes from offset 8 (set by EdidData's constructor): ID, product
		/// code, serial number and week/year of manufacture.
		/// </summary>
		[Serializable]
		public class EdidVendorInformation
		{
			/// <summary>
			/// Offset of the view's first byte within raw. Every property adds a fixed displacement
			/// to it.
			/// </summary>
			private int startIndex;

			/// <summary>
			/// The owner's array, not a copy, so setters change the EDID buffer directly.
			/// </summary>
			private byte[] raw;

			/// <summary>
			/// Example: bytes 0x4C, 0x2D at startIndex read as 0x4C2D. The setter splits the value
			/// the same way.
			/// </summary>
			public ushort ManufacturerID
			{
				get
				{
					// Big-endian: the lower address holds the high byte.
					ushort result = (ushort)(raw[startIndex] << 8);
					result |= raw[startIndex + 1];
					return result;
				}
				set
				{
					raw[startIndex] = (byte)((value >> 8) & 0xFF);
					raw[startIndex + 1] = (byte)(value & 0xFF);
				}
			}

			/// <summary>
			/// Unlike ManufacturerID, this field is little-endian: bytes 0x34, 0x12 at +2 and +3
			/// give 0x1234.
			/// </summary>
			public ushort ProductCode
			{
				get
				{
					ushort result = raw[startIndex + 2];
					result |= (ushort)(raw[startIndex + 3] << 8);
					return result;
				}
				set
				{
					raw[startIndex + 2] = (byte)(value & 0xFF);
					raw[startIndex + 3] = (byte)((value >> 8) & 0xFF);
				}
			}

			/// <summary>
			/// Four little-endian bytes at +4..+7. If +7 has bit 7 set, the shift puts that bit in
			/// the sign bit, so the int comes back negative.
			/// </summary>
			public int SerialNumber
			{
				get
				{
					int result = 0;
					result |= raw[startIndex + 4];
					result |= raw[startIndex + 5] << 8;
					result |= raw[startIndex + 6] << 0x10;
					result |= raw[startIndex + 7] << 0x18;
					return result;
				}
				set
				{
					raw[startIndex + 4] = (byte)(value & 0xFF);
					raw[startIndex + 5] = (byte)((value >> 8) & 0xFF);
					raw[startIndex + 6] = (byte)((value >> 0x10) & 0xFF);
					raw[startIndex + 7] = (byte)((value >> 0x18) & 0xFF);
				}
			}

			/// <summary>
			/// The week is at +8 and the year, counted from 1990, at +9. Example: week 10 and year
			/// byte 20 give January 1, 2010 plus 70 days, which is March 12, 2010. Week 0 gives
			/// January 1 itself.
			/// </summary>
			public DateTime Manufactured
			{
				get
				{
					int week = raw[startIndex + 8];
					int year = 1990 + raw[startIndex + 9];
					DateTime date = new DateTime(year, 1, 1);
					date = date.AddDays(7 * week);
					return date;
				}
				set
				{
					// Counts whole days since January 1 of the value's own year, so the week byte
					// ends up between 0 and 52. March 12, 2010 gives 70 days, which is week 10,
					// and round-trips the getter's example.
					TimeSpan t = value.Subtract(new DateTime(value.Year, 1, 1));
					raw[startIndex + 8] = (byte)(t.Days / 7);
					raw[startIndex + 9] = (byte)(value.Year - 1990);
				}
			}

			/// <summary>
			/// Stores the array reference as given, so this view and its owner share one buffer.
			/// </summary>
			public EdidVendorInformation(ref byte[] buffer, int readStartIndex)
			{
				raw = buffer;
				startIndex = readStartIndex;
			}
		}

		/// <summary>
		/// A view over five bytes starting at offset 20. Byte +0 holds the input-definition bits,
		/// +1 and +2 the size in centimetres, +3 the gamma and +4 the feature bits. Every flag
		/// setter ORs its mask in or ANDs with the complement, so neighbouring bits are kept.
		/// </summary>
		[Serializable]
		public class EdidDisplayParameters
		{
			private byte[] raw;

			/// <summary>
			/// Unlike the other views, this offset is public, so code outside the class can read it
			/// or move the view.
			/// </summary>
			public int startIndex;

			/// <summary>
			/// Bit 7 of byte +0. The setter clears it with 127, which is ~128 within a byte.
			/// </summary>
			public bool Digital
			{
				get
				{
					return (raw[startIndex] & 128) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 128;
						return;
					}
					raw[startIndex] &= 127;
				}
			}

			/// <summary>
			/// The setter keeps only the low eight bits, so 300 cm is stored as 44.
			/// </summary>
			public int MaxHorizontalSizeInCM
			{
				get
				{
					return raw[startIndex + 1];
				}
				set
				{
					raw[startIndex + 1] = (byte)value;
				}
			}

			public int MaxVerticalSizeInCM
			{
				get
				{
					return raw[startIndex + 2];
				}
				set
				{
					raw[startIndex + 2] = (byte)value;
				}
			}

			/// <summary>
			/// Bits 6 and 5 of byte +0 form a two-bit code: 00 → 700/300, 01 → 714/286, 10 → 1/400,
			/// 11 → 700/000. The setter sets or clears each bit on its own, using 191 to clear bit
			/// 6 and 223 to clear bit 5.
			/// </summary>
			public EdidSignalLevelStandard SignalLevel
			{
				get
				{
					bool level1 = (raw[startIndex] & 64) > 0;
					bool level0 = (raw[startIndex] & 32) > 0;
					if (!level1 && !level0)
					{
						return EdidSignalLevelStandard.Signal700_300;
					}
					if (!level1 && level0)
					{
						return EdidSignalLevelStandard.Signal714_286;
					}
					if (level1 && !level0)
					{
						return EdidSignalLevelStandard.Signal1_400;
					}
					return EdidSignalLevelStandard.Signal700_000;
				}
				set
				{
					bool level1 = false;
					bool level0 = false;
					if (value == EdidSignalLevelStandard.Signal700_300)
					{
						level1 = false;
						level0 = false;
					}
					else if (value == EdidSignalLevelStandard.Signal714_286)
					{
						level1 = false;
						level0 = true;
					}
					else if (value == EdidSignalLevelStandard.Signal1_400)
					{
						level1 = true;
						level0 = false;
					}
					else
					{
						level1 = true;
						level0 = true;
					}
					if (level1)
					{
						raw[startIndex] |= 64;
					}
					else
					{
						raw[startIndex] &= 191;
					}
					if (level0)
					{
						raw[startIndex] |= 32;
						return;
					}
					raw[startIndex] &= 223;
				}
			}

			/// <summary>
			/// Bit 4 of byte +0. Bits 3, 2, 1 and 0 below use the same set/clear pattern with masks
			/// 8, 4, 2 and 1.
			/// </summary>
			public bool ExpectsBlankToBlackOrPedestal
			{
				get
				{
					return (raw[startIndex] & 16) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 16;
						return;
					}
					raw[startIndex] &= 239;
				}
			}

			public bool SupportsSeperateSyncs
			{
				get
				{
					return (raw[startIndex] & 8) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 8;
						return;
					}
					raw[startIndex] &= 247;
				}
			}

			public bool SupportsCompositeSync
			{
				get
				{
					return (raw[startIndex] & 4) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 4;
						return;
					}
					raw[startIndex] &= 251;
				}
			}

			public bool SupportsSOG
			{
				get
				{
					return (raw[startIndex] & 2) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 2;
						return;
					}
					raw[startIndex] &= 253;
				}
			}

			public bool SerrationRequired
			{
				get
				{
					return (raw[startIndex] & 1) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex] |= 1;
						return;
					}
					raw[startIndex] &= 254;
				}
			}

			/// <summary>
			/// Byte +3 stores gamma × 100 − 100, and 255 is a sentinel that reads back as −1.
			/// Example: 2.2 is stored as 120, and 120 reads back as (120 + 100) / 100 = 2.2.
			/// </summary>
			public float Gamma
			{
				get
				{
					byte b = raw[startIndex + 3];
					if (b == byte.MaxValue)
					{
						return -1f;
					}
					return (b + 100f) / 100f;
				}
				set
				{
					if (value == -1f)
					{
						raw[startIndex + 3] = byte.MaxValue;
						return;
					}
					// The cast truncates, so only values from 1.00 upward that work out to 0..254
					// round-trip. A value that works out to 255 is read back as −1.
					raw[startIndex + 3] = (byte)(value * 100f - 100f);
				}
			}

			/// <summary>
			/// Byte +4 bits 7, 6 and 5 hold the three power-state flags, each set or cleared
			/// without touching the other bits.
			/// </summary>
			public bool SupportsStandby
			{
				get
				{
					return (raw[startIndex + 4] & 128) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 128;
						return;
					}
					raw[startIndex + 4] &= 127;
				}
			}

			public bool SupportsSuspend
			{
				get
				{
					return (raw[startIndex + 4] & 64) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 64;
						return;
					}
					raw[startIndex + 4] &= 191;
				}
			}

			public bool SupportsActiveOff
			{
				get
				{
					return (raw[startIndex + 4] & 32) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 32;
						return;
					}
					raw[startIndex + 4] &= 223;
				}
			}

			/// <summary>
			/// Bits 4..3 of byte +4: 00 → Monochrome, 01 → RGB, 10 → non-RGB, 11 → Undefined. The
			/// setter uses 239 and 247 to clear the bits.
			/// </summary>
			public EdidDisplayType DisplayType
			{
				get
				{
					bool n1 = (raw[startIndex + 4] & 16) > 0;
					bool n0 = (raw[startIndex + 4] & 8) > 0;
					if (!n1 && !n0)
					{
						return EdidDisplayType.Monochrome;
					}
					if (!n1 && n0)
					{
						return EdidDisplayType.Color_RGB;
					}
					if (n1 && !n0)
					{
						return EdidDisplayType.Color_NonRGB;
					}
					return EdidDisplayType.Undefined;
				}
				set
				{
					bool n1 = false;
					bool n0 = false;
					if (value == EdidDisplayType.Monochrome)
					{
						n1 = false;
						n0 = false;
					}
					else if (value == EdidDisplayType.Color_RGB)
					{
						n1 = false;
						n0 = true;
					}
					else if (value == EdidDisplayType.Color_NonRGB)
					{
						n1 = true;
						n0 = false;
					}
					else
					{
						n1 = true;
						n0 = true;
					}
					if (n1)
					{
						raw[startIndex + 4] |= 16;
					}
					else
					{
						raw[startIndex + 4] &= 239;
					}
					if (n0)
					{
						raw[startIndex + 4] |= 8;
						return;
					}
					raw[startIndex + 4] &= 247;
				}
			}

			/// <summary>
			/// Bits 2, 1 and 0 of byte +4 are independent single-bit flags, set and cleared in the
			/// same way.
			/// </summary>
			public bool UsesRGBColorSpace
			{
				get
				{
					return (raw[startIndex + 4] & 4) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 4;
						return;
					}
					raw[startIndex + 4] &= 251;
				}
			}

			public bool PreferredTimingSpecified
			{
				get
				{
					return (raw[startIndex + 4] & 2) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 2;
						return;
					}
					raw[startIndex + 4] &= 253;
				}
			}

			public bool DefaultGTFSupported
			{
				get
				{
					return (raw[startIndex + 4] & 1) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 4] |= 1;
						return;
					}
					raw[startIndex + 4] &= 254;
				}
			}

			public EdidDisplayParameters(ref byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}
		}

		/// <summary>
		/// A view over ten bytes from offset 25 holding eight chromaticity coordinates of 10 bits
		/// each. Bytes +2..+9 carry the high eight bits. The two low bits are packed two per
		/// coordinate into +0 (red, green) or +1 (blue, white), at bit pairs 7-6, 5-4, 3-2 and 1-0.
		/// </summary>
		[Serializable]
		public class EdidColorCharacteristics
		{
			private byte[] raw;

			private int startIndex;

			public float ChromaRedX
			{
				get
				{
					// Example: +2 = 160 and bits 7-6 of +0 = 01 give (160 << 2) | 1 = 641, which
					// Convert turns into 641/1024 ≈ 0.626.
					ushort shortValue = (ushort)((raw[startIndex + 2] << 2) | ((raw[startIndex] & 0xC0) >> 6));
					return Convert(shortValue);
				}
				set
				{
					// Shift 6 puts the two low bits of the 10-bit value into bits 7-6 of +0, which
					// is where the getter above reads them.
					convert(value, 6, ref raw[startIndex], ref raw[startIndex + 2]);
				}
			}

			public float ChromaRedY
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 3] << 2) | ((raw[startIndex] & 0x30) >> 4));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 4, ref raw[startIndex], ref raw[startIndex + 3]);
				}
			}

			public float ChromaGreenX
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 4] << 2) | ((raw[startIndex] & 0x0C) >> 2));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 2, ref raw[startIndex], ref raw[startIndex + 4]);
				}
			}

			public float ChromaGreenY
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 5] << 2) | (raw[startIndex] & 0x03));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 0, ref raw[startIndex], ref raw[startIndex + 5]);
				}
			}

			public float ChromaBlueX
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 6] << 2) | ((raw[startIndex + 1] & 0xC0) >> 6));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 6, ref raw[startIndex + 1], ref raw[startIndex + 6]);
				}
			}

			public float ChromaBlueY
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 7] << 2) | ((raw[startIndex + 1] & 0x30) >> 4));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 4, ref raw[startIndex + 1], ref raw[startIndex + 7]);
				}
			}

			public float ChromaWhiteX
			{
				get
				{
					ushort shortValue = (ushort)((raw[startIndex + 8] << 2) | ((raw[startIndex + 1] & 0x0C) >> 2));
					return Convert(shortValue);
				}
				set
				{
					convert(value, 2, ref raw[startIndex + 1], ref raw[startIndex + 8]);
				}
			}

			public float ChromaWhiteY
			{
				get
				{
					ushort ushortValue = (ushort)((raw[startIndex + 9] << 2) | (raw[startIndex + 1] & 0x03));
					return Convert(ushortValue);
				}
				set
				{
					convert(value, 0, ref raw[startIndex + 1], ref raw[startIndex + 9]);
				}
			}

			public EdidColorCharacteristics(ref byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}

			/// <summary>
			/// Splits the 10-bit code: bits 9..2 go into highByte, and bits 1..0 are shifted into
			/// lowByte under a mask. Only those two bits are replaced, so the other three
			/// coordinates sharing lowByte keep their values. Example: 641 with shift 6 makes
			/// highByte 160, and lowByte bits 7-6 become 01.
			/// </summary>
			protected void convert(float value, int lowByteShiftLeft, ref byte lowByte, ref byte highByte)
			{
				ushort convertedValue = Convert(value);
				highByte = (byte)(convertedValue >> 2);
				byte mask = (byte)(3 << lowByteShiftLeft);
				lowByte = (byte)(lowByte & (byte)~mask);
				lowByte = (byte)(lowByte | ((byte)(convertedValue << lowByteShiftLeft) & mask));
			}

			/// <summary>
			/// Adds 2^(i-10) for each set bit i in 0..9. Worked example: value 768 (bits 9 and 8)
			/// gives 0.5 + 0.25 = 0.75.
			/// </summary>
			public static float Convert(ushort value)
			{
				// Only bits 0..9 are examined, so the result equals (value & 1023) / 1024. A value
				// of 1024 therefore gives 0.
				float result = 0f;
				for (int i = 0; i < 10; i++)
				{
					if ((value & (1 << i)) > 0)
					{
						result += (float)Math.Pow(2.0, i - 10);
					}
				}
				return result;
			}

			/// <summary>
			/// Produces the first ten binary digits of the fractional part, truncating, with the
			/// first digit in bit 9. The integer part is dropped, so 1.75 encodes like 0.75, and
			/// negative inputs give 0 because the doubled value never reaches 1.
			/// </summary>
			public static ushort Convert(float value)
			{
				ushort result = 0;
				for (int i = 0; i < 10; i++)
				{
					// Removing the integer part before doubling leaves the next binary digit in
					// the units place. Trace for 0.75: 1.5 sets bit 9, then 0.5 doubles to 1.0 and
					// sets bit 8, so the result is 768.
					int integerPart = (int)value;
					value -= integerPart;
					value *= 2f;
					if (value >= 1f)
					{
						result |= (ushort)(1 << 9 - i);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// A view over three bytes from offset 35, one bit per display mode. The first mode is bit
		/// 7 of +0 and the modes run down to bit 7 of +2, which is the only bit of that byte
		/// exposed here.
		/// </summary>
		[Serializable]
		public class EdidEstablishedTimings
		{
			private byte[] raw;

			private int startIndex;

			public bool Supports720x400_70Hz
			{
				get
				{
					return (raw[startIndex] & 128) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 128, value);
				}
			}

			public bool Supports720x400_88Hz
			{
				get
				{
					return (raw[startIndex] & 64) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 64, value);
				}
			}

			public bool Supports640x480_60Hz
			{
				get
				{
					return (raw[startIndex] & 32) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 32, value);
				}
			}

			public bool Supports640x480_67Hz
			{
				get
				{
					return (raw[startIndex] & 16) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 16, value);
				}
			}

			public bool Supports640x480_72Hz
			{
				get
				{
					return (raw[startIndex] & 8) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 8, value);
				}
			}

			public bool Supports640x480_75Hz
			{
				get
				{
					return (raw[startIndex] & 4) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 4, value);
				}
			}

			public bool Supports800x600_56Hz
			{
				get
				{
					return (raw[startIndex] & 2) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 2, value);
				}
			}

			public bool Supports800x600_60Hz
			{
				get
				{
					return (raw[startIndex] & 1) > 0;
				}
				set
				{
					setBits(ref raw[startIndex], 1, value);
				}
			}

			public bool Supports800x600_72Hz
			{
				get
				{
					return (raw[startIndex + 1] & 128) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 128, value);
				}
			}

			public bool Supports800x600_75Hz
			{
				get
				{
					return (raw[startIndex + 1] & 64) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 64, value);
				}
			}

			public bool Supports832x624_75Hz
			{
				get
				{
					return (raw[startIndex + 1] & 32) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 32, value);
				}
			}

			public bool Supports1024x768i_87Hz
			{
				get
				{
					return (raw[startIndex + 1] & 16) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 16, value);
				}
			}

			public bool Supports1024x768_60Hz
			{
				get
				{
					return (raw[startIndex + 1] & 8) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 8, value);
				}
			}

			public bool Supports1024x768_70Hz
			{
				get
				{
					return (raw[startIndex + 1] & 4) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 4, value);
				}
			}

			public bool Supports1024x768_75Hz
			{
				get
				{
					return (raw[startIndex + 1] & 2) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 2, value);
				}
			}

			public bool Supports1280x1024_75Hz
			{
				get
				{
					return (raw[startIndex + 1] & 1) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 1], 1, value);
				}
			}

			public bool Supports1152x870_75Hz
			{
				get
				{
					return (raw[startIndex + 2] & 128) > 0;
				}
				set
				{
					setBits(ref raw[startIndex + 2], 128, value);
				}
			}

			public EdidEstablishedTimings(byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}

			/// <summary>
			/// Clears the mask bits before the optional OR, so setting false really turns a set bit
			/// off.
			/// </summary>
			protected void setBits(ref byte value, byte bitMask, bool set)
			{
				value = (byte)(value & (byte)~bitMask);
				if (set)
				{
					value = (byte)(value | bitMask);
				}
			}
		}

		/// <summary>
		/// Eight two-byte descriptors placed back to back from the start index. From offset 38 they
		/// cover bytes 38..53.
		/// </summary>
		[Serializable]
		public class EdidStandardTimings
		{
			public EdidStandardTimingDescription StandardTiming1;

			public EdidStandardTimingDescription StandardTiming2;

			public EdidStandardTimingDescription StandardTiming3;

			public EdidStandardTimingDescription StandardTiming4;

			public EdidStandardTimingDescription StandardTiming5;

			public EdidStandardTimingDescription StandardTiming6;

			public EdidStandardTimingDescription StandardTiming7;

			public EdidStandardTimingDescription StandardTiming8;

			public EdidStandardTimings(byte[] buffer, int startReadIndex)
			{
				StandardTiming1 = new EdidStandardTimingDescription(ref buffer, startReadIndex);
				StandardTiming2 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 2);
				StandardTiming3 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 4);
				StandardTiming4 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 6);
				StandardTiming5 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 8);
				StandardTiming6 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 10);
				StandardTiming7 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 12);
				StandardTiming8 = new EdidStandardTimingDescription(ref buffer, startReadIndex + 14);
			}
		}

		/// <summary>
		/// A two-byte view: the width code at +0, with the aspect code and refresh code sharing +1.
		/// </summary>
		[Serializable]
		public class EdidStandardTimingDescription
		{
			private byte[] raw;

			private int startIndex;

			/// <summary>
			/// Width = (byte + 31) × 8, so the range is 248..2288. Example: byte 129 gives 160 × 8
			/// = 1280. The setter truncates, so 1285 is stored as 129 as well.
			/// </summary>
			public int HActive
			{
				get
				{
					return (raw[startIndex] + 31) * 8;
				}
				set
				{
					raw[startIndex] = (byte)(value / 8 - 31);
				}
			}

			/// <summary>
			/// Bits 7-6 of +1: 00 → 16:10, 01 → 4:3, 10 → 5:4, 11 → 16:9. The setter first clears
			/// both bits with 63, then ORs in the chosen ones, keeping the refresh bits.
			/// </summary>
			public EdidAspectRatio AspectRatio
			{
				get
				{
					bool ratio1 = (raw[startIndex + 1] & 128) > 0;
					bool ratio0 = (raw[startIndex + 1] & 64) > 0;
					if (!ratio1 && !ratio0)
					{
						return EdidAspectRatio.AR_16x10;
					}
					if (!ratio1 && ratio0)
					{
						return EdidAspectRatio.AR_4x3;
					}
					if (ratio1 && !ratio0)
					{
						return EdidAspectRatio.AR_5x4;
					}
					return EdidAspectRatio.AR_16x9;
				}
				set
				{
					bool ratio0 = false;
					bool ratio1 = false;
					if (value == EdidAspectRatio.AR_16x10)
					{
						ratio1 = false;
						ratio0 = false;
					}
					else if (value == EdidAspectRatio.AR_4x3)
					{
						ratio1 = false;
						ratio0 = true;
					}
					else if (value == EdidAspectRatio.AR_5x4)
					{
						ratio1 = true;
						ratio0 = false;
					}
					else
					{
						ratio1 = true;
						ratio0 = true;
					}
					raw[startIndex + 1] &= 63;
					if (ratio1)
					{
						raw[startIndex + 1] |= 128;
					}
					if (ratio0)
					{
						raw[startIndex + 1] |= 64;
					}
				}
			}

			/// <summary>
			/// The low six bits hold the rate minus 60, giving 60..123 Hz. Setting 75 stores 15. A
			/// rate below 60 wraps through the &amp; 63, so 59 is stored as 63 and reads back as
			/// 123.
			/// </summary>
			public int RefreshRate
			{
				get
				{
					return (raw[startIndex + 1] & 0x3F) + 60;
				}
				set
				{
					raw[startIndex + 1] &= 192;
					raw[startIndex + 1] |= (byte)((value - 60) & 63);
				}
			}

			public EdidStandardTimingDescription(ref byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}
		}

		/// <summary>
		/// Common base for the two readings of an 18-byte block. Raw plus StartIndex locate the
		/// block, which may sit inside a full EDID buffer or fill an 18-byte array of its own.
		/// </summary>
		public abstract class DetailedDescriptionBase
		{
			public const int Length = 18;

			public byte[] Raw;

			public int StartIndex;

			/// <summary>
			/// Two blocks are equal when their 18 bytes match, wherever each one sits. A block at
			/// offset 54 of one buffer can therefore equal a standalone block at offset 0.
			/// </summary>
			public override bool Equals(object obj)
			{
				DetailedDescriptionBase other = obj as DetailedDescriptionBase;
				if (other == null)
				{
					return false;
				}

				for (int i = 0; i < Length; i++)
				{
					byte b1 = Raw[StartIndex + i];
					byte b2 = other.Raw[other.StartIndex + i];
					if (b1 != b2)
					{
						return false;
					}
				}

				return true;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		/// <summary>
		/// Reads the 18 bytes as a detailed timing. Most 12-bit fields put their low eight bits in
		/// one byte and their top four bits in a nibble of a byte shared with a neighbouring field,
		/// so every setter masks before it ORs.
		/// </summary>
		[Serializable]
		public class EdidDetailedTimingDescription : DetailedDescriptionBase
		{
			/// <summary>
			/// Little-endian 16-bit count of 10 kHz units, returned in Hz. Example: bytes 0x02,
			/// 0x3A give 14850 × 10000 = 148,500,000. The setter drops any remainder below 10 kHz.
			/// </summary>
			public int PixelClockFrequency
			{
				get
				{
					int pixelClockFrequency = Raw[StartIndex];
					pixelClockFrequency |= Raw[StartIndex + 1] << 8;
					pixelClockFrequency *= 10000;
					return pixelClockFrequency;
				}
				set
				{
					int tmpVal = value / 10000;
					Raw[StartIndex] = (byte)tmpVal;
					Raw[StartIndex + 1] = (byte)(tmpVal >> 8);
				}
			}

			/// <summary>
			/// Bits 11..8 come from the upper nibble of +4. Example: 1920 (0x780) stores 0x80 in +2
			/// and 7 in the upper nibble of +4, because (1920 &gt;&gt; 4) &amp; 240 = 0x70.
			/// </summary>
			public int HActive
			{
				get
				{
					int value = Raw[StartIndex + 2];
					byte hHigh = Raw[StartIndex + 4];
					value |= (hHigh & 240) << 4;
					return value;
				}
				set
				{
					Raw[StartIndex + 2] = (byte)value;
					Raw[StartIndex + 4] &= 15;
					Raw[StartIndex + 4] |= (byte)((value >> 4) & 240);
				}
			}

			/// <summary>
			/// Shares byte +4 with HActive, using its lower nibble. The setter clears only that
			/// nibble with 240, so HActive survives. Example: 280 gives 0x18 in +3 and 1 in the
			/// nibble.
			/// </summary>
			public int HBlanking
			{
				get
				{
					int value = Raw[StartIndex + 3];
					byte hHigh = Raw[StartIndex + 4];
					value |= (hHigh & 15) << 8;
					return value;
				}
				set
				{
					Raw[StartIndex + 3] = (byte)value;
					Raw[StartIndex + 4] &= 240;
					Raw[StartIndex + 4] |= (byte)((value >> 8) & 15);
				}
			}

			/// <summary>
			/// Uses the same layout as HActive, shifted to bytes +5 and +7.
			/// </summary>
			public int VActive
			{
				get
				{
					int value = Raw[StartIndex + 5];
					byte vHigh = Raw[StartIndex + 7];
					value |= (vHigh & 240) << 4;
					return value;
				}
				set
				{
					Raw[StartIndex + 5] = (byte)value;
					Raw[StartIndex + 7] &= 15;
					Raw[StartIndex + 7] |= (byte)((value >> 4) & 240);
				}
			}

			/// <summary>
			/// Uses the same layout as HBlanking, with the lower nibble of +7.
			/// </summary>
			public int VBlanking
			{
				get
				{
					int value = Raw[StartIndex + 6];
					byte vHigh = Raw[StartIndex + 7];
					value |= (vHigh & 15) << 8;
					return value;
				}
				set
				{
					Raw[StartIndex + 6] = (byte)value;
					Raw[StartIndex + 7] &= 240;
					Raw[StartIndex + 7] |= (byte)((value >> 8) & 15);
				}
			}

			/// <summary>
			/// A 10-bit value: +8 holds the low byte, and bits 7-6 of +11 become bits 9-8.
			/// </summary>
			public int HSyncOffset
			{
				get
				{
					int value = Raw[StartIndex + 8];
					byte bits = Raw[StartIndex + 11];
					value |= (bits & 192) << 2;
					return value;
				}
				set
				{
					Raw[StartIndex + 8] = (byte)value;
					Raw[StartIndex + 11] &= 63;
					Raw[StartIndex + 11] |= (byte)((value >> 2) & 192);
				}
			}

			/// <summary>
			/// A 10-bit value: +9 holds the low byte, and bits 5-4 of +11 become bits 9-8.
			/// </summary>
			public int HSyncPulseWidth
			{
				get
				{
					int value = Raw[StartIndex + 9];
					byte bits = Raw[StartIndex + 11];
					value |= (bits & 48) << 4;
					return value;
				}
				set
				{
					Raw[StartIndex + 9] = (byte)value;
					Raw[StartIndex + 11] &= 207;
					Raw[StartIndex + 11] |= (byte)((value >> 4) & 48);
				}
			}

			/// <summary>
			/// A 6-bit value: the upper nibble of +10 holds bits 3..0, and bits 3-2 of +11 become
			/// bits 5-4. Example: 0x23 puts 3 in the upper nibble and 10 in bits 3-2.
			/// </summary>
			public int VSyncOffset
			{
				get
				{
					byte offsetBits = Raw[StartIndex + 10];
					byte pwBits = Raw[StartIndex + 11];
					int value = (offsetBits & 240) >> 4;
					value |= (pwBits & 12) << 2;
					return value;
				}
				set
				{
					Raw[StartIndex + 10] &= 15;
					Raw[StartIndex + 10] |= (byte)((value << 4) & 240);
					Raw[StartIndex + 11] &= 243;
					Raw[StartIndex + 11] |= (byte)((value >> 2) & 12);
				}
			}

			/// <summary>
			/// A 6-bit value: the lower nibble of +10 holds bits 3..0, and bits 1-0 of +11 become
			/// bits 5-4.
			/// </summary>
			public int VSyncPulseWidth
			{
				get
				{
					byte offsetBits = Raw[StartIndex + 10];
					byte pwBits = Raw[StartIndex + 11];
					int value = offsetBits & 15;
					value |= (pwBits & 3) << 4;
					return value;
				}
				set
				{
					Raw[StartIndex + 10] &= 240;
					Raw[StartIndex + 10] |= (byte)(value & 15);
					Raw[StartIndex + 11] &= 252;
					Raw[StartIndex + 11] |= (byte)((value >> 4) & 3);
				}
			}

			/// <summary>
			/// Millimetres. The 12-bit value takes bits 11..8 from the upper nibble of +14, while
			/// VImageSizeInMM uses the lower nibble of the same byte.
			/// </summary>
			public int HImageSizeInMM
			{
				get
				{
					int value = Raw[StartIndex + 12];
					byte rightBits = Raw[StartIndex + 14];
					value |= (rightBits & 240) << 4;
					return value;
				}
				set
				{
					Raw[StartIndex + 12] = (byte)value;
					Raw[StartIndex + 14] &= 15;
					Raw[StartIndex + 14] |= (byte)((value >> 4) & 240);
				}
			}

			public int VImageSizeInMM
			{
				get
				{
					int value = Raw[StartIndex + 13];
					byte rightBits = Raw[StartIndex + 14];
					value |= (rightBits & 15) << 8;
					return value;
				}
				set
				{
					Raw[StartIndex + 13] = (byte)value;
					Raw[StartIndex + 14] &= 240;
					Raw[StartIndex + 14] |= (byte)((value >> 8) & 15);
				}
			}

			public int HBorderSize
			{
				get
				{
					return Raw[StartIndex + 15];
				}
				set
				{
					Raw[StartIndex + 15] = (byte)value;
				}
			}

			public int VBorderSize
			{
				get
				{
					return Raw[StartIndex + 16];
				}
				set
				{
					Raw[StartIndex + 16] = (byte)value;
				}
			}

			/// <summary>
			/// Bit 7 of the flags byte +17. The properties below decode the remaining bits of that
			/// same byte.
			/// </summary>
			public bool Interlaced
			{
				get
				{
					return (Raw[StartIndex + 17] & 128) > 0;
				}
				set
				{
					if (value)
					{
						Raw[StartIndex + 17] |= 128;
						return;
					}
					Raw[StartIndex + 17] &= 127;
				}
			}

			/// <summary>
			/// Reads bits 6, 5 and 0 as a three-bit code. The setter clears exactly those bits with
			/// 0x9E (1001 1110), keeping the interlace and sync bits.
			/// </summary>
			public EdidStereoMode StereoMode
			{
				get
				{
					bool bits6_5 = (Raw[StartIndex + 17] & 64) > 0;
					bool bits5_5 = (Raw[StartIndex + 17] & 32) > 0;
					bool bit0 = (Raw[StartIndex + 17] & 1) > 0;
					if (!bits6_5 && bits5_5 && !bit0)
					{
						return EdidStereoMode.FieldSequential_RightImageOn1;
					}
					if (bits6_5 && !bits5_5 && !bit0)
					{
						return EdidStereoMode.FieldSequential_LeftImageOn1;
					}
					if (!bits6_5 && bits5_5 && bit0)
					{
						return EdidStereoMode.Interleaved2Way_RightImageOnEvenLines;
					}
					if (bits6_5 && !bits5_5 && bit0)
					{
						return EdidStereoMode.Interleaved2Way_LeftImageOnEvenLines;
					}
					if (bits6_5 && bits5_5 && !bit0)
					{
						return EdidStereoMode.Interleaved4Way;
					}
					if (bits6_5 && bits5_5 && bit0)
					{
						return EdidStereoMode.SideBySideInterleaved;
					}
					return EdidStereoMode.Off;
				}
				set
				{
					bool bits6_5 = false;
					bool bits5_5 = false;
					bool bit0 = false;
					if (value == EdidStereoMode.FieldSequential_RightImageOn1)
					{
						bits6_5 = false;
						bits5_5 = true;
						bit0 = false;
					}
					else if (value == EdidStereoMode.FieldSequential_LeftImageOn1)
					{
						bits6_5 = true;
						bits5_5 = false;
						bit0 = false;
					}
					else if (value == EdidStereoMode.Interleaved2Way_RightImageOnEvenLines)
					{
						bits6_5 = false;
						bits5_5 = true;
						bit0 = true;
					}
					else if (value == EdidStereoMode.Interleaved2Way_LeftImageOnEvenLines)
					{
						bits6_5 = true;
						bits5_5 = false;
						bit0 = true;
					}
					else if (value == EdidStereoMode.Interleaved4Way)
					{
						bits6_5 = true;
						bits5_5 = true;
						bit0 = false;
					}
					else if (value == EdidStereoMode.SideBySideInterleaved)
					{
						bits6_5 = true;
						bits5_5 = true;
						bit0 = true;
					}
					else
					{
						bits6_5 = false;
						bits5_5 = false;
						bit0 = false;
					}
					Raw[StartIndex + 17] &= 0x9E;
					if (bit0)
					{
						Raw[StartIndex + 17] |= 1;
					}
					if (bits5_5)
					{
						Raw[StartIndex + 17] |= 32;
					}
					if (bits6_5)
					{
						Raw[StartIndex + 17] |= 64;
					}
				}
			}

			/// <summary>
			/// Bits 4-3 of +17: 00 analog composite, 01 bipolar, 10 digital composite, 11 digital
			/// separate. The setter clears both with 231 before setting.
			/// </summary>
			public EdidHSyncType HSyncType
			{
				get
				{
					bool bit1 = (Raw[StartIndex + 17] & 16) > 0;
					bool bit0 = (Raw[StartIndex + 17] & 8) > 0;
					if (!bit1 && !bit0)
					{
						return EdidHSyncType.AnalogComposite;
					}
					if (!bit1 && bit0)
					{
						return EdidHSyncType.BipolarAnalogComposite;
					}
					if (bit1 && !bit0)
					{
						return EdidHSyncType.DigitalComposite;
					}
					return EdidHSyncType.DigitalSeperate;
				}
				set
				{
					bool bit1 = false;
					bool bit0 = false;
					if (value == EdidHSyncType.AnalogComposite)
					{
						bit1 = false;
						bit0 = false;
					}
					else if (value == EdidHSyncType.BipolarAnalogComposite)
					{
						bit1 = false;
						bit0 = true;
					}
					else if (value == EdidHSyncType.DigitalComposite)
					{
						bit1 = true;
						bit0 = false;
					}
					else
					{
						bit1 = true;
						bit0 = true;
					}
					Raw[StartIndex + 17] &= 231;
					if (bit1)
					{
						Raw[StartIndex + 17] |= 16;
					}
					if (bit0)
					{
						Raw[StartIndex + 17] |= 8;
					}
				}
			}

			/// <summary>
			/// Bit 2 of +17. Serrated reads and writes the same bit, so setting either one changes
			/// the other.
			/// </summary>
			public EdidPolarity VerticalPolarity
			{
				get
				{
					if ((Raw[StartIndex + 17] & 4) <= 0)
					{
						return EdidPolarity.Negative;
					}
					return EdidPolarity.Positive;
				}
				set
				{
					if (value == EdidPolarity.Positive)
					{
						Raw[StartIndex + 17] |= 4;
						return;
					}
					Raw[StartIndex + 17] &= 251;
				}
			}

			/// <summary>
			/// Bit 1 of +17, which CompositePolarity and SyncOnRGB also use. The three properties
			/// are different names for one bit.
			/// </summary>
			public EdidPolarity HorizontalPolarity
			{
				get
				{
					if ((Raw[StartIndex + 17] & 2) <= 0)
					{
						return EdidPolarity.Negative;
					}
					return EdidPolarity.Positive;
				}
				set
				{
					if (value == EdidPolarity.Positive)
					{
						Raw[StartIndex + 17] |= 2;
						return;
					}
					Raw[StartIndex + 17] &= 253;
				}
			}

			public bool Serrated
			{
				get
				{
					return (Raw[StartIndex + 17] & 4) > 0;
				}
				set
				{
					if (value)
					{
						Raw[StartIndex + 17] |= 4;
						return;
					}
					Raw[StartIndex + 17] &= 251;
				}
			}

			public EdidPolarity CompositePolarity
			{
				get
				{
					if ((Raw[StartIndex + 17] & 2) <= 0)
					{
						return EdidPolarity.Negative;
					}
					return EdidPolarity.Positive;
				}
				set
				{
					if (value == EdidPolarity.Positive)
					{
						Raw[StartIndex + 17] |= 2;
						return;
					}
					Raw[StartIndex + 17] &= 253;
				}
			}

			public bool SyncOnRGB
			{
				get
				{
					return (Raw[StartIndex + 17] & 2) > 0;
				}
				set
				{
					if (value)
					{
						Raw[StartIndex + 17] |= 2;
						return;
					}
					Raw[StartIndex + 17] &= 253;
				}
			}

			/// <summary>
			/// Creates a standalone block that owns an 18-byte array at offset 0. It can be filled
			/// through the properties and then copied in with SetDescriptionBlock.
			/// </summary>
			public EdidDetailedTimingDescription()
			{
				Raw = new byte[Length];
				StartIndex = 0;
			}

			public EdidDetailedTimingDescription(ref byte[] buffer, int startReadIndex)
			{
				Raw = buffer;
				StartIndex = startReadIndex;
			}
		}

		/// <summary>
		/// Reads the 18 bytes as a descriptor: +0 and +1 are zero, the tag is at +3, and 13 payload
		/// bytes start at +5. The serial, name and ASCII tags use those bytes as text, while the
		/// range-limit, colour-point and extra-timing views all overlap from +5. Which view is
		/// meaningful depends on DataTagType.
		/// </summary>
		[Serializable]
		public class EdidMonitorDescriptor : DetailedDescriptionBase
		{
			private const int bytesInMonitorDescriptor = 18;

			private const int bytesBeforeDataTagtype = 3;

			private const int bytesInDescriptor = 13;

			private const int descriptionStartOffset = 5;

			public byte[] RawBytes = new byte[18];

			public EdidMonitorRangeLimits RangeLimits;

			public EdidMonitorColorPoint ColorPoint;

			public EdidStandardTimingDescription StandardTiming9;

			public EdidStandardTimingDescription StandardTiming10;

			public EdidStandardTimingDescription StandardTiming11;

			public EdidStandardTimingDescription StandardTiming12;

			public EdidStandardTimingDescription StandardTiming13;

			public EdidStandardTimingDescription StandardTiming14;

			/// <summary>
			/// 255..250 map to the named tags, 17..249 to Undefined and 0..16 to Custom. The setter
			/// writes 249 for Undefined and 0 for Custom or Unused, so Unused never comes back from
			/// the getter.
			/// </summary>
			public EdidDataTagtype DataTagType
			{
				get
				{
					byte b = Raw[StartIndex + 3];
					if (b == byte.MaxValue)
					{
						return EdidDataTagtype.SerialNumber;
					}
					if (b == 254)
					{
						return EdidDataTagtype.ASCII;
					}
					if (b == 253)
					{
						return EdidDataTagtype.RangeLimits;
					}
					if (b == 252)
					{
						return EdidDataTagtype.Name;
					}
					if (b == 251)
					{
						return EdidDataTagtype.ColorPoint;
					}
					if (b == 250)
					{
						return EdidDataTagtype.StandardTimings;
					}
					if (b <= 249 && b >= 17)
					{
						return EdidDataTagtype.Undefined;
					}
					return EdidDataTagtype.Custom;
				}
				set
				{
					if (value == EdidDataTagtype.SerialNumber)
					{
						Raw[StartIndex + 3] = byte.MaxValue;
						return;
					}
					if (value == EdidDataTagtype.ASCII)
					{
						Raw[StartIndex + 3] = 254;
						return;
					}
					if (value == EdidDataTagtype.RangeLimits)
					{
						Raw[StartIndex + 3] = 253;
						return;
					}
					if (value == EdidDataTagtype.Name)
					{
						Raw[StartIndex + 3] = 252;
						return;
					}
					if (value == EdidDataTagtype.ColorPoint)
					{
						Raw[StartIndex + 3] = 251;
						return;
					}
					if (value == EdidDataTagtype.StandardTimings)
					{
						Raw[StartIndex + 3] = 250;
						return;
					}
					if (value == EdidDataTagtype.Undefined)
					{
						Raw[StartIndex + 3] = 249;
						return;
					}
					Raw[StartIndex + 3] = 0;
				}
			}

			/// <summary>
			/// Text lives in the 13 payload bytes. Reading stops at a 0x0A byte, and writing pads
			/// as writeString describes.
			/// </summary>
			public string DataString
			{
				get
				{
					return readString(5);
				}
				set
				{
					writeString(value, 5);
				}
			}

			/// <summary>
			/// All views are created on every construction, whatever the tag. The six standard
			/// timings cover +5..+16, and ColorPoint and RangeLimits both start at +5.
			/// </summary>
			public EdidMonitorDescriptor(ref byte[] buffer, int startReadIndex)
			{
				Raw = buffer;
				StartIndex = startReadIndex;
				StandardTiming9 = new EdidStandardTimingDescription(ref Raw, StartIndex + 5);
				StandardTiming10 = new EdidStandardTimingDescription(ref Raw, StartIndex + 7);
				StandardTiming11 = new EdidStandardTimingDescription(ref Raw, StartIndex + 9);
				StandardTiming12 = new EdidStandardTimingDescription(ref Raw, StartIndex + 11);
				StandardTiming13 = new EdidStandardTimingDescription(ref Raw, StartIndex + 13);
				StandardTiming14 = new EdidStandardTimingDescription(ref Raw, StartIndex + 15);
				ColorPoint = new EdidMonitorColorPoint(ref Raw, StartIndex + 5);
				RangeLimits = new EdidMonitorRangeLimits(ref Raw, StartIndex + 5);
			}

			/// <summary>
			/// True when bytes +0 and +1 are both zero, which in the timing reading would be a
			/// pixel clock of zero. GetDescriptionBlock uses this test to pick the descriptor view.
			/// </summary>
			public bool IsDefined()
			{
				byte b1 = Raw[StartIndex];
				byte b2 = Raw[StartIndex + 1];
				if (b1 != 0 || b2 != 0)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Each byte becomes the char with the same code. The loop stops at the first 0x0A or
			/// after 13 bytes, whichever comes first.
			/// </summary>
			protected string readString(int readOffset)
			{
				StringBuilder tmpStr = new StringBuilder();
				for (int i = 0; i < 13; i++)
				{
					byte b = Raw[StartIndex + readOffset + i];
					if (b == 10)
					{
						break;
					}
					tmpStr.Append((char)b);
				}
				return tmpStr.ToString();
			}

			/// <summary>
			/// Example: "ABC" writes A, B, C, 0x0A and then nine spaces. A string of 13 or more
			/// chars fills all 13 bytes with no 0x0A. Null gives 13 spaces, and chars above 255
			/// keep only their low byte.
			/// </summary>
			protected void writeString(string source, int writeOffset)
			{
				for (int i = 0; i < 13; i++)
				{
					byte b;
					if (source == null || i > source.Length)
					{
						b = 32;
					}
					else if (i == source.Length)
					{
						b = 10;
					}
					else
					{
						b = (byte)source[i];
					}
					Raw[StartIndex + writeOffset + i] = b;
				}
			}
		}

		/// <summary>
		/// A view over descriptor payload bytes +5 onward: refresh limits in bytes 0..3, the pixel
		/// clock in 10 MHz steps at +4, a flag at +5 and six GTF bytes at +6..+11.
		/// </summary>
		[Serializable]
		public class EdidMonitorRangeLimits
		{
			private const int secondaryGTFBytes = 6;

			private byte[] raw;

			private int startIndex;

			public int MinVRefreshHz
			{
				get
				{
					return raw[startIndex];
				}
				set
				{
					raw[startIndex] = (byte)value;
				}
			}

			public int MaxVRefreshHz
			{
				get
				{
					return raw[startIndex + 1];
				}
				set
				{
					raw[startIndex + 1] = (byte)value;
				}
			}

			public int MinHRefreshKHz
			{
				get
				{
					return raw[startIndex + 2];
				}
				set
				{
					raw[startIndex + 2] = (byte)value;
				}
			}

			public int MaxHRefreshKHz
			{
				get
				{
					return raw[startIndex + 3];
				}
				set
				{
					raw[startIndex + 3] = (byte)value;
				}
			}

			/// <summary>
			/// Example: 17 reads as 170 MHz. The setter divides by 10 and truncates, so 165 is
			/// stored as 16 and reads back as 160.
			/// </summary>
			public int MaxPixelClockMHz
			{
				get
				{
					return raw[startIndex + 4] * 10;
				}
				set
				{
					raw[startIndex + 4] = (byte)(value / 10);
				}
			}

			public bool SecondaryGTFCurveSupported
			{
				get
				{
					return (raw[startIndex + 5] & 2) > 0;
				}
				set
				{
					if (value)
					{
						raw[startIndex + 5] |= 2;
						return;
					}
					raw[startIndex + 5] &= 253;
				}
			}

			/// <summary>
			/// Returns a fresh copy of bytes +6..+11, so changing the array does not write back.
			/// There is no setter.
			/// </summary>
			public byte[] GTFParameters
			{
				get
				{
					byte[] result = new byte[6];
					Array.Copy(raw, startIndex + 6, result, 0, 6);
					return result;
				}
			}

			public EdidMonitorRangeLimits(ref byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}
		}

		/// <summary>
		/// A view over payload bytes from +5 holding two white points. Each point has an index
		/// byte, 10-bit x and y whose low two bits share one byte, and a gamma byte. White 1 uses
		/// +0..+4 and white 2 uses +5..+9.
		/// </summary>
		[Serializable]
		public class EdidMonitorColorPoint
		{
			private byte[] raw;

			private int startIndex;

			public int White1_Index
			{
				get
				{
					return raw[startIndex];
				}
				set
				{
					raw[startIndex] = (byte)value;
				}
			}

			/// <summary>
			/// High bits are in +2, and the low two bits are in bits 7-6 of +1. White1_Y uses +3
			/// and bits 5-4 of the same byte.
			/// </summary>
			public float White1_X
			{
				get
				{
					return getValue(2, 1, 6);
				}
				set
				{
					setValue(value, 2, 1, 6);
				}
			}

			public float White1_Y
			{
				get
				{
					return getValue(3, 1, 4);
				}
				set
				{
					setValue(value, 3, 1, 4);
				}
			}

			/// <summary>
			/// The byte goes through the 10-bit fraction decoder, so it reads as byte/1024; 128
			/// gives 0.125. The setter encodes 10 bits, and the byte cast keeps only the low eight.
			/// </summary>
			public float White1_Gamma
			{
				get
				{
					return EdidColorCharacteristics.Convert(raw[startIndex + 4]);
				}
				set
				{
					raw[startIndex + 4] = (byte)EdidColorCharacteristics.Convert(value);
				}
			}

			public int White2_Index
			{
				get
				{
					return raw[startIndex + 5];
				}
				set
				{
					raw[startIndex + 5] = (byte)value;
				}
			}

			/// <summary>
			/// High bits are in +7, with the low bits in bits 7-6 of +6. White2_Y uses +8 and bits
			/// 5-4 of +6.
			/// </summary>
			public float White2_X
			{
				get
				{
					return getValue(7, 6, 6);
				}
				set
				{
					setValue(value, 7, 6, 6);
				}
			}

			public float White2_Y
			{
				get
				{
					return getValue(8, 6, 4);
				}
				set
				{
					setValue(value, 8, 6, 4);
				}
			}

			public float White2_Gamma
			{
				get
				{
					return EdidColorCharacteristics.Convert(raw[startIndex + 9]);
				}
				set
				{
					raw[startIndex + 9] = (byte)EdidColorCharacteristics.Convert(value);
				}
			}

			public EdidMonitorColorPoint(ref byte[] buffer, int startReadIndex)
			{
				raw = buffer;
				startIndex = startReadIndex;
			}

			/// <summary>
			/// Does the same split as EdidColorCharacteristics.convert, with offsets relative to
			/// this view. The two target bits are cleared first, so the other coordinate sharing
			/// the low byte is kept.
			/// </summary>
			protected void setValue(float source, int highByteOffset, int lowByteOffset, int lowByteBitOffset)
			{
				ushort valAsShort = EdidColorCharacteristics.Convert(source);
				byte clearBits = (byte)(3 << lowByteBitOffset);
				raw[startIndex + lowByteOffset] &= (byte)~clearBits;
				raw[startIndex + lowByteOffset] |= (byte)((valAsShort & 3) << lowByteBitOffset);
				raw[startIndex + highByteOffset] = (byte)(valAsShort >> 2);
			}

			/// <summary>
			/// Rebuilds the 10-bit code as (high &lt;&lt; 2) | the two bits at lowByteBitOffset,
			/// then maps it to a fraction.
			/// </summary>
			protected float getValue(int highByteOffset, int lowByteOffset, int lowByteBitOffset)
			{
				ushort high = raw[startIndex + highByteOffset];
				ushort low = raw[startIndex + lowByteOffset];
				ushort shortValue = 0;
				shortValue |= (ushort)(high << 2);
				shortValue |= (ushort)((low >> lowByteBitOffset) & 3);
				return EdidColorCharacteristics.Convert(shortValue);
			}
		}

		#endregion

		#region Constants
		/// <summary>
		/// Size of the base block that the header and checksum checks cover.
		/// </summary>
		private const int edidLength = 128;

		/// <summary>
		/// Size of the whole buffer: the base block plus one 128-byte block after it.
		/// </summary>
		private const int extendedEdidLength = 256;

		#endregion

		#region Fields

		public EdidVendorInformation VendorInformation;

		public EdidDisplayParameters DisplayParameters;

		public EdidColorCharacteristics ColorCharacteristics;

		public EdidEstablishedTimings EstablishedTimings;

		public EdidStandardTimings StandardTimings;

		/// <summary>
		/// Built over the same buffer starting at byte 128, the end of the base block.
		/// </summary>
		public EdidExtendedData ExtendedData;

		/// <summary>
		/// Start offsets of the four 18-byte description slots, covering bytes 54..125. Bytes 126
		/// and 127 follow them.
		/// </summary>
		private int[] detailedTimingIndexes = new int[4] { 54, 72, 90, 108 };

		/// <summary>
		/// Allocated once and never reassigned; every view captures this array. copyToRaw writes
		/// into it in place so those views stay valid.
		/// </summary>
		protected byte[] raw = new byte[extendedEdidLength];

		#endregion

		#region Properties

		/// <summary>
		/// Returns the live array, not a copy. Writes through it take effect immediately but do not
		/// refresh the checksum.
		/// </summary>
		public byte[] Raw
		{
			get { return raw; }
		}

		public int VersionMajor
		{
			get { return raw[18]; }
			set { raw[18] = (byte)value; }
		}

		public int VersionMinor
		{
			get { return raw[19]; }
			set { raw[19] = (byte)value; }
		}

		/// <summary>
		/// Byte 126 counts as defined when it is non-zero. The setter writes only 0 or 1 and leaves
		/// the checksum for a later UpdateChecksum or ToByteArray.
		/// </summary>
		public bool IsExtendedDataDefined
		{
			get { return raw[126] > 0; }
			set { raw[126] = (byte)(value ? 1 : 0); }
		}

		/// <summary>
		/// Validates the current buffer contents, including whatever checksum byte 127 holds right
		/// now.
		/// </summary>
		public bool IsValidEdidData
		{
			get { return isValidEdidData(raw); }
		}
		
		#endregion

		#region Constructors

		/// <summary>
		/// Field initializers have already created raw, so each view gets the final array. On the
		/// all-zero buffer the checksum comes out as 0, since 256 − 0 truncates to 0. The object is
		/// still not valid, because the header bytes are zero.
		/// </summary>
		public EdidData()
		{
			VendorInformation = new EdidVendorInformation(ref raw, 8);
			DisplayParameters = new EdidDisplayParameters(ref raw, 20);
			ColorCharacteristics = new EdidColorCharacteristics(ref raw, 25);
			EstablishedTimings = new EdidEstablishedTimings(Raw, 35);
			StandardTimings = new EdidStandardTimings(Raw, 38);
			ExtendedData = new EdidExtendedData(ref raw, edidLength);
			UpdateChecksum();
		}
		
		#endregion

		#region Methods
		/// <summary>
		/// Makes a new view on every call, reading slot index in place. The descriptor view is
		/// chosen when the slot's first two bytes are zero, otherwise the timing view. Edits
		/// through the result land in this buffer without a checksum update.
		/// </summary>
		public DetailedDescriptionBase GetDescriptionBlock(int index)
		{
			if (index < 0 || index > 3)
			{
				throw new ArgumentException("Specified index is outside of the allowed 0-3 range");
			}

			EdidMonitorDescriptor monitorDescriptor = new EdidMonitorDescriptor(ref raw, detailedTimingIndexes[index]);

			if (monitorDescriptor.IsDefined())
			{
				return monitorDescriptor;
			}

			return new EdidDetailedTimingDescription(ref raw, detailedTimingIndexes[index]);
		}

		/// <summary>
		/// Copies slot blockIndex of source into the same slot here. The source's own index check
		/// runs first.
		/// </summary>
		public void SetDescriptionBlock(EdidData source, int blockIndex)
		{
			SetDescriptionBlock(source.GetDescriptionBlock(blockIndex), blockIndex);
		}

		/// <summary>
		/// Copies 18 bytes from wherever source points, either another buffer or a standalone
		/// block, then recomputes byte 127 because the slot lies inside the checksummed area.
		/// Array.Copy copes with overlapping ranges, so a block from this same buffer also works.
		/// </summary>
		public void SetDescriptionBlock(DetailedDescriptionBase source, int blockIndex)
		{
			if (blockIndex < 0 || blockIndex > 3)
			{
				throw new ArgumentException("Specified index is invalid");
			}

			int offset = detailedTimingIndexes[blockIndex];
			Array.Copy(source.Raw, source.StartIndex, raw, offset, 18);
			UpdateChecksum();
		}

		/// <summary>
		/// Compares all 256 bytes, including the checksum and the second block, so a stale checksum
		/// alone makes two images differ.
		/// </summary>
		public override bool Equals(object obj)
		{
			EdidData other = obj as EdidData;
			if (other == null)
			{
				return false;
			}

			for (int i = 0; i < extendedEdidLength; i++)
			{
				if (raw[i] != other.raw[i])
				{
					return false;
				}
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Clears first, so input shorter than 256 bytes leaves the rest zero; a 128-byte file
		/// gives zeros in 128..255. Bytes past 256 are ignored. The checksum byte is copied as
		/// loaded, not recomputed, so IsValidEdidData checks the file's own value.
		/// </summary>
		protected void copyToRaw(byte[] buffer)
		{
			int count = buffer.Length < 256 ? buffer.Length : 256;
			Array.Clear(raw, 0, raw.Length);
			Array.Copy(buffer, 0, raw, 0, count);
		}

		/// <summary>
		/// this() runs first to build the views and checksum, then the buffer contents are
		/// replaced.
		/// </summary>
		public EdidData(byte[] buffer)
			: this()
		{
			FromByteArray(buffer);
		}

		/// <summary>
		/// Load's return value is not kept, so after construction only IsValidEdidData shows
		/// whether loading worked.
		/// </summary>
		public EdidData(string fileName)
			: this()
		{
			Load(fileName);
		}

		/// <summary>
		/// Copies description slots 0 and 1 (bytes 54..89) from copyFrom. Each call recomputes the
		/// checksum.
		/// </summary>
		public void CopyUserDetailedTimings(EdidData copyFrom)
		{
			SetDescriptionBlock(copyFrom, 0);
			SetDescriptionBlock(copyFrom, 1);
		}
		
		/// <summary>
		/// Performs no validation. Check IsValidEdidData afterwards to test the header and
		/// checksum.
		/// </summary>
		public void FromByteArray(byte[] buffer)
		{
			copyToRaw(buffer);
		}

		/// <summary>
		/// Refreshes this object's checksum before copying, so calling it also changes byte 127 of
		/// the live buffer. The result is a new 256-byte array.
		/// </summary>
		public byte[] ToByteArray()
		{
			UpdateChecksum();
			byte[] result = new byte[extendedEdidLength];
			int copyLength = Math.Min(this.raw.Length, extendedEdidLength);
			Array.Copy(this.raw, 0, result, 0, copyLength);
			return result;
		}

		protected bool isValidEdidData(byte[] buffer)
		{
			// Ensure that the supplied data isn't empty or too small
			if (buffer == null || buffer.Length < 128)
			{
				// Only the first 128 bytes are examined. The second block, 128..255, is never
				// checked.
				return false;
			}

			// Check the header of the data
			byte[] headerBytes = { 0, 255, 255, 255, 255, 255, 255, 0 };
			// Compares the fixed eight-byte header at offsets 0..7 byte by byte.
			int count = headerBytes.Length;
			for (int i = 0; i < count; i++)
			{
				if (buffer[i] != headerBytes[i])
				{
					// Headers don't match, this isn't valid EDID data
					return false;
				}
			}

			// Generate a checksum for the buffer
			byte generatedChecksum = generateChecksum(buffer);

			// Compare against the checksum byte in the buffer
			byte supplied = buffer[127];
			// Byte 127 must equal the value that makes bytes 0..127 sum to a multiple of 256.
			if (generatedChecksum != supplied)
			{
				// Checksums don't match 
				return false;
			}

			return true;
		}

		/// <summary>
		/// Call this after changing bytes through properties or Raw so the image validates again.
		/// </summary>
		public void UpdateChecksum()
		{
			raw[127] = generateChecksum(raw);
		}

		/// <summary>
		/// Sums bytes 0..126 and returns the low byte of 256 − sum, the value that brings the total
		/// to a multiple of 256. Example: a sum of 4660 has low byte 52, so the result is 204, and
		/// 52 + 204 = 256. The largest sum, 127 × 255, fits easily in an int.
		/// </summary>
		protected byte generateChecksum(byte[] buffer)
		{
			if (buffer == null || buffer.Length < 128)
			{
				throw new ArgumentException("Buffer either null to too small to generate a checksum");
			}

			int sum = 0;
			int count = 127;
			for (int i = 0; i < count; i++)
			{
				sum += buffer[i];
			}
			sum = 256 - sum;
			return (byte)sum;
		}

		public bool Load(string fileName)
		{
			try
			{
				if (!File.Exists(fileName))
				{
					Vista.Diagnostics.TraceQueue.Trace("Specified Edid file not found, unable to load.", Vista.Diagnostics.TracingLevel.Warning, this);
					return false;
				}

				string extension = Path.GetExtension(fileName);
				// Path.GetExtension includes the dot, and the comparison ignores case, so ".DAT"
				// also picks the text format.
				if (string.Compare(extension, ".dat", true) == 0)
				{
					// Assume a phoenix edit type file
					return Load(fileName, EdidFileFormat.PhoenixEditor);
				}
				else
				{
					return Load(fileName, EdidFileFormat.Binary);
				}
			}
			catch (Exception ex)
			{
				// Any exception, such as unreadable file access, is traced and turned into false.
				Vista.Diagnostics.TraceQueue.Trace("Exception loading Edid data from file: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
				return false;
			}
		}

		public bool Load(string fileName, EdidFileFormat format)
		{
			try
			{
				if (!File.Exists(fileName))
				{
					Vista.Diagnostics.TraceQueue.Trace("Specified Edid file not found, unable to load.", Vista.Diagnostics.TracingLevel.Warning, this);
					return false;
				}

				if (format == EdidFileFormat.Binary)
				{
					// This is a binary file, just read all bytes
					copyToRaw(File.ReadAllBytes(fileName));
					// The result reflects the header and checksum of what was just copied in; raw
					// has already been replaced even when this returns false.
					return IsValidEdidData;
				}
				else if (format == EdidFileFormat.PhoenixEditor)
				{
					// The phoenix editor format has a series of lines beginning with two digit
					// offset numbers physically on the left, so ignore the first 2 digits,
					// read the next 16 hex numbers and repeat
					byte[] buffer = new byte[extendedEdidLength];
					// Parsed into a separate buffer that reaches raw only after the whole file
					// parses. A bad line returns false with the existing contents untouched.
					using (StreamReader sr = File.OpenText(fileName))
					{
						// The first three lines are text, skip them
						for (int i = 0; i < 3; i++)
						{
							sr.ReadLine();
						}

						// Now loop until we've reached the end (or an empty line)
						int bufferIndex = 0;
						// The loop ends at end of file or at the first empty line.
						string lineText = null;
						while (!string.IsNullOrEmpty(lineText = sr.ReadLine()))
						{
							// Break the string into its pieces
							string[] subStrings = lineText.Split(new char[] { ' ' });
							// Splitting on single spaces must yield exactly 18 tokens: the offset
							// label, the "|" divider and 16 hex bytes, as Save writes them.
							// Doubled spaces or tabs add or change tokens and fail the check.
							if (subStrings.Length != 18)
							{
								// Bad file format
								return false;
							}

							for (int i = 0; i < 16; i++)
							{
								// Tokens 0 and 1 are skipped. A file with more than 16 data lines
								// runs past the 256-byte buffer, and the exception ends in false.
								buffer[bufferIndex++] = byte.Parse(subStrings[2 + i], System.Globalization.NumberStyles.HexNumber);
							}
						}
					}

					copyToRaw(buffer);
					return IsValidEdidData;
				}

				return false;
			}
			catch (Exception ex)
			{
				Vista.Diagnostics.TraceQueue.Trace("Exception loading Edid data from file: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
				return false;
			}
		}

		public bool Save(string fileName)
		{
			try
			{
				// The extension check below would otherwise run on an empty name; null or empty
				// returns false straight away.
				if (string.IsNullOrEmpty(fileName))
				{
					return false;
				}

				string extension = Path.GetExtension(fileName);
				if (string.Compare(extension, ".dat", true) == 0)
				{
					// Assume a phoenix edit type file
					return Save(fileName, EdidFileFormat.PhoenixEditor);
				}
				else
				{
					return Save(fileName, EdidFileFormat.Binary);
				}
			}
			catch (Exception ex)
			{
				Vista.Diagnostics.TraceQueue.Trace("Exception saving Edid data to fle: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
				return false;
			}
		}

		public bool Save(string fileName, EdidFileFormat format)
		{
			try
			{
				if (raw == null || raw.Length == 0)
				{
					Vista.Diagnostics.TraceQueue.Trace("Raw data bytes not in a valid format", Vista.Diagnostics.TracingLevel.Error, this);
					return false;
				}

				// The old file is removed before the new one is written.
				if (File.Exists(fileName))
				{
					// Delete any file that's there
					File.Delete(fileName);
				}

				if (format == EdidFileFormat.Binary)
				{
					// ToByteArray refreshes byte 127 first, so the written file always carries a
					// checksum matching bytes 0..126.
					File.WriteAllBytes(fileName, ToByteArray());
					return true;
				}
				else if (format == EdidFileFormat.PhoenixEditor)
				{
					// We're going to be using the ToByteArray function repeatedly, get a single instance here
					byte[] bytes = ToByteArray();

					// Write out the phoenix editor disk format
					using (StreamWriter sw = File.CreateText(fileName))
					{
						// Output the expected three lines with whatever content we like
                        sw.WriteLine("EDID BYTES:");
                        // These three header lines are what Load skips. The last one uses Write,
                        // and each data line starts with its own line break.
                        sw.WriteLine("0x   00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F");
                        sw.Write("    ------------------------------------------------");

						// Rounds up to whole 16-byte lines: 256 bytes give 16 lines.
						int outputLinesRequired = bytes.Length / 16;
						if (bytes.Length % 16 > 0)
						{
							outputLinesRequired++;
						}

						// Now we can repeatedly output 16 bytes at a time, each line prefixed with its line offset
						int byteIndex = 0;
						for (int i = 0; i < outputLinesRequired; i++)
						{
							for (int j = 0; j < 16; j++)
							{
								if (byteIndex < bytes.Length)
								{
									if(j == 0)
									{
										// The label is i × 10 in decimal (00, 10, …, 150). The
										// loader skips it, so only the token count matters.
										// Putting the line break first leaves no trailing newline
										// after the last line.
										sw.Write("\r\n{0:D2} |", i * 10);
									}

									// Writes each byte as two uppercase hex digits after a space,
									// which gives the 16 tokens Load parses with HexNumber.
									sw.Write(" {0:X2}", bytes[byteIndex++]);
								}
							}
						}
					}
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				Vista.Diagnostics.TraceQueue.Trace("Exception saving EDID data to file: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
				return false;
			}
		}
		#endregion
	}
}
