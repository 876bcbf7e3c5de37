using System.Xml.Serialization;
using FenvoRix;

namespace Vista.Controller
{
    public enum PaletteColors { Off, On, Program, Preview, PropertyLayer, Config, CmdKeys, Layout, Effect, DDR, Treat, Source, FuncKey, LayerSC, PropertyUnselected, LayerOff, Still }
    /// <summary>
    /// Derived from the First three bytes of the Subcontroller ID byte; bits 7,6,5.
    /// </summary>
    public enum SubControllerTypes : int { SRCE = 0, TMNT, CKEY, FKEY, TRAN, DVCE, DLYR, LAYR }

    /// <summary>
    /// Shift is 12 implicitly and Next is pinned to 13, so Cut and Auto follow at 14 and 15.
    /// </summary>
    public enum TransKeyMap { Device0, Device1, Device2, Device3, Freeze, OFF, PVW, PGM, Device4, Device5, Device6, Device7, Shift, Next = 13, Cut, Auto };
    public enum LayerAdjustTypes { SizePosition, BorderSizeColor, BorderStyle, Shadow, Crop};
    public enum TransTypes { BG, WINON, WINOFF, KEY1ON, KEY1OFF, KEY2ON, KEY2OFF, FADETOBLK }

    /// <summary>
    /// the last 4 bits defines module type
    /// USB ONLY commands:
    /// normal USB will be like Wait, StartReadReg, ReadReg, Verify
    /// </summary>
    public enum ControllerUSBCommands
    {
        /// <summary>
        /// Codes 0xB0 to 0xB8 do not overlap the 0xA0 or 0xC0 codes of the other USB command enums.
        /// </summary>
        VR_MEM_LOAD = 0xB0,         //Load main flash with NIOS image. ( Vendor Request = 0xB)
        VR_PROM_WRITE = 0xB1,       //Write to Supporting Serial PROM (Vendor Request = 0xC)
        VR_PROM_READ = 0xB2,        //Read from Supporting Serial PROM (Vendor Request = 0xD)
        VR_PROM_IDCODE = 0xB3,      //Check Supporting Serial PROM ID (Vendor Request = 0xE)
        VR_PROM_SET_USERCODE = 0xB4, //Set Supporting Serial PROM user code (Vendor Request = 0xF)
        VR_PROM_GET_USERCODE = 0xB5, //Get Supporting Serial PROM user code
        VR_PROM_ERASE = 0xB6,        //Erase Supporting Serial PROM
        VR_PROM_NORMRST = 0xB7,      //Release condfig EEPROM as well as EEPROM (Vendor Request = 0x12)
        VR_PROM_CONFIG = 0xB8
    }

    /// <summary>
    /// Value 13 is skipped because Cut is set to 14, so Auto is 15, the same as in TransKeyMap.
    /// </summary>
    public enum MixerKeyMap { ShiftTop, FreezeTop, DSKTop, Colocate, PropTop, OFFTop, PVWTop, PGMTop, ShiftBot, FreezeBot, DSKBot, Morph, PropBot, Cut=14, Auto };
    /// <summary>
    /// Gaps at 2 to 3 and 10 to 11 keep the top and bottom rows eight apart, for example PropTop 4
    /// and PropBot 12.
    /// </summary>
    public enum DualLayerKeyMap { ShiftTop, FreezeTop, PropTop=4, OFFTop, PVWTop, PGMTop, ShiftBot, FreezeBot, PropBot=12, OFFBot, PVWBot, PGMBot };

    // #################  IUSB Controller Classes
    public enum SegmentType { Other, Segment2x8, Segment4x4, Encoder };


}
