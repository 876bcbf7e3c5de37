using System;

namespace Vista.Controls
{
    /// <summary>
    /// Asks the property panel to show the user options; it carries no data.
    /// </summary>
    [Serializable]
    public class UserOptionsInfo : InfoBase
    {
        public UserOptionsInfo() : base(String.Empty, -1)
        {
        }
    }
}
