/*
 * Visual component whose only setup is loading the GestureBlock prefab from the gui bundle.
 */
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Interface
{
    public class GestureBlock : VisualComponent
    {
        public GestureBlock()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("gui", "GestureBlock");
        }
    }
}
