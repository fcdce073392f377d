// Stands in for 2D Toolkit's sprite components (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite,
// tk2dClippedSprite). Nothing is drawn: a sprite keeps the values the game sets (color, scale, dimensions,
// ClipRect, collection, the sprite it shows), so the Player can print the sprite's name.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public tk2dSpriteCollectionData Collection;
    protected tk2dSpriteDefinition _sprite = new tk2dSpriteDefinition();

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return _sprite; }
    }

    /// <summary>
    /// Art is blank here, so every name is found: the sprite shows a definition of that name.
    /// </summary>
    public bool SetSprite(string name)
    {
        _sprite = new tk2dSpriteDefinition { name = name };
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    /// <summary>
    /// A new object with a sprite showing the given region of the texture, in a new collection of its own
    /// (one world unit a pixel, as tk2dCamera's pixel-perfect size gives).
    /// </summary>
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        GameObject collectionObject = new GameObject("SpriteCollection");
        tk2dSpriteCollectionData collection = collectionObject.AddComponent<tk2dSpriteCollectionData>();
        collection.textures = new Texture[] { texture };
        GameObject go = new GameObject();
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.Collection = collection;
        sprite._sprite = new tk2dSpriteDefinition
        {
            name = texture.name,
            untrimmedBoundsData = new Vector3[] { Vector3.zero, new Vector3(region.width, region.height, 0) }
        };
        return go;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}
