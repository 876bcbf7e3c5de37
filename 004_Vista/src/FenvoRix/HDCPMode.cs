namespace FenvoRix
{
   /// <summary>
   /// Enabled is 0, so an unassigned HDCPMode field reads as Enabled, not Disabled.
   /// </summary>
   public enum HDCPMode
   {
      /// <summary>
      /// Enable the input to require HDCP-encrypted content.
      /// </summary>
      Enabled,
      /// <summary>
      /// Disable the input's requirement for HDCP-encrypted content.
      /// </summary>
      Disabled,
      /// <summary>
      /// Enable the input for HDCP engineering test mode.
      /// </summary>
      EngineeringTestMode
   }
}
