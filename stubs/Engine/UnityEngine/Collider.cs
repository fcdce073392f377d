// Part of the Unity engine stand-in (see README.md): the colliders that taps hit (see Physics.Raycast).
// Each gives its world bounds: its local shape through the object's transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The world box around the local box (center, size) of this object.
        internal Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
                b.Encapsulate(transform.TransformPoint(center + corner));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBounds(center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            // Unity scales a sphere's radius by the largest axis of the object's scale, so its box
            // stays a cube; here a non-uniform scale stretches the box along each axis.
            get { return WorldBounds(center, Vector3.one * (radius * 2f)); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.one * (radius * 2f);
                if (direction == 0)
                {
                    size.x = Mathf.Max(height, size.x);
                }
                else if (direction == 1)
                {
                    size.y = Mathf.Max(height, size.y);
                }
                else
                {
                    size.z = Mathf.Max(height, size.z);
                }
                return WorldBounds(center, size);
            }
        }
    }

    // The mesh's box (from the object's MeshFilter) stands for the mesh.
    public class MeshCollider : Collider
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return WorldBounds(local.center, local.size);
            }
        }
    }
}
