/*
 * Maps file and directory names through two separate transform methods.
 */
namespace ICSharpCode.SharpZipLib.Core
{
    public interface INameTransform
    {
        string TransformFile(string name);

        string TransformDirectory(string name);
    }
}
