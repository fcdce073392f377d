/*
 * Each symbol builds its own game object and then one child symbol per entry of "childs", with the
 * same speed; a child counts as a bitmap when its data has "sprite". ShowFrame places the direct
 * children, and EnterFrame also fires the one-time label actions. NextFrame moves the playhead,
 * runs the task queue after each step and then recurses into the children. So InitFrameCreator
 * belongs on the root only, because a child registered as well is stepped twice per frame. Nothing
 * moves until a Play or GotoAndPlayLabel task sets _isPlaying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using App.Core.FrameManager;
using App.Core.GameObjectManager;

namespace App.View.Animation
{
    /// <summary>
    /// A symbol of an Assembly2D animation, built from its JSON: "name", "x", "y", a bitmap's
    /// "sprite" (a sprite of the assembly's collection), "childs" (symbols) and "frames". A frame
    /// ({"label": "attack", "childs": {"head": [x, y]}}) places the children it names and hides
    /// the others. Frames advance by speed each FrameCreator frame once InitFrameCreator was
    /// called; the current label is that of the last labelled frame at or before the playhead.
    /// Tasks run in order, each holding the queue until it is done.
    /// </summary>
    public class Symbol2D
    {
        /// <summary>
        /// One queued step, whose Value is read by type: the label string for WaitLabel and both
        /// Goto types, the withChilds bool for Play and Stop, and the Action itself for Action.
        /// </summary>
        private class Task
        {
            public Symbol2DTaskTypes Type;
            public object Value;
            public Action OnComplete;
        }

        public List<Symbol2D> childs = new List<Symbol2D>();

        private Assembly2D _assembly;
        /// <summary>
        /// Kept, with _isBitmap and _speed, only so Dublicate can rebuild the symbol from the same
        /// data.
        /// </summary>
        private Dictionary<string, object> _data;
        private bool _isBitmap;
        private double _speed;

        private GameObject _symbol;
        /// <summary>
        /// Set by AddChild and read by Remove; null for a root.
        /// </summary>
        private Symbol2D _parent;
        private string _name;
        private List<object> _frames;
        private int _frame;
        /// <summary>
        /// Fractional frames owed by speed, so a speed of 0.5 steps one frame every second call.
        /// </summary>
        private double _frameTime;
        private bool _isPlaying;

        private List<Task> _tasks = new List<Task>();
        private Dictionary<string, List<Action>> _labelActions = new Dictionary<string, List<Action>>();

        public Symbol2D(Assembly2D assembly, Dictionary<string, object> data, bool isBitmap, double speed)
        {
            _assembly = assembly;
            _data = data;
            _isBitmap = isBitmap;
            _speed = speed;

            _symbol = isBitmap ? Animation2D.CreateBitmap() : Animation2D.CreateClip();
            _name = data.ContainsKey("name") ? (string)data["name"] : string.Empty;
            _symbol.name = _name;
            _symbol.transform.localPosition = new Vector3(Number(data, "x"), Number(data, "y"), 0);
            if (isBitmap)
            {
                tk2dSprite sprite = _symbol.GetComponent<tk2dSprite>();
                sprite.Collection = assembly.GetCollection();
                sprite.SetSprite((string)data["sprite"]);
            }

            List<object> childList = data.ContainsKey("childs") ? data["childs"] as List<object> : null;
            if (childList != null)
            {
                foreach (object child in childList)
                {
                    Dictionary<string, object> childData = (Dictionary<string, object>)child;
                    AddChild(new Symbol2D(assembly, childData, childData.ContainsKey("sprite"), speed));
                }
            }
            _frames = data.ContainsKey("frames") ? data["frames"] as List<object> : null;
            // Frame 0 is shown without firing its label actions, and the children were added first
            // so they take its placements. A symbol without frames leaves every child visible
            // where its data put it.
            ShowFrame(0);
        }

        private static float Number(Dictionary<string, object> data, string key)
        {
            return data.ContainsKey(key) ? Convert.ToSingle(data[key]) : 0f;
        }

        public GameObject GetSymbol()
        {
            return _symbol;
        }

        public Symbol2D GetChild(string name)
        {
            return childs.Find(child => child._name == name);
        }

        /// <summary>
        /// The child keeps its local place. It stays listed in its former parent, whose childs a
        /// caller may still be walking.
        /// </summary>
        public void AddChild(Symbol2D child)
        {
            // Setting transform.parent keeps the world position and changes the local one, so the
            // local position is saved and put back.
            Vector3 position = child._symbol.transform.localPosition;
            child._symbol.transform.parent = _symbol.transform;
            child._symbol.transform.localPosition = position;
            child._parent = this;
            childs.Add(child);
        }

        public void RemoveAllChilds()
        {
            foreach (Symbol2D child in childs)
            {
                Animation2D.RemoveSymbol(child._symbol);
                // Each direct child leaves frame updates and loses its tasks, label actions and
                // child list; the list is cleared after the loop, since removing inside foreach
                // would throw.
                child.Destruct();
            }
            childs.Clear();
        }

        public Symbol2D Dublicate()
        {
            // The copy starts from the data alone: its position comes from "x" and "y", it sits at
            // frame 0 and is not playing. It has no tasks, label actions or flip, holds only the
            // children named in the data and is not registered with FrameCreator.
            return new Symbol2D(_assembly, _data, _isBitmap, _speed);
        }

        /// <summary>
        /// Takes the symbol out of its parent and destroys its object, with the children still
        /// under it.
        /// </summary>
        public void Remove()
        {
            if (_parent != null)
            {
                // Dropped from the parent's list so the parent's NextFrame and ShowFrame no longer
                // reach it.
                _parent.childs.Remove(this);
            }
            Animation2D.RemoveSymbol(_symbol);
            Destruct();
        }

        public void SetParent(GameObject parent)
        {
            GOManager.SetParent(parent, _symbol);
        }

        public void SetPosition(int x, int y)
        {
            _symbol.transform.localPosition = new Vector3(x, y, _symbol.transform.localPosition.z);
        }

        public void SetZIndex(int z)
        {
            Vector3 position = _symbol.transform.localPosition;
            _symbol.transform.localPosition = new Vector3(position.x, position.y, z);
        }

        public void SetVisible(bool value)
        {
            GOManager.SetActive(_symbol, value);
        }

        public void FlipHorizontal()
        {
            Vector3 scale = _symbol.transform.localScale;
            _symbol.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        public void InitFirstFrames()
        {
            // Resets the whole tree through ShowFrame, so no label actions fire, and leaves
            // _frameTime and the play state as they were.
            ShowFrame(0);
            childs.ForEach(child => child.InitFirstFrames());
        }

        public void InitFrameCreator()
        {
            FrameCreator.AddPermanent(NextFrame);
        }

        public void AddTask(Symbol2DTaskTypes type, object value, Action onComplete = null)
        {
            _tasks.Add(new Task { Type = type, Value = value, OnComplete = onComplete });
        }

        /// <summary>
        /// The action runs once, when the playhead enters a frame with that label.
        /// </summary>
        public void AddActionOnLabel(string label, Action action)
        {
            // Actions fire only from EnterFrame, that is on a NextFrame step or a Goto task; the
            // frame shown by the constructor or InitFirstFrames does not count.
            if (!_labelActions.ContainsKey(label))
            {
                _labelActions[label] = new List<Action>();
            }
            _labelActions[label].Add(action);
        }

        /// <summary>
        /// Runs the queued tasks until one has to wait; true when none is left.
        /// </summary>
        public bool CheckAllTasks()
        {
            while (_tasks.Count > 0)
            {
                // A task that returns false stays at the head and every later task waits behind
                // it, so a WaitLabel for a label never reached holds the queue for good.
                Task task = _tasks[0];
                if (!RunTask(task))
                {
                    break;
                }
                // Removed before OnComplete runs, so a callback that adds tasks has them taken up
                // by this same loop.
                _tasks.Remove(task);
                if (task.OnComplete != null)
                {
                    task.OnComplete();
                }
            }
            return NoTasks();
        }

        public bool NoTasks()
        {
            return _tasks.Count == 0;
        }

        private bool RunTask(Task task)
        {
            switch (task.Type)
            {
                case Symbol2DTaskTypes.WaitLabel:
                    return GetCurrentLabel() == (string)task.Value;
                case Symbol2DTaskTypes.GotoAndStopLabel:
                case Symbol2DTaskTypes.GotoAndPlayLabel:
                    // A label missing from the frames leaves the playhead where it is, but the
                    // play state is still set and the task still completes.
                    int frame = _frames == null ? -1 : _frames.FindIndex(data => GetLabel(data) == (string)task.Value);
                    if (frame >= 0)
                    {
                        EnterFrame(frame);
                    }
                    _isPlaying = task.Type == Symbol2DTaskTypes.GotoAndPlayLabel;
                    return true;
                case Symbol2DTaskTypes.Play:
                case Symbol2DTaskTypes.Stop:
                    SetPlaying(task.Type == Symbol2DTaskTypes.Play, (bool)task.Value);
                    return true;
                case Symbol2DTaskTypes.Action:
                    ((Action)task.Value)();
                    return true;
            }
            return true;
        }

        private void SetPlaying(bool value, bool withChilds)
        {
            _isPlaying = value;
            if (withChilds)
            {
                childs.ForEach(child => child.SetPlaying(value, true));
            }
        }

        private static string GetLabel(object frame)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)frame;
            return data.ContainsKey("label") ? (string)data["label"] : null;
        }

        private string GetCurrentLabel()
        {
            // Walks back from the playhead to the nearest label. With "idle" on frame 0 and
            // "attack" on frame 2, frames 0 and 1 read "idle" and frames 2 and 3 read "attack";
            // before any label the result is null.
            for (int i = _frame; _frames != null && i >= 0; i--)
            {
                string label = GetLabel(_frames[i]);
                if (label != null)
                {
                    return label;
                }
            }
            return null;
        }

        private void NextFrame()
        {
            if (_isPlaying && _frames != null && _frames.Count > 0)
            {
                // Speed is frames per call: at 0.5 the first call leaves 0.5 and the second
                // reaches 1 and steps once, while at 2.5 one call steps twice and keeps 0.5.
                _frameTime += _speed;
                // Rechecking _isPlaying lets a Stop task run by CheckAllTasks end the catch-up at
                // once, keeping the time still owed.
                while (_isPlaying && _frameTime >= 1)
                {
                    _frameTime -= 1;
                    // Wraps to frame 0 after the last, so frame 9 of 10 steps to 0.
                    EnterFrame((_frame + 1) % _frames.Count);
                    CheckAllTasks();
                }
            }
            // Children step after the parent's tasks have run, and they step even while the parent
            // is stopped.
            childs.ForEach(child => child.NextFrame());
        }

        private void EnterFrame(int frame)
        {
            ShowFrame(frame);
            string label = GetLabel(_frames[frame]);
            if (label != null && _labelActions.ContainsKey(label))
            {
                List<Action> actions = _labelActions[label];
                // Removed before running, so each action runs once, and one added during the run
                // waits for the next entry.
                _labelActions.Remove(label);
                actions.ForEach(action => action());
            }
        }

        private void ShowFrame(int frame)
        {
            if (_frames == null || frame >= _frames.Count)
            {
                return;
            }
            _frame = frame;
            Dictionary<string, object> frameData = (Dictionary<string, object>)_frames[frame];
            Dictionary<string, object> places = frameData.ContainsKey("childs") ? frameData["childs"] as Dictionary<string, object> : null;
            foreach (Symbol2D child in childs)
            {
                // A child missing from the frame's "childs", or any child of a frame without
                // "childs", is hidden; a placement [x, y] sets x and y and keeps z.
                List<object> place = places != null && places.ContainsKey(child._name) ? places[child._name] as List<object> : null;
                GOManager.SetActive(child._symbol, place != null);
                if (place != null)
                {
                    child._symbol.transform.localPosition = new Vector3(Convert.ToSingle(place[0]), Convert.ToSingle(place[1]), child._symbol.transform.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Lets go of the frame updates, the tasks and the children; the object itself is destroyed
        /// by whoever placed it (Assembly2D, Remove). Safe to call twice.
        /// </summary>
        public void Destruct()
        {
            FrameCreator.RemovePermanent(NextFrame);
            _tasks.Clear();
            _labelActions.Clear();
            childs.Clear();
        }
    }
}
