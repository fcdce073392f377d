using UnityEngine;

/// <summary>
/// A mesh built in code, which particles and card borders use instead of a sprite. Nothing is
/// drawn here: it keeps the scale and vertex colour it was given.
/// </summary>
public class GeneratedMesh : MonoBehaviour
{
    public Vector3 Scale = Vector3.one;
    public Color32 ColorVerts = new Color32(255, 255, 255, 255);
}
