// Part of the Unity engine stand-in (see README.md): Object.Instantiate. A GameObject is copied with its
// whole tree and every component; the components' own fields are copied, and references to objects and
// components inside the copied tree point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (component != null)
            {
                go = component.gameObject;
            }
            if (go == null)
            {
                return original.CopyAsset();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
            GameObject copy = CopyTree(go, null, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.transform.position = go.transform.position;
            copy.transform.rotation = go.transform.rotation;
            copy.transform.localScale = go.transform.localScale;
            if (copy.activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(copy, true);
            }
            return component != null ? (Object)map[component] : copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy._activeSelf = source._activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent._children.Add(copy.transform);
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
                copy.transform.localScale = source.transform.localScale;
            }
            foreach (Component c in source._components)
            {
                if (!(c is Transform))
                {
                    map[c] = PlayerLoop.AddComponent(copy, c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform._children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // The fields the component's own classes declare (the engine's bookkeeping is not copied).
        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            Behaviour behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included,
                // whereas Unity's Instantiate copies only serialized fields and leaves the rest at
                // their initial values.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        // Objects of the tree become their copies; arrays, lists and the game's own [Serializable] data
        // classes are copied deeply, as Unity's serializer does; anything else is shared.
        private static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array copy = (Array)((Array)value).Clone();
                map[value] = copy;
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // The map turns a data object reached from two fields into one shared copy and
                // lets cycles through, whereas Unity's serializer copies each reference to a plain
                // [Serializable] class separately.
                map[value] = copy;
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, Remap(field.GetValue(value), map));
                    }
                }
                return copy;
            }
            // Other reference types, such as a Dictionary, end up shared between the original and
            // the copy, where Unity would leave the copy's field at its initial value.
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
