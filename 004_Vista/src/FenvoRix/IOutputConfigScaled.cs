using System.Collections.Generic;

namespace FenvoRix
{
    /// <summary>An output configuration that can show pixel spaces scaled into its active area.</summary>
    public interface IOutputConfigScaled
    {
        void SetAsScaled(IEnumerable<PixelSpace> pixelSpaces);
    }
}
