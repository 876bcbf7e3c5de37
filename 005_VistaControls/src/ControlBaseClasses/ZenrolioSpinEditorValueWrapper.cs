/*
 * Hides the spin editor's Value with a setter that clamps assignments to Minimum and Maximum.
 */
namespace Vista.Controls.ControlBaseClasses
{
    public class ZenrolioSpinEditorValueWrapper : ZenrolioRadSpinEditor
    {
        public new decimal Value
        {
            get => base.Value;
            set
            {
                // Example: with the 0 to 65535 range, assigning 70000 stores 65535 and assigning
                // -5 stores 0.
                if (value == base.Value) return;
                if (value > Maximum)
                {
                    base.Value = Maximum;
                }
                else if (value < Minimum)
                {
                    base.Value = Minimum;
                }
                else
                    base.Value = value;
            }
        }
    }
}
