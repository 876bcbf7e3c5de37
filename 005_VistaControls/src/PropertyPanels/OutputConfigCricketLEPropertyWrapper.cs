/*
 * Exposes an OutputConfigCricketLE's settings as public properties, so that an editor working on
 * this wrapper reads and writes the underlying output configuration directly. The constructor
 * hands the same object both to the base wrapper and to a local typed field. Each property here
 * simply forwards its get and set to the field, with no validation or caching, so changes take
 * effect on the wrapped object immediately.
 */
using System.Drawing;
using FenvoRix;

namespace Vista.Controls.PropertyPanels
{
    public class OutputConfigCricketLEPropertyWrapper : OutputConfigPropertyWrapper
    {
        /// <summary>
        /// Kept with its concrete type so the properties below can reach OutputConfigCricketLE
        /// members without casting; it is never reassigned after construction.
        /// </summary>
        OutputConfigCricketLE oc;

        public OutputConfigCricketLEPropertyWrapper(OutputConfigCricketLE oc)
            : base(oc)
        {
            this.oc = oc;
        }

        /// <summary>
        /// Every property in this class carries the same Category attribute, so a property grid
        /// lists them together in one section.
        /// </summary>
        [System.ComponentModel.Category("X20 Output Properties")]
        public bool AnalogEnabled
        {
            get
            {
                return oc.AnalogEnabled;
            }
            set
            {
                oc.AnalogEnabled = value;
            }
        }

        [System.ComponentModel.Category("X20 Output Properties")]
        public bool AllowFrameLock
        {
            get
            {
                return oc.AllowFrameLock;
            }
            set
            {
                oc.AllowFrameLock = value;
            }
        }

        [System.ComponentModel.Category("X20 Output Properties")]
        public bool StereoInvertEyes
        {
            get
            {
                return oc.StereoInvertEyes;
            }
            set
            {
                oc.StereoInvertEyes = value;
            }
        }

        /// <summary>
        /// Any int value is passed straight through; no range is enforced at this level.
        /// </summary>
        [System.ComponentModel.Category("X20 Output Properties")]
        public int GenlockHOffset
        {
            get
            {
                return oc.GenlockHOffset;
            }
            set
            {
                oc.GenlockHOffset = value;
            }
        }

        [System.ComponentModel.Category("X20 Output Properties")]
        public int GenlockVOffset
        {
            get
            {
                return oc.GenlockVOffset;
            }
            set
            {
                oc.GenlockVOffset = value;
            }
        }

        [System.ComponentModel.Category("X20 Output Properties")]
        public RotationMode Rotation
        {
            get
            {
                return oc.Rotation;
            }
            set
            {
                oc.Rotation = value;
            }
        }

        /// <summary>
        /// Rectangle is a value type, so the getter returns a copy: changing X or Width on that
        /// copy never reaches oc, and a new rectangle must be assigned through the setter.
        /// </summary>
        [System.ComponentModel.Category("X20 Output Properties")]
        public Rectangle SourceMonSourceRect
        {
            get
            {
                return oc.SourceMonSourceRect;
            }
            set
            {
                oc.SourceMonSourceRect = value;
            }
        }

        /// <summary>
        /// Same copy rule as SourceMonSourceRect: only assigning a whole rectangle updates oc.
        /// </summary>
        [System.ComponentModel.Category("X20 Output Properties")]
        public Rectangle SourceMonDestRect
        {
            get
            {
                return oc.SourceMonDestRect;
            }
            set
            {
                oc.SourceMonDestRect = value;
            }
        }

    }
}
