/*
 * A concrete bindable wrapper for PixelSpace, optionally around an existing instance.
 */
namespace FenvoRix.Bindable
{
    public class BindablePixelSpace : BindablePixelSpaceBase<PixelSpace>
    {
        public BindablePixelSpace() { }
        public BindablePixelSpace(PixelSpace sourceObject) { BaseObject = sourceObject; }
    }
}
