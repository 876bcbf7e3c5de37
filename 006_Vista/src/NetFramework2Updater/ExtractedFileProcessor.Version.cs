namespace NetFramework2Updater {
  public partial class ExtractedFileProcessor {
    /// <summary>
    /// The ProductVersion of a file, or null; read by the X20 framework updater's
    /// ExtractedFileProcessor (002), whose file this project compiles too.
    /// </summary>
    public static string GetVersion(string fileName) {
      return X20FrameworkUpdater.ExtractedFileProcessor.GetVersion(fileName);
    }
  }
}
