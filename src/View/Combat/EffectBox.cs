/*
 * Loads an effect prefab under a container and drives the named particle emitters inside it. Init
 * instantiates the prefab, wraps each direct child that has a Zennerel_emitter in an
 * EffectEmitter, and scales the container, mirroring it on x for the enemy side. Play, Stop,
 * StopAll and PlayOnly then act on those wrappers by GameObject name, and Destruct destroys the
 * instantiated children and releases the wrappers.
 */
namespace App.View.Combat
{
  using App.Core.EventManager;
  using App.Core.GameObjectManager;
  using App.Core.TaskManager;
  using App.Data;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;

  public class EffectBox
  {
    private GameObject _container;
    private bool _isEnemy;
    private bool _isInit;
    private string _path = string.Empty;
    private GameObject _effectPrefab;
    private GameObject _effectContainer;
    private List<EffectEmitter> _effects;

    public EffectBox(GameObject container, bool isEnemy)
    {
      _container = container;
      _isEnemy = isEnemy;
    }

    public void Init(string path)
    {
      // The list is created before the early return, so after a failed load the box holds an empty
      // list and _isInit stays false, which turns Play and Stop into no-ops.
      _effects = new List<EffectEmitter>();
      _path = path;
      _effectPrefab = GOManager.Load(_path);
      if (_container == null || _effectPrefab == null)
        return;
      _effectContainer = GOManager.Instantiate(_effectPrefab);
      GOManager.SetParent(_container, _effectContainer);
      _isInit = true;

      // Only direct children of the instantiated prefab are scanned; deeper emitters are not
      // wrapped.
      foreach (Transform Item in _effectContainer.transform)
      {
        var go = Item.gameObject;
        var emitter = go.GetComponent<Zennerel_emitter>();
        if (go != null && emitter != null)
          _effects.Add(new EffectEmitter(go, go.name, emitter, _isEnemy));
      }

      float scaleValue = App.Core.DisplayManager.DisplayController.FloatMult(1);
      _container.transform.localScale = new Vector3(scaleValue * ((_isEnemy) ? -1 : 1), scaleValue, 1);
    }

    public void Play(string emitter)
    {
      if (!_isInit)
        return;
      // Every emitter with a matching name plays, so children that share a name are all triggered.
      _effects.ForEach((EffectEmitter e) => { if (e.GetName() == emitter) e.Play(); });
    }

    public void Stop(string emitter)
    {
      if (!_isInit)
        return;
      _effects.ForEach((EffectEmitter e) => { if (e.GetName() == emitter) e.Stop(); });
    }

    public void StopAll()
    {
      if (!_isInit)
        return;
      _effects.ForEach((EffectEmitter e) => { e.Stop(); });
    }

    public bool IsPlay()
    {
      foreach (var Item in _effects)
        if (Item.IsPlay())
          return true;
      return false;
    }

    public void PlayOnly(List<string> list)
    {
      // Emitters not named in the list are stopped first, then the listed ones are played; a name
      // listed twice is played twice.
      _effects.ForEach((EffectEmitter e) => { if (!list.Contains(e.GetName())) e.Stop(); });
      foreach (string item in list)
        Play(item);
    }

    public void Destruct()
    {
      GOManager.DestroyAllGhilds(_container);
      _container = null;
      _effectPrefab = null;
      _effectContainer = null;

      _effects.ForEach((EffectEmitter e) => { e.Destruct(); });
      _effects.Clear();
      _effects = null;
    }
  }

}
