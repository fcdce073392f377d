/*
 * Checks that AlphaMeshColliderCopyColliderEnabled on a child takes the parent's BoxCollider as
 * mReferenceCollider and, once a frame runs, sets the sibling MeshCollider's enabled flag to match
 * it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class AlphaMeshColliderCopyColliderEnabledTests
    {
        [Fact]
        public void MeshColliderFollowsTheParentsBoxColliderEachFrame()
        {
            var parent = new GameObject("AlphaMeshParent");
            var box = parent.AddComponent<BoxCollider>();
            var child = new GameObject("AlphaMeshChild");
            child.transform.parent = parent.transform;
            var mesh = child.AddComponent<MeshCollider>();
            var copier = child.AddComponent<AlphaMeshColliderCopyColliderEnabled>();

            // A new MeshCollider starts enabled, so finding it false after one frame shows the
            // flag was copied, not left at its default.
            box.enabled = false;
            PlayerLoop.RunFrame();
            Assert.Same(box, copier.mReferenceCollider);
            Assert.False(mesh.enabled);

            // Turning the box back on shows the copy works both ways on later frames.
            box.enabled = true;
            PlayerLoop.RunFrame();
            Assert.True(mesh.enabled);
            Object.DestroyImmediate(parent);
        }
    }
}
