/*
 * Runs a front panel with three segments. ButtonAction handles a key press by reading the
 * ButtonFunction that the last refresh stored on that button. The press either changes the shared
 * selected layer, source page or lock state, or calls the system manager. Every handled press then
 * ends with RefreshPanels. refreshPanels rebuilds all three segments from that state under
 * stateLock, with display-updated events suspended, and then passes the presentation to OnRefresh.
 * While the panel is locked, the source keys are blanked and only the unlock key acts.
 */
using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.Controller.Modules;
using Vista.Diagnostics;
using Vista.SystemManager.FrontPanel.Bindable;

namespace Vista.SystemManager.FrontPanel
{
    /// <summary>
    /// The front panel of an X20 frame: two 2x8 key segments (ports 0 and 1) and a 4x4 segment
    /// with an LCD (port 2).
    /// The 32 keys of the 2x8 segments put sources on the selected program layer, a page of 32
    /// sources at a time. The 4x4 segment selects the layer (LYR- / LYR+) and the source page
    /// (PG- / PG+), clears the program layers (CLR) and, while the panel is locked, unlocks it
    /// (UNLK, the last key); its LCD shows the selected layer, its source and the page.
    /// </summary>
    public class LEFrontPanelManager : InteractiveFrontPanel
    {
        private const int SourcePort0 = 0;
        private const int SourcePort1 = 1;
        private const int ControlPort = 2;
        private const int KeysPerSourceSegment = 16;
        /// <summary>
        /// Two 16-key segments give 32 sources per page.
        /// </summary>
        private const int SourcesPerPage = KeysPerSourceSegment * 2;
        /// <summary>Layers 0 and 1 are the backgrounds; the first mixing layer is 2.</summary>
        private const int FirstLayerID = 2;

        /// <summary>
        /// Key indexes on the 4x4 control segment.
        /// </summary>
        private const int LayerDownKey = 0;
        private const int LayerUpKey = 1;
        private const int PageDownKey = 2;
        private const int PageUpKey = 3;
        private const int ClearKey = 12;
        private const int UnlockKey = 15;

        /// <summary>
        /// Each PanelFunction is its own instance, so ButtonAction tells these keys apart by
        /// reference from each other and from the shared ButtonFunction values.
        /// </summary>
        private static readonly ButtonFunction LayerSelect = new PanelFunction();
        private static readonly ButtonFunction PageSelect = new PanelFunction();
        private static readonly ButtonFunction Unlock = new PanelFunction();

        private readonly SystemMgr sys;
        private readonly FrontPanelPresentation presentation = new FrontPanelPresentation(true);
        private readonly object stateLock = new object();
        /// <summary>
        /// May point outside the mixing layers after the layer count changes; refreshPanels moves
        /// it back through nextLayer(0).
        /// </summary>
        private int selectedLayer = FirstLayerID;
        private int sourcePage;
        private bool locked;

        /// <summary>Distinct function values for the keys only this panel has.</summary>
        private class PanelFunction : ButtonFunction
        {
        }

        public LEFrontPanelManager(SystemMgr sys)
        {
            this.sys = sys;
        }

        public bool Locked
        {
            get { return locked; }
        }

        public override void LockFrontPanel()
        {
            locked = true;
            RefreshPanels();
        }

        public void UnlockFrontPanel()
        {
            locked = false;
            RefreshPanels();
        }

        public override void ButtonAction(int portID, int buttonIndex, bool pressed)
        {
            // Key releases are ignored, and so is every key when there is no system manager.
            if (!pressed || sys == null)
                return;

            try
            {
                BindableSegment segment = presentation.GetSegment(portID);
                BindableColorButton button = segment == null ? null : segment.GetButton(buttonIndex);
                ButtonFunction function = button == null ? ButtonFunction.None : button.Function;

                // A locked panel ignores every key but UNLK, yet the panel is still refreshed
                // below.
                if (locked)
                {
                    if (function == Unlock)
                        UnlockFrontPanel();
                    return;
                }

                if (function == ButtonFunction.Source)
                {
                    // The button text is the source name that updateSourceSegment wrote, so the
                    // press acts on what the panel last showed.
                    string name = button.Text;
                    if (!string.IsNullOrEmpty(name))
                        sys.SelectSource(name, MixerBus.Program, selectedLayer);
                }
                else if (function == LayerSelect)
                {
                    lock (stateLock)
                        selectedLayer = nextLayer(buttonIndex == LayerUpKey ? 1 : -1);
                }
                else if (function == PageSelect)
                {
                    lock (stateLock)
                    {
                        int pages = pageCount();
                        // Adding pages - 1 steps back one page without a negative remainder: with
                        // 3 pages, PG- on page 0 gives (0 + 2) % 3 = 2.
                        sourcePage = (sourcePage + (buttonIndex == PageUpKey ? 1 : pages - 1)) % pages;
                    }
                }
                else if (function == ButtonFunction.Clear)
                {
                    sys.ClearAllLayers(MixerBus.Program, 0);
                }
            }
            catch (Exception ex)
            {
                // A failing call is traced as a warning and the refresh below still runs.
                TraceQueue.Trace("Exception handling front panel key: " + ex.Message, TracingLevel.Warning, this);
            }
            RefreshPanels();
        }

        protected override void refreshPanels()
        {
            if (sys == null)
                return;

            presentation.SuspendDisplayUpdatedEvent();
            try
            {
                lock (stateLock)
                {
                    // Sources may have gone since the last refresh, so a page past the end falls
                    // back to the first page.
                    if (sourcePage >= pageCount())
                        sourcePage = 0;
                    selectedLayer = nextLayer(0);

                    // With page 1, port 0 shows sources 32 to 47 and port 1 shows sources 48 to
                    // 63.
                    updateSourceSegment(presentation.GetSegment(SourcePort0), sourcePage * SourcesPerPage);
                    updateSourceSegment(presentation.GetSegment(SourcePort1), sourcePage * SourcesPerPage + KeysPerSourceSegment);
                    updateControlSegment(presentation.GetSegment(ControlPort));
                }
            }
            finally
            {
                presentation.ResumeDisplayUpdatedEvents(false);
            }
            // Raised outside the lock, after the events have been resumed.
            OnRefresh(presentation);
        }

        private void updateSourceSegment(BindableSegment segment, int firstSource)
        {
            if (segment == null)
                return;

            // The source on the selected program layer, used to highlight its key.
            Source current = sys.GetSourceOnLayer(MixerBus.Program, selectedLayer);
            int sourceCount = sys.GetSourceCount();
            segment.LcdMode = LcdDisplayMode.ButtonRule;
            for (int key = 0; key < KeysPerSourceSegment; key++)
            {
                // Keys past the last source get no source and are blanked.
                Source source = firstSource + key < sourceCount ? sys.GetSourceByIndex(firstSource + key) : null;
                if (source == null || locked)
                {
                    // Function None makes a press on a blank key do nothing.
                    segment.SetButton(key, string.Empty, FrontPanelColors.Off).Function = ButtonFunction.None;
                    continue;
                }
                // Sources are matched by name; the one on the layer is Green3 and the others are
                // Blue1.
                bool onLayer = current != null && current.Name == source.Name;
                segment.SetButton(key, source.Name, onLayer ? FrontPanelColors.Green3 : FrontPanelColors.Blue1).Function = ButtonFunction.Source;
            }
        }

        private void updateControlSegment(BindableSegment segment)
        {
            if (segment == null)
                return;

            // Cleared first so that keys from the other mode (UNLK, or the control keys) do not
            // linger.
            segment.Clear();
            segment.LcdMode = LcdDisplayMode.Segment;
            if (locked)
            {
                segment.SetButton(UnlockKey, "UNLK", FrontPanelColors.Red1).Function = Unlock;
                segment.TextLine1 = "Front panel";
                segment.TextLine2 = "locked";
                return;
            }

            segment.SetButton(LayerDownKey, "LYR-", FrontPanelColors.White).Function = LayerSelect;
            segment.SetButton(LayerUpKey, "LYR+", FrontPanelColors.White).Function = LayerSelect;
            segment.SetButton(PageDownKey, "PG-", FrontPanelColors.PageScroll).Function = PageSelect;
            segment.SetButton(PageUpKey, "PG+", FrontPanelColors.PageScroll).Function = PageSelect;
            segment.SetButton(ClearKey, "CLR", FrontPanelColors.Red2).Function = ButtonFunction.Clear;

            Source current = sys.GetSourceOnLayer(MixerBus.Program, selectedLayer);
            segment.TextLine1 = "Layer " + selectedLayer;
            segment.TextLine2 = "Src: " + (current == null ? "-" : current.Name);
            // Pages are shown counting from 1.
            segment.TextLine3 = string.Format("Page {0}/{1}", sourcePage + 1, pageCount());
            segment.TextLine4 = string.Empty;
        }

        private int pageCount()
        {
            int sources = sys.GetSourceCount();
            // Rounds up and never returns less than 1, which keeps the modulo in ButtonAction from
            // dividing by zero: 70 sources give (70 + 31) / 32 = 3 pages, and 0 sources give 1.
            return Math.Max(1, (sources + SourcesPerPage - 1) / SourcesPerPage);
        }

        /// <summary>
        /// The mixing layer step layers away from the selected one, wrapping around; with step 0
        /// the selected layer, moved onto a mixing layer when it is not one.
        /// </summary>
        private int nextLayer(int step)
        {
            int count = sys.GetLayerCount();
            // With no mixing layer, FirstLayerID is returned whatever the step.
            if (count <= FirstLayerID)
                return FirstLayerID;

            int span = count - FirstLayerID;
            // Clamps the offset of the selected layer into 0 to span - 1 before stepping.
            int index = Math.Max(0, Math.Min(span - 1, selectedLayer - FirstLayerID));
            // Example: with 6 layers, span is 4; layer 5 stepped by +1 has index 3, and (3 + 1) %
            // 4 = 0 gives layer 2.
            index = ((index + step) % span + span) % span;
            return FirstLayerID + index;
        }
    }
}
