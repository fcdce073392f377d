using System.Collections.Generic;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.TaskManager;
using UnityEngine;

namespace App.Core.ScrollManager
{
  /// <summary>
  /// Scrolls a list of data of any length through a fixed set of boxes. The boxes stand one step
  /// apart (a box's size plus its gap, from BaseScrollItem.SetSize) and never move further than one
  /// step from where they started: each whole step scrolled shifts the data by one box instead.
  /// Box k shows datum first + k, or null past the end. A swipe on any box drags the list, which
  /// glides on after the release; it stays between the first datum at the start and the last at
  /// the end of the window (the mask's size until SetSize).
  /// </summary>
  public class Scroller
  {
    public enum Type { Vertical, Horizontal };
    /// <summary>
    /// Static, so a dialog turns off swiping of every list at once.
    /// </summary>
    private static bool _enabled = true;
    public static bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }
    private List<BaseScrollItem> _items;
    private List<object> _data;
    private Type _type;
    private float _size;
    private float _step;
    private float _sign;
    private float _scroll;
    private int _first;
    private bool _isStart;
    private float _speed;
    private TaskExecutor _taskExecutor;
    private ScrollProgress _progress;

    public Scroller(List<BaseScrollItem> items, List<object> data)
    {
      _items = items;
      _data = data;
    }

    public void Init(GameObject mask, Type type)
    {
      _type = type;
      _taskExecutor = new TaskExecutor();
      // The step is the move from the first box to the next along the axis. Its sign says which
      // way later data lie: +x for a row, -y for a column (a negative box height turns it up).
      BaseScrollItem item = _items[0];
      float step = Axis(item.GetNextPosition(_type == Type.Horizontal, _type == Type.Vertical) - item.GetPosition());
      _step = Mathf.Abs(step);
      _sign = (step < 0) ? -1 : 1;
      foreach (BaseScrollItem box in _items)
      {
        box.SetParentScroller(this);
        box.SetListeners(_type, OnStart, OnFinish, OnMove, null);
      }
      _size = Axis(GOManager.GetSize(mask, true));
      UpdateData(_data);
    }

    /// <summary>
    /// The window along the axis: a row takes the width, a column the height.
    /// </summary>
    public void SetSize(Vector2 size)
    {
      _size = Axis(size);
      ScrollTo(_scroll);
    }

    /// <summary>
    /// New data go back to the start of the list, every box taking its datum anew.
    /// </summary>
    public void UpdateData(List<object> data)
    {
      _data = data;
      _first = -1;
      ScrollTo(0);
    }

    /// <summary>
    /// Marks every box as in a moving list (or not; null is not), so the touch that stops a
    /// gliding list is no click on a box.
    /// </summary>
    public void SetItemsScrolled(bool? value)
    {
      _items.ForEach(e => e.SetScrolled(value == true));
    }

    public List<BaseScrollItem> GetItemList()
    {
      return _items;
    }

    /// <summary>
    /// A bar of the given length whose line shows the window's share of the whole list and
    /// follows the scroll.
    /// </summary>
    public void InitScrollProgress(GameObject container, int size)
    {
      _progress = new ScrollProgress();
      _progress.Init(container, size, Mathf.CeilToInt(_data.Count * _step));
    }

    private float Axis(Vector3 value)
    {
      return (_type == Type.Horizontal) ? value.x : value.y;
    }

    private void OnStart(GestureEvent evt)
    {
      _isStart = _enabled;
      _speed = 0;
    }

    private void OnMove(GestureEvent evt)
    {
      if (!_isStart)
      {
        return;
      }
      // Dragging toward the earlier data (a row to the right, a column down) scrolls back.
      _speed = -Axis(evt.Offset) * _sign;
      ScrollTo(_scroll + _speed);
    }

    private void OnFinish(GestureEvent evt)
    {
      if (!_isStart)
      {
        return;
      }
      _isStart = false;
      if (_speed != 0)
      {
        SetItemsScrolled(true);
        _taskExecutor.AddTask(new TaskFunction(Glide), false);
      }
    }

    /// <summary>
    /// Each frame the list goes on at nine tenths of the speed of the frame before, the last
    /// move's at first, until under a unit a frame, at a bound, or touched again.
    /// </summary>
    private bool Glide()
    {
      _speed *= 0.9f;
      if (_isStart || Mathf.Abs(_speed) < 1 || !ScrollTo(_scroll + _speed))
      {
        SetItemsScrolled(false);
        return true;
      }
      return false;
    }

    /// <summary>
    /// False when the bound stopped it. Example: step 100 and scroll 250 show data 2, 3, ... with
    /// the boxes 50 along from their start toward the earlier data.
    /// </summary>
    private bool ScrollTo(float scroll)
    {
      float maxScroll = Mathf.Max(0, _data.Count * _step - _size);
      _scroll = Mathf.Clamp(scroll, 0, maxScroll);
      int first = (_scroll > 0) ? Mathf.FloorToInt(_scroll / _step) : 0;
      bool isShifted = first != _first;
      _first = first;
      Place();
      if (isShifted)
      {
        Fill();
      }
      if (_progress != null)
      {
        _progress.SetPercent((maxScroll > 0) ? _scroll * 100 / maxScroll : 0);
      }
      return _scroll == scroll;
    }

    private void Place()
    {
      float shift = -(_scroll - _first * _step) * _sign;
      Vector3 offset = (_type == Type.Horizontal) ? new Vector3(shift, 0, 0) : new Vector3(0, shift, 0);
      _items.ForEach(e => e.AddPosition(e.GetStartPosition() + offset - e.GetPosition()));
    }

    private void Fill()
    {
      for (int i = 0; i < _items.Count; i++)
      {
        int index = _first + i;
        _items[i].UpdateInfo((index < _data.Count) ? _data[index] : null);
      }
    }

    /// <summary>
    /// The boxes go back to where they were made and let go of their views.
    /// </summary>
    public void Destruct()
    {
      _taskExecutor.Destruct();
      _taskExecutor = null;
      if (_progress != null)
      {
        _progress.Destruct();
        _progress = null;
      }
      _items.ForEach(e => e.Destruct());
      _items = null;
      _data = null;
    }
  }
}
