// Stands in for 2D Toolkit's sprite components (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite,
// tk2dClippedSprite). Nothing is drawn: a sprite keeps the values the game sets (color, scale, dimensions,
// ClipRect, collection, the sprite it shows), so the Player can print the sprite's name, and gives its object
// a renderer and a mesh of the sprite's size (one world unit a pixel) as 2D Toolkit's built meshes do.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public tk2dSpriteCollectionData Collection;
    private Vector3 _scale = Vector3.one;
    private Vector2 _dimensions = new Vector2(50, 50);
    protected tk2dSpriteDefinition _sprite = new tk2dSpriteDefinition();

    public Vector3 scale
    {
        get { return _scale; }
        set
        {
            _scale = value;
            Build();
        }
    }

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
        Build();
        return true;
    }

    // The size in pixels of a sliced or tiled sprite.
    protected Vector2 Dimensions
    {
        get { return _dimensions; }
        set
        {
            _dimensions = value;
            Build();
        }
    }

    protected virtual Vector2 Size
    {
        get { return _sprite.untrimmedBoundsData[1]; }
    }

    private void Awake()
    {
        Build();
    }

    protected void Build()
    {
        tk2dMesh.SetQuad(gameObject, Size.x * _scale.x, Size.y * _scale.y);
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    /// <summary>
    /// A new object with a sprite showing the given region of the texture, in a new collection of its own.
    /// </summary>
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        tk2dSpriteCollectionData collection = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
        collection.textures = new Texture[] { texture };
        tk2dSprite sprite = new GameObject().AddComponent<tk2dSprite>();
        sprite.Collection = collection;
        sprite._sprite = new tk2dSpriteDefinition
        {
            name = texture.name,
            untrimmedBoundsData = new Vector3[] { Vector3.zero, new Vector3(region.width, region.height, 0) }
        };
        sprite.Build();
        return sprite.gameObject;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get { return Dimensions; } set { Dimensions = value; } }
    protected override Vector2 Size { get { return Dimensions; } }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get { return Dimensions; } set { Dimensions = value; } }
    protected override Vector2 Size { get { return Dimensions; } }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}
