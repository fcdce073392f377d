// Part of the Unity engine stand-in: what a Resources file or an asset bundle entry becomes, by its extension.
// A view (.prefab, the plain XML of README.md) becomes a GameObject tree; .xml, .txt and .json a TextAsset;
// sound (.wav, .mp3, .ogg) and images (.png, .jpg) a blank AudioClip or Texture2D. Art asked for by another
// type (a sprite collection, ...) is a blank placeholder of that type. Loaded trees and placeholders sit
// under an inactive holder, out of the running scene, so their components wake only in the copies that
// Instantiate makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    internal static class Assets
    {
        private static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { ".prefab", typeof(GameObject) },
            { ".xml", typeof(TextAsset) },
            { ".txt", typeof(TextAsset) },
            { ".json", typeof(TextAsset) },
            { ".wav", typeof(AudioClip) },
            { ".mp3", typeof(AudioClip) },
            { ".ogg", typeof(AudioClip) },
            { ".png", typeof(Texture2D) },
            { ".jpg", typeof(Texture2D) },
        };

        private static GameObject _holder;

        /// <summary>
        /// The asset in data (a file with that extension) as the asked type, or null when it is not of that
        /// type (a placeholder when the asked type is art).
        /// </summary>
        internal static Object Read(string name, string extension, byte[] data, Type type)
        {
            Type kind;
            if (!Kinds.TryGetValue(extension, out kind) || !type.IsAssignableFrom(kind))
            {
                return IsArt(type) ? Placeholder(type, name) : null;
            }
            if (kind == typeof(GameObject))
            {
                XmlDocument view = new XmlDocument();
                view.Load(new MemoryStream(data));
                return ReadObject(view.DocumentElement, Holder);
            }
            if (kind == typeof(TextAsset))
            {
                return new TextAsset(new StreamReader(new MemoryStream(data)).ReadToEnd()) { name = name };
            }
            return Placeholder(kind, name);
        }

        internal static bool IsArt(Type type)
        {
            return type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset);
        }

        internal static Object Placeholder(Type type, string name)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return NewObject(name, Holder).AddComponent(type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        private static Transform Holder
        {
            get
            {
                if (_holder == null)
                {
                    _holder = new GameObject("Assets");
                    _holder.SetActive(false);
                }
                return _holder.transform;
            }
        }

        private static GameObject NewObject(string name, Transform parent)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.parent = parent;
            return gameObject;
        }

        private static GameObject ReadObject(XmlElement element, Transform parent)
        {
            GameObject gameObject = NewObject(element.GetAttribute("name"), parent);
            gameObject.transform.localPosition = new Vector3(Number(element, "x", 0f), Number(element, "y", 0f), Number(element, "z", 0f));
            gameObject.transform.localScale = new Vector3(Number(element, "sx", 1f), Number(element, "sy", 1f), 1f);
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "GameObject")
                {
                    ReadObject(child, gameObject.transform);
                    continue;
                }
                Component component = gameObject.AddComponent(child.Name);
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    if (attribute.Name != "sx" && attribute.Name != "sy")
                    {
                        Set(component, attribute.Name, attribute.Value);
                    }
                }
                // A collider's size is written like an object's scale.
                if (child.HasAttribute("sx") || child.HasAttribute("sy"))
                {
                    Set(component, "size", Number(child, "sx", 1f).ToString(CultureInfo.InvariantCulture) + "," + Number(child, "sy", 1f).ToString(CultureInfo.InvariantCulture) + ",1");
                }
            }
            if (element.GetAttribute("active") == "false")
            {
                gameObject.SetActive(false);
            }
            return gameObject;
        }

        private static float Number(XmlElement element, string attribute, float defaultValue)
        {
            return element.HasAttribute(attribute) ? float.Parse(element.GetAttribute(attribute), CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// Sets the public field or property of that name (the most derived one) from the attribute's text.
        /// </summary>
        private static void Set(Component component, string name, string value)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(component, Parse(value, field.FieldType));
                    return;
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    property.SetValue(component, Parse(value, property.PropertyType), null);
                    return;
                }
            }
            throw new InvalidDataException("View: " + component.GetType().Name + " has no public member " + name);
        }

        private static object Parse(string value, Type type)
        {
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] n = value.Split(',').Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                }
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
