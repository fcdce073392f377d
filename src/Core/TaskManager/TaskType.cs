/*
 * Lists task kinds with None as the zero default, running up to AdsManager at six.
 */
namespace App.Core.TaskManager
{
    /// <summary>
    /// Представляет перечень задач.
    /// </summary>
    public enum TaskType
    {
        None,
        LoadSource,
        LoadContent,
        LoadTexture,
        CleanUpContent,
        SendRequest,
        AdsManager
    }
}
