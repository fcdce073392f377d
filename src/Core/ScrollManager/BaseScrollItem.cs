/*
 * Wraps one GameObject laid out by a Scroller and linked to neighbours through Next and Prev. It
 * keeps the clip's construction-time position, which Destruct restores, and a separate start
 * position that FixPosition refreshes after each SetPosition. GetMinPosition and GetMaxPosition
 * derive bounds from that start position using the size and gap given to SetSize. SetListeners
 * attaches a SwipeGesture oriented by the Scroller type and relays start, move and finish to the
 * supplied callbacks while telling taps from drags. Subclasses fill in StartTap, EndTap and
 * OnClick and may extend UpdateInfo.
 */
using System;
using App.Core.InputManager;
using App.Core.GameObjectManager;
using UnityEngine;
using System.Collections.Generic;
namespace App.Core.ScrollManager
{
  /// <summary>
  /// Base element in scrolling list
  /// </summary>
  public class BaseScrollItem
  {
    protected GameObject _clip;
    private int _width;
    private int _height;
    /// <summary>
    /// Gap between neighbouring items; half of it, rounded down, is counted on each side in the min
    /// and max bounds.
    /// </summary>
    private int _delta;
    /// <summary>
    /// Captured in the constructor and restored by SetInitPosition, unlike _startPosition, which
    /// follows SetPosition.
    /// </summary>
    private Vector3 _initPosition = new Vector3();
    private Vector3 _startPosition = new Vector3();
    public enum HorizontalAllign { Left, Center, Right };
    public enum VerticalAllign { Top, Middle, Bottom };
    protected VerticalAllign _verticalAlign = VerticalAllign.Middle;
    protected HorizontalAllign _horizontalAlign = HorizontalAllign.Center;
    protected bool _isInit;
    public BaseScrollItem Next;
    public BaseScrollItem Prev;
    private SwipeGesture _swipeGesture;
    private Scroller.Type _type;
    private Action<GestureEvent> _onStart;
    private Action<GestureEvent> _onFinish;
    private Action<GestureEvent> _onMove;
    private Action _onClickAction;
    /// <summary>
    /// Copied into _isMove at gesture start, so a touch that begins while the list is scrolling
    /// never becomes a click.
    /// </summary>
    private bool _isScrolled;
    private bool _isMove;
    /// <summary>
    /// Object under the touch at gesture start; OnCancel clicks only if the cancel reports the same
    /// target.
    /// </summary>
    private GameObject _startSwipeObject;
    protected Scroller _scroller;
    protected object _data;
    // The swipe under the name subclasses use (QuestIcon).
    protected SwipeGesture _gesture { get { return _swipeGesture; } }

    public BaseScrollItem(GameObject clip)
    {
      _clip = clip;
      // FixPosition runs before _initPosition is read, so both positions start equal.
      FixPosition();
      _initPosition = _clip.transform.localPosition;
    }

    public void SetInitPosition()
    {
      _clip.transform.localPosition = _initPosition;
      FixPosition();
    }
    
    public void SetSize(int width, int height, int delta = 0)
    {
      _width  = width;
      _height = height;
      _delta  = delta;
    }

    /// <summary>
    /// set target scroller
    /// </summary>
    public void SetParentScroller(Scroller scroller)
    {
      _scroller = scroller;
    }

    public void SetAlign(HorizontalAllign horizontalAllign, VerticalAllign verticalAllign)
    {
      _verticalAlign   = verticalAllign;
      _horizontalAlign = horizontalAllign;
    }

    public Vector3 GetStartPosition()
    {
      return _startPosition;
    }

    public Vector3 GetMaxPosition()
    {
      float x = _startPosition.x;
      float y = _startPosition.y;
      // Example: start (0, 0), width 100, height 50 and delta 5 give Floor(2.5) = 2 and a max of
      // (102, -52); GetMinPosition mirrors this to (-102, 52). Y is subtracted because later items
      // sit lower, as in GetNextPosition.
      x += _width + Mathf.Floor((float)_delta / 2);
      y -= _height + Mathf.Floor((float)_delta / 2);
      return new Vector3(x, y);
    }

    public Vector3 GetMinPosition()
    {
      float x = _startPosition.x;
      float y = _startPosition.y;
      x -= _width + Mathf.Floor((float)_delta / 2);
      y += _height + Mathf.Floor((float)_delta / 2);
      return new Vector3(x, y);
    }

    /// <summary>
    /// offset position
    /// </summary>
    public void AddPosition(Vector3 offset)
    {
      _clip.transform.localPosition = _clip.transform.localPosition + offset;
    }

    public Vector3 GetPosition()
    {
      return _clip.transform.localPosition;
    }
    public Vector3 GetGlobalPosition()
    {
      return _clip.transform.position;
    }

    public int GetDelta()
    {
      return _delta;
    }

    public void SetPosition(Vector3 position)
    {
      // Keeps the clip's current z, so only x and y come from the argument, then records the new
      // start position.
      _clip.transform.localPosition = new Vector3(position.x, position.y, _clip.transform.localPosition.z);
      FixPosition();
    }

    public void FixPosition()
    {
      _startPosition = _clip.transform.localPosition;
    }
    /// <summary>
    /// update element in scrolling list
    /// </summary>
    public virtual void UpdateInfo(object data)
    {
      _data = data;
    }

    public bool IsInit()
    {
      return _isInit;
    }
    
    /// <summary>
    /// The position is restored before _clip is cleared, because SetInitPosition needs the object.
    /// </summary>
    public virtual void Destruct()
    {
      SetInitPosition();
      if (_swipeGesture != null)
      {
        Gestures.Remove(_swipeGesture);
        _swipeGesture.Destruct();
        _swipeGesture = null;
      }
      _onStart = null;
      _onFinish = null;
      _onMove = null;
      _clip = null;
      _onClickAction = null;
      _startSwipeObject = null;
      _scroller = null;
      _data = null;
    }

    public Vector3 GetNextPosition(bool isHorizontal, bool isVertical)
    {
      // Steps one full cell, size plus delta, along each enabled axis; e.g. x 0, width 100 and
      // delta 5 give next x 105. Vertical steps go down, so y decreases.
      float x = _clip.transform.localPosition.x + (isHorizontal ? (_delta + _width) : 0);
      float y = _clip.transform.localPosition.y - (isVertical ? (_delta + _height) : 0);
      return new Vector3(x, y, _clip.transform.localPosition.z);
    }

    public Vector3 GetPrevPosition(bool isHorizontal, bool isVertical)
    {
      float x = _clip.transform.localPosition.x - (isHorizontal ? (_delta + _width) : 0);
      float y = _clip.transform.localPosition.y + (isVertical ? (_delta + _height) : 0);
      return new Vector3(x, y, _clip.transform.localPosition.z);
    }

    /// <summary>
    /// Creates and registers a new SwipeGesture; for a type other than Horizontal or Vertical, its
    /// Direction is not set here.
    /// </summary>
    public virtual void SetListeners(Scroller.Type type, Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove, Action onClickAction)
    {
      _type = type;
      _onClickAction     = onClickAction;
      _swipeGesture      = new SwipeGesture();
      _swipeGesture.Target = _clip;
      if (_type == Scroller.Type.Horizontal)
      {
        _swipeGesture.Direction = GestureDirection.Horizontal;
      }
      else if (_type == Scroller.Type.Vertical)
      {
        _swipeGesture.Direction = GestureDirection.Vertical;
      }
      _onStart = onStart;
      _onFinish = onFinish;
      _onMove = onMove;
      _swipeGesture.OnStart  = OnStart;
      _swipeGesture.OnFinish = OnFinish;
      _swipeGesture.OnMove   = OnMove;
      _swipeGesture.OnCancel = this.OnCancel;
      Gestures.Add(_swipeGesture);
    }

    private void OnStart(GestureEvent evt)
    {
      if (_onStart != null)
      {
        _onStart(evt);
      }

      // A gesture starting on an already scrolling list is marked as moved up front.
      _isMove = _isScrolled;
      StartTap();
      _startSwipeObject = evt.Target;
    }
    private void OnFinish(GestureEvent evt)
    {
      if (_onFinish != null)
      {
        _onFinish(evt);
      }
      EndTap();
      // No OnMove since OnStart means a tap: the subclass OnClick runs first, then the external
      // click action.
      if (_isMove == false)
      {
        OnClick();
        if (_onClickAction != null)
        {
          _onClickAction();
        }
      }
      _isMove = false;
    }
    private void OnMove(GestureEvent evt)
    {
      if (_onMove != null)
      {
        _onMove(evt);
      }
      _isMove = true;
    }
    private void OnCancel(GestureEvent evt)
    {
      // A cancelled gesture still counts as a click if it ends on the object it started on and
      // never moved; the external click action is not called on this path.
      if (_startSwipeObject == evt.Target && !_isMove)
      {
        OnClick();
      }
      _isMove = false;
      EndTap();
    }
    public void SetScrolled(bool value)
    {
      _isScrolled = value;
    }
    protected virtual void StartTap()
    {
    }
    protected virtual void EndTap()
    {
    }
    protected virtual void OnClick()
    {
    }

  }
}
