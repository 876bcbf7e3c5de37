/*
 * A data-less InfoBase entry with an empty name and -1.
 */
using System;

namespace Vista.Controls
{
    [Serializable]
    public class FailedToConfigureInfo : InfoBase
    {
        public FailedToConfigureInfo() : base(String.Empty, -1)
        {
        }
    }
}
