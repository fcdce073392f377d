/*
 * Scrolls one content GameObject inside a mask of fixed size by dragging, with kinetic coasting
 * and optional snapping to pointer objects. Init records the content's world position as the
 * minimum scroll position, derives the maximum from how far the content exceeds the mask on its
 * axis, and registers a SwipeGesture on the swipe object. During a drag, OnMove shifts the content
 * by each offset and stores it as a speed sample, while CalculateSpeed, queued on the
 * TaskExecutor, adds zero samples once the touch has been still long enough. OnFinish turns the
 * last samples into a clamped target that KineticScroll eases toward, and every move updates the
 * percentage sent to the Slider and PercentListener.
 */
using System;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.TaskManager;
using App.View;
using UnityEngine;
using Mathf = System.Math;
namespace App.Core.ScrollManager
{
  public class ContentScroller
  {
    public enum TypeScroll { Undefined, Horizontal, Vertical };
    /// <summary>
    /// Shared by all instances; while false, OnStart and OnFinish return at once, so no drag or
    /// coasting begins.
    /// </summary>
    private static bool _enabled = true;
    public static bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }
    private bool _isInit;
    private GameObject _swipeObject;
    private GameObject _content;
    private Slider _slider;
    private TypeScroll _type;
    private SwipeGesture _swipeGesture;
    private Vector3 _globalStartPositionContent = new Vector3();
    private Vector2 _sizeContent = new Vector2();
    private Vector2 _sizeMask = new Vector2();
    /// <summary>
    /// Target that KineticScroll moves toward; CheckNeedPosition keeps it between the min and max
    /// positions.
    /// </summary>
    private Vector3 _needScrollPosition = new Vector3();
    private Vector3 _currScrollPosition = new Vector3();
    /// <summary>
    /// Furthest scroll point: x decreases and y increases from the minimum as the content moves
    /// left or up.
    /// </summary>
    private Vector3 _maxScrollPosition = new Vector3();
    private Vector3 _minScrollPosition = new Vector3();
    /// <summary>
    /// Per-step cap that Move applies outside a drag, taken from the release speed; zero on an axis
    /// means no cap.
    /// </summary>
    private Vector3 _maxSpeedMove = new Vector3();
    private bool _isStart;
    private TaskExecutor _taskExecutor;
    private int _stopCountFrames;
    public Action<float> PercentListener;
    public Action<int> PointerListener;
    private System.Collections.Generic.List<GameObject> _listPointer;
    private int _numberPointer;
    /// <summary>
    /// One tenth of the averaged pointer spacing; the smallest x speed used when releasing toward a
    /// pointer.
    /// </summary>
    private float _minDelta;
    private static int _counter;
    private int _currentCounter;
    private bool _isStartMove;
    public Action OnStartMove;
    public Action OnCompleteMove;
    private float _percent;
    private string _debugName = "No";
    public ContentScroller(TypeScroll type, Vector2 size)
    {
      _type = type;
      SetSize(size);
      _counter++;
      _currentCounter = _counter;
    }
    public void SetSize(Vector2 size)
    {
      _sizeMask = size;
    }
    public void Init(GameObject content, GameObject swipeObject, GameObject sliderObject = null)
    {
      _content = content;
      _debugName = content.GetPath(string.Empty);
      _swipeObject = swipeObject;
      _slider = new Slider(sliderObject, _type, _sizeMask);
      _swipeGesture = new SwipeGesture() { Target = _swipeObject };
      if (_type == TypeScroll.Horizontal)
      {
        _swipeGesture.Direction = GestureDirection.Horizontal;
      }
      else if (_type == TypeScroll.Vertical)
      {
        _swipeGesture.Direction = GestureDirection.Vertical;
      }

      _swipeGesture.OnStart  = OnStart;
      _swipeGesture.OnFinish = OnFinish;
      _swipeGesture.OnMove   = OnMove;
      _swipeGesture.OnCancel = this.OnCancel;
      Gestures.Add(_swipeGesture);

      _globalStartPositionContent = _content.transform.position;

      _sizeContent = _content.GetSize(false);

      _minScrollPosition = _content.transform.position;
      _needScrollPosition = _minScrollPosition;
      _currScrollPosition = _minScrollPosition;
      // Example: content 800 wide in a 300-wide mask on a horizontal scroller gives sx 500, so max
      // x is min x minus 500, and sy is forced to 0. Content smaller than the mask also gives 0,
      // leaving nothing to scroll.
      float sx = _sizeContent.x - _sizeMask.x;
      if (sx < 0 || _type == TypeScroll.Vertical)
      {
        sx = 0;
      }
      float sy = _sizeContent.y - _sizeMask.y;
      if (sy < 0 || _type == TypeScroll.Horizontal)
      {
        sy = 0;
      }
      _maxScrollPosition = new Vector3(_minScrollPosition.x - sx, _minScrollPosition.y + sy, _minScrollPosition.z);
      _isInit = true;
      _taskExecutor = new TaskExecutor();
    }

    public void UpdateContentSize()
    {
      // Only the maximum is recomputed; the minimum stays as captured in Init, while the position
      // that Destruct restores becomes the current one.
      _globalStartPositionContent = _content.transform.position;

      _sizeContent = _content.GetSize(false);

      float sx = _sizeContent.x - _sizeMask.x;
      if (sx < 0 || _type == TypeScroll.Vertical)
      {
        sx = 0;
      }
      float sy = _sizeContent.y - _sizeMask.y;
      if (sy < 0 || _type == TypeScroll.Horizontal)
      {
        sy = 0;
      }
      _maxScrollPosition = new Vector3(_minScrollPosition.x - sx, _minScrollPosition.y + sy, _minScrollPosition.z);
    }

    private void OnCancel(GestureEvent evt)
    {
      // The move flag is cleared before the shared release path, so a cancel still coasts but does
      // not fire OnCompleteMove.
      _isStartMove = false;
      OnFinish(evt);
    }
    private System.Collections.Generic.List<Vector3> _speedList = new System.Collections.Generic.List<UnityEngine.Vector3>();
    private void OnStart(GestureEvent evt)
    {
      if (!_enabled)
      {
        return;
      }

      _isStart = true;
      // CalculateSpeed ends itself once _isStart goes false; speed samples restart empty for each
      // drag.
      _taskExecutor.AddTask(new TaskFunction(CalculateSpeed), false);
      _speedList = new System.Collections.Generic.List<UnityEngine.Vector3>();
      _stopCountFrames = 0;
    }
    private void OnFinish(GestureEvent evt)
    {
      if (!_enabled)
      {
        return;
      }
      _isStart = false;
      _maxSpeedMove = new Vector3(0, 0);
      
      int count = _speedList.Count;
      if (count >= 3)
      {
        // Averaging the last three offsets smooths the release; e.g. (-10,0), (-20,0) and (-30,0)
        // give (-20,0), and the target lies five such steps away, at (-100,0) from the current
        // position.
        _maxSpeedMove = (_speedList[count-1] + _speedList[count-2] + _speedList[count-3])/3;
      }
      else if (count > 0)
      {
        _maxSpeedMove = _speedList[count - 1];
      }
      
      _needScrollPosition = _currScrollPosition + _maxSpeedMove*5;
      // With pointers, a rightward release steps to the previous pointer and a leftward one to the
      // next, clamped to the list. The target becomes the scroll that puts that pointer at
      // DisplayController.CenterX; an x speed of exactly 0 keeps the current pointer.
      if (_listPointer != null)
      {
        if (_maxSpeedMove.x > 0)
        {
          _numberPointer--;
          // A slow release is raised to _minDelta, so Move's per-step cap does not keep the snap
          // from moving at least that fast.
          if (_maxSpeedMove.x < _minDelta)
          {
            _maxSpeedMove = new Vector3(_minDelta, _maxSpeedMove.y, _maxSpeedMove.y);
          }
        }
        else if (_maxSpeedMove.x < 0)
        {
          _numberPointer++;
          if (_maxSpeedMove.x > -_minDelta)
          {
            _maxSpeedMove = new Vector3(-_minDelta, _maxSpeedMove.y, _maxSpeedMove.y);
          }
        }
        if (_numberPointer < 0)
        {
          _numberPointer = 0;
        }
        if (_numberPointer > _listPointer.Count-1)
        {
          _numberPointer = _listPointer.Count-1;
        }
        if (PointerListener != null)
        {
          PointerListener(_numberPointer);
        }
        _needScrollPosition = new Vector3(_currScrollPosition.x + (DisplayController.CenterX - _listPointer[_numberPointer].transform.position.x), _currScrollPosition.y, _currScrollPosition.z);
      }
      
      CheckNeedPosition();
      _taskExecutor.AddTask(new TaskFunction(KineticScroll), false);
    }
    private void CheckNeedPosition()
    {
      // On overshoot, the whole target is replaced by the min or max corner, not only the
      // offending axis; y is checked before x.
      if (_needScrollPosition.y > _maxScrollPosition.y)
      {
        _needScrollPosition = _maxScrollPosition;
      }
      else if (_needScrollPosition.y < _minScrollPosition.y)
      {
        _needScrollPosition = _minScrollPosition;
      }
      if (_needScrollPosition.x < _maxScrollPosition.x)
      {
        _needScrollPosition = _maxScrollPosition;
      }
      else if (_needScrollPosition.x > _minScrollPosition.x)
      {
        _needScrollPosition = _minScrollPosition;
      }
    }
    private void OnMove(GestureEvent evt)
    {
      // Only moves after OnStart count; offsets under 0.001 on both axes still move the content
      // but are not kept as speed samples.
      if (!_isStart || evt == null)
      {
        return;
      }
      Move(evt.Offset);
      
      // OnStartMove fires only on the first move of each drag.
      if (!_isStartMove && OnStartMove != null)
      {
        OnStartMove();
      }
      
      _isStartMove = true;

      if (Mathf.Abs(evt.Offset.x) > 0.001 || Mathf.Abs(evt.Offset.y) > 0.001)
      {
        _speedList.Add(evt.Offset);
      }
      _stopCountFrames = 0;
    }
    /// <summary>
    /// The returned delegates call this instance's handlers, so anything invoking them drives the
    /// same drag state as its own gesture.
    /// </summary>
    public Action<GestureEvent> GetOnStart()
    {
      return OnStart;
    }
    public Action<GestureEvent> GetOnFinish()
    {
      return OnFinish;
    }
    public Action<GestureEvent> GetOnMove()
    {
      return OnMove;
    }
    private void Move(Vector3 movePosition)
    {
      var pos = movePosition;
      if (!_isStart)
      {
        // Outside a drag, each step is capped per axis by the release speed, so coasting never
        // outpaces the finger; drag offsets pass unchanged.
        if (_maxSpeedMove.x > 0 && pos.x > _maxSpeedMove.x)
        {
          pos.x = _maxSpeedMove.x;
        }

        if (_maxSpeedMove.x < 0 && pos.x < _maxSpeedMove.x)
        {
          pos.x = _maxSpeedMove.x;
        }

        if (_maxSpeedMove.y > 0 && pos.y > _maxSpeedMove.y)
        {
          pos.y = _maxSpeedMove.y;
        }

        if (_maxSpeedMove.y < 0 && pos.y < _maxSpeedMove.y)
        {
          pos.y = _maxSpeedMove.y;
        }
      }

      if (_content == null)
      {
        Debug.Log("Scroller target fail: " + _debugName);
        return;
      }
      
      _currScrollPosition += pos;
      _content.transform.position = _currScrollPosition;
      // Percent is straight-line distance from the minimum, truncated to whole units, over the
      // full range; e.g. a range of 500 and distance 125 give 25. A horizontal scroller right of
      // its minimum gives a negative value, and a zero range gives 0.
      float FullProgressRoad = (int)Vector3.Distance(_minScrollPosition, _maxScrollPosition);
      float progressRoad = (int)Vector3.Distance(_minScrollPosition, _currScrollPosition);
      int delta = 1;
      if (_type == TypeScroll.Horizontal && _minScrollPosition.x < _currScrollPosition.x)
      {
        delta = -1;
      }
      _percent = (FullProgressRoad == 0) ? 0 : progressRoad * 100 / FullProgressRoad;
      _percent *=  delta;
      _slider.SetPercent(_percent);
      if (PercentListener != null)
      {
        PercentListener(_percent);
      }
    }
    private bool CalculateSpeed()
    {
      if (!_isStart)
      {
        return true;
      }
      // OnMove resets this count; after more than 10 idle runs, zero samples are pushed, so a long
      // enough pause before release averages to no coasting.
      _stopCountFrames++;
      if (_stopCountFrames > 10)
      {
        _speedList.Add(new Vector3());
      }
      return false;
    }
    /// <summary>
    /// Each run moves a fifth of the remaining distance, easing out; 100 units away gives steps of
    /// 20, 16, 12.8 and so on. OnCompleteMove fires once within 1 unit, and the task ends within
    /// 0.01 or when a new drag starts.
    /// </summary>
    private bool KineticScroll()
    {
      if (_isStart)
      {
        return true;
      }
      if (Vector3.Distance(_needScrollPosition, _currScrollPosition) < 1 && _isStartMove)
      {
        if (OnCompleteMove != null)
        {
          OnCompleteMove();
        }
        _isStartMove = false;
      }
      if (Vector3.Distance(_needScrollPosition, _currScrollPosition) < 0.01)
      {
        return true;
      }
      Vector3 pos = (_needScrollPosition - _currScrollPosition)/5;
      Move(pos);
      return false;
    }

    public bool IsMoved()
    {
      return _isStartMove;
    }
    public void Destruct()
    {
      // The content position is reset after the init check, so a scroller whose content was never
      // set is left untouched.
      if (!_isInit)
      {
        return;
      }
      _content.transform.position = _globalStartPositionContent;
      _content                    = null;
      _swipeObject                = null;
      
      _slider.Destruct();
      _slider = null;
      
      _taskExecutor.Clean();
      _taskExecutor = null;

      Gestures.Remove(_swipeGesture);
      _swipeGesture.Destruct();
      _swipeGesture = null;
      
      _listPointer  = null;
      _isInit       = false;
      
      OnStartMove    = null;
      OnCompleteMove = null;
      PointerListener= null;
      PercentListener= null;
      _percent       = 0;
    }

    public void MoveToPercent(float percent, bool animation = false)
    {
      // The target is set only on the scroller's own axis; e.g. 50 with min x 0 and max x -500
      // gives -250.
      if (_type == TypeScroll.Horizontal)
      {
        _needScrollPosition = new Vector3(_minScrollPosition.x + (_maxScrollPosition.x - _minScrollPosition.x) * (percent / 100), _needScrollPosition.y, _needScrollPosition.z);
      }
      if (_type == TypeScroll.Vertical)
      {
        _needScrollPosition = new Vector3(_needScrollPosition.x, _minScrollPosition.y + (_maxScrollPosition.y - _minScrollPosition.y) * (percent / 100), _needScrollPosition.z);
      }
      if (animation)
      {
        CheckNeedPosition();
        _taskExecutor.AddTask(new TaskFunction(KineticScroll), false);
      }
      else
      {
        // The instant path clears the speed cap so Move applies the whole jump at once, and it
        // does not pass through CheckNeedPosition.
        _maxSpeedMove = new Vector3();
        Move(_needScrollPosition - _currScrollPosition);
      }
    }

    public void SetPointers(System.Collections.Generic.List<GameObject> list, int currentPointer = 0)
    {
      _listPointer   = list;
      _numberPointer = currentPointer;
      float minDelta = 0;
      // Sums the x gaps of consecutive pointers in the loop range, divides by the pointer count
      // and keeps a tenth as _minDelta; the content then jumps without animation to centre the
      // chosen pointer.
      for (int i = 0; i < _listPointer.Count - 2; i++)
      {
        minDelta += _listPointer[i+1].transform.position.x - _listPointer[i].transform.position.x;
      }

      minDelta /= _listPointer.Count;
      _minDelta = minDelta/10;
      _needScrollPosition = new Vector3(_currScrollPosition.x +(DisplayController.CenterX - _listPointer[_numberPointer].transform.position.x), _currScrollPosition.y, _currScrollPosition.z);
      _maxSpeedMove = new Vector3();
      Move(_needScrollPosition - _currScrollPosition);
    }
    public void MoveToPointer(int currentPointer)
    {
      // Indexes at or past the end are ignored; the move animates through KineticScroll without
      // CheckNeedPosition.
      if (currentPointer >= _listPointer.Count)
      {
        return;
      }
      _numberPointer      = currentPointer;
      _needScrollPosition = new Vector3(_currScrollPosition.x + (DisplayController.CenterX - _listPointer[currentPointer].transform.position.x), _currScrollPosition.y, _currScrollPosition.z);
      _taskExecutor.AddTask(new TaskFunction(KineticScroll), false);
      if (PointerListener != null)
      {
        PointerListener(_numberPointer);
      }
    }
    public float GetPercent()
    {
      return _percent;
    }
  }
}
