/*
 * Holds a table of preset video output timings keyed by FactoryOutputFormat, and answers
 * frame-lock and interlace questions about formats and refresh rates. The constructor fills the
 * table through ResetToFactory, which clears it and builds each preset in AddFactory. AddFactory
 * goes through Add, so the table stores the Clone result, and AddFactory hands that stored object
 * back. Callers then read entries through the typed indexer, GetByIndex or foreach, which return
 * null for an absent key or a bad index instead of throwing. The static CanFrameLock overloads
 * turn an enum value into its name and match the second underscore-separated token against lists
 * of rate tokens tied to the given FieldRate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vista.Extensions;

namespace FenvoRix
{
    /// <summary>
    /// Entries sort by the enum key's underlying numeric value, because SortedList compares keys
    /// through IComparable. Index order in GetByIndex therefore follows the enum's numbering, not
    /// the order in which ResetToFactory adds presets. The typed members here are overloads or new
    /// members. Code that holds this object as a SortedList, IDictionary or IEnumerable reaches the
    /// base Add, indexer and enumerator instead, which skip the Clone and yield DictionaryEntry
    /// pairs.
    /// </summary>
    public class OutputConfigFactorySortedList : SortedList
    {

        public OutputConfigFactorySortedList() : base()
        {
            // ResetToFactory is virtual, so an override in a derived class runs here before that
            // class's constructor body. Such an override can't rely on state the derived
            // constructor body sets.
            ResetToFactory();
        }

        public void Add(FactoryOutputFormat id, OutputConfigBase OutputConfigItem)
        {
            // The list stores whatever Clone returns rather than the argument itself, and
            // AddFactory relies on this by returning the stored entry. A null item throws at the
            // Clone call, and a key already present makes SortedList.Add throw ArgumentException.
            base.Add(id, OutputConfigItem.Clone());
        }

        public void Remove(int ID)
        {
            // Any int converts to the enum, even one with no named member. A key that isn't in the
            // list is skipped, so removing a missing or unknown ID does nothing.
            FactoryOutputFormat key = (FactoryOutputFormat)ID;
            if (ContainsKey(key))
            {
                base.Remove(key);
            }
        }

        public OutputConfigBase this[FactoryOutputFormat ID]
        {
            get {
                // A missing key yields null rather than an exception, so callers must null-check
                // the result. This indexer has no setter, so replacing an entry through the typed
                // API goes through Remove and then Add.
                if (!ContainsKey(ID))
                    return null;

                return (OutputConfigBase)base[ID];
            }
        }

        public OutputConfigBase GetByIndex(int index)
        {
            // An out-of-range index, including any index on an empty list, returns null where
            // SortedList.GetByIndex would throw ArgumentOutOfRangeException. Index 0 is the entry
            // with the smallest enum value.
            if (index < 0 || index >= Count)
                return null;

            return (OutputConfigBase)base.GetByIndex(index);
        }

        public new IEnumerator GetEnumerator()
        {
            // Enumerating Values makes foreach over this type yield OutputConfigBase objects in
            // key order rather than DictionaryEntry pairs. This holds only when the static type is
            // this class, because the member is new, not an override.
            return Values.GetEnumerator();
        }


        /// <summary>
        /// Vertical front porch and sync width are float so a preset can hold half-line values such
        /// as 2.5, while horizontal values are whole pixels. ID is set to the enum's numeric value,
        /// the same number that Remove casts back to a key.
        /// </summary>
        OutputConfigBase AddFactory(FactoryOutputFormat factoryID, string name, VerticalRefreshRate vRefresh, bool isInterlaced, int vTotal, int vActive,
            float vFP, float vSync, int hTotal, int hActive, int hFP, int hSync, int postSerrEnd, OutputSyncType syncType,
            OutputEq eq, float preEq, float postEq, OutputSerrations serr)
        {
            OutputConfigBase currentItem = new OutputConfigBase();
            
            currentItem.ID = (int)factoryID;
            currentItem.Name = name;
            currentItem.IsFactory = true;
            currentItem.IsInterlaced = isInterlaced;
            currentItem.RefreshRate = vRefresh;
            currentItem.VTotal = vTotal;
            currentItem.VActive = vActive;
            currentItem.VFrontPorch = vFP;
            currentItem.VSyncWidth = vSync;
            currentItem.HTotal = hTotal;
            currentItem.HActive = hActive;
            currentItem.HFrontPorch = hFP;
            currentItem.HSyncWidth = hSync;
            currentItem.PostSerrationEnd = postSerrEnd;
            currentItem.SyncType = syncType;
            currentItem.Eq = eq;
            currentItem.PreEqPulses = preEq;
            currentItem.PostEqPulses = postEq;
            currentItem.Serrations = serr;
            // Brightness, contrast and saturation start at 1 and hue at 0 for every preset. These
            // are not parameters, so presets can't differ in them.
            currentItem.Brightness = 1;
            currentItem.Contrast = 1;
            currentItem.Hue = 0;
            currentItem.Sat = 1;

            // Add stores the Clone, so the lookup below returns the stored entry rather than
            // currentItem. A duplicate factoryID throws here from SortedList.Add, which stops
            // ResetToFactory partway with the earlier presets kept.
            Add(factoryID, currentItem);

            return this[factoryID];
        }


        public virtual void ResetToFactory()
        {
            // Clearing first removes entries added through Add as well as the old presets. This
            // lets ResetToFactory run at any time without the adds below hitting duplicate keys.
            Clear();

            // Arguments follow AddFactory's order: total, active, front porch and sync width in
            // lines, then the same four in pixels. For this VGA entry, 525 total minus 480 active
            // leaves 45 blanking lines. On the horizontal side, 800 minus 640 leaves 160 blanking
            // pixels, of which 16 are front porch and 64 are sync.
            AddFactory(FactoryOutputFormat.VGA_59, "VGA @59.94Hz", VerticalRefreshRate.FR_59_94, false, 525, 480, 3, 3, 800, 640, 16, 64, 0, OutputSyncType.negHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.SVGA_59, "SVGA @59.94Hz", VerticalRefreshRate.FR_59_94, false, 630, 600, 3, 3, 1024, 800, 32, 80, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.XGA_59, "XGA @59.94Hz", VerticalRefreshRate.FR_59_94, false, 819, 768, 3, 3, 1344, 1024, 48, 104, 0, OutputSyncType.negHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.SXGA_59, "SXGA @59.94hz", VerticalRefreshRate.FR_59_94, false, 1050, 1024, 3, 3, 1688, 1280, 80, 136, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.UXGA_59, "UXGA @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1287, 1200, 3, 3, 2130, 1600, 112, 168, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.QXGA_59, "QXGA @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1575, 1536, 3, 3, 2800, 2048, 152, 224, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            AddFactory(FactoryOutputFormat.p848x480_59, "848x480 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 525, 480, 3, 5, 1056, 848, 24, 80, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p856x484_59, "856x484 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 525, 484, 3, 5, 1064, 856, 24, 80, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p960x540_59, "960x540 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 550, 540, 3, 5, 1216, 960, 32, 96, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1024x576_59, "1024x576 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 630, 576, 3, 5, 1296, 1024, 40, 96, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1280x800_59, "1280x800 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 825, 800, 3, 6, 1680, 1280, 72, 128, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            // postSerrEnd is nonzero only in the 1366x768 presets (136) and the TriLevel 1080 and
            // 2048x1080 presets (176); every other preset passes 0.
            AddFactory(FactoryOutputFormat.p1366x768_59, "1366x768 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 819, 768, 3, 5, 1776, 1366, 72, 136, 136, OutputSyncType.negHposV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1600x1024_59, "1600x1024 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1050, 1024, 3, 6, 2128, 1600, 96, 168, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1400x1050_59, "1400x1050 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1125, 1050, 3, 4, 1864, 1400, 88, 144, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1680x1050_59, "1680x1050 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1125, 1050, 3, 6, 2240, 1680, 104, 176, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1920x1200_59, "1920x1200 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1287, 1200, 3, 6, 2592, 1920, 136, 200, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1920x1200DVI_59, "1920x1200DVI @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1287, 1200, 3, 3, 2120, 1920, 64, 32, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2048x1080_59, "2048x1080 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1125, 1080, 2, 5, 2200, 2048, 44, 44, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2048x1200_59, "2048x1200 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1245, 1200, 3, 10, 2752, 2048, 136, 216, 0, OutputSyncType.negHposV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2048x1200DVI_59, "2048x1200 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1235, 1200, 3, 10, 2200, 2048, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2560x1600_59, "2560x1600 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1646, 1600, 3, 6, 2720, 2560, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            // These three presets use OutputSyncType.SOG or TriLevel instead of polarity-based
            // sync and turn on full-line serrations. Only 480p also enables equalization, with 3
            // pulses before and 3 after.
            AddFactory(FactoryOutputFormat.p480_59, "480p @59.94Hz", VerticalRefreshRate.FR_59_94, false, 525, 486, 3, 3, 858, 720, 16, 58, 0, OutputSyncType.SOG, OutputEq.FullLine, 3, 3, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p720_59, "720p @59.94Hz", VerticalRefreshRate.FR_59_94, false, 750, 720, 3, 5, 1650, 1280, 70, 40, 0, OutputSyncType.SOG, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p1080_59, "1080p @59.94Hz", VerticalRefreshRate.FR_59_94, false, 1125, 1080, 4, 5, 2200, 1920, 44, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);

            AddFactory(FactoryOutputFormat.MicroTile_1x3_59, "MicroTile 1x3 (720x1620) @ 59.94Hz", VerticalRefreshRate.FR_59_94, false, 1646, 1620, 3, 10, 880, 720, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.MicroTile_2x3_59, "MicroTile 2x3 (1440x1620) @ 59.94Hz", VerticalRefreshRate.FR_59_94, false, 1646, 1620, 3, 10, 1600, 1440, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.MicroTile_3x2_59, "MicroTile 3x2 (2160x1080) @ 59.94Hz", VerticalRefreshRate.FR_59_94, false, 1111, 1080, 3, 10, 2320, 2160, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            AddFactory(FactoryOutputFormat.p1080_29, "1080p @29Hz", VerticalRefreshRate.FR_29_97, false, 1125, 1080, 4, 5, 2200, 1920, 44, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            // The interlaced presets are the only ones that pass true, and they pair a 29.97 or 25
            // rate with half-line equalization and serrations. GetInterlacedFieldRate maps those
            // rates to their doubled values.
            AddFactory(FactoryOutputFormat.i480_29, "480i @29.97Hz", VerticalRefreshRate.FR_29_97, true, 525, 485, 3, 3, 858, 720, 16, 58, 0, OutputSyncType.SOG, OutputEq.HalfLine, 3, 3, OutputSerrations.HalfLine);
            AddFactory(FactoryOutputFormat.i1080_29, "1080i @29.97Hz", VerticalRefreshRate.FR_29_97, true, 1125, 1080, 2, 5, 2200, 1920, 44, 44, 176, OutputSyncType.TriLevel, OutputEq.HalfLine, 0, 1, OutputSerrations.HalfLine);

            AddFactory(FactoryOutputFormat.VGA_50, "VGA @50Hz", VerticalRefreshRate.FR_50, false, 540, 480, 3, 3, 800, 640, 16, 64, 0, OutputSyncType.negHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.SVGA_50, "SVGA @50Hz", VerticalRefreshRate.FR_50, false, 625, 600, 3, 3, 1056, 800, 24, 72, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.XGA_50, "XGA @50Hz", VerticalRefreshRate.FR_50, false, 800, 768, 3, 3, 1344, 1024, 40, 104, 0, OutputSyncType.negHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.SXGA_50, "SXGA @50Hz", VerticalRefreshRate.FR_50, false, 1080, 1024, 3, 3, 1688, 1280, 72, 128, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.UXGA_50, "UXGA @50Hz", VerticalRefreshRate.FR_50, false, 1250, 1200, 3, 3, 2130, 1600, 96, 168, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.QXGA_50, "QXGA @50Hz", VerticalRefreshRate.FR_50, false, 1800, 1536, 3, 3, 2600, 2048, 144, 216, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            AddFactory(FactoryOutputFormat.p848x480_50, "848x480 @50Hz", VerticalRefreshRate.FR_50, false, 540, 480, 3, 5, 1056, 848, 24, 80, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p856x484_50, "856x484 @50Hz", VerticalRefreshRate.FR_50, false, 540, 484, 3, 5, 1064, 856, 24, 80, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p960x540_50, "960x540 @50Hz", VerticalRefreshRate.FR_50, false, 600, 540, 3, 5, 1216, 960, 24, 96, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1024x576_50, "1024x576 @50Hz", VerticalRefreshRate.FR_50, false, 625, 576, 3, 5, 1296, 1024, 32, 96, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1366x768_50, "1366x768 @50Hz", VerticalRefreshRate.FR_50, false, 800, 768, 3, 5, 1776, 1366, 72, 136, 136, OutputSyncType.negHposV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1280x800_50, "1280x800 @50Hz", VerticalRefreshRate.FR_50, false, 900, 800, 3, 6, 1680, 1280, 56, 128, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1600x1024_50, "1600x1024 @50Hz", VerticalRefreshRate.FR_50, false, 1080, 1024, 3, 6, 2128, 1600, 88, 168, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1400x1050_50, "1400x1050 @50Hz", VerticalRefreshRate.FR_50, false, 1125, 1050, 3, 4, 1864, 1400, 80, 144, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1680x1050_50, "1680x1050 @50Hz", VerticalRefreshRate.FR_50, false, 1125, 1050, 3, 6, 2240, 1680, 80, 176, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1920x1200_50, "1920x1200 @50Hz", VerticalRefreshRate.FR_50, false, 1250, 1200, 3, 6, 2592, 1920, 120, 200, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1856x1392_50, "1856x1392 @50Hz", VerticalRefreshRate.FR_50, false, 1440, 1392, 3, 4, 2512, 1856, 128, 192, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p1920x1440_50, "1920x1440 @50Hz", VerticalRefreshRate.FR_50, false, 1500, 1440, 3, 4, 2608, 1920, 136, 200, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2048x1080_50, "2048x1080 @50Hz", VerticalRefreshRate.FR_50, false, 1125, 1080, 2, 5, 2200, 2048, 44, 44, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.p2560x1600_50, "2560x1600 @50Hz", VerticalRefreshRate.FR_50, false, 1638, 1600, 3, 6, 2720, 2560, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            // 575p and 575i pass 2.5 for vertical front porch, sync width and both equalizing
            // pulse counts, fractional values that only the float parameters can hold.
            AddFactory(FactoryOutputFormat.p575_50, "575p @50Hz", VerticalRefreshRate.FR_50, false, 625, 576, 2.5f, 2.5f, 864, 720, 12, 58, 0, OutputSyncType.SOG, OutputEq.FullLine, 2.5f, 2.5f, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p720_50, "720p @50Hz", VerticalRefreshRate.FR_50, false, 750, 720, 3, 5, 1980, 1280, 404, 40, 0, OutputSyncType.SOG, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p1080_50, "1080p @50Hz", VerticalRefreshRate.FR_50, false, 1125, 1080, 4, 5, 2640, 1920, 484, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);

            AddFactory(FactoryOutputFormat.MicroTile_1x3_50, "MicroTile 1x3 (720x1620) @ 50Hz", VerticalRefreshRate.FR_50, false, 1638, 1620, 3, 10, 880, 720, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.MicroTile_2x3_50, "MicroTile 2x3 (1440x1620) @ 50Hz", VerticalRefreshRate.FR_50, false, 1638, 1620, 3, 10, 1600, 1440, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
            AddFactory(FactoryOutputFormat.MicroTile_3x2_50, "MicroTile 3x2 (2160x1080) @ 50Hz", VerticalRefreshRate.FR_50, false, 1106, 1080, 3, 10, 2320, 2160, 48, 32, 0, OutputSyncType.posHnegV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);

            AddFactory(FactoryOutputFormat.i575_25, "575i @25Hz", VerticalRefreshRate.FR_25, true, 625, 575, 2.5f, 2.5f, 864, 720, 12, 58, 0, OutputSyncType.SOG, OutputEq.HalfLine,2.5f, 2.5f, OutputSerrations.HalfLine);
            AddFactory(FactoryOutputFormat.i1080_25, "1080i @25Hz", VerticalRefreshRate.FR_25, true, 1125, 1080, 2, 5, 2640, 1920, 484, 44, 176, OutputSyncType.TriLevel, OutputEq.HalfLine, 0, 1, OutputSerrations.HalfLine);
            AddFactory(FactoryOutputFormat.p1080_25, "1080p @25Hz", VerticalRefreshRate.FR_25, false, 1125, 1080, 4, 5, 2640, 1920, 484, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);

            AddFactory(FactoryOutputFormat.p1080_24, "1080p @24Hz", VerticalRefreshRate.FR_24, false, 1125, 1080, 4, 5, 2750, 1920, 594, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p2048x1080_24, "2048x1080 @24Hz", VerticalRefreshRate.FR_24, false, 1125, 1080, 4, 5, 2750, 2048, 466, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p1080_23_98, "1080p @23.98Hz", VerticalRefreshRate.FR_23_98, false, 1125, 1080, 4, 5, 2750, 1920, 594, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);
            AddFactory(FactoryOutputFormat.p2048x1080_23_98, "2048x1080 @23.98Hz", VerticalRefreshRate.FR_23_98, false, 1125, 1080, 4, 5, 2750, 2048, 466, 44, 176, OutputSyncType.TriLevel, OutputEq.OFF, 0, 0, OutputSerrations.FullLine);

            AddFactory(FactoryOutputFormat.p1920x2160_59, "1920x2160 @59.94Hz", VerticalRefreshRate.FR_59_94, false, 2200, 2160, 3, 10, 2656, 1920, 140, 208, 0, OutputSyncType.posHV, OutputEq.OFF, 0, 0, OutputSerrations.OFF);
        }

        public static bool CanFrameLock(FactoryOutputFormat format, FieldRate viRate)
        {
            // The enum's name, not its numeric value, drives the check. VGA_59 becomes "VGA_59",
            // and its second token "59" matches the NTSC, FR_29_97 and FR_23_98 cases.
            return(canFrameLock(format.ToString(), viRate));
        }

        public static bool CanFrameLock(VerticalRefreshRate rate, FieldRate viRate)
        {
            // FR_59_94 splits into FR, 59 and 94, and only the 59 is compared.
            return(canFrameLock(rate.ToString(), viRate));
        }

        public static bool CanFrameLock(OutputConfigBase config, FieldRate viRate)
        {
            // Only the config's RefreshRate is checked, not its ID, and a null config throws
            // NullReferenceException.
            return(canFrameLock(config.RefreshRate.ToString(), viRate));
        }

        /// <summary>
        /// Returns the doubled rate: FR_25 gives FR_50, FR_59_94 gives FR_119 and FR_60 gives
        /// FR_120. Any rate not listed, such as FR_24, comes back unchanged.
        /// </summary>
        public static VerticalRefreshRate GetInterlacedFieldRate(VerticalRefreshRate rate)
        {
            if (rate == VerticalRefreshRate.FR_29_97)
                return VerticalRefreshRate.FR_59_94;
            else if (rate == VerticalRefreshRate.FR_25)
                return VerticalRefreshRate.FR_50;
            else if (rate == VerticalRefreshRate.FR_30)
                return VerticalRefreshRate.FR_60;
            else if (rate == VerticalRefreshRate.FR_50)
                return VerticalRefreshRate.FR_100;
            else if (rate == VerticalRefreshRate.FR_59_94)
                return VerticalRefreshRate.FR_119;
            else if (rate == VerticalRefreshRate.FR_60)
                return VerticalRefreshRate.FR_120;

            return rate;
        }

        /// <summary>
        /// Splits on underscores into at most three parts and compares only the second, so the name
        /// must contain an underscore. A name without one, including the digits ToString gives for
        /// an undefined enum value, leaves one part, and chars[1] throws IndexOutOfRangeException.
        /// The limit of three keeps any further underscores inside the third part, which is never
        /// read.
        /// </summary>
        static bool canFrameLock(string s, FieldRate viRate)
        {
            string[] chars = s.Split(new char[] { '_' }, 3);

            // Each FieldRate case compares the token by exact string match against its own list.
            // FR_23_98 accepts 59, 29, 23, 119 and 120, so a FR_23_98 output (token 23) can lock
            // to it. PAL accepts "100", which FR_100 produces. FieldRate values with no case leave
            // the switch and return false.
            switch(viRate)
            {
                case FieldRate.NTSC:
                case FieldRate.FR_29_97:
                case FieldRate.FR_23_98:
                    if(chars[1]=="59"||
                       chars[1]=="29"||
                       chars[1]=="23"||
                       chars[1] == "120" ||
                       chars[1] == "119")
                       return true;
                    else
                        break;

                case FieldRate.PAL:
                case FieldRate.FR_25:
                    if(chars[1]=="50" ||
                        chars[1]=="25"||
                        chars[1] == "100")
                        return true;
                    else
                        break;

                case FieldRate.FR_48:
                case FieldRate.FR_24:
                    if(chars[1]=="24" ||
                        chars[1]=="48"||
                        chars[1] == "96"  )
                        return true;
                    else
                        break;

                case FieldRate.FR_30:
                    if(chars[1]=="30" ||chars[1]=="60")
                        return true;
                    else
                        break;
            }

            // Reached when viRate has no case or when the token isn't in that case's list.
            return false;
        }

        /// <summary>
        /// Looks the format up through the typed indexer, so a format that isn't in the list gives
        /// null and the property reads throw NullReferenceException. For VGA_59 the active size
        /// produces "640 x 480 @ …Hz", with the rate text taken from GetRefreshRate. Because this
        /// overload takes an argument, it sits beside object.ToString rather than replacing it.
        /// </summary>
        public string ToString(FactoryOutputFormat outputFormat)
        {
            OutputConfigBase numbers = this[outputFormat];
            return string.Format("{0} x {1} @ {2}Hz", numbers.HActive, numbers.VActive, numbers.RefreshRate.GetRefreshRate());
        }
    }
}
