/*
 * Exposes a Source's name and an InputConfig's settings as one flat set of editable properties.
 * Each getter and setter forwards straight to the wrapped object and adds no state or validation
 * of its own. The Category attributes group the members under "Source" and "Input Config" headings
 * for designers such as a property grid.
 */
using System.ComponentModel;
using System.Drawing;
using FenvoRix;
using FenvoRix;
using ColorLevelsData = FenvoRix.ColorLevelsData;
using KeyerMode = FenvoRix.KeyerMode;
using StereoFirstEye = FenvoRix.StereoFirstEye;


namespace Vista.Controls.PropertyPanels
{
	public class LayerPanelPropertyWrapper
	{
		/// <summary>
		/// This field is never null-checked, so ic must be non-null or every Input Config property
		/// throws NullReferenceException on read or write.
		/// </summary>
		private readonly InputConfig _ic;
        /// <summary>
        /// This field may be null, and only SourceName touches it and guards for that.
        /// </summary>
        private readonly Source _source;

        public LayerPanelPropertyWrapper(InputConfig ic, Source source)
        {
            _source = source;
            _ic = ic;
        }

        [Category("Source")]
        public string SourceName
        {
            // With no source, the name reads as null.
            get=>_source?.Name;
            set
            {
                // Writes are dropped silently when there is no source, so an edit appears to take
                // but is lost.
                if (_source != null) _source.Name = value;
            }
        }

        [Category("Input Config")]
		public string InputConfigName
        {
			get=>_ic.Name;
            set=>_ic.Name = value;
        }

		[Category("Input Config")]
        public float Gamma
        {
			get=>_ic.Gamma;
			set=>_ic.Gamma = value;
		}

		[Category("Input Config")]
		public ColorLevelsData Levels 
		{
			get => _ic.Levels;
			set => _ic.Levels = value;
		}

        [Category("Input Config")]
		public KeyerMode KeyerMode
        {
			get => _ic.KeyerMode;
			set => _ic.KeyerMode = value;
		}

        [Category("Input Config")]
		public Color KeyColor
        {
			get => _ic.KeyColor;
			set => _ic.KeyColor = value;
		}

        [Category("Input Config")]
        public byte KeyRedWindow
        {
			// The byte type alone bounds each window value to 0–255, and the same holds for the
			// green and blue windows.
			get => _ic.KeyRedWindow;
			set => _ic.KeyRedWindow = value;
		}

        [Category("Input Config")]
        public byte KeyGreenWindow 
        {
			get => _ic.KeyGreenWindow;
			set => _ic.KeyGreenWindow = value;
		}

        [Category("Input Config")]
        public byte KeyBlueWindow  
        {
			get => _ic.KeyBlueWindow;
			set => _ic.KeyBlueWindow = value;
		}

        [Category("Input Config")]
        public ushort KeyColorGain  
        {
			// The ushort type limits the gain and clip values to 0–65535, and nothing else checks
			// them here.
			get => _ic.KeyColorGain;
			set => _ic.KeyColorGain = value;
		}

        [Category("Input Config")]
        public ushort KeyGain  
        {
			get => _ic.KeyGain;
			set => _ic.KeyGain = value;
		}

        [Category("Input Config")]
        public ushort KeyClip  
        {
			get => _ic.KeyClip;
			set => _ic.KeyClip = value;
		}

        [Category("Input Config")]
		public bool UseAlternateInputSync
		{
			// This property is shown under a shorter name and reads and writes the InputConfig's
			// alternate synchronization flag directly.
			get => _ic.UseAlternateInputSyncronizationMethod;
			set => _ic.UseAlternateInputSyncronizationMethod = value;
		}
		
        [Category("Input Config")]
		public InputStereoMode StereoMode
		{
			get => _ic.StereoMode;
			set => _ic.StereoMode = value;
		}

        [Category("Input Config")]
        public StereoFirstEye StereoFirstEye
        {
			get => _ic.StereoFirstEye;
			set => _ic.StereoFirstEye = value;
		}
		
        [Category("Input Config")]
		public bool StereoInvertEyes
		{
			get => _ic.StereoInvertEyes;
			set => _ic.StereoInvertEyes = value;
		}

		[Category("Input Config")]
		public bool AutoResetStereoSignal
		{
			get => _ic.AutoResetStereoSignal;
			set => _ic.AutoResetStereoSignal = value;
		}

		[Category("Input Config")]
		public bool GenerateStereoSyncWhenMissing
		{
			get => _ic.GenerateStereoSyncWhenMissing;
			set => _ic.GenerateStereoSyncWhenMissing = value;
		}

        [Category("Input Config")]
        public int StereoElevation
        {
			// This is a plain int with no range check, so any value, negative included, passes
			// through unchanged.
			get => _ic.StereoElevation;
			set => _ic.StereoElevation = value;
		}
	}
}
