/*
 * Keeps the EDID Manager's working settings in one mutable instance reached through Global, which
 * callers can also replace as a whole.
 */
using System;
using FenvoRix;
using Vista.SystemManager;
using System.Windows;
using Vista.Controls.EdidManager.Spyder.MainPanels;

namespace Vista.Controls.EdidManager.Spyder
{
    /// <summary>
    /// Holds the global state of the EDID Manager utility
    /// </summary>
    public class EdidManagerState
    {
        private static EdidManagerState global = new EdidManagerState();
        
        /// <summary>
        /// Singleton, global state
        /// </summary>
        public static EdidManagerState Global
        {
            get { return EdidManagerState.global; }
            set { EdidManagerState.global = value; }
        }

        public bool ShowEDIDEditor;

        public bool FactoryEdidLoaded
        {
            // Recomputed on each read by comparing with the factory default, so it follows any
            // later change to LoadedEdid.
            get { return (FenvoRix.SpyderEdidData.FactoryDefault).Equals(LoadedEdid); }
        }

        public EdidOperation MainOperation;
        public OutputDescription Output = new OutputDescription();

        public EdidData LoadedEdid;
        public string SaveFileName = String.Empty;
        public bool SkipConnectionCheck = false;
        public bool Errors = false;
    }
}
