/*
 * Decides through a single boolean test whether a name passes.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public interface IScanFilter
    {
        bool IsMatch(string name);
    }
}
