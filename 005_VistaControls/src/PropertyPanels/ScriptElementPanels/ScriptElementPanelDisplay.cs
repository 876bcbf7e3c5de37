/*
 * Picks the property panel to show for a script element and keeps one panel per element type.
 * OnInfoBaseChanging hands the info to showPropertyPage. getPropertyPanel reads the script through
 * smc for the current access type, keeping it in the script field after the first success, and
 * finds the element at the info's start cue and layer. The element's type then selects a panel
 * from the propertyPanels cache, keyed by the type's name, or a newly built one.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;
using Vista.Controls;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
    public class ScriptElementPanelDisplay : PropertyPanelDisplay
    {
        #region Constructors

        public ScriptElementPanelDisplay() 
        {
            InitializeComponent();

            ShowNaviagionButtons = false;
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Nothing is built ahead of time: each panel is created the first time its element type is
        /// requested, in getScriptElementPanel.
        /// </summary>
        protected override void preCachePanelsOnStartup()
        {
        }

        #endregion

        #region Protected Overrides

        protected override void OnInfoBaseChanging(InfoBase info)
        {
            showPropertyPage(info);
        }

        protected override PropertyPanelBase getPropertyPanel(InfoBase infoBase)
        {
            
            // Any info that is not a ScriptElementBaseInfo gets no panel.
            if ( infoBase is ScriptElementBaseInfo == false )
            {
                return null;
            }

            ScriptElementBaseInfo elementBaseInfo = infoBase as ScriptElementBaseInfo;

            // Stays None when no element sits at the given cue and layer, so the lookup then uses
            // the key "None".
            ElementType elementType = ElementType.None;

            // Get the script element from the script
            if (script == null)
            {
                // Only fetched while the field is still null, so a failed fetch is tried again on
                // the next call.
                script = smc.GetViewScript(smc.CurrentAccessType);
            }
            if (script != null)
            {
                ElementBase scriptElement = script.GetElement(elementBaseInfo.StartCue, elementBaseInfo.StartLayer);
                if (scriptElement != null)
                {
                    elementType = scriptElement.Type;
                }
                
                // Runs even when no element was found, so an empty position still goes through the
                // panel lookup with None.
                return getScriptElementPanel(elementType);
            }
            else
            {
                TraceQueue.Trace( "Failed to get script", Vista.Diagnostics.TracingLevel.Critical, this );
            }

            return null;
        }
        

        #endregion

        #region Private Methods

        private PropertyPanelBase getScriptElementPanel(ElementType elementType)
        {
            // The cache key is the enum name, for example ElementType.Mixer gives "Mixer".
            string key = elementType.ToString();

            if (propertyPanels.ContainsKey(key))
            {
                PropertyPanelBase panel = propertyPanels[key];

                // A cached panel that has not been started is initialized again before it is
                // returned.
                if (panel.IsStarted == false)
                {
                    initializeAndAddPanelToCache(panel, key);
                }
                return panel;
            }
            else
            {
                PropertyPanelBase newPanel = null;

                // For None or any type not listed below, newPanel stays null when it is passed on
                // under that key.
                if (elementType == ElementType.Source)
                {
                    newPanel = new SourceElementPropertiesPanel();
                }
                else if (elementType == ElementType.InputArray)
                {
                    newPanel = new InputArrayElementPanel();
                }
                else if (elementType == ElementType.Mixer)
                {
                    newPanel = new MixerElementPropertiesPanel();
                }
                else if (elementType == ElementType.Still)
                {
                    newPanel = new StillElementPropertiesPanel();
                }
                else if (elementType == ElementType.Off)
                {
                    newPanel = new OffElementPanel();
                }

                return initializeAndAddPanelToCache(newPanel, key);
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScriptElementPanelDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScriptElementPanelDisplay";
            this.Size = new System.Drawing.Size(173, 469);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
