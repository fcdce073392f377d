using UnityEngine;

namespace App.Controller.Loader
{
    /// <summary>
    /// The game's start script on the scene object "EnterPoint". It only starts the AppLoader,
    /// which queues the whole startup.
    /// </summary>
    public class EnterPoint : MonoBehaviour
    {
        private void Start()
        {
            new AppLoader(null).Start();
        }
    }
}
