/*
 * Reads operator messages from the WpfControls.Resources.StringResources resource set. Each lookup
 * uses Culture, or the current UI culture while Culture is null.
 */
namespace WpfControls.Resources
{
    /// <summary>Messages shown to the operator, read from StringResources.resx.</summary>
    public class StringResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first use and reused after that.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("WpfControls.Resources.StringResources", typeof(StringResources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string IncorrectPassword => ResourceManager.GetString("IncorrectPassword", Culture);
    }
}
