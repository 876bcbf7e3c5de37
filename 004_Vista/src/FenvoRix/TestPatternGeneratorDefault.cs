namespace FenvoRix
{
    /// <summary>
    /// Pairs a saved test pattern default with its category and name so the three travel together.
    /// </summary>
    public class TestPatternGeneratorDefault
    {
        #region Properties

        /// <summary>
        /// Reference to the actual test pattern being saved.
        /// </summary>
        public TestPatternDefaults Default;

        /// <summary>
        /// The category of waveform.
        /// </summary>
        public TestPatternDefaultCategory Category;
        /// <summary>
        /// Name of our specific waveform.
        /// </summary>
        public string Name;

        #endregion

        #region Methods

        /// <summary>
        /// Stores the references as given; no copy is made and null arguments are accepted.
        /// </summary>
        public TestPatternGeneratorDefault(TestPatternDefaults def,
            TestPatternDefaultCategory cat,
            string name)
        {
            Category = cat;
            Name = name;
            Default = def;
        }

        #endregion
    }
}
