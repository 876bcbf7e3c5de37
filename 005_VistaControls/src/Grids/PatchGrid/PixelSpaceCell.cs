using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;

using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;

using Vista.Extensions;
using Vista.Drawing;
using Vista.Net;
using SourceLibrary.Drawing;
using ContentAlignment = SourceLibrary.Drawing.ContentAlignment;


namespace Vista.Controls.Grids.PatchGrid
{
    /// <summary>
    /// Grid cell for a pixel space tile. It also keeps the PixelSpace object it was last given.
    /// </summary>
    public class PixelSpaceCell : InfoCell
    {
        public PixelSpace PixelSpace
        {
            get
            {
                return pixelSpace;
            }
        }
        private PixelSpace pixelSpace = null;

        #region Constructors

        /// <summary>
        /// Construct a cell from an Info.
        /// </summary>
        /// <param name="info"></param>
        public PixelSpaceCell(PixelSpaceInfo info, PixelSpaceVisualModel visualModel)
            : base(info, visualModel)
        {
            this.VisualModel = visualModel;
        }

        #endregion

        #region Modifiers

        /// <summary>
        /// Set the parent to update MixEffect tooltips. Or any other time we need this object.
        /// </summary>
        /// <param name="pixelSpace"></param>
        public void SetPixelSpace(PixelSpace pixelSpace)
        {
            // Throws if the argument is null. The cell repaints only when the pixel space actually
            // changes, which avoids redrawing the grid for repeated identical updates.
            if (!pixelSpace.Equals(this.pixelSpace))
            {
                this.pixelSpace = pixelSpace;
                Invalidate();
            }
        }

        #endregion
    }
}
