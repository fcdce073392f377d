/*
 * Member values are explicit and sparse, from Stored at zero to WinZipAES at 99.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
    public enum CompressionMethod
    {
        Stored = 0,
        Deflated = 8,
        Deflate64 = 9,
        BZip2 = 11,
        WinZipAES = 99
    }
}
