// Stands in for 2D Toolkit's camera, UI mask and sprite animator components. Nothing is drawn or animated:
// the camera is pixel-perfect (zoom 1), the mask keeps its size.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor
    {
        get { return 1f; }
    }
}

public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(1, 1);

    public void Build()
    {
    }

    public void ReshapeBounds()
    {
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    public void UpdateAnimation(float deltaTime)
    {
    }
}
