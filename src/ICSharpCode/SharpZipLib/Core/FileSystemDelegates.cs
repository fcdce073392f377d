/*
 * Declares four scan callback signatures: failure handlers for directories and files taking
 * ScanFailureEventArgs, plus directory and file processors.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public delegate void DirectoryFailureDelegate(object sender, ScanFailureEventArgs e);

    public delegate void FileFailureDelegate(object sender, ScanFailureEventArgs e);

    public delegate void ProcessDirectoryDelegate(object Sender, DirectoryEventArgs e);

    public delegate void ProcessFileDelegate(object sender, ScanEventArgs e);
}
