/*
 * Shows help text for whatever info object the user clicks. UserPropertyInfoClicked passes the
 * object's runtime type to updateFlowDocument. That method loads an embedded RTF resource named
 * after the type into the text box on the UI thread. Shutdown clears the display by passing null,
 * and the last loaded type is remembered so that clicks on the same type skip reloading.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using Vista.Drawing;
using Vista.Net;
using System.Windows;
using Vista.SystemManager.Net;

namespace Vista.Controls.DynamicHelp
{
    public partial class DynamicHelpDisplay : UserControl, IControlPropertyInfoConsumer, IControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Type whose help was last loaded; it is compared on each call to skip reloading the same
        /// document.
        /// </summary>
        Type lastInfoType;

        public DynamicHelpDisplay()
        {
            InitializeComponent();
        }

        protected void updateFlowDocument(Type infoObjectType)
        {
            // Runs synchronously on the control's dispatcher thread, because the text box may only
            // be changed there.
            Dispatcher.Invoke(new System.Threading.ThreadStart(() =>
            {
                if (infoObjectType == null)
                {
                    textBox.Document = new FlowDocument();
                }
                else
                {
                    if (infoObjectType == lastInfoType)
                    {
                        return;
                    }

                    lastInfoType = infoObjectType;
                    FlowDocument document = new FlowDocument();
                    var assembly = Assembly.GetExecutingAssembly();
                    // Only the short type name is used, so a type Foo maps to
                    // Vista.Controls.DynamicHelp.Foo.rtf whatever its namespace.
                    var expected = $"Vista.Controls.DynamicHelp.{infoObjectType.Name}.rtf";
                    // Matching ignores case, and the first match wins.
                    var nm = assembly.GetManifestResourceNames().FirstOrDefault(name => String.Compare(expected, name, true) == 0);
                    // With no matching resource, an empty document is shown.
                    if (nm != null)
                    {
                        var stream = assembly.GetManifestResourceStream(nm);
                        TextRange range = new TextRange(document.ContentStart, document.ContentEnd);
                        range.Load(stream, System.Windows.DataFormats.Rtf);
                    }
                    textBox.Document = document;
                }
            }));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void UserPropertyInfoClicked(InfoBase info)
        {
            // A null info is ignored, so the current help stays on screen.
            if (info != null) updateFlowDocument(info.GetType());
        }

        public void Startup(SystemMgrClient smc)
        {
        }

        public void Shutdown()
        {
            updateFlowDocument(null);
        }

    }
}
