using System;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket
{
    /// <summary>
    /// current seen states for iosubsystem:
    /// ------------------------------------
    /// READING_BACKUP, UPDATING_BACKUP, BACKUP_UPDATE_COMPLETE, BACKUP_UPDATE_FAIL
    /// READING_MAIN, UPDATING_MAIN, MAIN_UPDATE_COMPLETE, MAIN_UPDATE_FAIL
    /// READING_OPBIT, UPDATING_OPBIT, OPBIT_UPDATE_COMPLETE, OPBIT_UPDATE_FAIL
    /// READING_BACKUP, UPDATING_BACKUP, BACKUP_UPDATE_COMPLETE, BACKUP_UPDATE_FAIL
    /// COPYING_MAIN_TO_BACKUP, COPY_COMPLETE, COPY_FAIL
    /// ------------------------------------
    /// WRITING_CPLD, CPLD_UPDATE_COMPLETE, CPLD_UPDATE_FAIL
    /// ------------------------------------
    /// WRITING_POWER, POWER_UPDATE_COMPLETE, POWER_UPDATE_FAIL
    /// ------------------------------------
    /// </summary>
    [Flags]
    public enum CricketUpdateTarget : int
    {
        None = 0,
        MainFlash = 1,
        BackupFlash = 2,
        CPLD = 4,
        PowerChip = 8,
        /// <summary>
        /// FullSystem and Any are both 0xFF, so they are indistinguishable. The four targets
        /// together make only 0x0F, so (x &amp; Any) == Any fails for them.
        /// </summary>
        FullSystem = 0xFF,
        Any = 0xFF


    }
    /// <summary>
    /// Busy at 1 puts every later code one above the matching SpiderUpdaterError code.
    /// </summary>
    public enum CricketUpdaterError { Success, Busy, NoChannelToUpdate, FileNotFound, EraseError, ProgrammingError, VerifyError }
    public enum CricketFlashMapListingType { MainFlash, BackupFlash, OptionBits, CPLD }
    public enum CricketSlotType { Input, Output }
    /// <summary>
    /// FRC ports are 0 to 7, the IP ports step by two from 8, and XP is 14.
    /// </summary>
    public enum CricketInputPorts { FRC_0, FRC_1, FRC_2, FRC_3, FRC_4, FRC_5, FRC_6, FRC_7, IP_0 = 8, IP_1 = 10, IP_2 = 12, XP = 14 }
    public enum CricketOutputPorts { OP_0, OP_1, OP_2, OP_3, OP_4, OP_5, OP_6, OP_7, VIC = 8, CP = 10 }
}
