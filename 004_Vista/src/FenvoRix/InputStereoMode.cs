namespace FenvoRix
{
   /// <summary>
   /// Off is 0. Interleaved is 5 and has no left or right variant.
   /// </summary>
   public enum InputStereoMode
   {
      Off, 
      PassiveLeft, 
      PassiveRight, 
      ActiveLeft, 
      ActiveRight,
      Interleaved,
      TwoDimensional,
      Global,
      // Frame-packed stereo formats of one input carrying both eyes.
      FrameSequential,
      SideBySide,
      TopBottom
   }
}
