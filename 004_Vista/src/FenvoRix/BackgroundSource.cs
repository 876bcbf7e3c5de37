using System;

namespace FenvoRix
{
    /// <summary>A live source shown as background content of its pixel space.</summary>
    [Serializable]
    public class BackgroundSource : BackgroundContent
    {
    }
}
