using System;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;
using App.Core.Native;
using App.Localization;

namespace App.Data.Settings
{
    /// <summary>
    /// What the build defines: Init fills Config from the shipped Resources file "Config" (one
    /// element per Config field, a list comma-separated) and the device id. The version gate
    /// holds the start until Config.BundleVersion reaches the global settings' minimum.
    /// </summary>
    public static class ConfigDefines
    {
        static bool _isValidVersion = false;

        public static void Init()
        {
            TextAsset asset = Resources.Load("Config") as TextAsset;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(asset.text);

            foreach (XmlElement element in doc.DocumentElement.SelectNodes("*"))
            {
                // Read-only fields (the debug flags) are never set from the file.
                FieldInfo field = typeof(Config).GetField(element.Name);
                if (field == null || field.IsInitOnly)
                {
                    Debug.LogWarning("Config: no settable field " + element.Name);
                    continue;
                }

                string text = element.InnerText.Trim();
                if (field.FieldType == typeof(string[]))
                    field.SetValue(null, text.Split(','));
                else if (field.FieldType.IsEnum)
                    field.SetValue(null, Enum.Parse(field.FieldType, text));
                else
                    field.SetValue(null, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
            }

            Config.DeviceId = SystemInfo.deviceUniqueIdentifier;
        }

        public static void CheckMinAssemblyVersion()
        {
            _isValidVersion = !IsOlder(Config.BundleVersion, GlobalSettingsLoader.MinAssemblyVersion);
            if (!_isValidVersion)
            {
                NativeGui.ShowMessage(Lang.Transl("Update required"), Lang.Transl("A new version of the game is available. Please update it to continue."), Lang.Transl("Update"), OpenStore);
            }
        }

        public static bool WaitAssemblyVersion()
        {
            return _isValidVersion;
        }

        /// <summary>
        /// The store page opens and the message comes back, so an old version never goes on.
        /// </summary>
        static void OpenStore()
        {
            Application.OpenURL(Config.GetRateUrl());
            CheckMinAssemblyVersion();
        }

        /// <summary>
        /// Compares the dot-separated numbers in turn; a missing or non-numeric part counts as 0,
        /// so "1.2" is older than "1.2.1" and nothing is older than "".
        /// </summary>
        static bool IsOlder(string version, string minVersion)
        {
            string[] parts = version.Split('.');
            string[] minParts = minVersion.Split('.');
            for (int i = 0; i < Math.Max(parts.Length, minParts.Length); i++)
            {
                int part = 0;
                int minPart = 0;
                if (i < parts.Length)
                    int.TryParse(parts[i], out part);
                if (i < minParts.Length)
                    int.TryParse(minParts[i], out minPart);
                if (part != minPart)
                    return part < minPart;
            }
            return false;
        }
    }
}
