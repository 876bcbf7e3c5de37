namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// A name for saving a test pattern to the still list that no image in the image folder
        /// uses yet.
        /// </summary>
        public string GetSuggestedTestPatternFileName(AccessType t)
        {
            return GetUniqueImageName(t, "TestPattern.png");
        }
    }
}
