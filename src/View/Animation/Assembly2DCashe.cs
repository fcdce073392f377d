/*
 * Caches one Assembly2D per name in a static dictionary and hands out duplicates of its main
 * symbol. Originals are parented under a container that is made inactive, and Init must create
 * that container before the first request.
 */
using System.Collections.Generic;
using UnityEngine;

using App.Core.GameObjectManager;

namespace App.View.Animation
{
    public class Assembly2DCashe
    {
        public Assembly2DCashe() {

        }
        private static Dictionary<string, Assembly2D> _assemblyList = new Dictionary<string, Assembly2D>();

        private static GameObject _container = null;

        public static void Init()
        {
            _container = new GameObject("Assembly2DCashe");
            GOManager.SetActive(_container, false);
        }

        public static Symbol2D GetAssembly(string casheName, string pathXml, string pathCollection)
        {
            // The paths are read only on the first request for a name. Later calls with the same
            // name return the cached assembly even if the paths differ.
            if (!_assemblyList.ContainsKey(casheName))
            {
                Assembly2D newAssembly = new Assembly2D(pathXml, pathCollection);
                Symbol2D mainSymbolNewAssambly = newAssembly.GetMainSymbol();
                if (mainSymbolNewAssambly != null)
                {
                    mainSymbolNewAssambly.SetParent(_container);
                    mainSymbolNewAssambly.SetPosition(0, 0);
                    mainSymbolNewAssambly.SetZIndex(0);
                }
                // A failed assembly is not cached, so a later call with this name loads it
                // again.
                if (mainSymbolNewAssambly == null)
                    return null;
                _assemblyList.Add(casheName, newAssembly);
            }

            // Each caller gets a new duplicate, and the cached original stays under the container.
            return _assemblyList[casheName].GetMainSymbol().Dublicate();
        }

        public static void CleanAll()
        {
        }
    }
}
