/*
 * Loads the game's asset bundles in two XML-driven stages, then serves bundles, assets and sprite
 * backgrounds from them. Load fetches backgrounds.xml. Its callback sets the bundle base path,
 * builds the background records and queues the loading-screen bundles. When that queue finishes,
 * loader.xml is fetched, and its callback builds the platform's bundle list and queues the
 * start-up bundles. MainLoader is told about progress and completion. All state lives in the
 * singleton and the static XML fields, so Init must run before Load, and the two stages must
 * finish in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using App;
using App.Controller.User;
using App.Core;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Data.Settings;
using static App.View.Gui;
using App.View.Messages;

namespace AssetManager {
    /// <summary>
    /// Keeps two lists that every lookup scans: _bgBundlDatas holds image bundles read from
    /// backgrounds.xml, and _bundlList holds content bundles read from loader.xml.
    /// </summary>
    public class AssetLoader {
        /// <summary>
        /// Names that callers pass as groups or bundles. BgLoaderBundl and BgResearchBundl are
        /// matched against the group element names of backgrounds.xml. GuiBundl and MessageBundl
        /// make LoadComponent read from Resources instead of a bundle.
        /// </summary>
        public const string BgDialogBundl = "bg_dialog";
        public const string BgCombatBundl = "combat";
        public const string BgLoaderBundl = "loader";
        public const string BgResearchBundl = "research";
        public const string ImagesMissionsBundl = "images_missions";
        public const string ImagesShipsBundl = "images_ships";
        public const string ImagesResearchBundl = "images_research";
        public const string SourceItemsBundl = "source_items";
        public const string SourceSkillsBundl = "source_skills";
        public const string SourceResearchBundl = "source_research";
        public const string MissionsImagesBundl = "";
        public const string GuiBundl = "gui";
        public const string MessageBundl = "messages";

        /// <summary>
        /// Name of the scene object the loader attaches to, and names of the two children Init
        /// creates under it.
        /// </summary>
        private string _parentName = "EnterPoint";
        private string _objectName = "AssetLoader";
        private string _objectImageBundleName = "ImageBundleLoader";
        /// <summary>
        /// Rebuilt on each parse of loader.xml and searched by Name in the public lookups.
        /// </summary>
        private List<BundlData> _bundlList = new List<BundlData>();
        /// <summary>
        /// Set by SetBundlPath before either XML is turned into paths.
        /// </summary>
        private string _bundlesPath = string.Empty;
        private List<BgBundlData> _bgBundlDatas = new List<BgBundlData>();
        /// <summary>
        /// _loaderLoad holds the loading-screen records to download and choose from. _loaderNoLoad
        /// holds those not yet listed in PlayerPrefs. CasheLoaders refills both.
        /// </summary>
        private List<BgBundlData> _loaderLoad = new List<BgBundlData>();
        private List<BgBundlData> _loaderNoLoad = new List<BgBundlData>();

        private GameObject _objectImageBundleLoader;
        private GameObject _object;
        private GameObject _parent;
        private bool _isCompleteBgLoad = false;
        private bool _isCompleteLoad = false;
        /// <summary>
        /// Shared by both stages: one XmlLoaderRequest issues both requests, and each parse
        /// replaces _xml and _root.
        /// </summary>
        private static XmlLoaderRequest _xmlLoaderRequest = null;
        private static XmlDocument _xml = null;
        private static XmlNode _root = null;
        private BundlData _currentLoad;
        private BgBundlData _currentBgLoad;
        private TurnAssetLoader _turnAssetLoader;

        /// <summary>
        /// Created eagerly by the static initializer; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly AssetLoader instance = new AssetLoader();

        private AssetLoader() {}

        public static AssetLoader Instance {
            get { return instance; }
        }

        /// <summary>
        /// Must run before Load. It finds EnterPoint, creates the AssetLoader and ImageBundleLoader
        /// children under it, and creates the TurnAssetLoader that queues bundle downloads.
        /// </summary>
        public static void Init() {
            Instance._parent = GameObject.Find(Instance._parentName);
            Instance._object = new GameObject(Instance._objectName);
            GOManager.SetParent(Instance._parent, Instance._object, true);
            
            Instance._objectImageBundleLoader = new GameObject(Instance._objectImageBundleName);
            GOManager.SetParent(Instance._parent, Instance._objectImageBundleLoader, true);
            
            Instance._turnAssetLoader = new TurnAssetLoader();
        }

        /// <summary>
        /// Without a prior Init the object is null and nothing loads. Both XML requests go through
        /// the component added here.
        /// </summary>
        public static void Load() {
            if (Instance._object == null) {
                return;
            }
            _xmlLoaderRequest = Instance._object.AddComponent<XmlLoaderRequest>();
            LoadBackgrounds();
        }

        private static void LoadBackgrounds() {
            string path = Config.FilePath + @"xml/backgrounds.xml";
            // The flag is reset here; IsLoadBg turns true only once OnLoadBgXmlComplete has parsed
            // the file.
            _xmlLoaderRequest.Load(path, Instance.OnLoadBgXmlComplete, null);
            Instance._isCompleteBgLoad = false;
        }

        private static void LoadBundles() {
            string path = Config.FilePath + @"xml/loader.xml";
            // Called when the loading-screen queue finishes. IsLoad turns true only after the main
            // bundle queue completes.
            _xmlLoaderRequest.Load(path, Instance.OnLoadXmlComplete, null);
            Instance._isCompleteLoad = false;
        }

        /// <summary>
        /// Chooses which loading-screen images to download: every loader already listed in
        /// PlayerPrefs, plus one not yet listed. Example: stored "a,b" and loader records a, b and
        /// c give a _loaderLoad of a, b and c, and store "a,b,c". Once every loader is listed, none
        /// is added. When the queue finishes, LoadBundles starts the second stage.
        /// </summary>
        private void CasheLoaders() {
            string loaders = string.Empty;
            if (PlayerPrefs.HasKey(LocalSettingsLoader.Loaders)) {
                loaders = PlayerPrefs.GetString(LocalSettingsLoader.Loaders);
            }
            // Names are matched exactly, with no trimming of spaces.
            string[] stringLoadersComplete = loaders.Split(',');

            _loaderLoad = new List<BgBundlData>();
            _loaderNoLoad = new List<BgBundlData>();

            foreach (BgBundlData bundlData in _bgBundlDatas) {
                if (bundlData.Type == BgLoaderBundl) {
                    if (stringLoadersComplete.Contains(bundlData.Name)) {
                        _loaderLoad.Add(bundlData);
                    } else {
                        _loaderNoLoad.Add(bundlData);
                    }
                }
            }

            if (_loaderNoLoad.Count > 0) {
                // Picks one of the unseen loaders at random; with 3 entries the index is 0, 1 or 2.
                BgBundlData bundlData = _loaderNoLoad[UnityEngine.Random.Range(0, _loaderNoLoad.Count)];
                _loaderLoad.Add(bundlData);
                // The choice is saved before its download starts, so it counts as listed on the
                // next start either way.
                PlayerPrefs.SetString(LocalSettingsLoader.Loaders, loaders == string.Empty ? bundlData.Name : loaders + "," + bundlData.Name);
            }

            // BgBundlData derives from BundlData, so the cast only changes the list type. No
            // progress callback is given.
            _turnAssetLoader.Load(_loaderLoad.Cast<BundlData>().ToList(), LoadBundles, null);
        }
        
        public static bool IsLoad() {
            return Instance._isCompleteLoad;
        }

        public static bool IsLoadBg() {
            return Instance._isCompleteBgLoad;
        }

        /// <summary>
        /// Parses backgrounds.xml. Each root child is a group: its element name becomes Type and
        /// its path attribute a subfolder, and each element inside it becomes one BgBundlData.
        /// SetBundlPath runs first because every Path is built from _bundlesPath. Without a root
        /// element the flag stays false and the chain stops.
        /// </summary>
        private void OnLoadBgXmlComplete(string text) {
            SetBundlPath();

            _bgBundlDatas = new List<BgBundlData>();
            
            _xml = new XmlDocument();
            // Turns off resolution of external DTDs and entities.
            _xml.XmlResolver = null;
            _xml.LoadXml(text);
            _root = _xml.DocumentElement;
            if (_root == null) {
                return;
            }

            // File-name prefix per platform; any other platform keeps "none".
            string platformName = "none";
            if (Config.Platform == Config.PlatformType.Android) {
                platformName = "android_";
            } else if (Config.Platform == Config.PlatformType.iOs) {
                platformName = "iphone_";
            } else if (Config.Platform == Config.PlatformType.Web) {
                platformName = "webplayer_";
            }

            XmlNodeList nodeDirections = _root.ChildNodes;
            for (int i = 0; i < nodeDirections.Count; i++) {
                XmlNode node = nodeDirections.Item(i);
                if (node != null) {
                    string nodeName = node.Name;
                    string path = string.Empty;
                    if (node.Attributes["path"] != null) {
                        path = node.Attributes["path"].Value;
                    }
                    for (int j = 0; j < node.ChildNodes.Count; j++) {
                        XmlNode xmlItem = node.ChildNodes.Item(j);
                        if (xmlItem != null) {
                            BgBundlData data = new BgBundlData();
                            string bundlName = string.Empty;
                            if (xmlItem.Attributes["posX"] != null) {
                                // A missing or unparsable number leaves the field at 0, since
                                // TryParse writes 0 on failure.
                                int.TryParse(xmlItem.Attributes["posX"].Value, out data.PositionX);
                            }
                            if (xmlItem.Attributes["posY"] != null) {
                                int.TryParse(xmlItem.Attributes["posY"].Value, out data.PositionY);
                            }
                            if (xmlItem.Attributes["version"] != null) {
                                int.TryParse(xmlItem.Attributes["version"].Value, out data.Version);
                            }
                            if (xmlItem.Attributes["name"] != null) {
                                bundlName = xmlItem.Attributes["name"].Value;
                            }

                            // Id is the position within its group, so it restarts at 0 for each
                            // group.
                            data.Id = j;
                            data.Name = bundlName;
                            data.Type = nodeName;
                            // Example: base ".../bundles/retina/", group path "bg/", Android and
                            // name "space" give ".../bundles/retina/bg/android_space.unity3d".
                            data.Path = _bundlesPath + path + platformName + bundlName + ".unity3d";
                            
                            _bgBundlDatas.Add(data);
                        }
                    }
                }
            }
            // Set before the loader bundles download, so IsLoadBg only means the records exist.
            Instance._isCompleteBgLoad = true;
            CasheLoaders();
        }

        /// <summary>
        /// Parses loader.xml. The root's children are platform elements named by their name
        /// attribute (android, ios or webplayer), and only the one matching Config.Platform is
        /// read; if several match, the last wins. Without a root or a matching element nothing is
        /// queued and IsLoad stays false.
        /// </summary>
        private void OnLoadXmlComplete(string text) {
            _xml = new XmlDocument();
            _xml.XmlResolver = null;
            _xml.LoadXml(text);
            _root = _xml.DocumentElement;
            if (_root == null) {
                return;
            }

            XmlNodeList nodes = _root.ChildNodes;
            XmlNodeList bundles = null;
            for (int i = 0; i < nodes.Count; i++) {
                XmlNode node = nodes.Item(i);
                if (node.Attributes["name"] != null) {
                    string name = node.Attributes["name"].Value;
                    if (name == "android" && Config.Platform == Config.PlatformType.Android) {
                        bundles = node.ChildNodes;
                    }
                    if (name == "ios" && Config.Platform == Config.PlatformType.iOs) {
                        bundles = node.ChildNodes;
                    } 
                    if (name == "webplayer" && Config.Platform == Config.PlatformType.Web) {
                        bundles = node.ChildNodes;
                    } 
                } 
            }
            if (bundles == null) {
                return;
            }
            _bundlList = new List<BundlData>();
            for (int i = 0; i < bundles.Count; i++) {
                XmlNode xmlItem = bundles.Item(i);
                // Only elements named bundle become records. An absent attribute keeps the
                // BundlData default, so a bundle without load_level counts as level 0 and loads at
                // start.
                if (xmlItem != null && xmlItem.Name == "bundle") {
                    BundlData data = new BundlData();
                    if (xmlItem.Attributes["name"] != null) {
                        data.Name = xmlItem.Attributes["name"].Value;
                    }
                    if (xmlItem.Attributes["path"] != null) {
                        data.Path = _bundlesPath + xmlItem.Attributes["path"].Value;
                    }
                    if (xmlItem.Attributes["load_level"] != null) {
                        int l;
                        int.TryParse(xmlItem.Attributes["load_level"].Value, out l);
                        data.LoadLevel = l;
                    }
                    if (xmlItem.Attributes["version"] != null) {
                        int.TryParse(xmlItem.Attributes["version"].Value, out data.Version);
                    }
                    _bundlList.Add(data);
                }
            }
            StartLoadBundles();
        }

        /// <summary>
        /// A bundle is queued now in three cases: its version is already cached, it is level 0 and
        /// not yet open, or UserController says the first level must load (then every bundle is
        /// queued). Separately, the uncached level-0 bundles are counted, so MainLoader knows
        /// whether real downloading will happen.
        /// </summary>
        private void StartLoadBundles() {
            List<BundlData> show = new List<BundlData>();
            foreach (BundlData data in Instance._bundlList) {
                if (data.LoadLevel == 0 && !Caching.IsVersionCached(data.Path, data.Version)) {
                    show.Add(data);
                }
            }

            bool isFirst = UserController.NeedLoadFirstlevel();

            List<BundlData> load = new List<BundlData>();
            foreach (BundlData data in _bundlList) {
                if (Caching.IsVersionCached(data.Path, data.Version) || (!data.IsLoad() && data.LoadLevel == 0) || isFirst) {
                    load.Add(data);
                }
            }

            // The Action<float> overload of CompleteLoadBundles receives progress; the
            // parameterless one receives completion.
            _turnAssetLoader.Load(load, CompleteLoadBundles, CompleteLoadBundles);

            MainLoader.StartLoadBundles(show.Count > 0);
        }
        
        /// <summary>
        /// Rounded up before display, e.g. 42.1 becomes 43.
        /// </summary>
        private void CompleteLoadBundles(float percent) {
            MainLoader.ProgressLoadBundles(Mathf.Ceil(percent));
        }
        
        private void CompleteLoadBundles() {
            _isCompleteLoad = true;
            MainLoader.CompleteLoadBundles();
        }

        /// <summary>
        /// Web builds use one folder. Other platforms choose full_hd, retina or normal from the
        /// display type, so the same XML yields resolution-specific URLs.
        /// </summary>
        private void SetBundlPath() {
            _bundlesPath = Config.FilePath + @"bundles/";
            if (Config.Platform == Config.PlatformType.Web) {
                _bundlesPath += "web/";
            } else {
                if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd) {
                    _bundlesPath += "full_hd/";
                } else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina) {
                    _bundlesPath += "retina/";
                } else {
                    _bundlesPath += "normal/";
                }
            }
        }

        /// <summary>
        /// Shows a random downloaded loading-screen image in the container and returns that
        /// loader's posX/posY. A zero vector comes back in three cases: no container, no loader
        /// chosen, or the drawn record's bundle is not open yet. In that last case nothing is
        /// shown, even if another loader is open.
        /// </summary>
        public static Vector2 LoadRandomLoader(GameObject container) {
            return Instance.LoadRandom(container);
        }

        private Vector2 LoadRandom(GameObject container) {
            if (_loaderLoad.Count == 0 || container == null) {
                return new Vector2();
            }

            BgBundlData data = _loaderLoad[UnityEngine.Random.Range(0, _loaderLoad.Count)];
            if (data != null && data.IsLoad()) {
                LoadBg(container, BgLoaderBundl, data.Name, null);
                return new Vector2(data.PositionX, data.PositionY);
            }
            return new Vector2();
        }
        
        /// <summary>
        /// Finds the background record by group and name and adds a full-screen image under the
        /// container.
        /// </summary>
        public static void LoadBackground(GameObject container, string bundleName, string component, Action<GameObject> onComplete) {
            Instance.LoadBg(container, bundleName, component, onComplete);
        }

        /// <summary>
        /// Hands back an image bundle record, opening it first if needed. With no group/name match,
        /// the callback gets a null record. When the bundle is already open, it is called at once.
        /// Otherwise a LoadBundlRequest under ImageBundleLoader calls it and then destroys itself.
        /// </summary>
        public static void LoadImageFromBundl(ImageBundlLoadData data, Action<ImageBundlLoadData, BundlData> onComplete) {
            if (data == null) {
                return;
            }
            BgBundlData bundlData = null;
            // The loop does not stop at a match, so for duplicate group/name pairs the last record
            // wins.
            foreach (BgBundlData bgData in Instance._bgBundlDatas) {
                if (bgData.Type == data.Bundl && bgData.Name == data.Name) {
                    bundlData = bgData;
                }
            }

            if (bundlData == null && onComplete != null) {
                onComplete(data, null);
                return;
            }
            if (bundlData.IsLoad() && onComplete != null) {
                onComplete(data, bundlData);
                return;
            }

            GameObject loaderObject = new GameObject("LoadBundlWithImage");
            GOManager.SetParent(Instance._objectImageBundleLoader, loaderObject, true);
            LoadBundlRequest loadBundlRequest = loaderObject.AddComponent<LoadBundlRequest>();
            loadBundlRequest.Load(data, bundlData, onComplete);
        }

        /// <summary>
        /// Adds an ImageBg child with a LoadBgAssetRequest, sized to the display maximum and using
        /// the solid shader. With no match and no callback, the child is still created; the request
        /// gets a null record and builds no image.
        /// </summary>
        private void LoadBg(GameObject container, string bundleName, string component, Action<GameObject> onComplete) {
            if (container == null) {
                return;
            }
            BgBundlData bundlData = null;
            foreach (BgBundlData bgData in _bgBundlDatas) {
                if (bgData.Type == bundleName && bgData.Name == component) {
                    bundlData = bgData;
                }
            }
            
            if (bundlData == null && onComplete != null) {
                onComplete(null);
                return;
            }
            
            GameObject backnground = new GameObject("ImageBg");
            GOManager.SetParent(container, backnground, true);
            LoadBgAssetRequest loadBgRequest = backnground.AddComponent<LoadBgAssetRequest>();
            loadBgRequest.SetSolid = true;
            loadBgRequest.SetSize(DisplayController.GetMaxWidth(), DisplayController.GetMaxHeight());
            loadBgRequest.Load(bundlData, onComplete);
        }

        /// <summary>
        /// Like LoadBackground but for the research group: 700x440 scaled by
        /// DisplayController.Mult, without the solid shader.
        /// </summary>
        public static void LoadResearch(GameObject container, string component, Action<GameObject> onComplete) {
            Instance.LoadRsch(container, BgResearchBundl, component, onComplete);
        }

        private void LoadRsch(GameObject container, string bundleName, string component, Action<GameObject> onComplete) {
            BgBundlData bundlData = null;
            foreach (BgBundlData bgData in _bgBundlDatas) {
                if (bgData.Type == bundleName && bgData.Name == component) {
                    bundlData = bgData;
                }
            }
            // A null container returns without calling back.
            if (container == null) {
                return;
            }
            if (bundlData == null && onComplete != null) {
                onComplete(null);
                return;
            }

            GameObject backnground = new GameObject("ImageBg");
            GOManager.SetParent(container, backnground, true);
            LoadBgAssetRequest loadBgRequest = backnground.AddComponent<LoadBgAssetRequest>();
            loadBgRequest.SetSolid = false;
            loadBgRequest.SetSize(DisplayController.Mult(700f), DisplayController.Mult(440f));
            loadBgRequest.Load(bundlData, onComplete);
        }
        
        /// <summary>
        /// Gui and messages come from Resources prefabs. For any other name, the first open bundle
        /// of that name containing the asset answers; a given type selects the typed Load. Returns
        /// null when none has it.
        /// </summary>
        public static object LoadComponent(string bundleName, string componenet, Type type = null) {
            if (bundleName == GuiBundl) {
                return Resources.Load(GOManager.GetPrefabPath() + "Gui/" + componenet);
            }
            if (bundleName == MessageBundl) {
                return Resources.Load(GOManager.GetPrefabPath() + "Gui/Messages/" + componenet);
            }
            
            foreach (BundlData data in Instance._bundlList) {
                if (data.Name == bundleName && data.IsLoad()) {
                    if (type == null) {
                        if (data.Bundl.Contains(componenet)) {
                            return data.Bundl.Load(componenet);
                        }    
                    } else {
                        if (data.Bundl.Contains(componenet)) {
                            return data.Bundl.Load(componenet, type);
                        }    
                    }
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Instantiates through GOManager the GameObject asset loaded from the first record with
        /// that name.
        /// </summary>
        public static GameObject LoadGameObject(string bundleName, string componenet) {
            foreach (BundlData data in Instance._bundlList) {
                if (data.Name == bundleName) {
                    return GOManager.Instantiate((data.Bundl.Load(componenet, typeof(GameObject)) as GameObject));
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first matching record's bundle, which is null while not opened. Also returns
        /// null when no name matches.
        /// </summary>
        public static AssetBundle GetBundle(string bundleName) {
            foreach (BundlData data in Instance._bundlList) {
                if (data.Name == bundleName) {
                    return data.Bundl;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Unload(false) frees the bundle's data but keeps assets already loaded from it; the
        /// record still references the bundle object.
        /// </summary>
        public static void UnLoadComponent(string bundleName) {
            foreach (BundlData data in Instance._bundlList) {
                if (data.Name == bundleName) {
                    data.Bundl.Unload(false);
                }
            }
        }

        /// <summary>
        /// Shows the load-content message when any bundle needed up to this level is missing from
        /// the cache.
        /// </summary>
        public static void CheckLoadLevel(int level) {
            List<BundlData> useableBundlData = GetUnloadedBundles(level);

            if (useableBundlData.Count > 0) {
                ShowMessage.LoadContent(level);
            }
        }

        /// <summary>
        /// Returns bundles with 0 &lt; LoadLevel &lt;= level whose version is not cached. Example:
        /// level 3 picks the uncached bundles of levels 1, 2 and 3; level 0 belongs to
        /// StartLoadBundles.
        /// </summary>
        private static List<BundlData> GetUnloadedBundles(int level) {
            List<BundlData> loadlevelBundlData = new List<BundlData>();
            foreach (BundlData data in Instance._bundlList) {
                if (data.LoadLevel > 0 && data.LoadLevel <= level && !Caching.IsVersionCached(data.Path, data.Version)) {
                    loadlevelBundlData.Add(data);
                }
            }
            return loadlevelBundlData;
        }

        /// <summary>
        /// onComplete runs when the queue finishes, and progressLoad receives progress.
        /// </summary>
        public static void LoadBundlesInLevel(int level, Action onComplete, Action<float> progressLoad) {
            Instance._turnAssetLoader.Load(GetUnloadedBundles(level), () => {
                onComplete();
                CompleteLoadBundlesInLevel(level);
            }, progressLoad);
        }

        private static void CompleteLoadBundlesInLevel(int level) {
        }

        public static void ConfirmLoadAdditionalContent(string bundleName) {
            AssetBundle assetBundle = GetBundle(bundleName);
            if (assetBundle == null) {
                return;
            }
        }
    }
}
