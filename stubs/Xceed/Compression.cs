// Stand-in for Xceed.Compression (Xceed Zip for .NET), written from this project's calls only:
// the licence holder and the compression level the callers set. No compression is done here;
// Xceed.Zip.ZipArchive hands the level on to SharpZipLib.
namespace Xceed.Compression
{
    /// <summary>Holds the licence key the callers set; the stand-in needs none.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>Deflate level, 0 (store) to 9 (smallest).</summary>
    public enum CompressionLevel
    {
        Level9 = 9,
    }
}
