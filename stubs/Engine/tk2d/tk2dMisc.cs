// Stands in for 2D Toolkit's camera, UI mask and sprite animator components, and for the meshes it builds.
// Nothing is drawn or animated: the camera is pixel-perfect (zoom 1); the mask's mesh takes its size.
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

    private void Awake()
    {
        Build();
    }

    public void Build()
    {
        tk2dMesh.SetQuad(gameObject, size.x, size.y);
    }

    public void ReshapeBounds()
    {
        Build();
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

    /// <summary>
    /// Art is blank here: a clip has one frame, the sprite of the clip's name.
    /// </summary>
    public void Play(string name)
    {
        GetComponent<tk2dBaseSprite>().SetSprite(name);
    }
}

internal static class tk2dMesh
{
    /// <summary>
    /// Gives the object a renderer (with a material) if it has none, and a new quad mesh of that size
    /// centred on it, so its renderer's bounds and vertices measure it.
    /// </summary>
    internal static void SetQuad(GameObject go, float width, float height)
    {
        if (go.GetComponent<Renderer>() == null)
        {
            go.AddComponent<Renderer>().sharedMaterial = new Material();
        }
        MeshFilter filter = go.GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = go.AddComponent<MeshFilter>();
        }
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[]
        {
            new Vector3(-width / 2, -height / 2, 0), new Vector3(width / 2, -height / 2, 0),
            new Vector3(-width / 2, height / 2, 0), new Vector3(width / 2, height / 2, 0)
        };
        filter.sharedMesh = mesh;
    }
}
