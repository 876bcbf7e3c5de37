namespace Vista.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vista.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static byte[] DefaultEdid_Spyder_Digital {
            get {
                object obj = ResourceManager.GetObject("DefaultEdid_Spyder_Digital", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] DefaultEdid_X20_Analog {
            get {
                object obj = ResourceManager.GetObject("DefaultEdid_X20_Analog", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] DefaultEdid_X20_Digital {
            get {
                object obj = ResourceManager.GetObject("DefaultEdid_X20_Digital", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string XceedCompressionLicenseKey {
            get {
                return ResourceManager.GetString("XceedCompressionLicenseKey", resourceCulture);
            }
        }
        
        internal static string XceedFileSystemLicenseKey {
            get {
                return ResourceManager.GetString("XceedFileSystemLicenseKey", resourceCulture);
            }
        }
        
        internal static string XceedZipLicenseKey {
            get {
                return ResourceManager.GetString("XceedZipLicenseKey", resourceCulture);
            }
        }
    }
}
