//------------------------------------------------------------------------------
// Settings of the X20 framework updater (Settings.settings); the values are read from
// X20FrameworkUpdater.exe.config (App.config), and the defaults below apply when it has none.
//------------------------------------------------------------------------------

namespace X20FrameworkUpdater.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>Framework installer, in the updater's folder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("dotNetFx40_Full_x86_x64.exe")]
        public string FrameworkFileName {
            get {
                return ((string)(this["FrameworkFileName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/q /norestart")]
        public string FrameworkInstallArgs {
            get {
                return ((string)(this["FrameworkInstallArgs"]));
            }
        }

        /// <summary>Minutes the front panel counts down while the framework installs.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int FrameworkInstallMinutes {
            get {
                return ((int)(this["FrameworkInstallMinutes"]));
            }
        }

        /// <summary>Folder the "Version *.zip" updates are copied to for VistaUpdater.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("c:\\applications\\newupdate")]
        public string NewUpdateDirectory {
            get {
                return ((string)(this["NewUpdateDirectory"]));
            }
        }

        /// <summary>Zip of replacement files, in the updater's folder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ReplacementFiles.zip")]
        public string ReplacementFilesName {
            get {
                return ((string)(this["ReplacementFilesName"]));
            }
        }
    }
}
