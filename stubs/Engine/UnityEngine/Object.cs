// Part of the Unity engine stand-in (see README.md): UnityEngine.Object, the base of everything the engine
// owns. Unity's null semantics: a destroyed object compares equal to null and converts to false.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _instanceId = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                PlayerLoop.DestroyAtFrameEnd(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloner.Clone(original);
        }

        // A copy of an asset (not a GameObject) for Instantiate, with its own id.
        internal Object CopyAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextId;
            copy._destroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a._destroyed;
            bool bNull = ReferenceEquals(b, null) || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
