// Part of the Unity engine stand-in (see README.md): rendering types as plain data holders (no pixels):
// Renderer, Material, Shader, Mesh, MeshFilter, Texture, Texture2D, TextureFormat.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material sharedMaterial { get; set; }

        // The world box of the object's mesh (a point at the object when it has none).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = filter.sharedMesh.bounds;
                Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                world.Encapsulate(transform.TransformPoint(local.max));
                world.Encapsulate(transform.TransformPoint(new Vector3(local.min.x, local.max.y, local.min.z)));
                world.Encapsulate(transform.TransformPoint(new Vector3(local.max.x, local.min.y, local.max.z)));
                return world;
            }
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unlike Unity, whose Shader.Find gives null for a shader name it cannot find, this stub
        /// gives a new Shader bearing any name it is passed.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Bounds bounds
        {
            get
            {
                if (_vertices.Length == 0)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                Bounds b = new Bounds(_vertices[0], Vector3.zero);
                foreach (Vector3 v in _vertices)
                {
                    b.Encapsulate(v);
                }
                return b;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        protected int _width;
        protected int _height;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        // A blank placeholder (what a missing texture asset loads as).
        internal Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// The mipmap argument is ignored here, while Unity uses it to decide whether the texture
        /// gets a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            _width = width;
            _height = height;
            this.format = format;
        }

        // No pixels are kept: the image's size is read from its PNG or JPEG header.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadSize(data, out w, out h))
            {
                _width = 8;
                _height = 8;
                return false;
            }
            _width = w;
            _height = h;
            return true;
        }

        /// <summary>
        /// Empty in this stub, while Unity uploads the texture's changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Empty in this stub, while Unity copies pixels from the active render target into the
        /// texture at the given offset.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        // No pixels are kept, so there is nothing to encode.
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }

        private static bool ReadSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (d == null)
            {
                return false;
            }
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (d[i + 5] << 8) | d[i + 6];
                    width = (d[i + 7] << 8) | d[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
    }
}
