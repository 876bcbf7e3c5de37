using System;
using System.Collections.Generic;
using FenvoRix;
using System.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// Options for aligning layers in the system workspace.
    /// </summary>
    [Serializable]
    public class LayerAlignmentOptions
    {
        #region Protected Variables

        /// <summary>
        /// Bus we operate on.
        /// </summary>
        protected MixerBus bus = MixerBus.Program;

        /// <summary>
        /// Type of effect we're doing
        /// </summary>
        protected AlignmentEffect alignEffect;

        /// <summary>
        /// List of IDs to align
        /// </summary>
        protected List<int> layerIDs = new List<int>();

        /// <summary>
        /// Result of our vertical resize
        /// </summary>
        protected LayerAlignmentVResizing vResizeSetting;

        /// <summary>
        /// Result of the horizontal resize
        /// </summary>
        protected LayerAlignmentHResizing hResizeSetting;

        /// <summary>
        /// Size of array in CCM.
        /// </summary>
        protected Size arraySize = Size.Empty;

        /// <summary>
        /// Whether or not we're updating layerstore or not.
        /// </summary>
        protected bool updateElements;

        /// <summary>
        /// Duration of transition.
        /// </summary>
        protected int duration = 60;
        #endregion

        #region Public Properties

        /// <summary>
        /// What bus we work on.
        /// </summary>
        public MixerBus Bus
        {
            get { return bus; }
            set { bus = value; }
        }

        /// <summary>
        /// What effect we're doing.
        /// </summary>
        public AlignmentEffect AlignEffect
        {
            get { return alignEffect; }
            set { this.alignEffect = value; }
        }

        /// <summary>
        /// ID of layers.. 
        /// </summary>
        public List<int> LayerIDs
        {
            get { return layerIDs; }
            set { layerIDs = value; }
        }

        /// <summary>
        /// Our vertical re-size setting.
        /// </summary>
        public LayerAlignmentVResizing VResizeSetting
        {
            get { return vResizeSetting; }
            set { vResizeSetting = value; }
        }

        /// <summary>
        /// Our horizontal resize setting.
        /// </summary>
        public LayerAlignmentHResizing HResizeSetting
        {
            get { return hResizeSetting; }
            set { hResizeSetting = value; }
        }

        /// <summary>
        /// Our array size.
        /// </summary>
        public Size ArraySize
        {
            get { return arraySize; }
            set { arraySize = value; }
        }

        /// <summary>
        /// Whether slave layers are linked again to the aligned layers; on unless a caller turns it
        /// off.
        /// </summary>
        public bool AutoLinkSlaveLayers { get; set; } = true;

        /// <summary>
        /// Whether to update the elements, or the layer store.
        /// </summary>
        public bool UpdateElements
        {
            get { return updateElements; }
            set { updateElements = value; }
        }

        /// <summary>
        /// Duration of the transition.
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Convenience for how many layers
        /// </summary>
        public int LayerCount
        {
            // A null LayerIDs list counts as zero layers instead of throwing.
            get { return LayerIDs != null ? LayerIDs.Count : 0; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Constructs a layer alignment object.
        /// </summary>
        /// <param name="effect">Effect</param>
        /// <param name="layerIDs">The layerIDs</param>
        public LayerAlignmentOptions(AlignmentEffect effect, List<int> layerIDs, bool updateElements, int duration)
        {
            // The list is stored by reference, so later changes by the caller show up here. Bus,
            // resize settings and array size keep their defaults.
            this.layerIDs = layerIDs;
            this.alignEffect = effect;
            this.updateElements = updateElements;
            this.duration = duration;
        }

        /// <summary>
        /// Parameterless constructor used where an empty instance is needed before its properties
        /// are set.
        /// </summary>
        public LayerAlignmentOptions ()  { }

        #endregion
    }
}
