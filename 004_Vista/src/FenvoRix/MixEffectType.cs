namespace FenvoRix
{
   /// <summary>
   /// The kinds of mix effect the controls tell apart: layers can select a Normal or FadeToBlack
   /// one, a Background one mixes a pixel space's background contents (BackGround is the same
   /// member), a BackgroundGenerator makes backgrounds, Mix ones are what mix effect script
   /// elements run, Ppme marks a frame with a program/preview mix effect, and Primary and AuxBus
   /// are the two roles a mix effect panel swaps between.
   /// </summary>
   public enum MixEffectType
   {
      Normal,
      FadeToBlack,
      Mix,
      Ppme,
      Background,
      BackGround = Background,
      BackgroundGenerator,
      Primary,
      AuxBus
   }
}
