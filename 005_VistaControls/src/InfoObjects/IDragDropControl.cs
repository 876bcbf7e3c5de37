using System.Drawing;
using FenvoRix;

namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// A control that items are dragged onto to put them on a layer: it tells where on the VI
    /// the drop is and which key frame a new layer starts with.
    /// </summary>
    public interface IDragDropControl
    {
        /// <summary>The key frame a layer dropped on this control starts with.</summary>
        KeyFrame GetDefaultKeyframe();

        /// <summary>The drop position in VI pixels; false when the control has none.</summary>
        bool GetDragDropVIPosition(out Point viPosition);
    }
}
