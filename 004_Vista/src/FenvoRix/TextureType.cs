namespace FenvoRix
{
    /// <summary>
    /// The built-in border textures. Each value names an embedded image
    /// "Vista.Resources.Textures.{name}.jpg" (see TextureTypeHelper); a keyframe sends its value
    /// as one byte.
    /// </summary>
    public enum TextureType : byte
    {
    }
}
