using System;
using System.Collections.Generic;

namespace FenvoRix
{
    /// <summary>
    /// A live source shown as background content of its pixel space, fed by the inputs in
    /// BackgroundInputs, keyed by input ID (see DrawingData.GetInputIDs).
    /// </summary>
    [Serializable]
    public class BackgroundSource : BackgroundContent
    {
        public SortedList<int, BackgroundSourceInput> BackgroundInputs = new SortedList<int, BackgroundSourceInput>();
    }
}
