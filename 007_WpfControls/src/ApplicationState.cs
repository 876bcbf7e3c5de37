using System;
using System.ComponentModel;
using System.Windows;

namespace WpfControls
{
    /// <summary>
    /// This is a singleton for managing application state.
    /// </summary>
    public class ApplicationState
    {
        #region Constructor

        /// <summary>
        /// Static constructor.
        /// </summary>
        static ApplicationState()
        {
            Global = new ApplicationState();
            // Every process starts in CricketURS. Other environments must set Environment, which
            // ThumbnailPathConverter reads on each conversion to choose its image folder.
            Global.Environment = EnvironmentType.CricketURS;
        }

        /// <summary>
        /// Disable default constructor.
        /// </summary>
        protected ApplicationState()
        {
        }

        #endregion Constructor

        /// <summary>
        /// Gets or sets the global instance.
        /// </summary>
        public static ApplicationState Global { get; private set; }

        /// <summary>
        /// To indicate if the code (e.g. of a constructor) is executed in the designer.
        /// </summary>
        public bool InDesignMode { get { return (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue; } }

        /// <summary>
        /// Debug always returns false.
        /// </summary>
        public bool Debug { get { return false; } }

        public EnvironmentType Environment { get; set; }

    }

}
