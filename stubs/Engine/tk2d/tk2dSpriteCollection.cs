// Stands in for 2D Toolkit's sprite collection types. Art is blank here: a collection only keeps its textures,
// and a sprite definition its name and sizes (one world unit a pixel).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public Texture[] textures = new Texture[0];
}

public class tk2dSpriteDefinition
{
    public string name;
    public Vector2 texelSize = Vector2.one;
    public Vector3[] untrimmedBoundsData = new Vector3[] { Vector3.zero, Vector3.zero };
}

public class tk2dSpriteCollectionSize
{
    public static tk2dSpriteCollectionSize ForTk2dCamera()
    {
        return new tk2dSpriteCollectionSize();
    }
}
