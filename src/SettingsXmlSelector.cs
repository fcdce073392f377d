/*
 * Chooses which settings XML to use by trying candidate URLs one after another. SelectSettingsXml
 * creates a loader component, and StartLoad builds the candidate list from the bundle version.
 * LoadNext takes the first candidate and requests it; a response that parses with a root element
 * stores the path in Config.SettingsPath and sets the flag that CompleteSelectSettingsXml reports.
 * An error or bad XML moves on to the next candidate, and an empty list shows a maintenance
 * message whose button restarts from StartLoad.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

using App;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.Native;
using App.Core.TaskManager;
using App.Data;
using App.Data.Settings;
using App.Localization;

using DevTools.DebugConsole;

public class SettingsXmlSelector
{
    static bool _selectSettingsXml = false;

    static GameObject _createGameObject = null;
    static XmlLoaderRequest _xmlLoaderRequest = null;

    static List<string> _listPaths = new List<string>();
    static string _currentPath = string.Empty;

    public static void SelectSettingsXml()
    {
        _selectSettingsXml = false;

        _createGameObject = new GameObject("XmlReader");
        GOManager.SetParent(GameObject.Find("EnterPoint"), _createGameObject);
        _xmlLoaderRequest = _createGameObject.AddComponent<XmlLoaderRequest>();

        StartLoad();
    }

    /// <summary>
    /// Version parts come from "major.minor.build"; missing or non-numeric parts stay 0, e.g. "1.4"
    /// gives 1, 4, 0.
    /// </summary>
    static void StartLoad()
    {
        int majorVersion = 0;
        int minorVersion = 0;
        int buildVersion = 0;
        string[] listVersionData = Config.BundleVersion.Split('.');
        if(listVersionData.Length > 0)
            int.TryParse(listVersionData[0], out majorVersion);

        if(listVersionData.Length > 1)
            int.TryParse(listVersionData[1], out minorVersion);

        if(listVersionData.Length > 2)
            int.TryParse(listVersionData[2], out buildVersion);

        _listPaths = new List<string>();

        //PATH FROM FUSEBOX
        if(!string.IsNullOrEmpty(Config.FuseBoxSettingsPath))
            _listPaths.AddRange(GetPaths(Config.FuseBoxSettingsPath, majorVersion, minorVersion, buildVersion));

        // FuseBox candidates come first, then each allowed path in order; empty entries are
        // skipped.
        foreach(string path in Config.SettingsPathAllowed)
        {
            if(string.IsNullOrEmpty(path))
                continue;

            _listPaths.AddRange(GetPaths(path, majorVersion, minorVersion, buildVersion));
        }

        LoadNext();
    }

    /// <summary>
    /// Every ".xml" is removed, then two candidates are built, full version first:
    /// "cfg/settings.xml" with version 1.4.2 gives "cfg/settings_v1.4.2.xml" and then
    /// "cfg/settings_v1.4.xml".
    /// </summary>
    static List<string> GetPaths(string path, int majorVersion, int minorVersion, int buildVersion)
    {
        List<string> returnList = new List<string>();
        path = path.Replace(".xml", string.Empty);

        returnList.Add(path + "_v" + majorVersion + "." + minorVersion + "." + buildVersion + ".xml");
        returnList.Add(path + "_v" + majorVersion + "." + minorVersion + ".xml");

        return returnList;
    }

    static void LoadNext()
    {
        if(_listPaths.Count == 0)
        {
            ShowReloadMessage();
            return;
        }

        // The list is consumed front to back; Remove drops the first equal entry, which is index
        // 0.
        _currentPath = _listPaths[0];
        _listPaths.Remove(_currentPath);

        DebugConsole.Log("setXml: " + _currentPath);

        // The random query string differs on every request, so a cache keyed on the full URL
        // cannot return an earlier response.
        _xmlLoaderRequest.Load(_currentPath + "?q=" + Random.value, OnSuccess, OnError);
    }

    static void ShowReloadMessage()
    {
        NativeGui.ShowMessage(Lang.Transl("Maintenance break"), Lang.Transl("Sorry, the servers are under maintenance. Please try again in a few minutes."), Lang.Transl("Try again"), StartLoad);
    }

    /// <summary>
    /// _currentPath still names the candidate that produced this text, because LoadNext sets it
    /// before each request. Any parse exception or a missing root moves on to the next candidate.
    /// </summary>
    static void OnSuccess(string text)
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            XmlElement root = doc.DocumentElement;

            if(root == null)
            {
                LoadNext();
                return;
            }

            Config.SettingsPath = _currentPath;
            _selectSettingsXml = true;
        }
        catch { LoadNext(); }
    }

    static void OnError()
    {
        LoadNext();
    }

    /// <summary>
    /// Stays false until a candidate parses.
    /// </summary>
    public static bool CompleteSelectSettingsXml()
    {
        return _selectSettingsXml;
    }
}
