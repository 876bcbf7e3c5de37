using System;
using FenvoRix;
using Vista.Drawing;
using FenvoRix;
using Vista.Controls.Grids.PatchGrid;
using Vista.Net;
using Vista.Drawing;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using System.Windows.Forms;
using SourceLibrary.Drawing;

namespace Vista.Controls.Grids.SystemConfigGrid
{
    /// <summary>
    /// The rows of the system config page all have their info object derived from 
    /// the base info class.
    /// </summary>
    [System.Serializable]
    public class RouterInputInfo : InfoBase
    {
        /// <summary>
        /// The label is one-based while the stored index stays zero-based, so index 0 shows as
        /// "Input 1".
        /// </summary>
        public RouterInputInfo(int index) : base("Input " + (index + 1).ToString(), index) { }
    }

    [System.Serializable]
    public class RouterOutputInfo : InfoBase
    {
        /// <summary>
        /// Same numbering as the input rows: index 4 is labelled "Output 5".
        /// </summary>
        public RouterOutputInfo(int index) : base("Output " + (index + 1).ToString(), index) { }
    }

}//namespace Vista.Controls.Grids.SystemConfigGrid
