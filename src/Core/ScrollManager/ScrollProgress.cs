/*
 * Draws a scroll indicator from two sliced sprites: a "Bg" track as long as the visible size and a
 * "Line" thumb whose length reflects how much of the total is visible. Init sizes both and
 * computes the thumb's travel range; SetPercent places the thumb along it, and Destruct returns
 * the thumb to its start.
 */
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.View;
using UnityEngine;

namespace App.Core.ScrollManager
{
  public class ScrollProgress
  {
    private GameObject        _container;
    private GameObject        _lineObject;
    private TKSlicedSprite    _line;
    private TKSlicedSprite    _bg;
    private Vector3           _startPosition = new Vector3();
    private Vector3           _endPosition = new Vector3();
    private bool              _isInit;
    private int               _size;
    private int               _maxSize;
    private int               _lineSize;
    private bool              _isChangedLineSize;
    private float             _percent;
    public ScrollProgress()
    {
      _isInit = false;
    }
    public void Init(GameObject container, int size, int maxSize)
    {
      _container = container;
      _size      = size;
      _maxSize   = maxSize;
      _lineObject= _container.GetChildByName("Line");
      _line      = new TKSlicedSprite(_lineObject);
      _bg        = new TKSlicedSprite(_container.GetChildByName("Bg"));
      _isInit    = true;
      // Thumb share of the track in percent, kept between 10 and 100; e.g. size 200 and maxSize
      // 800 give 25, so the thumb is 50 high. The floor keeps the thumb at least a tenth of the
      // track.
      float dx = (_size * 100f) / _maxSize;
      if (_maxSize < 0)
      {
        dx = 100;
      }
      if (dx < 10)
      {
        dx = 10;
      }
      if (dx > 100)
      {
        dx = 100;
      }
      _isChangedLineSize = false;
      _lineSize = Mathf.CeilToInt((_size * dx) / 100);
      _line.SetHeight(_lineSize);
      _bg.SetHeight(_size);
      _startPosition     = _lineObject.transform.localPosition;
      // Travel ends at the track length minus the thumb length below the start; e.g. start y 0,
      // size 200 and thumb 50 give -150. The check keeps it from lying above the start.
      float y = _startPosition.y-_size + _lineSize;
      if (y > _startPosition.y)
      {
        y = _startPosition.y;
      }
      _endPosition = new Vector3(_startPosition.x, y, _startPosition.z);
    }
    public void SetPercent(float percent)
    {
      if (!_isInit)
      {
        return;
      }
      if (percent < 0) { percent = 0; }
      else if(percent > 100) { percent = 100; }
      _percent = percent;

      // Percent is clamped to 0..100 and mapped linearly onto the travel; e.g. 50 with a travel of
      // -150 gives -75. The result is measured from zero and is not added to _startPosition.y.
      float y = ((_endPosition.y - _startPosition.y) / 100) * percent;
      
      _lineObject.SetY(y, true);
    }
    public float GetPercent()
    {
      return _percent;
    }
    public void Destruct()
    {
      // Cleared even if Init never ran; the remaining steps are skipped because those objects were
      // never set.
      _container = null;
      if (!_isInit)
      {
        return;
      }
      _lineObject.transform.localPosition = _startPosition;
      _lineObject        = null;
      _line.Destruct();
      _line              = null;
      _bg.Destruct();
      _bg                = null;
    }
  }
}
