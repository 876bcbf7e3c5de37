using System;
using System.Collections.Generic;
using FenvoRix;

namespace Vista.Controls
{
    /// <summary>
    /// The layers the user has selected, on the bus they were picked from. The first selected
    /// layer is the one the info stands for (LayerID, ID and Index); an empty selection gives -1.
    /// Source is the name of the source patched to that layer, as the grid last showed it.
    /// </summary>
    [Serializable]
    public class LayerSelectionInfo : InfoBase
    {
        private readonly List<int> selectedLayers;

        public MixerBus Bus { get; set; }

        public string Source { get; set; } = string.Empty;

        public LayerSelectionInfo(int layerID) : this(new int[] { layerID })
        {
        }

        public LayerSelectionInfo(int[] selectedLayers)
            : base(String.Empty, selectedLayers != null && selectedLayers.Length > 0 ? selectedLayers[0] : -1)
        {
            this.selectedLayers = new List<int>(selectedLayers ?? Array.Empty<int>());
        }

        public LayerSelectionInfo(IEnumerable<int> selectedLayers)
            : this(selectedLayers == null ? null : new List<int>(selectedLayers).ToArray())
        {
        }

        public List<int> SelectedLayers
        {
            get { return selectedLayers; }
        }

        public int LayerID
        {
            get { return ID; }
        }
    }
}
