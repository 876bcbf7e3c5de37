/*
 * Attribute for classes with one setting, ShowUnmarkedProperties, which defaults to true.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager.FrontPanel
{
    #region Attributes
    [AttributeUsage(AttributeTargets.Class)]
    public class FrontPanelDetailProviderAttribute : Attribute
    {
        private bool showUnmarkedProperties = true;
        public bool ShowUnmarkedProperties
        {
            get { return this.showUnmarkedProperties; }
            set { this.showUnmarkedProperties = value; }
        }
    }
    #endregion
}
