using App.Core.EventManager;
using UnityEngine;

namespace App.Core.FrameManager
{
    /// <summary>
    /// Added by FrameCreator.Init. Unity's FixedUpdate and Update calls drive the FrameCreator
    /// lists.
    /// </summary>
    public class FrameCreatorScript: MonoBehaviour
    {
		private int _counter;

		// Вызов действий с охватом FixedUpdate
		private void FixedUpdate()
        {
			FrameCreator.CreateFixed();
        }

		// Вызов дейсвий с охватом Update
		private void Update()
        {
			FrameCreator.CreatePermanent();
        }
	}
}
