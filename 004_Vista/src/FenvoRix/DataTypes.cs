using System;

namespace FenvoRix
{
   /// <summary>
   /// Each member is one bit. RegisterListTypes combines eight of them into 0x8B4D, and All sets
   /// every bit up to 0x8000.
   /// </summary>
   [Flags]
   public enum DataTypes
   {
      None = 0x0,
      Sources = 0x1,
      BasicPresets = 0x2,
      Treatments = 0x4,
      Stills = 0x8,
      FrameConfigs = 0x10,
      Effects = 0x20,
      PlayItems = 0x40,
      InputConfigs = 0x80,
      CommandKeys = 0x100,
      FunctionKeys = 0x200,
      Routers = 0x400,
      ConsoleLayouts = 0x800,
      OutputConfigs = 0x1000,
      PixelSpaces = 0x2000,
      DDRs = 0x4000,
      Devices = 0x8000,
      RegisterListTypes = Sources | Treatments | Stills | PlayItems | CommandKeys | FunctionKeys | ConsoleLayouts | Devices,
      All = 0xFFFF,
      Codecs = 0x10000,
      BackgroundContentAdded = 0x20000,
      BackgroundContentReplaced = 0x40000,
      PixelSpace = PixelSpaces,
   }
}
