/*
 * Wraps one emitter GameObject and its Zennerel_emitter so EffectBox can play, stop and query it
 * by name; on the mirrored side it flips the emitter's parameters at construction.
 */
namespace App.View.Combat
{
  using UnityEngine;
  using App.Core.EventManager;
  using App.Data;

  public class EffectEmitter
  {
    private GameObject _container;
    private Zennerel_emitter _emitter;
    string _name = string.Empty;
    bool _flip;
    public EffectEmitter(GameObject container, string name, Zennerel_emitter emitter, bool flip)
    {
      _container = container;
      _name = name;
      _emitter = emitter;
      _flip = flip;
      if (_flip)
      {
        // EffectBox mirrors an enemy container on x, so negating this child's x scale again
        // cancels that mirroring for emitters whose part data sets LockFlipEmmiter.
        if (emitter.PartData.LockFlipEmmiter)
        {
          container.transform.localScale = new Vector3(-container.transform.localScale.x, container.transform.localScale.y, container.transform.localScale.z);
        }
        _emitter.FlipParams();
      }
    }

    public string GetName()
    {
      return _name;
    }

    public void Play()
    {
      _emitter.PlayEmitter();
    }

    public void Stop()
    {
      _emitter.StopEmitter();
    }

    public bool IsPlay()
    {
      // Counts as playing until the emitter reports its timer finished.
      return !_emitter.TimerFinished();
    }

    public void Destruct()
    {
      _container = null;
      _emitter = null;
    }
  }
}
