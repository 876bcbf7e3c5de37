namespace FenvoRix
{
    /// <summary>
    /// The indexes of BlendEdge.GetBlendControl and SetBlendControl: the width and mid position
    /// controls of a Bezier or Velocity blend, and the gamma of a Gamma blend.
    /// </summary>
    public static class BlendControlType
    {
        public const int Width = 0;
        public const int MidPosition = 1;
        public const int Gamma = 2;
    }
}
